using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using PelreNor.Models.Definitions;

namespace PelreNor.Models
{
    /// <summary>
    /// Reads the update manifest (SYROVOUpdate: the latest keymap tool and firmware versions, each
    /// under "latestVersion") from the address in the settings.
    /// </summary>
    public class UpdateChecker
    {
        private const string LatestVersionKey = "latestVersion";

        private readonly LiteralResourcesLoader literalResources;
        private readonly KeyboardData keyboardData;

        public UpdateChecker(LiteralResourcesLoader literalResources, KeyboardData keyboardData)
        {
            this.literalResources = literalResources;
            this.keyboardData = keyboardData;
        }

        public string LatestToolVersion { get; private set; }

        public string LatestFirmVersion { get; private set; }

        /// <summary>Reads the manifest through the system proxy.</summary>
        public Task<UpdateCheckingResult> GetLatestVersion()
        {
            return GetLatestVersion(() => new HttpClientHandler());
        }

        /// <summary>Reads the manifest through the given proxy, signing in with the user name and password.</summary>
        public Task<UpdateCheckingResult> GetLatestVersion(string url, string username, string password)
        {
            return GetLatestVersion(() => new HttpClientHandler
            {
                Proxy = new WebProxy(url) { Credentials = new NetworkCredential(username, password) },
            });
        }

        /// <summary>The system proxy's address for the manifest; the manifest's own address when there is none.</summary>
        public string GetProxyUrl()
        {
            return WebRequest.GetSystemWebProxy().GetProxy(new Uri(literalResources.UpdateCheckUrl)).ToString();
        }

        /// <summary>Visible when the tool or the keyboard's running firmware is older than the latest.</summary>
        public async Task<Visibility> CheckUpdateResult()
        {
            if (await GetLatestVersion() != UpdateCheckingResult.Success)
            {
                return Visibility.Hidden;
            }
            var isToolOld = ToolUtility.CompareToolVersion(ToolUtility.GetToolVersion(), LatestToolVersion) < 0;
            var isFirmOld = keyboardData.RunningFirmware == RunningFirmwareState.AppFirmware
                && ToolUtility.CompareFirmVersion(keyboardData.FirmVersion, LatestFirmVersion) < 0;
            return isToolOld || isFirmOld ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>InternetError for anything that keeps the manifest from being read, 407 aside.</summary>
        private async Task<UpdateCheckingResult> GetLatestVersion(Func<HttpClientHandler> createHandler)
        {
            try
            {
                using (var client = new HttpClient(createHandler()) { Timeout = TimeSpan.FromSeconds(10) })
                using (var response = await client.GetAsync(literalResources.UpdateCheckUrl))
                {
                    if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        return UpdateCheckingResult.ProxyAuthenticationError;
                    }
                    response.EnsureSuccessStatusCode();
                    var update = JsonConvert.DeserializeObject<SYROVOUpdate>(await response.Content.ReadAsStringAsync());
                    LatestToolVersion = update.keymapTool[LatestVersionKey];
                    LatestFirmVersion = update.firmware[LatestVersionKey];
                    return UpdateCheckingResult.Success;
                }
            }
            catch (Exception)
            {
                return UpdateCheckingResult.InternetError;
            }
        }
    }
}
