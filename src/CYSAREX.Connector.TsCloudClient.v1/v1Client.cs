/*
 * HTTP client of the TsCloud v1 API, one method per call the cloud wrapper makes. Each path is
 * the method's name without the verb and "Async" under api/v1/. GET calls send their values as
 * query parameters named as the fields of the matching *Entry class; POST calls send the entry
 * as a JSON body. The session token goes in the Authorization header as a bearer token, and
 * every call may carry an Accept-Language header; either is left out when null. A status other
 * than 2xx throws SwaggerException with that status code and the response text.
 */
namespace CYSAREX.Connector.TsCloudClient.v1 {
    using System = global::System;

    /// <summary>
    /// Holds only BaseUrl; every call goes through SendAsync, which builds its own HttpClient, so
    /// one instance keeps no connection or session state between calls and the token must be passed
    /// to each call that needs it.
    /// </summary>
    public class v1Client
    {
        private const string LoginPath = "api/v1/Login";
        private const string RacesPath = "api/v1/Races";
        private const string TsConnectorAccessPath = "api/v1/TsConnectorAccess";
        private const string StatusPath = "api/v1/Status";
        private const string TagReadPath = "api/v1/TagRead";
        private const string RewindRequestPath = "api/v1/RewindRequest";
        private const string SyncRequestPath = "api/v1/SyncRequest";

        public string BaseUrl { get; set; }

        public System.Threading.Tasks.Task<LoginOutput> LoginPostAsync(LoginEntry login, string acceptLanguage)
        {
            // Login passes a null token, so no Authorization header is sent, and the LoginEntry is
            // serialized as the JSON body.
            return SendAsync<LoginOutput>(System.Net.Http.HttpMethod.Post, LoginPath, null, login, null, acceptLanguage);
        }

        public System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<RaceOutput>> RacesGetAsync(string acceptLanguage, string enterprise)
        {
            // A null enterprise is dropped by SendAsync, giving a bare api/v1/Races; otherwise the
            // URL ends in ?Enterprise= followed by the escaped value.
            return SendAsync<System.Collections.ObjectModel.ObservableCollection<RaceOutput>>(System.Net.Http.HttpMethod.Get, RacesPath, new object[]
            {
                "Enterprise", enterprise
            }, null, null, acceptLanguage);
        }

        public System.Threading.Tasks.Task<TsConnectorAccessOutput> TsConnectorAccessGetAsync(string acceptLanguage, string raceCode, string systemVersion, string systemUser, string zenvovikUser, string tsConnectorVersion, System.DateTime? currentSessionUTCStart)
        {
            // A nullable DateTime with a value boxes as a plain DateTime, so SendAsync's DateTime
            // check still catches it; a null one boxes as null and the parameter is left out.
            return SendAsync<TsConnectorAccessOutput>(System.Net.Http.HttpMethod.Get, TsConnectorAccessPath, new object[]
            {
                "RaceCode", raceCode,
                "SystemVersion", systemVersion,
                "SystemUser", systemUser,
                "ZenvovikUser", zenvovikUser,
                "TsConnectorVersion", tsConnectorVersion,
                "CurrentSessionUTCStart", currentSessionUTCStart
            }, null, null, acceptLanguage);
        }

        public System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<DeviceStatusItem>> StatusGetAsync(string token, string acceptLanguage)
        {
            return SendAsync<System.Collections.ObjectModel.ObservableCollection<DeviceStatusItem>>(System.Net.Http.HttpMethod.Get, StatusPath, null, null, token, acceptLanguage);
        }

        public System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<TagReadItem>> TagReadGetAsync(string token, string acceptLanguage, long? skip, long? take)
        {
            // With skip 20 and take 10 the URL ends in ?Skip=20&Take=10; with skip null it ends in
            // ?Take=10, because the separator stays "?" until a pair is written.
            return SendAsync<System.Collections.ObjectModel.ObservableCollection<TagReadItem>>(System.Net.Http.HttpMethod.Get, TagReadPath, new object[]
            {
                "Skip", skip,
                "Take", take
            }, null, token, acceptLanguage);
        }

