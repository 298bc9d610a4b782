using Newtonsoft.Json;
using shortcut._Handlers;
using shortcut._Models;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace shortcut
{
    /// <summary>
    /// Talks to the school's server, whose address is the "api" appSetting. Paths are relative to
    /// that address.
    /// </summary>
    class APIHandler
    {
        private static readonly HttpClient client = new HttpClient { BaseAddress = new Uri(ConfigurationManager.AppSettings["api"]) };

        public async Task<List<School>> GetSchoolsAsync(string path)
        {
            try
            {
                return JsonConvert.DeserializeObject<Schools>(await client.GetStringAsync(path)).schools;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<string> GetPrintServerAsync(string path)
        {
            try
            {
                return await client.GetStringAsync(path);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<UpdateVersion> GetUpdateAsync(string path)
        {
            try
            {
                return JsonConvert.DeserializeObject<UpdateVersion>(await client.GetStringAsync(path));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The answer is read whatever its status: a refused login comes back with its error set.
        /// </summary>
        public async Task<UserToken> login(string username, string password)
        {
            try
            {
                var body = new StringContent(JsonConvert.SerializeObject(new { username, password }), Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync("/login", body);
                return JsonConvert.DeserializeObject<UserToken>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves the file under its own name in the config folder and returns its full path, or
        /// null when the server has no such file. The url is relative to the server or a full
        /// address.
        /// </summary>
        public async Task<string> DownloadAsync(string url)
        {
            try
            {
                Uri address = new Uri(client.BaseAddress, url);
                HttpResponseMessage response = await client.GetAsync(address);
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }
                response.EnsureSuccessStatusCode();

                Directory.CreateDirectory(ConfigHandler.ConfigPath());
                string path = Path.Combine(ConfigHandler.ConfigPath(), Path.GetFileName(address.LocalPath));
                File.WriteAllBytes(path, await response.Content.ReadAsByteArrayAsync());
                return path;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
