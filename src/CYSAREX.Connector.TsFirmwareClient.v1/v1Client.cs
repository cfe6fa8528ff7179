/*
 * HTTP JSON client of a firmware reader's v1 API (the reader listens on port 80). Each call goes
 * to {BaseUrl}/api/v1/<path>: GET calls send their arguments as query parameters, POST calls send
 * the token as a query parameter and their other argument, if any, as a JSON body. A non-success
 * status throws SwaggerException with the status code and the response text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CYSAREX.Connector.TsFirmwareClient.v1
{
    public class v1Client
    {
        private const string TsConnectorAccessPath = "api/v1/TsConnectorAccess";
        private const string TagReadPath = "api/v1/TagRead";
        private const string StatusPath = "api/v1/Status";
        private const string RewindPath = "api/v1/Rewind";
        private const string TsConnectorSyncForcePath = "api/v1/TsConnectorSyncForce";
        private const string TsConnectorSyncRequestPath = "api/v1/TsConnectorSyncRequest";

        private static readonly HttpClient HttpClient = new HttpClient();

        public string BaseUrl { get; set; }

        /// <summary>
        /// Logs in and gets a token; ntpPort is the local SNTP port the reader syncs against.
        /// </summary>
        public Task<TsConnectorAccessOutput> TsConnectorAccessGetAsync(string systemUser, string tsConnectorVersion, int? ntpPort)
        {
            return SendAsync<TsConnectorAccessOutput>(HttpMethod.Get, TsConnectorAccessPath, null,
                ("systemUser", systemUser), ("tsConnectorVersion", tsConnectorVersion), ("ntpPort", ntpPort));
        }

        /// <summary>
        /// Reads in pointer order: skip 0, take 10 gives pointers 1 to 10.
        /// </summary>
        public Task<ICollection<TagReadItem>> TagReadGetAsync(Guid token, int skip, int take)
        {
            return SendAsync<ICollection<TagReadItem>>(HttpMethod.Get, TagReadPath, null,
                ("token", token), ("skip", skip), ("take", take));
        }

        public Task<StatusOutput> StatusGetAsync(Guid token)
        {
            return SendAsync<StatusOutput>(HttpMethod.Get, StatusPath, null, ("token", token));
        }

        /// <summary>
        /// Opens a rewind session over the reads between From and To.
        /// </summary>
        public Task<RewindPostOutput> RewindPostAsync(Guid token, RewindPostEntry entry)
        {
            return SendAsync<RewindPostOutput>(HttpMethod.Post, RewindPath, entry, ("token", token));
        }

        /// <summary>
        /// Gets the next page of a rewind session; its ContinuationToken is null on the last page.
        /// </summary>
        public Task<RewindGetOutput> RewindGetAsync(Guid token, Guid continuationToken)
        {
            return SendAsync<RewindGetOutput>(HttpMethod.Get, RewindPath, null,
                ("token", token), ("continuationToken", continuationToken));
        }

        /// <summary>
        /// Sets the reader's clock to the given UTC time.
        /// </summary>
        public Task TsConnectorSyncForcePostAsync(Guid token, DateTime utcNow)
        {
            return SendAsync<object>(HttpMethod.Post, TsConnectorSyncForcePath, utcNow, ("token", token));
        }

        /// <summary>
        /// Asks the reader to sync against the SNTP port it was given at login.
        /// </summary>
        public Task TsConnectorSyncRequestPostAsync(Guid token)
        {
            return SendAsync<object>(HttpMethod.Post, TsConnectorSyncRequestPath, null, ("token", token));
        }

        private async Task<T> SendAsync<T>(HttpMethod method, string path, object body, params (string Name, object Value)[] query)
        {
            // Null arguments are left out of the query.
            var url = BaseUrl.TrimEnd('/') + "/" + path + "?" + string.Join("&", query
                .Where(x => x.Value != null)
                .Select(x => x.Name + "=" + Uri.EscapeDataString(Convert.ToString(x.Value, CultureInfo.InvariantCulture))));

            using (var request = new HttpRequestMessage(method, url))
            {
                if (body != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                }

                using (var response = await HttpClient.SendAsync(request).ConfigureAwait(false))
                {
                    var text = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var statusCode = ((int) response.StatusCode).ToString(CultureInfo.InvariantCulture);
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new SwaggerException("The HTTP status code of the response was not expected (" + statusCode + "): " + text, statusCode);
                    }

                    return string.IsNullOrEmpty(text) ? default(T) : JsonConvert.DeserializeObject<T>(text);
                }
            }
        }
    }
}
