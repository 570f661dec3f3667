// Stand-in for Game Framework's config and localization components (UnityGameFramework.Runtime.ConfigComponent,
// LocalizationComponent) and what they share with the data table component: a text asset loaded on a later frame,
// line by line, then a success or failure event. The game reads no config or dictionary values, so their
// key<TAB>value lines are only checked.
using System;
using GameFramework.Event;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class ConfigComponent : TextLoadingComponent
    {
        public void LoadConfig(string configName, string configAssetName, object userData)
        {
            LoadText(configAssetName, CheckKeyValueLine,
                () => LoadConfigSuccessEventArgs.Create(configAssetName, userData),
                error => LoadConfigFailureEventArgs.Create(configAssetName, error, userData));
        }
    }

    public sealed class LocalizationComponent : TextLoadingComponent
    {
        public void LoadDictionary(string dictionaryName, string dictionaryAssetName, object userData)
        {
            LoadText(dictionaryAssetName, CheckKeyValueLine,
                () => LoadDictionarySuccessEventArgs.Create(dictionaryAssetName, userData),
                error => LoadDictionaryFailureEventArgs.Create(dictionaryAssetName, error, userData));
        }
    }

    public abstract class TextLoadingComponent : GameFrameworkComponent
    {
        private readonly LaterFrame m_Loads = new LaterFrame();

        // Hands each non-blank, non-'#' line to parseLine, then fires success(), or failure(error message) when the
        // asset is missing or parseLine throws.
        internal void LoadText(string assetName, Action<string> parseLine, Func<GameEventArgs> success, Func<string, GameEventArgs> failure)
        {
            m_Loads.Add(() =>
            {
                GameEventArgs result;
                try
                {
                    TextAsset textAsset = PlayerHost.LoadAsset(assetName) as TextAsset;
                    if (textAsset == null)
                    {
                        throw new Exception("Can not load asset '" + assetName + "'.");
                    }
                    foreach (string rawLine in textAsset.text.Split('\n'))
                    {
                        string line = rawLine.TrimEnd('\r');
                        if (line.Trim().Length == 0 || line.StartsWith("#"))
                        {
                            continue;
                        }
                        try
                        {
                            parseLine(line);
                        }
                        catch (Exception exception)
                        {
                            throw new Exception(string.Format("Can not parse line '{0}' of '{1}': {2}", line, assetName, exception.Message));
                        }
                    }
                    result = success();
                }
                catch (Exception exception)
                {
                    GameFramework.Log.Warning(exception.Message);
                    result = failure(exception.Message);
                }
                GameEntry.GetComponent<EventComponent>().Fire(this, result);
            });
        }

        internal static void CheckKeyValueLine(string line)
        {
            if (line.IndexOf('\t') <= 0)
            {
                throw new Exception("no key<TAB>value.");
            }
        }

        private void Update()
        {
            m_Loads.Run();
        }
    }
}
