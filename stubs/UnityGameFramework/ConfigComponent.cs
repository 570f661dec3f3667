// Stand-in for Game Framework's config and localization components (UnityGameFramework.Runtime.ConfigComponent,
// LocalizationComponent): load a key<TAB>value text asset on a later frame and keep its entries.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class ConfigComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, string> m_Configs = new Dictionary<string, string>();
        private readonly LaterFrame m_Loads = new LaterFrame();

        public void LoadConfig(string configName, string configAssetName, object userData)
        {
            m_Loads.Add(() =>
            {
                string error = KeyValueText.Load(configAssetName, m_Configs);
                GameEntry.GetComponent<EventComponent>().Fire(this, error == null
                    ? (GameFramework.Event.GameEventArgs)LoadConfigSuccessEventArgs.Create(configAssetName, userData)
                    : LoadConfigFailureEventArgs.Create(configAssetName, error, userData));
            });
        }

        public string GetString(string configName, string defaultValue = null)
        {
            string value;
            return m_Configs.TryGetValue(configName, out value) ? value : defaultValue;
        }

        public int GetInt(string configName, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetString(configName), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public float GetFloat(string configName, float defaultValue = 0f)
        {
            float value;
            return float.TryParse(GetString(configName), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public bool GetBool(string configName, bool defaultValue = false)
        {
            bool value;
            return bool.TryParse(GetString(configName), out value) ? value : defaultValue;
        }

        private void Update()
        {
            m_Loads.Run();
        }
    }

    public sealed class LocalizationComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, string> m_Dictionary = new Dictionary<string, string>();
        private readonly LaterFrame m_Loads = new LaterFrame();

        public void LoadDictionary(string dictionaryName, string dictionaryAssetName, object userData)
        {
            m_Loads.Add(() =>
            {
                string error = KeyValueText.Load(dictionaryAssetName, m_Dictionary);
                GameEntry.GetComponent<EventComponent>().Fire(this, error == null
                    ? (GameFramework.Event.GameEventArgs)LoadDictionarySuccessEventArgs.Create(dictionaryAssetName, userData)
                    : LoadDictionaryFailureEventArgs.Create(dictionaryAssetName, error, userData));
            });
        }

        // A missing key gives "<NoKey>key", as Game Framework does.
        public string GetString(string key, params object[] args)
        {
            string value;
            if (!m_Dictionary.TryGetValue(key, out value))
            {
                return "<NoKey>" + key;
            }
            return args == null || args.Length == 0 ? value : string.Format(value, args);
        }

        private void Update()
        {
            m_Loads.Run();
        }
    }

    internal static class KeyValueText
    {
        // Adds every "key<TAB>value" line (blank and '#' lines skipped) to the map; returns an error message or null.
        public static string Load(string assetName, Dictionary<string, string> map)
        {
            TextAsset textAsset = PlayerHost.LoadAsset(assetName) as TextAsset;
            if (textAsset == null)
            {
                GameFramework.Log.Warning("Can not load asset '{0}'.", assetName);
                return "Can not load asset '" + assetName + "'.";
            }
            foreach (string rawLine in textAsset.text.Split('\n'))
            {
                string line = rawLine.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int tab = line.IndexOf('\t');
                if (tab <= 0)
                {
                    GameFramework.Log.Warning("Can not parse line '{0}' of '{1}'.", line, assetName);
                    return "Can not parse line '" + line + "' of '" + assetName + "'.";
                }
                map[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
            return null;
        }
    }
}
