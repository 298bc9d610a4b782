using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace shortcut._Handlers
{
    /// <summary>
    /// The program's settings, kept as one JSON object of names and values in "config.json" in the
    /// per-user config folder.
    /// </summary>
    class ConfigHandler
    {
        /// <summary>
        /// One reader or writer at a time, so settings written at once are all kept.
        /// </summary>
        private static readonly SemaphoreSlim fileLock = new SemaphoreSlim(1, 1);

        public static string ConfigPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "shortcut");
        }

        private static string ConfigFile()
        {
            return Path.Combine(ConfigPath(), "config.json");
        }

        /// <summary>
        /// The stored value, or null when the key or the file is not there.
        /// </summary>
        public async Task<string> GetConfigSettingAsync(string key)
        {
            await fileLock.WaitAsync();
            try
            {
                string value;
                return ReadSettings().TryGetValue(key, out value) ? value : null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                fileLock.Release();
            }
        }

        /// <summary>
        /// Creates the folder and the file when missing.
        /// </summary>
        public async Task<bool> SetConfigSettingAsync(string key, string value)
        {
            await fileLock.WaitAsync();
            try
            {
                Dictionary<string, string> settings = ReadSettings();
                settings[key] = value;
                Directory.CreateDirectory(ConfigPath());
                File.WriteAllText(ConfigFile(), JsonConvert.SerializeObject(settings, Formatting.Indented));
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                fileLock.Release();
            }
        }

        private static Dictionary<string, string> ReadSettings()
        {
            if (!File.Exists(ConfigFile()))
            {
                return new Dictionary<string, string>();
            }
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(ConfigFile())) ?? new Dictionary<string, string>();
        }
    }
}
