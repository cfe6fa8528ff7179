/*
 * A stand-in for the Swagger library used by the web server: answers swagger/ui/index with a plain
 * HTML page that lists, for each configured version, a link to its document and its operations
 * (method, path, parameters), read from the same documents swagger/docs serves.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Swashbuckle.Application
{
    internal class SwaggerUiHandler : HttpMessageHandler
    {
        private readonly SwaggerGenerator _generator;

        internal SwaggerUiHandler(SwaggerGenerator generator)
        {
            _generator = generator;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var html = new StringBuilder("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>API</title></head>\n<body>\n");

            foreach (var version in _generator.ApiVersions)
            {
                var document = _generator.GetSwagger(version);

                html.AppendFormat("<h2>{0} ({1})</h2>\n<p><a href=\"../docs/{1}\">swagger/docs/{1}</a></p>\n<ul>\n",
                    WebUtility.HtmlEncode(document.info.title), WebUtility.HtmlEncode(version));

                foreach (var path in document.paths)
                    foreach (var operation in path.Value)
                        html.AppendFormat("<li>{0} {1} {2}</li>\n",
                            operation.Key.ToUpperInvariant(),
                            WebUtility.HtmlEncode(path.Key),
                            WebUtility.HtmlEncode(string.Join(", ", operation.Value.parameters.Select(x => x.name + " (" + x.@in + ")"))));

                html.Append("</ul>\n");
            }

            html.Append("</body>\n</html>\n");

            var response = request.CreateResponse(HttpStatusCode.OK);
            response.Content = new StringContent(html.ToString(), Encoding.UTF8, "text/html");

            return Task.FromResult(response);
        }
    }
}
