/*
 * The update engine: asks the deploy server at TsConnectorParameters.DeployUri for the version of
 * TsConnectorParameters.AppName ({DeployUri}/{AppName}.version) and tells the display when it is
 * newer than this program's version; UpdateNow downloads the package ({DeployUri}/{AppName}.zip)
 * into the base folder, telling the display its progress, unpacks it into the program's own folder
 * and tells the display its completion; RestartNow starts the program again and raises QuitConfirm.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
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
        /// Each of the package's files that exists beside the program is deleted before it is
        /// written, so a running program's files are replaced rather than rewritten in place.
        /// </summary>
        public override void UpdateNow()
        {
            var package = Path.Combine(TsConnectorParameters.BaseFolder, Path.GetFileName(PackageUri));
            using (var response = _client.GetAsync(PackageUri, HttpCompletionOption.ResponseHeadersRead).Result.EnsureSuccessStatusCode())
            using (var source = response.Content.ReadAsStreamAsync().Result)
            using (var target = File.Create(package))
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

            using (var archive = new ZipArchive(File.OpenRead(package)))
            {
                foreach (var entry in archive.Entries.Where(x => x.Name.Length > 0))
                {
                    var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.Delete(path);
                    using (var source = entry.Open())
                    using (var target = File.Create(path))
                    {
                        source.CopyTo(target);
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
