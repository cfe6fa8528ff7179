/*
 * Exposes POST endpoints under api/internalsv1/point that take form-encoded fields, check that the
 * required keys are present, parse them into IP address, Guid, integer and date values, and pass
 * them to an action obtained from a factory on each request. Every endpoint follows the same
 * pattern: an empty form or a missing required key gives 400 with no body, and success gives 200
 * with no content. An ActionException thrown by the action becomes 400 with its message, except in
 * Remove. Any other exception, including parse failures, is logged and answered with 409 Conflict.
 * The static logger is the only state shared between requests.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http.Formatting;
using System.Web.Http;
using CYSAREX.Connector.Actions;
using CYSAREX.Connector.Actions.Connection;
using CYSAREX.Connector.Actions.Device;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.WebServer.EndPoints.internals.v1
{

    public class PointController : ApiController
    {

        /// <summary>
        /// Static so that one logger serves every request, since Web API creates a new controller
        /// instance per request.
        /// </summary>
        static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(PointController));

        /// <summary>
        /// Requires ipAddress and timingPoint. Both are parsed before the action runs, so malformed
        /// text never reaches the action.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/point/create")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Create(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest();

                if (string.IsNullOrEmpty(data["ipAddress"]))
                    return BadRequest();

                if (string.IsNullOrEmpty(data["timingPoint"]))
                    return BadRequest();

                // IPAddress.Parse rejects invalid text, and ToString re-emits it in canonical
                // form, so the action receives normalized text; for example "0:0:0:0:0:0:0:1"
                // becomes "::1". Invalid text throws FormatException, which ends in the general
                // handler as 409 rather than 400.
                var ipAddress = IPAddress.Parse(data["ipAddress"]).ToString();
                // Guid.Parse accepts the standard textual formats, with or without hyphens or
                // braces. Anything else throws FormatException and is answered with 409.
                var timingpoint = Guid.Parse(data["timingPoint"]);

                CreateLocalConnectionActionFactory.GetAction().Execute(new CreateLocalConnectionActionArguments(
                    ipAddress, timingpoint));

                return Ok();
            }
            catch (ActionException e)
            {
                // The action's own message becomes the 400 body, so the caller can display why the
                // request was refused.
                return BadRequest(e.Message);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                // 409 is returned for every unexpected error here. This includes values that
                // passed the emptiness checks but failed to parse.
                return Conflict();
            }
        }

        /// <summary>
        /// Only id is required. There is no ActionException branch, so an ActionException raised
        /// while removing is logged and answered with 409 instead of 400 with its message.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/point/remove")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Remove(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest();

                if (string.IsNullOrEmpty(data["id"]))
                    return BadRequest();

                RemoveDeviceActionFactory.GetAction().Execute(Guid.Parse(data["id"]));

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Same contract as Play, Sync, RewindClose and UndoRemove: a single required id field
        /// parsed as a Guid.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/point/pause")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Pause(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest();

                if (string.IsNullOrEmpty(data["id"]))
                    return BadRequest();

                var id = Guid.Parse(data["id"]);

                PauseDeviceActionFactory.GetAction().Execute(id);

                return Ok();
            }
            catch (ActionException e)
            {
                return BadRequest(e.Message);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        [System.Web.Http.Route("api/internalsv1/point/play")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Play(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest();

                if (string.IsNullOrEmpty(data["id"]))
                    return BadRequest();

                PlayDeviceActionFactory.GetAction().Execute(Guid.Parse(data["id"]));

                return Ok();
            }
            catch (ActionException e)
            {
                return BadRequest(e.Message);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        [System.Web.Http.Route("api/internalsv1/point/sync")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Sync(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest();

                if (string.IsNullOrEmpty(data["id"]))
                    return BadRequest();
            
                SyncRequestDeviceActionFactory.GetAction().Execute(Guid.Parse(data["id"]));

                return Ok();
            }
            catch (ActionException e)
            {
                return BadRequest(e.Message);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Requires id, Offset and SelectedTimingPointId; From and To are optional.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/point/rewind")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Rewind(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest();

                if (string.IsNullOrEmpty(data["id"]))
                    return BadRequest();

                if (string.IsNullOrEmpty(data["Offset"]))
                    return BadRequest();

                if (string.IsNullOrEmpty(data["SelectedTimingPointId"]))
                    return BadRequest();

                // An absent or empty From or To becomes null; otherwise Convert.ToDateTime parses
                // it with the server's current culture, so day and month order depends on that
                // culture. Offset goes through Convert.ToInt32, so "-30" gives -30, while "1.5"
                // throws FormatException and yields 409. The arguments are passed in the order
                // From, To, Offset, selected timing point, then device id.
                RewindRequestDeviceActionFactory.GetAction().Execute(new RewindRequestDeviceActionArguments(
                    string.IsNullOrEmpty(data["From"]) ? (DateTime?)null : Convert.ToDateTime(data["From"]),
                    string.IsNullOrEmpty(data["To"]) ? (DateTime?)null : Convert.ToDateTime(data["To"]),
                    Convert.ToInt32(data["Offset"]), Guid.Parse(data["SelectedTimingPointId"]), Guid.Parse(data["id"])));

                return Ok();
            }
            catch (ActionException e)
            {
                return BadRequest(e.Message);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        [System.Web.Http.Route("api/internalsv1/point/rewindclose")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult RewindClose(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest();

                if (string.IsNullOrEmpty(data["id"]))
                    return BadRequest();

                RewindEndRequestDeviceActionFactory.GetAction().Execute(Guid.Parse(data["id"]));

                return Ok();
            }
            catch (ActionException e)
            {
                return BadRequest(e.Message);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        [System.Web.Http.Route("api/internalsv1/point/undoremove")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult UndoRemove(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest();

                if (string.IsNullOrEmpty(data["id"]))
                    return BadRequest();

                UndoIgnoreDeviceActionFactory.GetAction().Execute(Guid.Parse(data["id"]));

                return Ok();
            }
            catch (ActionException e)
            {
                return BadRequest(e.Message);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Requires id, srcTimingPointId and destTimingPointId. The two timing point ids are parsed
        /// first so they can be compared.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/point/move")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Move(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest();

                if (string.IsNullOrEmpty(data["id"]))
                    return BadRequest();

                if (string.IsNullOrEmpty(data["srcTimingPointId"]))
                    return BadRequest();

                if (string.IsNullOrEmpty(data["destTimingPointId"]))
                    return BadRequest();

                var srcId = Guid.Parse(data["srcTimingPointId"]);
                var destId = Guid.Parse(data["destTimingPointId"]);

                // Moving a device onto the same timing point is treated as done and returns 200
                // without calling the action. In that case id is never parsed: with equal source
                // and destination, an id of "x" still gets 200.
                if (srcId == destId)
                    return Ok();

                // The device id is parsed only here, so a malformed id surfaces as 409 only when
                // the source and destination differ.
                MoveDeviceActionFactory.GetAction().Execute(new MoveDeviceActionArguments(
                    srcId, destId, Guid.Parse(data["id"])));

                return Ok();
            }
            catch (ActionException e)
            {
                return BadRequest(e.Message);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }
    }
}
