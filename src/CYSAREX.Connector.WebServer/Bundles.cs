/*
 * Lists, in page order, the embedded front-end assets that the dashboard inlines: vendor and app
 * scripts, vendor and app stylesheets, and HTML sections. AssemblyHelper turns each app-relative
 * path into a manifest resource name, so a file loads only if it is embedded under the same folder
 * path. An entry with no matching resource does not fail the page; it renders empty and logs an
 * error.
 */
using System.Collections.Generic;

namespace CYSAREX.Connector.WebServer
{
    /// <summary>
    /// The lists are public, mutable static fields, so anything added or removed at runtime affects
    /// every later render of the dashboard page.
    /// </summary>
    public static class Bundles
    {
        /// <summary>
        /// Every path is formatted into this template: for example "js/App.js" becomes
        /// "~/FrontEnd/Assets/js/App.js", which AssemblyHelper maps to BaseName plus
        /// ".FrontEnd.Assets.js.App.js".
        /// </summary>
        private const string BasePath = "~/FrontEnd/Assets/{0}";

        #region VendorJavaScript

        /// <summary>
        /// Each script becomes its own script block, in exactly this order. A file that uses
        /// another file's globals while loading must therefore come after it. In this list all quo
        /// files precede the Lungo files, Lungo.js precedes its modules, and FontAwesome comes
        /// last.
        /// </summary>
        public static List<string> VendorJavaScript = new List<string>
        {
            // Vendor Libraries
            // Base
            string.Format(BasePath, "vendor/lodash/lo-dash.js"),
            string.Format(BasePath, "vendor/sortable/sortable.js"),

            // Quo
            string.Format(BasePath, "vendor/quo/js/quo.js"),
            string.Format(BasePath, "vendor/quo/js/quo.ajax.js"),
            string.Format(BasePath, "vendor/quo/js/quo.css.js"),
            string.Format(BasePath, "vendor/quo/js/quo.element.js"),
            string.Format(BasePath, "vendor/quo/js/quo.environment.js"),
            string.Format(BasePath, "vendor/quo/js/quo.events.js"),
            string.Format(BasePath, "vendor/quo/js/quo.output.js"),
            string.Format(BasePath, "vendor/quo/js/quo.query.js"),
            string.Format(BasePath, "vendor/quo/js/quo.gestures.js"),
            string.Format(BasePath, "vendor/quo/js/quo.gestures.basic.js"),
            string.Format(BasePath, "vendor/quo/js/quo.gestures.drag.js"),
            string.Format(BasePath, "vendor/quo/js/quo.gestures.pinch.js"),
            string.Format(BasePath, "vendor/quo/js/quo.gestures.rotation.js"),
            string.Format(BasePath, "vendor/quo/js/quo.gestures.swipe.js"),

            // Lungo
            string.Format(BasePath, "vendor/lungo/js/Lungo.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Attributes.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Cache.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Constants.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Core.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Dom.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Events.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Fallback.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Init.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Notification.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Resource.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Scroll.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Service.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Router.Phone.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Router.Tablet.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Aside.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Section.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Article.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Boot.Data.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Boot.Device.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Boot.Events.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Boot.Layout.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Element.Cache.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Element.Carousel.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Element.Count.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Element.Loading.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Element.Menu.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Element.Progress.js"),
            string.Format(BasePath, "vendor/lungo/js/Lungo.Element.Pull.js"),

            //FontAwesome
            string.Format(BasePath, "vendor/fontawesome/regular.js"),
            string.Format(BasePath, "vendor/fontawesome/fontawesome.js"),
        };

        #endregion

        #region AppJavaScript

        /// <summary>
        /// App scripts form a separate block from the vendor scripts, and Index.html decides where
        /// each block sits in the page. Within this block App.js comes first, then configuration,
        /// logging and services, then the integration and feature modules.
        /// </summary>
        public static List<string> AppJavaScript = new List<string>
        {
            //App
            string.Format(BasePath, "js/App.js"),
            string.Format(BasePath, "js/App.Configuration.js"),
            string.Format(BasePath, "js/App.Logger.js"),
            string.Format(BasePath, "js/App.Services.js"),

            // ajax
            string.Format(BasePath, "js/App.Api.js"),
            string.Format(BasePath, "js/App.Notify.js"),
            string.Format(BasePath, "js/App.Multilang.js"),
            string.Format(BasePath, "js/App.Update.js"),
            string.Format(BasePath, "js/App.Templates.js"),
            string.Format(BasePath, "js/App.Render.js"),
            string.Format(BasePath, "js/App.Utils.js"),

            // App Extension
            string.Format(BasePath, "js/App.Racetec.js"),
            string.Format(BasePath, "js/App.Cronometrar.js"),
            string.Format(BasePath, "js/App.Csv.js"),
            string.Format(BasePath, "js/App.Socket.js"),
            string.Format(BasePath, "js/App.Copernico.js"),
            string.Format(BasePath, "js/App.Remote.js"),
            string.Format(BasePath, "js/App.TimingPoints.js"),
            string.Format(BasePath, "js/App.Points.js"),
            string.Format(BasePath, "js/App.Display.js"),
            string.Format(BasePath, "js/App.Events.js"),

            // Last view
            string.Format(BasePath, "js/App.Discoveries.js"),
            string.Format(BasePath, "js/App.Banned.js"),
            string.Format(BasePath, "js/App.Waves.js"),
            string.Format(BasePath, "js/App.ChipBatteries.js"),
        };

        #endregion

        #region VendorCss
        //Estilos obteni­dos de el vendor para y para expandir los otros
        public static List<string> VendorCss = new List<string>
        {
            string.Format(BasePath, "vendor/lungo/css/lungo.css"),
            string.Format(BasePath, "vendor/lungo/css/lungo.icon.css"),
        };
        #endregion

        #region AppCss

        /// <summary>
        /// Each stylesheet becomes its own style block tagged with its path. Whether theme rules
        /// win over the Lungo rules depends on where Index.html places AppCSS relative to
        /// VendorCSS, because CSS rules of equal specificity resolve by order.
        /// </summary>
        public static List<string> AppCss = new List<string>
        {
            string.Format(BasePath, "css/theme.css")
        };

        #endregion

        #region SectionsHtml

        /// <summary>
        /// Sections are concatenated as raw HTML with no wrapper or separator, so each file must be
        /// a complete fragment. An unembedded file contributes nothing to the page apart from a
        /// logged error.
        /// </summary>
        public static List<string> SectionsHtml = new List<string>
        {
            string.Format(BasePath, "sections/tsConnector.html"),
            string.Format(BasePath, "sections/addPoint.html"),
            string.Format(BasePath, "sections/addTimingPoint.html"),
            string.Format(BasePath, "sections/rewindPoint.html"),

            //class
            string.Format(BasePath, "sections/zenvoVikLogin.html"),
            string.Format(BasePath, "sections/zenvoVikRaces.html"),

            // Configuration
            string.Format(BasePath, "sections/racetecConfig.html"),
            string.Format(BasePath, "sections/cronometrarConfig.html"),
            string.Format(BasePath, "sections/csvConfig.html"),
            string.Format(BasePath, "sections/socketConfig.html"),
            string.Format(BasePath, "sections/copernicoConfig.html"),

            //ajax
            string.Format(BasePath, "sections/update.html"),

            // Extras
            string.Format(BasePath, "sections/discoveries.html"),
            string.Format(BasePath, "sections/banned.html"),
            string.Format(BasePath, "sections/waves.html"),
            string.Format(BasePath, "sections/chipBatteries.html"),
        };

        #endregion
    }
}
