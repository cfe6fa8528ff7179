/*
 * Exposes a POST endpoint that raises the application's quit-confirm event. Any exception thrown
 * while raising it is logged and answered with 409 Conflict instead of a server error.
 */
using System;
using System.Web.Http;

using CYSAREX.Connector.Events;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.WebServer.EndPoints.internals.v1
{
    public class AppController : ApiController
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(AppController));

        [Route("api/internalsv1/app/Quit")]
        [HttpPost]
        public IHttpActionResult Quit()
        {
            try
            {
                AppEvents.RaiseQuitConfirm();

                return Ok();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return Conflict();
            }
        }
    }
}
