using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// The settings kept from one start to the next.
    /// Defaults: Config\LastSetting.xml beside the program (hot-key presets: Config\HotKey\*.xml).
    /// The user's values: %AppData%\SoltaRix\LastSetting.xml, and one file a hot-key preset in
    /// %AppData%\SoltaRix\HotKey. The program folder is never written.
    /// File format:
    ///   &lt;LastSetting&gt;
    ///     &lt;Settings&gt;&lt;Setting Key="Key_Setting_Menu" Value="0" /&gt;...&lt;/Settings&gt;
    ///     &lt;CustomKeys&gt;&lt;CustomKey Key="..."&gt;&lt;Setting Key="CustomHot_Key" Value="..." /&gt;...&lt;/CustomKey&gt;&lt;/CustomKeys&gt;
    ///   &lt;/LastSetting&gt;
    /// A preset file: &lt;HotKey&gt;&lt;Setting Key="Type_Key" Value="Document" /&gt;...&lt;/HotKey&gt;
    /// </summary>
    public static class LastSettingHelper
    {
        #region Fields

        private const string SettingFileName = "LastSetting.xml";

        private const string HotKeyFolderName = "HotKey";

        private static readonly object sync = new object();

        private static readonly string defaultFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");

        private static string userFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SoltaRix");

        private static Dictionary<string, string> lastSettings;

        private static Dictionary<string, Dictionary<string, string>> hotKeyLastsetting;

        private static Dictionary<string, Dictionary<string, string>> lastSettingsCustomKeyDic;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Every saved value by key, as text.
        /// </summary>
        public static Dictionary<string, string> LastSettings
        {
            get { LoadLastSetting(); return lastSettings; }
        }

        /// <summary>
        /// The hot-key presets: the full path of each preset file, and the preset's values by key
        /// (Type_Key, Current_Crop, Current_Output, ...).
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> HotKeyLastsetting
        {
            get { LoadLastSetting(); return hotKeyLastsetting; }
        }

        /// <summary>
        /// The keyboard shortcuts by name, each with its values (CustomHot_Key, CustomHot_KeyBoard,
        /// CustomHot_KeyIsShow).
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> LastSettingsCustomKeyDic
        {
            get { LoadLastSetting(); return lastSettingsCustomKeyDic; }
        }

        #endregion Properties

        #region Read and write

        /// <summary>
        /// The saved value of key, or the type's default when nothing is saved under it.
        /// </summary>
        public static T ReadValue<T>(string key)
        {
            string value;
            if (LastSettings.TryGetValue(key, out value))
            {
                try
                {
                    return ConvertValue<T>(value);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError("LastSetting " + key + "=" + value + ": " + ex.Message);
                }
            }
            else
            {
                LogHelper.LogInfo("LastSetting has no " + key);
            }
            return default(T);
        }

        /// <summary>
        /// Reads a key written as "Name:Default": the saved value of Name, or Default when nothing
        /// is saved. xmlName names the settings the key belongs to ("lastsetting", "HotKey"); they
        /// are all kept in the user's last-settings file, where WriteValue writes them.
        /// </summary>
        public static T ReadValue<T>(string xmlName, string keyAndDefault)
        {
            string key = GetKey(keyAndDefault);
            int colon = keyAndDefault.IndexOf(':');
            string defaultValue = colon < 0 ? null : keyAndDefault.Substring(colon + 1);
            string value;
            if (LastSettings.TryGetValue(key, out value))
            {
                try
                {
                    return ConvertValue<T>(value);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError("LastSetting " + xmlName + "/" + key + "=" + value + ": " + ex.Message);
                }
            }
            if (defaultValue == null)
                return default(T);
            return ConvertValue<T>(defaultValue);
        }

        /// <summary>
        /// Keeps value under key (the part before a ':' when the key is written "Name:Default").
        /// It reaches the user's file with UnloadLastSetting.
        /// </summary>
        public static void WriteValue(string key, object value)
        {
            string text = value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
            lock (sync)
            {
                LastSettings[GetKey(key)] = text;
            }
        }

        /// <summary>
        /// Writes every setting, shortcut and hot-key preset to the user's files. A preset file
        /// whose preset was removed is deleted.
        /// </summary>
        public static void UnloadLastSetting()
        {
            lock (sync)
            {
                LoadLastSetting();
                try
                {
                    Directory.CreateDirectory(userFolder);
                    XElement root = new XElement("LastSetting",
                        new XElement("Settings", lastSettings.Select(s => CreateSetting(s.Key, s.Value))),
                        new XElement("CustomKeys", lastSettingsCustomKeyDic.Select(s =>
                            new XElement("CustomKey", new XAttribute("Key", s.Key), s.Value.Select(v => CreateSetting(v.Key, v.Value))))));
                    root.Save(Path.Combine(userFolder, SettingFileName));

                    string hotKeyFolder = Path.Combine(userFolder, HotKeyFolderName);
                    Directory.CreateDirectory(hotKeyFolder);
                    foreach (var preset in hotKeyLastsetting)
                    {
                        string dir = Path.GetDirectoryName(preset.Key);
                        if (!string.IsNullOrEmpty(dir))
                            Directory.CreateDirectory(dir);
                        new XElement("HotKey", preset.Value.Select(v => CreateSetting(v.Key, v.Value))).Save(preset.Key);
                    }
                    foreach (string file in Directory.GetFiles(hotKeyFolder, "*.xml"))
                    {
                        if (!hotKeyLastsetting.Keys.Any(k => string.Equals(Path.GetFullPath(k), Path.GetFullPath(file), StringComparison.OrdinalIgnoreCase)))
                            File.Delete(file);
                    }
                    LogHelper.LogInfo("LastSetting saved to " + userFolder);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }
        }

        #endregion Read and write

        #region Private

        /// <summary>
        /// Reads the defaults and lays the user's values over them, once.
        /// </summary>
        private static void LoadLastSetting()
        {
            if (lastSettings != null)
                return;
            lock (sync)
            {
                if (lastSettings != null)
                    return;
                var settings = new Dictionary<string, string>();
                var customKeys = new Dictionary<string, Dictionary<string, string>>();
                var hotKeys = new Dictionary<string, Dictionary<string, string>>();
                try
                {
                    XElement defaults = LoadXml(Path.Combine(defaultFolder, SettingFileName));
                    XElement user = LoadXml(Path.Combine(userFolder, SettingFileName));
                    ReadSettings(defaults?.Element("Settings"), settings);
                    ReadSettings(user?.Element("Settings"), settings);
                    // The user's shortcuts replace the default list as a whole once saved.
                    XElement custom = user?.Element("CustomKeys") ?? defaults?.Element("CustomKeys");
                    if (custom != null)
                    {
                        foreach (XElement item in custom.Elements("CustomKey"))
                        {
                            var values = new Dictionary<string, string>();
                            ReadSettings(item, values);
                            customKeys[(string)item.Attribute("Key")] = values;
                        }
                    }

                    // On the first start the default presets are copied to the user's folder, so
                    // each preset key is the path of a file that exists.
                    string hotKeyFolder = Path.Combine(userFolder, HotKeyFolderName);
                    string defaultHotKeyFolder = Path.Combine(defaultFolder, HotKeyFolderName);
                    if (!Directory.Exists(hotKeyFolder))
                    {
                        Directory.CreateDirectory(hotKeyFolder);
                        if (Directory.Exists(defaultHotKeyFolder))
                        {
                            foreach (string file in Directory.GetFiles(defaultHotKeyFolder, "*.xml"))
                                File.Copy(file, Path.Combine(hotKeyFolder, Path.GetFileName(file)));
                        }
                    }
                    foreach (string file in Directory.GetFiles(hotKeyFolder, "*.xml").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                    {
                        var values = new Dictionary<string, string>();
                        ReadSettings(LoadXml(file), values);
                        hotKeys[file] = values;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                lastSettingsCustomKeyDic = customKeys;
                hotKeyLastsetting = hotKeys;
                lastSettings = settings;
            }
        }

        private static XElement LoadXml(string path)
        {
            if (!File.Exists(path))
                return null;
            try
            {
                return XElement.Load(path);
            }
            catch (Exception ex)
            {
                LogHelper.LogError("LastSetting file " + path + ": " + ex.Message);
                return null;
            }
        }

        private static void ReadSettings(XElement parent, Dictionary<string, string> values)
        {
            if (parent == null)
                return;
            foreach (XElement item in parent.Elements("Setting"))
            {
                string key = (string)item.Attribute("Key");
                if (!string.IsNullOrEmpty(key))
                    values[key] = (string)item.Attribute("Value") ?? string.Empty;
            }
        }

        private static XElement CreateSetting(string key, string value)
        {
            return new XElement("Setting", new XAttribute("Key", key), new XAttribute("Value", value ?? string.Empty));
        }

        /// <summary>
        /// "Name:Default" gives Name; a key without a colon is returned as it is.
        /// </summary>
        private static string GetKey(string key)
        {
            int colon = key.IndexOf(':');
            return colon < 0 ? key : key.Substring(0, colon);
        }

        private static T ConvertValue<T>(string value)
        {
            Type type = typeof(T);
            if (type.IsEnum)
                return (T)Enum.Parse(type, value, true);
            if (type == typeof(string))
                return (T)(object)value;
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        #endregion Private
    }
}
