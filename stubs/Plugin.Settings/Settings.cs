// Stand-in for Xam.Plugins.Settings (its package is not served here). Written from the callers in
// this project: a key-value store kept in one file, so values last between runs. The file is named
// by the environment variable TOTALBATTLEHELPER_SETTINGS, else it lies in the user's local
// application data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        /// <summary>
        /// Every member here ignores fileName, so all settings share one file; in
        /// Xam.Plugins.Settings it picks a separate platform store.
        /// </summary>
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        long GetValueOrDefault(string key, long defaultValue, string fileName = null);
        DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, long value, string fileName = null);
        bool AddOrUpdateValue(string key, DateTime value, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    /// <summary>
    /// One "key=value" line a setting; backslashes and line breaks in values are escaped. The file
    /// is read on every get and written on every update.
    /// </summary>
    public class FileSettings : ISettings
    {
        private readonly object _lock = new object();

        public static string FilePath =>
            Environment.GetEnvironmentVariable("TOTALBATTLEHELPER_SETTINGS") is string path && path.Length > 0
                ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TotalBattleHelper", "settings.txt");

        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) =>
            Read(key) is string value ? bool.Parse(value) : defaultValue;

        public string GetValueOrDefault(string key, string defaultValue, string fileName = null) =>
            Read(key) ?? defaultValue;

        public long GetValueOrDefault(string key, long defaultValue, string fileName = null) =>
            Read(key) is string value ? long.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null) =>
            Read(key) is string value ? DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) : defaultValue;

        public bool AddOrUpdateValue(string key, bool value, string fileName = null) => Write(key, value.ToString());

        public bool AddOrUpdateValue(string key, string value, string fileName = null) => Write(key, value);

        public bool AddOrUpdateValue(string key, long value, string fileName = null) => Write(key, value.ToString(CultureInfo.InvariantCulture));

        public bool AddOrUpdateValue(string key, DateTime value, string fileName = null) => Write(key, value.ToString("o", CultureInfo.InvariantCulture));

        private string Read(string key)
        {
            lock (_lock)
            {
                return Load().TryGetValue(key, out var value) ? value : null;
            }
        }

        private bool Write(string key, string value)
        {
            lock (_lock)
            {
                var values = Load();
                values[key] = value ?? string.Empty;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                File.WriteAllLines(FilePath, values.Select(x => x.Key + "=" + Escape(x.Value)));
                return true;
            }
        }

        private static Dictionary<string, string> Load()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (var line in File.ReadAllLines(FilePath).Where(x => x.Contains("=")))
                {
                    var separator = line.IndexOf('=');
                    values[line.Substring(0, separator)] = Unescape(line.Substring(separator + 1));
                }
            }
            return values;
        }

        private static string Escape(string value) =>
            value.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");

        private static string Unescape(string value)
        {
            var result = new System.Text.StringBuilder();
            for (var i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    i++;
                    result.Append(value[i] == 'n' ? '\n' : value[i] == 'r' ? '\r' : value[i]);
                }
                else
                {
                    result.Append(value[i]);
                }
            }
            return result.ToString();
        }
    }
}
