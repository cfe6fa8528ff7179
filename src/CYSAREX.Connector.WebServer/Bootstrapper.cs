/*
 * Configures Nancy to gzip its responses and to find its views among the assembly's embedded
 * resources, under the FrontEnd.Views namespace.
 */
using Nancy;
using Nancy.Bootstrapper;
using Nancy.Conventions;
using Nancy.TinyIoc;
using Nancy.ViewEngines;
using CYSAREX.Connector.WebServer.Pipelines.Gzip;

namespace CYSAREX.Connector.WebServer
{
    public class Bootstrapper : DefaultNancyBootstrapper
    {
        // Registered before Nancy's startup looks for the embedded views.
        static Bootstrapper()
        {
            ResourceViewLocationProvider.RootNamespaces.Add(AssemblyHelper.Assembly, AssemblyHelper.BaseName + ".FrontEnd.Views");
        }

        protected override void ApplicationStartup(TinyIoCContainer container, IPipelines pipelines)
        {
            // The compression hooks go into the pipelines before the base startup runs.
            GzipCompression.EnableGzipCompression(pipelines);

            base.ApplicationStartup(container, pipelines);
        }

        protected override void ConfigureConventions(NancyConventions nancyConventions)
        {
        }

        protected override NancyInternalConfiguration InternalConfiguration => NancyInternalConfiguration.WithOverrides(OnConfigurationBuilder);
        private static void OnConfigurationBuilder(NancyInternalConfiguration x)
        {
            // With this provider, Nancy looks up views such as Index.html among the embedded
            // resources registered in the static constructor rather than on disk.
            x.ViewLocationProvider = typeof(ResourceViewLocationProvider);
        }
    }
}
