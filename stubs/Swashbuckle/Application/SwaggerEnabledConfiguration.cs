/*
 * A stand-in for the Swagger library used by the web server: what EnableSwagger returns;
 * EnableSwaggerUi maps swagger/ui/index, a page listing the operations of every configured version.
 * SwaggerUiConfig has no settings here: the web server sets none.
 */
using System;
using System.Web.Http;

namespace Swashbuckle.Application
{
    public class SwaggerEnabledConfiguration
    {
        private readonly HttpConfiguration _httpConfig;
        private readonly SwaggerGenerator _generator;

        internal SwaggerEnabledConfiguration(HttpConfiguration httpConfig, SwaggerGenerator generator)
        {
            _httpConfig = httpConfig;
            _generator = generator;
        }

        public void EnableSwaggerUi(Action<SwaggerUiConfig> configure)
        {
            configure(new SwaggerUiConfig());

            _httpConfig.Routes.MapHttpRoute("swagger_ui", "swagger/ui/index", null, null, new SwaggerUiHandler(_generator));
        }
    }

    public class SwaggerUiConfig
    {
    }
}
