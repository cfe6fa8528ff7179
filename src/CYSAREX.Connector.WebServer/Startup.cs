/*
 * OWIN startup that puts ASP.NET Web API, with Swagger documentation, in front of Nancy in one
 * pipeline. The Web API middleware is registered first, and requests that match no API route go on
 * to Nancy, which serves the dashboard, so the two registrations must stay in this order.
 */
using System;
using System.Linq;
using System.Web.Http;
using Nancy.Owin;
using Owin;
using Swashbuckle.Application;

namespace CYSAREX.Connector.WebServer
{
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            #region API Mapper

            // Configure Web API for self-host. 
            var config = new HttpConfiguration();
            config.EnableSwagger(c =>
            {
                c.MultipleApiVersions(
                    (apiDesc, version) =>
                    {
                        // The second segment of the relative path selects the Swagger version. For
                        // "api/internalsv1/csv/Config" it is "internalsv1", and the operation goes
                        // into each version whose name is contained in that segment, ignoring
                        // case.
                        var nameSpace = apiDesc.RelativePath.Split('/')[1];
                        return System.Globalization.CultureInfo.InvariantCulture.CompareInfo.IndexOf(nameSpace, version, System.Globalization.CompareOptions.IgnoreCase) >= 0;
                    },

                    info =>
                    {
                        // Under this rule the "hide" version only lists routes whose second
                        // segment contains "hide".
                        info.Version("hide", "Fake!")
                            .Contact(cc => cc.Name("Jane Developer").Email("dev@contact.example"))
                            .License(lc => lc.Name("@Telrinex SL").Url("http://telrinex.com/license"))
                            .TermsOfService("...Some terms of service...");

                        info.Version("internalsv1", "API V1 para las interacciones con dashboard")
                            .Contact(cc => cc.Name("Jane Developer").Email("dev@contact.example"))
                            .License(lc => lc.Name("@Telrinex SL").Url("http://telrinex.com/license"))
                            .TermsOfService("...Some terms of service...");

                        info.Version("adminv1", "API V1 para administracion del equipo")
                            .Contact(cc => cc.Name("Jane Developer").Email("dev@contact.example"))
                            .License(lc => lc.Name("@Telrinex SL").Url("http://telrinex.com/license"))
                            .TermsOfService("...Some terms of service...");
                    }
                );

                c.OperationFilter<OperationFilters>();
            })
            .EnableSwaggerUi(c =>
            {
            });

            config.MapHttpAttributeRoutes();

            // Fallback conventional route: a controller without attribute routes is sent to an
            // action named Do, with id optional.
            config.Routes.MapHttpRoute(
                "DefaultApi",
                "api/{controller}/{id}",
                new { id = RouteParameter.Optional, action = "Do" }
            );

            app.UseWebApi(config);
            #endregion

            // Nancy's error pages leave out stack traces.
            Nancy.StaticConfiguration.DisableErrorTraces = true;

            app.UseNancy();
        }
    }


    public class OperationFilters : Swashbuckle.Swagger.IOperationFilter
    {
        public void Apply(Swashbuckle.Swagger.Operation operation, Swashbuckle.Swagger.SchemaRegistry schemaRegistry, System.Web.Http.Description.ApiDescription apiDescription)
        {
            if (operation.parameters == null)
                return;

            operation.parameters.ToList().ForEach(x =>
            {
                // A parameter shown in the generated Swagger document as "value.CsvFolder" is
                // renamed "CsvFolder"; Replace removes every occurrence of "value.", not only the
                // leading one.
                if (x.name.StartsWith("value."))
                    x.name = x.name.Replace("value.", string.Empty);
            });
        }
    }
}
