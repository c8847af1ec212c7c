/*
 * Keeps preferences as "key=value" strings in the Settings.UserPrefs string collection. Reads and
 * writes take the same lock. A save removes every entry for the key, appends the new one and saves
 * the settings at once. The bool overloads store the text of bool.ToString and read it back with
 * bool.TryParse.
 */
using Market_Customers.Properties;
using System.Collections.Specialized;

namespace Market_Customers.app_code.sync
{
    /// <summary>
    /// The program's preferences, kept as "key=value" entries in Settings.UserPrefs; an encrypted
    /// preference keeps its value through Protect.encrypt.
    /// </summary>
    public static class SecretStore
    {
        static readonly object sync = new object();

        public static string LoadPrefs(string key, string defaultValue, bool encrypted)
        {
            lock (sync)
            {
                StringCollection prefs = Settings.Default.UserPrefs;
                if (prefs != null)
                {
                    foreach (string entry in prefs)
                    {
                        // Matches on the prefix key + "=", so the key "mac" does not match
                        // "mac2=...". The first matching entry wins, and the value is everything
                        // after that "=", so it may itself contain "=".
                        if (entry.StartsWith(key + "="))
                        {
                            string value = entry.Substring(key.Length + 1);
                            // A null from decrypt falls back to defaultValue. A stored empty value
                            // returns "", not the default.
                            return (encrypted ? Protect.decrypt(value) : value) ?? defaultValue;
                        }
                    }
                }
                return defaultValue;
            }
        }

        public static bool LoadPrefs(string key, bool defaultValue, bool encrypted)
        {
            // Stored text is "True" or "False"; TryParse ignores case, and any other text yields
            // defaultValue.
            return bool.TryParse(LoadPrefs(key, defaultValue.ToString(), encrypted), out bool value) ? value : defaultValue;
        }

        public static void SavePrefs(string key, string value, bool encrypted)
        {
            lock (sync)
            {
                StringCollection prefs = Settings.Default.UserPrefs ?? new StringCollection();
                // Walks backwards so RemoveAt does not skip the entry that moves into the removed
                // slot; every duplicate of the key is dropped.
                for (int i = prefs.Count - 1; i >= 0; i--)
                {
                    if (prefs[i].StartsWith(key + "="))
                        prefs.RemoveAt(i);
                }
                prefs.Add(key + "=" + (encrypted ? Protect.encrypt(value) : value));
                // Assigning the collection back is what stores a newly created collection when
                // UserPrefs was null.
                Settings.Default.UserPrefs = prefs;
                Settings.Default.Save();
            }
        }

        public static void SavePrefs(string key, bool value, bool encrypted)
        {
            SavePrefs(key, value.ToString(), encrypted);
        }
    }
}
