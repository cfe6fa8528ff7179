/*
 * HTTP endpoints for the CSV export: they save and read its configuration through the CSV
 * configuration manager, and they open or close the CSV chips-time wrapper. Every action catches
 * any exception, logs it and returns 409 Conflict, so callers only ever see 200, 400 or 409.
 */
using System;
using System.Linq;
using System.Web.Http;
using System.Net.Http.Formatting;

using CYSAREX.Connector.Wrappers.Base.Exporter;
using CYSAREX.Connector.Wrappers.CsvFile;
using CYSAREX.Connector.Providers.CsvConfiguration;
using CYSAREX.Connector.Providers.Managers.CsvConfiguration;
using CYSAREX.Connector.Providers;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.WebServer.EndPoints.internals.v1
{
    public class CsvController : ApiController
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(CsvController));

        #region Config
        [Route("api/internalsv1/csv/Config")]
        [HttpPost]
        public IHttpActionResult Config(FormDataCollection data)
        {
            try
            {
                // If the binder passes a null collection, Any throws, and the catch below turns it
                // into 409 instead of 400.
                if (!data.Any())
                    return BadRequest();

                //Montamos los parámetros
                CsvConfigurationEntity basicConfig = new CsvConfigurationEntity();

                // Fields that are empty or absent keep the defaults of the new entity, so a POST
                // replaces the whole stored configuration rather than merging with it.
                if (!string.IsNullOrEmpty(data["CsvDelimiter"]))
                    basicConfig.CsvDelimiter = data["CsvDelimiter"];

                if (!string.IsNullOrEmpty(data["CsvFolder"]))
                    basicConfig.CsvFolder = data["CsvFolder"];

                if (!string.IsNullOrEmpty(data["CsvFileName"]))
                    basicConfig.CsvFileName = data["CsvFileName"];

                // Convert.ToBoolean accepts only "true" or "false", in any case and with
                // surrounding whitespace; text such as "1" throws FormatException, which ends as
                // 409.
                if (!string.IsNullOrEmpty(data["CsvFilterTypeTwo"]))
                    basicConfig.CsvFilterTypeTwo = Convert.ToBoolean(data["CsvFilterTypeTwo"]);

                // Example: "results" is saved as "results.csv", while "Results.CSV" is kept as is.
                // If no name was posted, this depends on the entity's default CsvFileName, because
                // EndsWith on null throws and the request gets 409.
                if (!basicConfig.CsvFileName.EndsWith(".csv", StringComparison.InvariantCultureIgnoreCase))
                    basicConfig.CsvFileName += ".csv";

                //Guardamos la configuración
                CsvConfigurationManagerFactory.GetManager().SetConfiguration(basicConfig);

                return Ok();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return Conflict();
            }
        }

        // GET: api/csv/config
        [Route("api/internalsv1/csv/Config")]
        [HttpGet]
        public IHttpActionResult Config()
        {
            try
            {
                return Ok(CsvConfigurationManagerFactory.GetManager().GetConfiguration());
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return Conflict();
            }
        }
        #endregion

        #region Service methods
        [Route("api/internalsv1/csv/Open")]
        [HttpPost]
        public IHttpActionResult Open()
        {
            try
            {
                CsvChipsTimeWrapperManager.GetWrapper().Open();
                return Ok();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return Conflict();
            }
        }

        [Route("api/internalsv1/csv/Close")]
        [HttpPost]
        public IHttpActionResult Close()
        {
            try
            {
                CsvChipsTimeWrapperManager.GetWrapper().Close();
                return Ok();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return Conflict();
            }
        }
        #endregion
    }
}
