/*
 * Gzips Nancy responses after each request when the client accepts gzip, the response's mime type
 * is one of GzipCompressionSettings' and its body is at least the settings' minimum size; the
 * compressed body is sent with Content-Encoding: gzip.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Nancy;
using Nancy.Bootstrapper;

namespace CYSAREX.Connector.WebServer.Pipelines.Gzip
{
    public static class GzipCompression
    {
        private static readonly GzipCompressionSettings Settings = new GzipCompressionSettings();

        public static void EnableGzipCompression(IPipelines pipelines)
        {
            pipelines.AfterRequest.AddItemToEndOfPipeline(CompressResponse);
        }

        private static void CompressResponse(NancyContext context)
        {
            var response = context.Response;

            if (!context.Request.Headers.AcceptEncoding.Any(x => x.IndexOf("gzip", StringComparison.OrdinalIgnoreCase) >= 0))
                return;

            if (response.ContentType == null ||
                !Settings.MimeTypes.Any(x => x.Equals(response.ContentType.Split(';')[0].Trim(), StringComparison.OrdinalIgnoreCase)))
                return;

            // The body is written once into memory to learn its size; it is then sent from there,
            // by a plain response that replaces this one. A view comes wrapped in a response that
            // renders only in PreExecute, so run that first; the plain response has nothing left
            // to render.
            response.PreExecute(context).Wait();

            byte[] body;
            using (var stream = new MemoryStream())
            {
                response.Contents(stream);
                body = stream.ToArray();
            }

            if (body.Length < Settings.MinimumBytes)
            {
                context.Response = Sent(response, body);
                return;
            }

            byte[] compressed;
            using (var stream = new MemoryStream())
            {
                using (var gzip = new GZipStream(stream, CompressionMode.Compress))
                    gzip.Write(body, 0, body.Length);
                compressed = stream.ToArray();
            }

            response.Headers["Content-Encoding"] = "gzip";
            if (response.Headers.ContainsKey("Content-Length"))
                response.Headers["Content-Length"] = compressed.Length.ToString();
            context.Response = Sent(response, compressed);
        }

        private static Response Sent(Response response, byte[] body)
        {
            var sent = new Response
            {
                StatusCode = response.StatusCode,
                ReasonPhrase = response.ReasonPhrase,
                ContentType = response.ContentType,
                Headers = response.Headers,
                Contents = s => s.Write(body, 0, body.Length)
            };
            foreach (var cookie in response.Cookies)
                sent.Cookies.Add(cookie);
            return sent;
        }
    }
}
