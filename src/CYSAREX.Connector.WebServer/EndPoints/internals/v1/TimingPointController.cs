/*
 * Lets the local UI add a manual timing point by name or remove one by its Guid, handing each
 * request to an action object fetched from a generic action manager. Create always builds a Manual
 * timing point. ActionException from creation comes back as 400 with its message, while other
 * exceptions are logged and answered with 409 Conflict.
 */
using System;
using System.Linq;
using System.Net.Http.Formatting;
using System.Web.Http;
using CYSAREX.Connector.Actions;
using CYSAREX.Connector.Actions.TimingPoint;
using CYSAREX.Connector.Providers.TimingPoint;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.WebServer.EndPoints.internals.v1
{
    public class TimingPointController : ApiController
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(TimingPointController));

        [Route("api/internalsv1/timingpoint/create")]
        [HttpPost]
        public IHttpActionResult Create(FormDataCollection data)
        {
            try
            {
                // Missing form data or an empty name gives 400 with an empty message before any
                // action runs.
                if (!data.Any())
                    return BadRequest(String.Empty);

                if (String.IsNullOrEmpty(data["name"]))
                    return BadRequest(String.Empty);
                string name = data["name"];

                // The TimingPointEntity type argument describes the action's response, but nothing
                // is read back here; the client only sees 200.
                BaseActionWithArgumentAndResponseManager<CreateTimingPointAction, CreateTimingPointActionArgument, TimingPointEntity>.GetAction().Execute(new CreateTimingPointActionArgument(name, TimingPointEntity.TimingPointType.Manual));
                
                return Ok();
            }
            catch (ActionException exception)
            {
                // ActionException is not logged; its message becomes the 400 body.
                return BadRequest(exception.Message);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message,ex);
                return Conflict();
            }
        }

        [Route("api/internalsv1/timingpoint/remove")]
        [HttpPost]
        public IHttpActionResult Remove(FormDataCollection data)
        {
            try
            {

                if (!data.Any())
                    return BadRequest(String.Empty);

                if (String.IsNullOrEmpty(data["guid"]))
                    return BadRequest(String.Empty);
                // Guid.Parse throws FormatException on a malformed value, and since Remove has no
                // ActionException handler, both that and any failure of the action end as a logged
                // 409 rather than 400.
                Guid guid = Guid.Parse(data["guid"]);


                BaseActionWithArgumentManager<RemoveTimingPointAction, Guid>.GetAction().Execute(guid);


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
