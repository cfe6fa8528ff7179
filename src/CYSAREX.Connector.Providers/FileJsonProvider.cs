/*
 * Lazily reads a TContent from a JSON file in the config folder, caches it in a singleton, and
 * rewrites the file whenever SetValue replaces it. TProvider is the concrete subclass: building it
 * runs this constructor, which creates the folder, and then the subclass constructor, which sets
 * FileName. The static methods cast that singleton back to this base, so they always use the
 * subclass's file name. If the file cannot be read or parsed, the default value is cached and
 * written back, so a broken or missing file is replaced on first access.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using CYSAREX.Connector.Parameters;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.Providers
{
    internal class JsonProvider<TProvider, TContent>
        where TProvider : new()
        where TContent : new()
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(TProvider));
        /// <summary>
        /// Created when the type is first used, so the config folder exists and FileName is set
        /// before any load or save.
        /// </summary>
        private static readonly TProvider ProviderInstance = new TProvider();

        private TContent _data;
        /// <summary>
        /// A separate loaded flag is needed because TContent may be a value type such as bool,
        /// whose default cannot mark "not loaded yet".
        /// </summary>
        private bool _isDataSet;

        protected string FileName;

        public TContent Data
        {
            get => _data;
            // Any assignment counts as loaded, null included, so GetValue then stops reading the
            // file.
            set
            {
                _data = value;
                _isDataSet = true;
            }
        }

        public JsonProvider()
        {
            DirectoryInfo di = new DirectoryInfo(TsConnectorParameters.ConfigFolder);
            if (!di.Exists)
                di.Create();
        }

        protected void LoadFile()
        {
            try
            {
                using (StreamReader sr = new StreamReader(Path.Combine(TsConnectorParameters.ConfigFolder,FileName)))
                {
                    var json = sr.ReadToEnd();
                    sr.Close();
                    Data = JsonConvert.DeserializeObject<TContent>(json);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                // The default is cached and saved over the bad file; an exception from SaveFile
                // here escapes out of GetValue.
                Data = DefaultValue();
                SaveFile();
            }
        }

        /// <summary>
        /// Subclasses override this when new TContent() is the wrong fallback, for example bool
        /// would otherwise default to false.
        /// </summary>
        protected virtual TContent DefaultValue() => new TContent(); 

        protected void SaveFile()
        {
            using (StreamWriter sw = new StreamWriter(Path.Combine(TsConnectorParameters.ConfigFolder, FileName)))
            {
                sw.Write(JsonConvert.SerializeObject(Data));
                sw.Flush();
                sw.Close();
            }
        }

        public static TContent GetValue()
        {
            // This works only if TProvider derives from this class; otherwise the cast yields null
            // and the next line throws.
            var instance = ProviderInstance as JsonProvider<TProvider, TContent>;

            if(!instance._isDataSet)
                instance.LoadFile();

            return instance.Data;
        }

        public static void SetValue(TContent value)
        {
            var instance = ProviderInstance as JsonProvider<TProvider, TContent>;

            // SetValue never reads the file first; the new value replaces both cache and file
            // wholesale.
            instance.Data = value;
            instance.SaveFile();
        }
    }
}
