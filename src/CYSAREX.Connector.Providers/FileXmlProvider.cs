/*
 * Lazily reads a TContent from an XML file in the config folder, caches it in a singleton
 * TProvider, and writes the file only on SetValue. The subclass constructor sets FileName after
 * this constructor has created the folder. A null cached value means "not loaded". Unlike the JSON
 * variant, a read failure caches a new TContent but does not write it, so the file stays missing
 * or broken until the first SetValue.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using CYSAREX.Connector.Parameters;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.Providers
{
    internal class XmlProvider<TProvider, TContent> 
        where TProvider : new() 
        where TContent : new()
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(TProvider));
        private static readonly TProvider ProviderInstance = new TProvider();

        public TContent Data;

        protected string FileName;

        public XmlProvider()
        {
            DirectoryInfo di = new DirectoryInfo(TsConnectorParameters.ConfigFolder);
            if (!di.Exists)
                di.Create();
        }

        protected void LoadFile()
        {
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(TContent));
                using (StreamReader textReader = new StreamReader(Path.Combine(TsConnectorParameters.ConfigFolder, FileName)))
                {
                    // XmlSerializer builds the object through its parameterless constructor, so
                    // property initializers act as defaults for elements absent from the file.
                    TContent obj = (TContent) deserializer.Deserialize(textReader);
                    textReader.Close();
                    Data = obj;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                // Data becomes non-null here, so later GetValue calls do not retry the file.
                Data = new TContent();
            }
        }

        protected void SaveFile()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TContent));
            // The StreamWriter truncates and overwrites any existing file.
            using (StreamWriter textWriter = new StreamWriter(Path.Combine(TsConnectorParameters.ConfigFolder, FileName)))
                serializer.Serialize(textWriter, Data);
        }


        public static TContent GetValue()
        {
            var instance = ProviderInstance as XmlProvider<TProvider, TContent>;

            // Null marks "not loaded", so this works only for reference-type TContent.
            if (instance.Data == null)
                instance.LoadFile();

            return instance.Data;
        }

        public static void SetValue(TContent value)
        {
            var instance = ProviderInstance as XmlProvider<TProvider, TContent>;

            // Data is replaced before saving, so if SaveFile throws, the in-memory value has
            // changed while the file has not.
            instance.Data = value;
            instance.SaveFile();
        }
    }
}
