/*
 * Reads text files embedded as manifest resources in the executing assembly, turning app-relative
 * URLs into resource names; the bootstrapper also uses its Assembly and BaseName to locate
 * embedded views.
 */
using System;
using System.Reflection;
using System.IO;

using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.WebServer
{
    class AssemblyHelper
    {
        protected static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(AssemblyHelper));

        internal static Assembly Assembly { get; }

        internal static string[] Contents { get; }

        internal static string BaseName { get; }

        static AssemblyHelper()
        {
            Assembly = Assembly.GetExecutingAssembly();
            Contents = Assembly.GetManifestResourceNames();
            // BaseName is the simple assembly name, the part of FullName before the first comma.
            BaseName = Assembly.FullName.Split(',')[0];
        }

        public static string GetFileContent(string url)
        {
            string contents = string.Empty;

            // Formatear nombre de recurso: Aliases, namespace y separador
            string resource = url.Replace("~/", "").Replace("/", ".");
            // Example: "~/FrontEnd/Assets/css/theme.css" becomes "FrontEnd.Assets.css.theme.css",
            // and BaseName plus a dot is put in front; a leading dot left by a URL starting with
            // "/" is not doubled.
            string path = BaseName + (resource.StartsWith(".") ? "" : ".") + resource;

            using (Stream oStream = Assembly.GetManifestResourceStream(path))
            {
                // A resource that is not embedded gives a null stream, so the method logs it and
                // returns an empty string instead of throwing.
                if (null != oStream)
                {
                    using (StreamReader oStreamReader = new StreamReader(oStream))
                    {
                        contents = oStreamReader.ReadToEnd();
                    }
                }
                else
                    Logger.Error("Resource not embedded [" + url + "]");
            }

            return contents;
        }
    }
}
