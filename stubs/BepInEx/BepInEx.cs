// Stand-in for the BepInEx plugin loader's library (assembly BepInEx): not the loader, only the members
// the plugins call. A plugin's Config is BepInEx/config/<GUID>.cfg under the running program's folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = Version;
        }

        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInProcess : Attribute
    {
        public BepInProcess(string ProcessName) => this.ProcessName = ProcessName;

        public string ProcessName { get; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            BepInPlugin info = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Logger = new ManualLogSource(info.Name);
            Config = new ConfigFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BepInEx", "config", info.GUID + ".cfg"));
        }

        public ConfigFile Config { get; }

        protected ManualLogSource Logger { get; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string sourceName;

        public ManualLogSource(string sourceName) => this.sourceName = sourceName;

        public void LogInfo(object data) => Console.WriteLine($"[Info   :{sourceName}] {data}");

        public void LogFatal(object data) => Console.WriteLine($"[Fatal  :{sourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    public abstract class ConfigEntryBase
    {
        public string Section { get; protected set; }
        public string Key { get; protected set; }
        public abstract object BoxedValue { get; }
    }

    public class ConfigEntry<T> : ConfigEntryBase
    {
        internal ConfigEntry(string section, string key, T value)
        {
            Section = section;
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Setting Value here saves nothing and raises no event; in BepInEx a config entry's setter
        /// raises SettingChanged and, since SaveOnConfigSet is on by default, saves the file.
        /// </summary>
        public T Value { get; set; }

        public override object BoxedValue => Value;
    }

    public class ConfigFile
    {
        private readonly string configFilePath;
        private readonly Dictionary<(string, string), string> saved = new Dictionary<(string, string), string>();
        private readonly List<ConfigEntryBase> entries = new List<ConfigEntryBase>();

        /// <summary>
        /// Reads the values saved in the file, "[Section]" and "Key = Value" lines, if there is one.
        /// </summary>
        public ConfigFile(string configFilePath)
        {
            this.configFilePath = configFilePath;
            string section = "";
            foreach (string line in File.Exists(configFilePath) ? File.ReadAllLines(configFilePath) : new string[0])
            {
                int equals = line.IndexOf(" = ", StringComparison.Ordinal);
                if (line.StartsWith("["))
                {
                    section = line.Trim('[', ']');
                }
                else if (equals > 0)
                {
                    saved[(section, line.Substring(0, equals))] = line.Substring(equals + 3);
                }
            }
        }

        /// <summary>
        /// The entry holds the value saved under that section and key, else the default; the file is
        /// saved with it.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue)
        {
            // Binding the same section and key twice adds a second entry in this stub, whereas
            // BepInEx gives back the entry already bound.
            ConfigEntry<T> entry = new ConfigEntry<T>(section, key, saved.TryGetValue((section, key), out string text) ?
                (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture) : defaultValue);
            entries.Add(entry);
            Save();
            return entry;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(configFilePath));
            List<string> lines = new List<string>();
            foreach (IGrouping<string, ConfigEntryBase> section in entries.GroupBy(entry => entry.Section))
            {
                lines.Add($"[{section.Key}]");
                lines.AddRange(section.Select(entry => entry.Key + " = " + Convert.ToString(entry.BoxedValue, CultureInfo.InvariantCulture)));
                lines.Add("");
            }
            // The file has no header, type or default-value comment lines, unlike the file that
            // BepInEx writes.
            File.WriteAllLines(configFilePath, lines);
        }
    }
}
