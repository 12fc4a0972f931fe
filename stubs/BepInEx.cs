// Stand-in for the BepInEx mod loader (IL2CPP edition): the plug-in attributes, base class and a working config
// file. The loader itself is not rebuilt; stubs/Host does its part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BepInEx.Configuration;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// This stub keeps only GUID and drops Name and Version, which BepInEx keeps on the
        /// attribute.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
        }

        public readonly string GUID;
    }

    // Names the game's executable; the host stands in for the game, so nothing checks it.
    public class BepInProcess : Attribute
    {
        public BepInProcess(string ProcessName)
        {
        }
    }
}

namespace BepInEx.IL2CPP
{
    public abstract class BasePlugin
    {
        protected BasePlugin()
        {
            string guid = GetType().GetCustomAttribute<BepInPlugin>().GUID;
            Config = new ConfigFile(Path.Combine("BepInEx", "config", guid + ".cfg"));
        }

        public ConfigFile Config { get; }

        public abstract void Load();
    }
}

namespace BepInEx.Configuration
{
    // The plug-in's settings file: `[Section]` headers, each entry's description as a `##` comment, then `key = value`.
    public class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<(string, string), string> saved = new();
        private readonly List<(string Section, string Key, string Description, Func<object> Value)> entries = new();

        public ConfigFile(string path)
        {
            this.path = path;
            if (!File.Exists(path))
            {
                return;
            }
            string section = "";
            foreach (string line in File.ReadAllLines(path))
            {
                string text = line.Trim();
                int split = text.IndexOf('=');
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    section = text.Substring(1, text.Length - 2);
                }
                else if (!text.StartsWith("#") && split > 0)
                {
                    saved[(section, text.Substring(0, split).Trim())] = text.Substring(split + 1).Trim();
                }
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            return Bind(section, key, defaultValue, new ConfigDescription(description, null));
        }

        // The value saved under [section] and key, else the default; the file is written with every bound entry.
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription description)
        {
            T value = saved.TryGetValue((section, key), out string text) ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
            var entry = new ConfigEntry<T>(this, description.AcceptableValues, value);
            entries.Add((section, key, description.Description, () => entry.Value));
            Save();
            return entry;
        }

        internal void Save()
        {
            var text = new StringBuilder();
            foreach (var section in entries.GroupBy(entry => entry.Section))
            {
                text.AppendLine("[" + section.Key + "]").AppendLine();
                foreach (var entry in section)
                {
                    // Only the description is written, while BepInEx also writes the setting's
                    // type, its default and its acceptable range as `#` lines.
                    text.AppendLine("## " + entry.Description);
                    text.AppendLine(entry.Key + " = " + Convert.ToString(entry.Value(), CultureInfo.InvariantCulture)).AppendLine();
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text.ToString());
        }
    }

    public class ConfigEntry<T>
    {
        private readonly ConfigFile file;
        private readonly AcceptableValueBase range;
        private T value;

        internal ConfigEntry(ConfigFile file, AcceptableValueBase range, T value)
        {
            this.file = file;
            this.range = range;
            this.value = Clamp(value);
        }

        // Setting it clamps the value into its range and saves the file when the value changed.
        public T Value
        {
            get
            {
                return value;
            }
            set
            {
                T clamped = Clamp(value);
                if (!Equals(clamped, this.value))
                {
                    this.value = clamped;
                    file.Save();
                }
            }
        }

        private T Clamp(T value)
        {
            return range == null ? value : (T)range.Clamp(value);
        }
    }

    public class ConfigDescription
    {
        internal readonly string Description;
        internal readonly AcceptableValueBase AcceptableValues;

        /// <summary>
        /// The tags are dropped in this stub, unlike BepInEx, which keeps them on the description.
        /// </summary>
        public ConfigDescription(string description, AcceptableValueBase acceptableValues, params object[] tags)
        {
            Description = description;
            AcceptableValues = acceptableValues;
        }
    }

    public abstract class AcceptableValueBase
    {
        public abstract object Clamp(object value);
    }

    public class AcceptableValueRange<T> : AcceptableValueBase where T : IComparable
    {
        private readonly T min;
        private readonly T max;

        /// <summary>
        /// No check that minValue is below maxValue here, while BepInEx throws an ArgumentException
        /// when it is not.
        /// </summary>
        public AcceptableValueRange(T minValue, T maxValue)
        {
            min = minValue;
            max = maxValue;
        }

        public override object Clamp(object value)
        {
            if (min.CompareTo(value) > 0)
            {
                return min;
            }
            return max.CompareTo(value) < 0 ? max : value;
        }
    }
}
