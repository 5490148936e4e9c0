using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SilentImageUtilities
{
    /// <summary>
    /// The program's preferences: one <c>key=value</c> line each in
    /// <c>&lt;ApplicationData&gt;/Calbemex/MapView.prefs</c>. The file is read on the first
    /// <see cref="GetInstance"/> and written by <see cref="Save"/>. Keys are case-sensitive.
    /// </summary>
    public class UserPrefs
    {
        #region Fields

        private static readonly object instanceLock = new object();
        private static UserPrefs instance;

        private readonly SortedDictionary<string, string> values = new SortedDictionary<string, string>(StringComparer.Ordinal);
        private readonly string filePath;

        #endregion

        #region Construction

        private UserPrefs(string filePath)
        {
            this.filePath = filePath;
            this.Load();
        }

        /// <summary>
        /// The one preferences object; the file is loaded the first time this is called.
        /// </summary>
        public static UserPrefs GetInstance()
        {
            lock (instanceLock)
            {
                if (instance == null)
                {
                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Calbemex");
                    instance = new UserPrefs(Path.Combine(folder, GlobalFunctions.GetAppName() + ".prefs"));
                }
                return instance;
            }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// The stored value of <paramref name="key"/>, or <paramref name="defaultValue"/> when
        /// the key has no value.
        /// </summary>
        public string Get(string key, string defaultValue)
        {
            lock (this.values)
            {
                string value;
                if (key != null && this.values.TryGetValue(key, out value))
                {
                    return value;
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// Stores <paramref name="value"/> under <paramref name="key"/> (kept in memory until
        /// <see cref="Save"/>). A null value removes the key.
        /// </summary>
        public void Set(string key, string value)
        {
            if (key == null)
            {
                return;
            }
            lock (this.values)
            {
                if (value == null)
                {
                    this.values.Remove(key);
                }
                else
                {
                    this.values[key] = value;
                }
            }
        }

        /// <summary>
        /// Writes every preference to the prefs file, creating its folder when needed.
        /// </summary>
        public void Save()
        {
            StringBuilder text = new StringBuilder();
            lock (this.values)
            {
                foreach (KeyValuePair<string, string> pair in this.values)
                {
                    // A value is one line: a line break in it would end the entry.
                    text.Append(pair.Key).Append('=').Append(pair.Value.Replace("\r", " ").Replace("\n", " ")).Append('\n');
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(this.filePath));
            File.WriteAllText(this.filePath, text.ToString(), new UTF8Encoding(false));
        }

        #endregion

        #region Private Members

        private void Load()
        {
            if (!File.Exists(this.filePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(this.filePath, Encoding.UTF8))
            {
                int split = line.IndexOf('=');
                if (split <= 0)
                {
                    continue;
                }
                this.values[line.Substring(0, split)] = line.Substring(split + 1);
            }
        }

        #endregion
    }
}
