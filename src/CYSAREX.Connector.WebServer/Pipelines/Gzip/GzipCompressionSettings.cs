/*
 * Holds the default gzip compression settings: a minimum size of 1024 bytes and a list of text,
 * JSON, XML and JavaScript MIME types. Both can be changed after construction.
 */
using System.Collections.Generic;

namespace CYSAREX.Connector.WebServer.Pipelines.Gzip
{
    public class GzipCompressionSettings
    {
        public GzipCompressionSettings()
        {
            this.MinimumBytes = 1024;
            this.MimeTypes = new List<string>
                {
                    "text/plain", "text/html", "text/xml", "text/css", "application/json",
                    "application/x-javascript", "application/atom+xml"
                };
        }

        public int MinimumBytes { get; set; }

        public IList<string> MimeTypes { get; set; }
    }
}
