/*
 * Dashboard endpoints for the interface language: they store the chosen language tag, read it
 * back, list the supported languages and return the translated values. As in the other
 * controllers, exceptions are logged and mapped to 409 Conflict.
 */
using System;
using System.Linq;
using System.Net.Http.Formatting;
using System.Web.Http;

using CYSAREX.Logger.Core.Log4netWrapper;
using CYSAREX.Utils.Multilang;
using CYSAREX.Connector.Providers.LangConfiguration;
using CYSAREX.Connector.Providers.Managers.LangConfiguration;

namespace CYSAREX.Connector.WebServer.EndPoints.internals.v1
{
    public class MultilangController : ApiController
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(MultilangController));

        #region Change and Config
        [Route("api/internalsv1/Multilang/Change")]
        [HttpPost]
        public IHttpActionResult Change(FormDataCollection data)
        {
            try
            {
                if (!data.Any())
                    return BadRequest();

                // A missing or empty lang is thrown so that the catch turns it into 409, while an
                // empty form gets 400; the logged message is then empty.
                if (string.IsNullOrEmpty(data["lang"]))
                    throw new Exception(string.Empty);

                // The tag is stored exactly as sent; nothing here checks it against the list
                // returned by GetLangs.
                LangConfigurationEntity configLang = new LangConfigurationEntity { LangTag = data["lang"] };
                LangConfigurationManagerFactory.GetManager().SetConfiguration(configLang);

                return Ok();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return Conflict();
            }
        }

        [Route("api/internalsv1/Multilang/GetLang")]
        [HttpGet]
        public IHttpActionResult GetLang()
        {
            try
            {
                // Only the tag string is returned, not the whole configuration entity.
                return Ok(LangConfigurationManagerFactory.GetManager().GetConfiguration().LangTag);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return Conflict();
            }
        }

        [Route("api/internalsv1/Multilang/GetLangs")]
        [HttpGet]
        public IHttpActionResult GetLangs()
        {
            try
            {
                return Ok(MultilangHelper.GetSupportedLanguages());
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return Conflict();
            }
        }
        #endregion

        #region Service Methods
        [Route("api/internalsv1/Multilang/GetLangValues")]
        [HttpGet]
        public IHttpActionResult GetLangValues()
        {
            try
            {
                // No language is passed in; MultilangHelper alone decides which language's values
                // come back.
                return Ok(MultilangHelper.GetValues());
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
