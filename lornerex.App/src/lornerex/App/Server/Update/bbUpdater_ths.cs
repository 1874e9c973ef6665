using lornerex.App.Server.Update.API;
using lornerex.App.Web;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace lornerex.App.Server.Update
{
    /// <summary>
    /// Application updates from the app server: asks for a newer version on the chosen channel,
    /// downloads the installer into the data folder and starts it. Off (Enabled false) without an
    /// API key.
    /// </summary>
    public class bbUpdater_ths
    {
        private static readonly bbSetting<bbUpdateChannel> _settingChannel = new bbSetting<bbUpdateChannel>("6c0f7a52-5d63-4f0e-9a5e-2f3b1c8d7e41", bbUpdateChannel.User, "Update.Channel");

        private volatile bool enabled;
        public bool Enabled { get => enabled; set => enabled = value; }

        internal bbUpdater_ths() { }

        public Task<bbUpdateChannel> GetChannelAsync() => _settingChannel.GetValueAsync();
        public Task SetChannelAsync(bbUpdateChannel channel) => _settingChannel.SetValueAsync(channel);

        /// <summary>
        /// Asks the server for an update. Never throws for a server failure: the error comes back in
        /// the response (OK false).
        /// </summary>
        public async Task<CheckUpdate_Response> CheckAsync()
        {
            var response = new CheckUpdate_Response();
            if (!Enabled)
            {
                response.ErrorCode = 1;
                response.ErrorMessage = "Updating is disabled.";
                return response;
            }
            try
            {
                var request = new CheckUpdate_Request
                {
                    AppID = bbApp.AppInfo.ID,
                    Version = bbApp.Version.Current.Version,
                    Channel = await GetChannelAsync(),
                    Platform = Environment.OSVersion.Platform.ToString()
                };
                var result = await Controller.CheckUpdate.CallAsync(new bbHttpSharedClient(bbAppServer.SERVER), request, Headers());
                // Only a version above the running one counts as an update.
                result.UpdateAvailable = result.UpdateAvailable && result.Version > bbApp.Version.Current.Version;
                return result;
            }
            catch (Exception ex)
            {
                response.SetException(ex);
                return response;
            }
        }

        /// <summary>
        /// Downloads the installer of the update into DataPath/update and returns its path.
        /// </summary>
        public async Task<string> DownloadAsync(CheckUpdate_Response update, bbAppProgress_ths progress, CancellationToken cancellationToken)
        {
            if (update == null || !update.UpdateAvailable || string.IsNullOrEmpty(update.DownloadUrl))
                throw new InvalidOperationException("No update to download.");

            string folder = Path.Combine(bbApp.AppInfo.DataPath, "update");
            Directory.CreateDirectory(folder);
            string name = string.IsNullOrEmpty(update.FileName) ? Path.GetFileName(new Uri(update.DownloadUrl).LocalPath) : Path.GetFileName(update.FileName);
            string target = Path.Combine(folder, name);

            var client = new bbHttpSharedClient(bbAppServer.SERVER).GetClient();
            using var request = new HttpRequestMessage(HttpMethod.Get, update.DownloadUrl);
            foreach (var h in Headers()) request.Headers.Add(h.Key, h.Value);
            using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            response.EnsureSuccessStatusCode();
            long total = response.Content.Headers.ContentLength ?? update.FileSize;
            await using var input = await response.Content.ReadAsStreamAsync(cancellationToken);
            await using (var output = File.Create(target))
            {
                byte[] buffer = new byte[81920];
                long done = 0;
                int read;
                while ((read = await input.ReadAsync(buffer, cancellationToken)) > 0)
                {
                    await output.WriteAsync(buffer.AsMemory(0, read), cancellationToken);
                    done += read;
                    if (total > 0) progress?.WriteProgress("Download", (int)(done * 100 / total));
                }
            }
            return target;
        }

        /// <summary>Starts the downloaded installer as its own process.</summary>
        public void RunInstaller(string installerPath)
        {
            if (!File.Exists(installerPath)) throw new FileNotFoundException("Installer not found", installerPath);
            Process.Start(new ProcessStartInfo(installerPath) { UseShellExecute = true });
        }

        private static Dictionary<string, string> Headers() => new Dictionary<string, string> { { Localization.API.LocProtocol.AppKeyHeader, bbApp.Server.ApiKey } };
    }
}