        /// <summary>
        /// The Guid goes through Convert.ToString, which gives its default hyphenated form.
        /// </summary>
        public System.Threading.Tasks.Task<RewindOutput> RewindRequestGetAsync(string token, string acceptLanguage, string timingPoint, System.Guid? deviceUniqueId, string deviceName, System.DateTime? fromFilter, System.DateTime? toFilter)
        {
            return SendAsync<RewindOutput>(System.Net.Http.HttpMethod.Get, RewindRequestPath, new object[]
            {
                "TimingPoint", timingPoint,
                "DeviceUniqueId", deviceUniqueId,
                "DeviceName", deviceName,
                "FromFilter", fromFilter,
                "ToFilter", toFilter
            }, null, token, acceptLanguage);
        }

        public System.Threading.Tasks.Task SyncRequestPostAsync(string token, SyncRequestEntry syncRequest, string acceptLanguage)
        {
            // T is object, so any non-empty response body is still parsed and then dropped by the
            // non-generic Task; a body that is not valid JSON still throws.
            return SendAsync<object>(System.Net.Http.HttpMethod.Post, SyncRequestPath, null, syncRequest, token, acceptLanguage);
        }

        /// <summary>
        /// The query is given as name, value pairs; null values are left out and dates are sent in
        /// the round-trip format, so a UTC date keeps its Z. An empty answer gives default(T).
        /// </summary>
        private async System.Threading.Tasks.Task<T> SendAsync<T>(System.Net.Http.HttpMethod method, string path, object[] query, object body, string token, string acceptLanguage)
        {
            var urlBuilder_ = new System.Text.StringBuilder();
            urlBuilder_.Append(BaseUrl != null ? BaseUrl.TrimEnd('/') : "").Append("/").Append(path);
            var separator_ = "?";
            // The array holds a name at each even index and its value at the next; the step of two
            // walks the pairs.
            for (var i = 0; query != null && i < query.Length; i += 2)
            {
                if (query[i + 1] == null)
                    continue;
                var value_ = query[i + 1] is System.DateTime
                    ? ((System.DateTime)query[i + 1]).ToString("o", System.Globalization.CultureInfo.InvariantCulture)
                    : System.Convert.ToString(query[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                // Both name and value are escaped, so spaces or ampersands in a value cannot split
                // the query.
                urlBuilder_.Append(separator_).Append(System.Uri.EscapeDataString((string)query[i])).Append("=").Append(System.Uri.EscapeDataString(value_));
                // Only set after a pair is actually written, so skipped null pairs never leave a
                // stray "?" or "&".
                separator_ = "&";
            }

            // The client and request are disposed when the call ends, whether it returns or
            // throws.
            using (var client_ = new System.Net.Http.HttpClient())
            using (var request_ = new System.Net.Http.HttpRequestMessage(method, urlBuilder_.ToString()))
            {
                if (body != null)
                    request_.Content = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json");
                if (token != null)
                    request_.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                if (acceptLanguage != null)
                    request_.Headers.TryAddWithoutValidation("Accept-Language", acceptLanguage);
                // The JSON Accept header is added on every call, whatever the method.
                request_.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                // ResponseContentRead makes the await finish only after the whole body is
                // buffered, so the read below does not wait on the network again.
                using (var response_ = await client_.SendAsync(request_, System.Net.Http.HttpCompletionOption.ResponseContentRead).ConfigureAwait(false))
                {
                    var responseData_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var status_ = ((int)response_.StatusCode).ToString();
                    if (!response_.IsSuccessStatusCode)
                    {
                        // Only the response headers are copied; content headers such as
                        // Content-Type live on the content and are not included.
                        var headers_ = System.Linq.Enumerable.ToDictionary(response_.Headers, h_ => h_.Key, h_ => h_.Value);
                        throw new SwaggerException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseData_, headers_, null);
                    }

                    // A body of only whitespace counts as empty too, so a 204 or a blank 200
                    // returns null for reference types instead of reaching the parser.
                    if (string.IsNullOrWhiteSpace(responseData_))
                        return default(T);
                    try
                    {
                        return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseData_);
                    }
                    catch (System.Exception exception_)
                    {
                        // A parse failure is rethrown as SwaggerException with the success status,
                        // the raw text and the parser's exception as inner, but with no headers.
                        throw new SwaggerException("Could not deserialize the response body.", status_, responseData_, null, exception_);
                    }
                }
            }
        }
    }
}
