/*
 * The web server of the started connector: the dashboard page and its error pages, the swagger
 * document, languages, timing points and the quit request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CYSAREX.Connector.Tests.Connector
{
    /// <summary>
    /// Shares the started connector and its HttpClient with the other tests in the collection.
    /// </summary>
    [Collection("Connector")]
    public class WebServerTests
    {
        private readonly HttpClient _http;

        public WebServerTests(ConnectorFixture connector)
        {
            _http = connector.Http;
        }

        [Fact]
        public void DashboardPageHoldsTheSections()
        {
            // An empty relative path resolves to the client's base address.
            var page = _http.GetStringAsync("").Result;

            Assert.Contains("<section id=\"tsConnector\">", page);
            Assert.Contains("action=\"/api/internalsv1/timingpoint/create\"", page);
            // A leftover @Model token would mean the template text was sent without being
            // rendered.
            Assert.DoesNotContain("@Model", page);
        }

        [Fact]
        public void DashboardErrorPagesCarryNoTrace()
        {
            // Reads Nancy's static setting, so this checks configuration only and sends no
            // request.
            Assert.True(Nancy.StaticConfiguration.DisableErrorTraces);
        }

        [Fact]
        public void SwaggerDocumentListsTheInternalRoutes()
        {
            // Collects the property names under paths in the swagger JSON, one name per route.
            var paths = ((JObject)JObject.Parse(_http.GetStringAsync("swagger/docs/internalsv1").Result)["paths"]).Properties().Select(x => x.Name).ToList();

            Assert.Contains("/api/internalsv1/Multilang/Change", paths);
            Assert.Contains("/api/internalsv1/point/create", paths);
            // Every listed route must sit under the internal prefix, so no other route group
            // appears in this document.
            Assert.All(paths, x => Assert.StartsWith("/api/internalsv1/", x));
            // The Quit route is checked in the UI page's text rather than in the paths list.
            Assert.Contains("/api/internalsv1/app/Quit", _http.GetStringAsync("swagger/ui/index").Result);
        }

        [Fact]
        public void LanguageChangesAndListsItsValues()
        {
            Assert.Contains("English", JsonConvert.DeserializeObject<List<string>>(_http.GetStringAsync("api/internalsv1/Multilang/GetLangs").Result));

            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/Multilang/Change", "lang", "English").StatusCode);
            Assert.Equal("\"English\"", _http.GetStringAsync("api/internalsv1/Multilang/GetLang").Result);
            var values = JsonConvert.DeserializeObject<Dictionary<string, string>>(_http.GetStringAsync("api/internalsv1/Multilang/GetLangValues").Result);
            Assert.Equal("Filter type 1 reads", values["tsconnector.literal.filtertypetwo"]);

            Assert.Equal(HttpStatusCode.Conflict, Post("api/internalsv1/Multilang/Change", "lang", "Klingon").StatusCode);
            // The refused change leaves the current language as it was.
            Assert.Equal("\"English\"", _http.GetStringAsync("api/internalsv1/Multilang/GetLang").Result);
        }

        [Fact]
        public void TimingPointIsCreatedOnceAndRemoved()
        {
            // A random six-character suffix keeps the name unique across runs, so the first create
            // cannot clash with a point left from an earlier run.
            var name = "Km " + Guid.NewGuid().ToString("N").Substring(0, 6);

            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/timingpoint/create", "name", name).StatusCode);
            var duplicate = Post("api/internalsv1/timingpoint/create", "name", name);
            Assert.Equal(HttpStatusCode.BadRequest, duplicate.StatusCode);

            // The remove route takes the point's id, so the point is looked up in the manager by
            // its name.
            var timingPoint = TimingPointManagerFactory.GetManager().GetTimingPoint(name);
            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/timingpoint/remove", "guid", timingPoint.Id.ToString()).StatusCode);
            Assert.Null(TimingPointManagerFactory.GetManager().GetTimingPoint(name));
        }

        [Fact]
        public void QuitRequestIsConfirmedToTheHost()
        {
            var confirmed = false;
            EventHandler onQuit = (s, e) => confirmed = true;
            // The handler is attached before the request and the flag is read after the response,
            // so the event must be raised before the route answers.
            AppEvents.OnQuitConfirm += onQuit;
            try
            {
                Assert.Equal(HttpStatusCode.OK, _http.PostAsync("api/internalsv1/app/Quit", null).Result.StatusCode);
                Assert.True(confirmed);
            }
            finally
            {
                // Detaches the handler even when an assertion fails, so later tests that raise the
                // event do not set this flag.
                AppEvents.OnQuitConfirm -= onQuit;
            }
        }

        /// <summary>
        /// Fields alternate name and value, and a repeated name keeps its last value. The call
        /// blocks until the response arrives.
        /// </summary>
        private HttpResponseMessage Post(string path, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (var i = 0; i < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            return _http.PostAsync(path, new FormUrlEncodedContent(form)).Result;
        }
    }
}
