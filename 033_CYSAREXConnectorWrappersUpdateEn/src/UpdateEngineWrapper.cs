/*
 * The update engine: asks the deploy server at TsConnectorParameters.DeployUri for the version of
 * TsConnectorParameters.AppName ({DeployUri}/{AppName}.version) and tells the display when it is
 * newer than this program's version; UpdateNow downloads the package ({DeployUri}/{AppName}.zip)
 * into the base folder, telling the display its progress and completion; RestartNow starts the
 * program again and quits this one through the same path as a quit request.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Parameters;

namespace CYSAREX.Connector.Wrappers.UpdateEngine
{
    public class UpdateEngineWrapper : BaseUpdateEngineWrapper
    {
        private readonly HttpClient _client = new HttpClient();

        private string PackageUri => $"{TsConnectorParameters.DeployUri.TrimEnd('/')}/{TsConnectorParameters.AppName}.zip";

        public override void CheckForUpdateAvailable()
        {
            var available = _client.GetStringAsync($"{TsConnectorParameters.DeployUri.TrimEnd('/')}/{TsConnectorParameters.AppName}.version").Result;

            if (Version.Parse(available.Trim()) > Version.Parse(TsConnectorParameters.Version))
            {
                UpdateEvents.RaiseDisplayUpdateForUpdateAvailable();
            }
        }

        /// <summary>
        /// The progress is told once for each whole percent reached, while the package is read.
        /// </summary>
        public override void UpdateNow()
        {
            using (var response = _client.GetAsync(PackageUri, HttpCompletionOption.ResponseHeadersRead).Result.EnsureSuccessStatusCode())
            using (var source = response.Content.ReadAsStreamAsync().Result)
            using (var target = File.Create(Path.Combine(TsConnectorParameters.BaseFolder, Path.GetFileName(PackageUri))))
            {
                var length = response.Content.Headers.ContentLength ?? 0;
                var buffer = new byte[81920];
                long received = 0;
                var progress = -1;
                int read;
                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    target.Write(buffer, 0, read);
                    received += read;
                    var percent = length > 0 ? (int) (received * 100 / length) : 0;
                    if (percent != progress)
                    {
                        progress = percent;
                        UpdateEvents.RaiseDisplayUpdateForUpdateProgress(progress);
                    }
                }
            }

            UpdateEvents.RaiseDisplayUpdateForUpdateComplete();
        }

        public override void RestartNow()
        {
            Process.Start(Assembly.GetEntryAssembly().Location);
            AppEvents.RaiseQuitConfirm();
        }
    }
}
