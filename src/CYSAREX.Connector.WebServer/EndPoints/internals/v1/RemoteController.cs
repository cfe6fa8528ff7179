/*
 * Exposes the remote results-service workflow to local callers: sign in with email and password,
 * load the race list, connect to one race by its id string, disconnect, and read the stored
 * service configuration. Every action goes through the wrapper returned by
 * RemoteWrapperManager.GetWrapper(). Races and Connect take their context from that wrapper's
 * session rather than from request data. Missing form fields give 400, and any unexpected
 * exception is logged and answered with 409 Conflict.
 */
using System;
using System.Linq;
using System.Net.Http.Formatting;
using System.Web.Http;
using CYSAREX.Connector.Providers.Managers.ZenvovikConfiguration;
using CYSAREX.Connector.Providers.ZenvovikConfiguration;
using CYSAREX.Connector.Wrappers.Remote;
using CYSAREX.Logger.Core.Log4netWrapper;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.WebServer.EndPoints.internals.v1
{
    public class RemoteController : ApiController
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof (RemoteController));

        [Route("api/internalsv1/remote/login")]
        [HttpPost]
        public IHttpActionResult Login(FormDataCollection data)
        {
            try
            {
                // An empty form, like a missing email or password, returns 400 with the same
                // localized message.
                if (!data.Any())
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                if(String.IsNullOrEmpty(data["email"]))
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                string email = data["email"];

                if (String.IsNullOrEmpty(data["password"]))
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                string password = data["password"];

                // A false result from the wrapper gives a bare 400 with no message; an exception
                // thrown by Login falls through to the 409 path.
                if (!RemoteWrapperManager.GetWrapper().Login(email,password))
                {
                    return BadRequest();
                }

                return Ok();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return Conflict();
            }    
        }

        [Route("api/internalsv1/remote/races")]
        [HttpGet]
        public IHttpActionResult Races()
        {
            try
            {
                // The Races call only reports success, taking the session's Enterprise as its
                // argument; the list is then read from the session's Races collection, not from
                // this return value.
                if (!RemoteWrapperManager.GetWrapper().Races(RemoteWrapperManager.GetWrapper().GetSession().Enterprise))
                    return this.BadRequest();

                // Date is nullable: with a value the field holds short date, a space and short
                // time in the server's current culture; when it is null both parts are null and
                // the concatenation yields a single space, not null.
                return
                    Ok(new
                    {
                        data = RemoteWrapperManager.GetWrapper().GetSession().Races.Select(
                            x =>
                                new
                                {
                                    name = x.Name,
                                    idRace = x.IdRace,
                                    numAtletas = x.NumAtletas,
                                    date = x.Date?.ToShortDateString() + " " + x.Date?.ToShortTimeString()
                                })
                    });
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message,ex);
                return Conflict();
            }
        }


        [Route("api/internalsv1/remote/connect")]
        [HttpPost]
        public IHttpActionResult Connect(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                if (String.IsNullOrEmpty(data["race"]))
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                string race = data["race"];

                // The race id is passed on as the raw string, and Connect's outcome is not checked
                // here, so only an exception turns the reply into 409.
                RemoteWrapperManager.GetWrapper().Connect(race);

                return Ok();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return Conflict();
            }
        }

        [Route("api/internalsv1/remote/disconnect")]
        [HttpPost]
        public IHttpActionResult Disconnect()
        {
            try
            {
                // ConnectionClose runs before Disconnect; if it throws, Disconnect is skipped and
                // the request ends with 409.
                RemoteWrapperManager.GetWrapper().ConnectionClose();
                RemoteWrapperManager.GetWrapper().Disconnect();
                return Ok();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message,ex);
                return Conflict();
            }
        }

        [Route("api/internalsv1/remote/Config")]
        [HttpGet]
        public IHttpActionResult Config()
        {
            try
            {
                // The configuration entity becomes the response body as returned by the manager,
                // serialized by the Web API formatters.
                return
                    Ok<ZenvovikConfigurationEntity>(
                        ZenvovikConfigurationManagerFactory.GetManager()
                            .GetConfiguration());
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message,ex);
                return Conflict();
            }
        }
    }
}
