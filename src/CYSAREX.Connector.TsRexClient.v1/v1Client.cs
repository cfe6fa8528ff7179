/*
 * HTTP JSON client of a TsRex reader's v1 API (the reader listens on port 81). Each call goes to
 * {BaseUrl}/api/v1/<path>: GET calls send their arguments as query parameters, POST calls send
 * the token as a query parameter and their other argument as a JSON body. Rewind is the POST and
 * Rewind2 the GET of the same path. A non-success status throws SwaggerException with the status
 * code and the response text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CYSAREX.Connector.TsRexClient.v1
{
    public class v1Client
    {
        private const string TsconnectoraccessPath = "api/v1/tsconnectoraccess";
        private const string TagreadPath = "api/v1/tagread";
        private const string StatusPath = "api/v1/status";
        private const string RewindPath = "api/v1/rewind";

        private static readonly HttpClient HttpClient = new HttpClient();

        public v1Client(string baseUrl)
        {
            BaseUrl = baseUrl;
        }

        public string BaseUrl { get; set; }

        public Task<TsConnectorAccessOutput> TsconnectoraccessAsync(string systemUser, string tsConnectorVersion)
        {
            return SendAsync<TsConnectorAccessOutput>(HttpMethod.Get, TsconnectoraccessPath, null,
                ("systemUser", systemUser), ("tsConnectorVersion", tsConnectorVersion));
        }

        /// <summary>
        /// Reads in pointer order: skip 0, take 10 gives pointers 1 to 10.
        /// </summary>
        public Task<ICollection<TagReadItem>> TagreadAsync(Guid? token, int? skip, int? take)
        {
            return SendAsync<ICollection<TagReadItem>>(HttpMethod.Get, TagreadPath, null,
                ("token", token), ("skip", skip), ("take", take));
        }

        public Task<StatusOutput> StatusAsync(Guid? token)
        {
            return SendAsync<StatusOutput>(HttpMethod.Get, StatusPath, null, ("token", token));
        }

        /// <summary>
        /// Opens a rewind session over the reads between From and To.
        /// </summary>
        public Task<RewindPostOutput> RewindAsync(Guid? token, RewindPostEntry entry)
        {
            return SendAsync<RewindPostOutput>(HttpMethod.Post, RewindPath, entry, ("token", token));
        }

        /// <summary>
        /// Gets the next page of a rewind session; its ContinuationToken is null on the last page.
        /// </summary>
        public Task<RewindGetOutput> Rewind2Async(Guid? token, Guid? continuationToken)
        {
            return SendAsync<RewindGetOutput>(HttpMethod.Get, RewindPath, null,
                ("token", token), ("continuationToken", continuationToken));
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
