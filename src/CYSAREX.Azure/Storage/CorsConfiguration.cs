/*
 * Mirrors a storage CORS rule using plain string lists and converts allowed methods between HTTP
 * method names and the CorsHttpMethods flag enum in both directions. TableHandler uses
 * GetAllowedMethods when it writes rules to the service and FromCorsProperties when it reads them
 * back.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure.Storage.Shared.Protocol;

namespace CYSAREX.Azure.Storage
{
    public class CorsConfiguration
    {
        #region Public properties

        public List<string> AllowedHeaders { get; set; }
        public List<string> AllowedMethods { get; set; }
        public List<string> AllowedOrigins {get; set;}
        public List<string> ExposedHeaders { get; set; }
        /// <summary>
        /// Copied unchanged in both directions.
        /// </summary>
        public int MaxAgeInSeconds { get; set; }
        #endregion

        #region Internal methods

        /// <summary>
        /// Matches names case-insensitively by upper-casing them and ignores any unknown name. For
        /// example, ["get", "Put", "PATCH"] yields Get | Put. A null AllowedMethods throws in
        /// Select.
        /// </summary>
        internal CorsHttpMethods GetAllowedMethods()
        {
            // Starts from the enum's zero value, so an empty list produces a rule with no method
            // flags.
            var response = new CorsHttpMethods();
            var methods = AllowedMethods.Select(x => x.ToUpper()).ToList();

            if (methods.Contains("TRACE")) response |= CorsHttpMethods.Trace;
            if (methods.Contains("CONNECT")) response |= CorsHttpMethods.Connect;
            if (methods.Contains("DELETE")) response |= CorsHttpMethods.Delete;
            if (methods.Contains("GET")) response |= CorsHttpMethods.Get;
            if (methods.Contains("HEAD")) response |= CorsHttpMethods.Head;
            if (methods.Contains("MERGE")) response |= CorsHttpMethods.Merge;
            if (methods.Contains("OPTIONS")) response |= CorsHttpMethods.Options;
            if (methods.Contains("POST")) response |= CorsHttpMethods.Post;
            if (methods.Contains("PUT")) response |= CorsHttpMethods.Put;

            return response;
        }

        /// <summary>
        /// Converts each service rule separately and keeps the order of the service's rule list.
        /// </summary>
        internal static List<CorsConfiguration> FromCorsProperties(CorsProperties properties)
        {
            return properties.CorsRules.ToList().Select(FromCorsRule).ToList();
        }

        internal static CorsConfiguration FromCorsRule(CorsRule rule)
        {
            // The lists are copied with ToList, so editing the returned object does not change the
            // library's rule.
            return new CorsConfiguration
            {
                 AllowedHeaders = rule.AllowedHeaders.ToList(),
                 AllowedOrigins = rule.AllowedOrigins.ToList(),
                 ExposedHeaders = rule.ExposedHeaders.ToList(),
                 MaxAgeInSeconds = rule.MaxAgeInSeconds,
                 AllowedMethods = FromCorsHttpMethodsToStringList(rule.AllowedMethods)
            };
        }

        /// <summary>
        /// Output order follows these checks, not the order the methods were written in. For
        /// example, a rule saved from ["PUT", "GET"] reads back as ["GET", "PUT"].
        /// </summary>
        static List<string> FromCorsHttpMethodsToStringList(CorsHttpMethods original)
        {
            var response = new List<string>();
            if (original.HasFlag(CorsHttpMethods.Trace)) response.Add("TRACE");
            if (original.HasFlag(CorsHttpMethods.Connect)) response.Add("CONNECT");
            if (original.HasFlag(CorsHttpMethods.Delete)) response.Add("DELETE");
            if (original.HasFlag(CorsHttpMethods.Get)) response.Add("GET");
            if (original.HasFlag(CorsHttpMethods.Head)) response.Add("HEAD");
            if (original.HasFlag(CorsHttpMethods.Merge)) response.Add("MERGE");
            if (original.HasFlag(CorsHttpMethods.Options)) response.Add("OPTIONS");
            if (original.HasFlag(CorsHttpMethods.Post)) response.Add("POST");
            if (original.HasFlag(CorsHttpMethods.Put)) response.Add("PUT");
            return response;
        }

        #endregion
    }
}
