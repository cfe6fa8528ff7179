/*
 * Serves the dashboard page: the root route renders the embedded Index.html view and passes in, as
 * strings, every stylesheet, script and HTML section listed in Bundles, each read from embedded
 * resources and inlined.
 */
using System.Collections.Generic;
using System.Text;

using Nancy;

namespace CYSAREX.Connector.WebServer.Modules
{
    public class DashboardModule : NancyModule
    {
        #region Enum with css/js/html

        enum BuilderType
        {
            Html,
            Css,
            Js
        }

        #endregion

        #region Builder Script, CSS, Html

        /// <summary>
        /// Concatenates the resources in list order. A missing resource contributes an empty
        /// string, which AssemblyHelper logs, so a CSS or JS entry still produces an empty tag.
        /// </summary>
        private static string Builder(List<string> data, BuilderType builderType = BuilderType.Html)
        {
            StringBuilder sb = new StringBuilder();

            data.ForEach(x =>
            {
                switch (builderType)
                {
                    case BuilderType.Html:
                        sb.Append(AssemblyHelper.GetFileContent(x));
                        break;

                    case BuilderType.Css:
                        // data-resource holds the original path, for example
                        // ~/FrontEnd/Assets/css/theme.css, so each inlined block can be traced
                        // back to its file in the page source.
                        sb.AppendFormat(
                            "<style type=\"text/css\" data-resource=\"{1}\">\r\n{0}\r\n</style>",
                            AssemblyHelper.GetFileContent(x),
                            x
                        );
                        break;

                    case BuilderType.Js:
                        sb.AppendFormat(
                            "<script type=\"text/javascript\" data-resource=\"{1}\">\r\n{0}\r\n</script>",
                            AssemblyHelper.GetFileContent(x),
                            x
                        );
                        break;
                };
            });

            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// The builders run on every GET of "/", so each request reads all the resources again;
        /// nothing is cached here.
        /// </summary>
        public DashboardModule()
        {
            /* Dashboard -> WebServer Interface */
            Get["/"] = o =>
                    View["Index.html",
                                    new
                                    {
                                        VendorCSS = Builder(Bundles.VendorCss, BuilderType.Css),
                                        VendorJS = Builder(Bundles.VendorJavaScript, BuilderType.Js),
                                        AppCSS = Builder(Bundles.AppCss, BuilderType.Css),
                                        AppJS = Builder(Bundles.AppJavaScript, BuilderType.Js),
                                        Sections = Builder(Bundles.SectionsHtml, BuilderType.Html),
                                    }];
        }
    }
}
