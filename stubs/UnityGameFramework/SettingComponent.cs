// Stand-in for Game Framework's setting component (UnityGameFramework.Runtime.SettingComponent): named values
// read from <persistentDataPath>/settings.json in Awake and written back on every Set, so they survive a restart.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class SettingComponent : GameFrameworkComponent
    {
        private SortedDictionary<string, string> m_Settings = new SortedDictionary<string, string>();
        private string m_FilePath;

        protected override void Awake()
        {
            base.Awake();
            m_FilePath = Path.Combine(Application.persistentDataPath, "settings.json");
            if (File.Exists(m_FilePath))
            {
                m_Settings = GameFramework.Utility.Json.ToObject<SortedDictionary<string, string>>(File.ReadAllText(m_FilePath));
            }
        }

        private string GetString(string settingName)
        {
            string value;
            return m_Settings.TryGetValue(settingName, out value) ? value : null;
        }

        /// <summary>
        /// Every set rewrites the whole file at once, unlike the library, where settings are
        /// persisted by calling its Save method.
        /// </summary>
        private void SetString(string settingName, string value)
        {
            m_Settings[settingName] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(m_FilePath));
            File.WriteAllText(m_FilePath, GameFramework.Utility.Json.ToJson(m_Settings));
        }

        public bool GetBool(string settingName, bool defaultValue = false)
        {
            bool value;
            return bool.TryParse(GetString(settingName), out value) ? value : defaultValue;
        }

        public void SetBool(string settingName, bool value) { SetString(settingName, value ? "true" : "false"); }

        public int GetInt(string settingName, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetString(settingName), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public void SetInt(string settingName, int value) { SetString(settingName, value.ToString(CultureInfo.InvariantCulture)); }
    }
}
