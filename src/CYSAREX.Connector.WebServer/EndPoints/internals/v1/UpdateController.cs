/*
 * Starts a software update or a restart through the wrapper from UpdateEngineWrapperFactory; each
 * POST returns 200 once the wrapper call returns and 409, after logging, if it throws.
 */
using System;
using System.Web.Http;
using CYSAREX.Connector.Wrappers.UpdateEngine;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.WebServer.EndPoints.internals.v1
{
    public class UpdateController  : ApiController
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(UpdateController));

        [Route("api/internalsv1/update/confirm")]
        [HttpPost]
        public IHttpActionResult Confirm()
        {
            try
            {
                    // UpdateNow is awaited by nothing, but it is called synchronously, so the 200
                    // is only sent after it returns.
                    UpdateEngineWrapperFactory.GetWrapper().UpdateNow();
                    return Ok();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return Conflict();
            }
        }


        [Route("api/internalsv1/update/reset")]
        [HttpPost]
        public IHttpActionResult Reset()
        {
            try
            {
                UpdateEngineWrapperFactory.GetWrapper().RestartNow();
                return Ok();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message,ex);
                return Conflict();
            }
        }
    }
}
