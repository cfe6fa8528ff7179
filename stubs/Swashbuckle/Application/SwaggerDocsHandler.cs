/*
 * A stand-in for the Swagger library used by the web server: answers swagger/docs/{apiVersion}
 * with that version's Swagger 2.0 document as JSON, or 404 for a version that was not configured.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Swashbuckle.Application
{
    internal class SwaggerDocsHandler : HttpMessageHandler
    {
        private readonly SwaggerGenerator _generator;

        internal SwaggerDocsHandler(SwaggerGenerator generator)
        {
            _generator = generator;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var document = _generator.GetSwagger((string)request.GetRouteData().Values["apiVersion"]);

            if (document == null)
                return Task.FromResult(request.CreateResponse(HttpStatusCode.NotFound));

            var json = JsonConvert.SerializeObject(document, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

            var response = request.CreateResponse(HttpStatusCode.OK);
            response.Content = new StringContent(json, Encoding.UTF8, "application/json");

            return Task.FromResult(response);
        }
    }
}
