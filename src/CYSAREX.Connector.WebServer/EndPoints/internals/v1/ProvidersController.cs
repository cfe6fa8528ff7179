/*
 * Four controllers under api/internalsv1 configure and drive the Cronometrar, Racetec, Copernico
 * and Socket timing-data providers. Each has a POST Config that builds a configuration entity from
 * form fields and stores it through a factory-provided manager, a GET Config that returns the
 * stored entity as the response body, and POST Open and Close. Cronometrar and Racetec use action
 * factories and add a TestConnection endpoint that checks a configuration without storing it.
 * Copernico and Socket instead test right after storing and call a wrapper manager for Open and
 * Close. Unexpected exceptions are logged and answered with 409; only the TestConnection endpoints
 * map ActionException to 400 with its message.
 */
using System;
using System.Linq;
using System.Net.Http.Formatting;
using System.Web.Http;
using CYSAREX.Connector.Actions;
using CYSAREX.Connector.Actions.Cronometrar;
using CYSAREX.Connector.Actions.Racetec;
using CYSAREX.Connector.Providers;
using CYSAREX.Connector.Providers.CronometrarConfiguration;
using CYSAREX.Connector.Providers.Managers.CronometrarConfiguration;
using CYSAREX.Connector.Providers.Managers.RacetecConfiguration;
using CYSAREX.Connector.Providers.RacetecConfiguration;
using CYSAREX.Connector.Wrappers.Base.Exporter;
using CYSAREX.Connector.Wrappers.Copernico;
using CYSAREX.Connector.Providers.Managers.CopernicoConfiguration;
using CYSAREX.Connector.Providers.CopernicoConfiguration;
using CYSAREX.Connector.Wrappers.Socket;
using CYSAREX.Connector.Providers.SocketConfiguration;
using CYSAREX.Connector.Providers.Managers.SocketConfiguration;
using CYSAREX.Logger.Core.Log4netWrapper;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.WebServer.EndPoints.internals.v1
{

    public class CronometrarController : ApiController
    {

        static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(CronometrarController));

        /// <summary>
        /// Requires a non-empty CronometrarConnectionString. A rejected request carries the
        /// localized text looked up under the same key as the empty-form check.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/cronometrar/Config")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Config(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                if (string.IsNullOrEmpty(data["CronometrarConnectionString"]))
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                // CronometrarFilterTypeTwo is always assigned. Convert.ToBoolean returns false for
                // a missing key (null), so omitting the field stores false. It accepts "true" or
                // "false" in any letter case; other text throws FormatException and yields 409.
                var config = new CronometrarConfigurationEntity
                {
                    CronometrarConnectionString = data["CronometrarConnectionString"],
                    CronometrarFilterTypeTwo = Convert.ToBoolean(data["CronometrarFilterTypeTwo"])                                        
                };

                // The entity is built only from this request's fields; the current configuration
                // is not read first.
                CronometrarConfigurationManagerFactory.GetManager().SetConfiguration(config);

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Returns whatever the manager holds, serialized by the formatter chosen through content
        /// negotiation.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/cronometrar/Config")]
        [System.Web.Http.HttpGet]
        public IHttpActionResult Config()
        {
            try
            {
                return Ok(CronometrarConfigurationManagerFactory.GetManager().GetConfiguration());
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Validates and builds the entity exactly as Config does, but hands it to the test action
        /// instead of storing it. Any change to field parsing must be made in both places.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/cronometrar/TestConnection")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult TestConnection(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                if (string.IsNullOrEmpty(data["CronometrarConnectionString"]))
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                var config = new CronometrarConfigurationEntity
                {
                    CronometrarConnectionString = data["CronometrarConnectionString"],
                    CronometrarFilterTypeTwo = Convert.ToBoolean(data["CronometrarFilterTypeTwo"])
                };

                TestConnectionCronometrarActionFactory.GetAction().Execute(config);

                return Ok();
            }
            catch (ActionException e)
            {
                // Test failures reported by the action as ActionException reach the caller as 400
                // with the action's message.
                return BadRequest(e.Message);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Takes no input. Without an ActionException branch, every failure, including one the
        /// action reports, is logged and answered with 409.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/cronometrar/Open")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Open()
        {
            try
            {                
                OpenCronometrarActionFactory.GetAction().Execute();

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Same error handling as Open.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/cronometrar/Close")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Close()
        {
            try
            {                
                CloseCronometrarActionFactory.GetAction().Execute();

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }
    }

    public class RacetecController : ApiController
    {

        static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(RacetecController));

        /// <summary>
        /// Server is the only required field. Every other field is assigned only when non-empty, so
        /// an empty or omitted field leaves the entity's default in place rather than setting it to
        /// empty.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/racetec/Config")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Config(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                if (string.IsNullOrEmpty(data["Server"]))
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                var config = new RacetecConfigurationEntity
                {
                    Server = data["Server"]
                };

                if (!string.IsNullOrEmpty(data["UserId"]))
                    config.UserId = data["UserId"];

                // Because of the non-empty check, an empty password can never be stored through
                // this endpoint; it is simply not assigned.
                if (!string.IsNullOrEmpty(data["Password"]))
                    config.Password = data["Password"];

                if (!string.IsNullOrEmpty(data["Database"]))
                    config.Database = data["Database"];

                // TrustedConnection and RacetecFilterTypeTwo go through Convert.ToBoolean only
                // when present. "True" or "false" in any case is accepted; other text throws
                // FormatException and yields 409.
                if (!string.IsNullOrEmpty(data["TrustedConnection"]))
                    config.TrustedConnection = Convert.ToBoolean(data["TrustedConnection"]);

                if (!string.IsNullOrEmpty(data["RacetecFilterTypeTwo"]))
                    config.RacetecFilterTypeTwo = Convert.ToBoolean(data["RacetecFilterTypeTwo"]);

                if (!string.IsNullOrEmpty(data["RacetecWavesChip"]))
                    config.RacetecWavesChip = data["RacetecWavesChip"];
                
                // Stored as built here, including any fields left at their defaults.
                RacetecConfigurationManagerFactory.GetManager().SetConfiguration(config);

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        [System.Web.Http.Route("api/internalsv1/racetec/Config")]
        [System.Web.Http.HttpGet]
        public IHttpActionResult Config()
        {
            try
            {
                return Ok(RacetecConfigurationManagerFactory.GetManager().GetConfiguration());
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Builds the same entity as Config, field for field, then runs the test action without
        /// storing anything. The two blocks must be kept in step.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/racetec/TestConnection")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult TestConnection(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                if (string.IsNullOrEmpty(data["Server"]))
                    return BadRequest(MultilangHelper.GetValue("tsconnector.error.sindatos"));

                var config = new RacetecConfigurationEntity
                {
                    Server = data["Server"]
                };

                if (!string.IsNullOrEmpty(data["UserId"]))
                    config.UserId = data["UserId"];

                if (!string.IsNullOrEmpty(data["Password"]))
                    config.Password = data["Password"];

                if (!string.IsNullOrEmpty(data["Database"]))
                    config.Database = data["Database"];

                if (!string.IsNullOrEmpty(data["TrustedConnection"]))
                    config.TrustedConnection = Convert.ToBoolean(data["TrustedConnection"]);

                if (!string.IsNullOrEmpty(data["RacetecFilterTypeTwo"]))
                    config.RacetecFilterTypeTwo = Convert.ToBoolean(data["RacetecFilterTypeTwo"]);

                if (!string.IsNullOrEmpty(data["RacetecWavesChip"]))
                    config.RacetecWavesChip = data["RacetecWavesChip"];

                TestConnectionRacetecActionFactory.GetAction().Execute(config);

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
        /// Same contract as the Cronometrar Open: no input, and every failure gives 409.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/racetec/Open")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Open()
        {
            try
            {
                 OpenRacetecActionFactory.GetAction().Execute();

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Same error handling as Open.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/racetec/Close")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Close()
        {
            try
            {
                CloseRacetecActionFactory.GetAction().Execute();

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }
    }

    public class CopernicoController : ApiController
    {

        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(CopernicoController));

        /// <summary>
        /// No field is required, so any non-empty form passes. A form whose keys are all unrelated
        /// stores an entity with default values. Unlike Cronometrar and Racetec, an empty form gets
        /// 400 with no message.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/copernico/Config")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Config(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest();

                var config = new CopernicoConfigurationEntity();

                if (!string.IsNullOrEmpty(data["CopernicoUrl"]))
                    config.CopernicoUrl = data["CopernicoUrl"];

                if (!string.IsNullOrEmpty(data["CopernicoFilterTypeTwo"]))
                    config.CopernicoFilterTypeTwo = Convert.ToBoolean(data["CopernicoFilterTypeTwo"]);

                // Storing comes before testing. If the test throws, the new configuration stays
                // stored but the caller still gets 409.
                CopernicoConfigurationManagerFactory.GetManager().SetConfiguration(config);

                CopernicoChipsTimeWrapperManager.GetWrapper().TestConnection();

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Returns the manager's current configuration, serialized through content negotiation.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/copernico/Config")]
        [System.Web.Http.HttpGet]
        public IHttpActionResult Config()
        {
            try
            {
                return Ok(CopernicoConfigurationManagerFactory.GetManager().GetConfiguration());
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Calls the wrapper manager directly rather than an action factory, so there is no
        /// ActionException branch and every failure gives 409.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/copernico/Open")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Open()
        {
            try
            {
                CopernicoChipsTimeWrapperManager.GetWrapper().Open();

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Same error handling as Open.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/copernico/Close")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Close()
        {
            try
            {
                CopernicoChipsTimeWrapperManager.GetWrapper().Close();

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }
    }

    public class SocketController : ApiController
    {

        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(SocketController));

        /// <summary>
        /// No field is required. SocketPort goes through Convert.ToInt32, so "5000" gives 5000,
        /// while "abc" or a value outside the Int32 range throws and yields 409. The two flags use
        /// Convert.ToBoolean and are set only when present.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/socket/Config")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Config(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest();

                var config = new SocketConfigurationEntity();

                if (!string.IsNullOrEmpty(data["SocketPort"]))
                    config.SocketPort = Convert.ToInt32(data["SocketPort"]);

                if (!string.IsNullOrEmpty(data["SocketFilterTypeTwo"]))
                    config.SocketFilterTypeTwo = Convert.ToBoolean(data["SocketFilterTypeTwo"]);

                if (!string.IsNullOrEmpty(data["SocketExportAlphanumericChips"]))
                    config.SocketExportAlphanumericChips = Convert.ToBoolean(data["SocketExportAlphanumericChips"]);

                SocketConfigurationManagerFactory.GetManager().SetConfiguration(config);

                // The port test runs after storing, so a failed test leaves the new configuration
                // stored while the caller receives 409.
                SocketChipsTimeWrapperManager.GetWrapper().TestPort();

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Returns the stored socket configuration as the response body.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/socket/Config")]
        [System.Web.Http.HttpGet]
        public IHttpActionResult Config()
        {
            try
            {
                return Ok(SocketConfigurationManagerFactory.GetManager().GetConfiguration());
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Opens through the wrapper manager. Every failure is logged and answered with 409.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/socket/Open")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Open()
        {
            try
            {
                SocketChipsTimeWrapperManager.GetWrapper().Open();

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }

        /// <summary>
        /// Same error handling as Open.
        /// </summary>
        [System.Web.Http.Route("api/internalsv1/socket/Close")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult Close()
        {
            try
            {
                SocketChipsTimeWrapperManager.GetWrapper().Close();

                return Ok();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return Conflict();
            }
        }
    }
}
