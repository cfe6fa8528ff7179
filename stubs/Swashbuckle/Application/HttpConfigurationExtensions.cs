/*
 * A stand-in for the Swagger library used by the web server: EnableSwagger reads the docs settings
 * and maps swagger/docs/{apiVersion} on the Web API configuration, answered by SwaggerDocsHandler.
 */
using System;
using System.Web.Http;

namespace Swashbuckle.Application
{
    public static class HttpConfigurationExtensions
    {
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration httpConfig, Action<SwaggerDocsConfig> configure)
        {
            var config = new SwaggerDocsConfig();
            configure(config);

            var generator = new SwaggerGenerator(httpConfig, config);
            httpConfig.Routes.MapHttpRoute("swagger_docs", "swagger/docs/{apiVersion}", null, null, new SwaggerDocsHandler(generator));

            return new SwaggerEnabledConfiguration(httpConfig, generator);
        }
    }
}
