/*
 * Sends queued chip reads to a configured HTTP endpoint and tracks whether that export is in use.
 * Open and Close set the session's in-use flag and stored name, and InsertChipTime hands new reads
 * to the base queue. Export drains that queue, posts each batch as JSON and records the outcome
 * and send counts in the session. Both the test GET and the POST go through DoRequest, and the
 * reply's code decides success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using CYSAREX.Connector.Providers.CopernicoConfiguration;
using CYSAREX.Connector.Providers.CopernicoSession;
using CYSAREX.Connector.Providers.Managers.CopernicoConfiguration;
using CYSAREX.Connector.Providers.Managers.CopernicoSession;
using CYSAREX.Connector.Providers.TagReadToExportQueue;
using CYSAREX.Connector.Wrappers.Base.Exporter;
using CYSAREX.Utils.Multilang;
using System.Net.Http;
using System.Diagnostics.CodeAnalysis;
using CYSAREX.Connector.Models;
using Newtonsoft.Json.Converters;
using System.Threading;

namespace CYSAREX.Connector.Wrappers.Copernico
{
	public class CopernicoChipsTimeWrapper : BaseExporterWrapper<CopernicoChipsTimeWrapper>, ICopernicoChipsTimeWrapper
	{
		/// <summary>
		/// These are read from the configuration and session managers on every access, so each call
		/// sees the current URL and session state rather than a value cached at construction.
		/// </summary>
		private string CopernicoUrl => CopernicoConfigurationManagerFactory.GetManager().GetConfiguration().CopernicoUrl;
		private ICopernicoSessionManager CopernicoSessionManager => CopernicoSessionManagerFactory.GetManager();
		private CopernicoSessionEntity CopernicoSessionInfo => CopernicoSessionManager.GetCopernicoSessionInfo();

		public CopernicoChipsTimeWrapper() : base(3000, 750)
		{
		}

		public void TestConnection()
		{
			// This short-circuits, so a URL that is not an absolute http or https address never
			// reaches the network GET.
			bool isUrlValid = ValidateUrlFormat() && ValidateUrlGetRequest();

			if (!isUrlValid)
			{
				throw new Exception(MultilangHelper.GetValue("tsconnector.error.badcopernicourl"));
			}
		}

		public void Open()
		{
			var configuration =  CopernicoConfigurationManagerFactory.GetManager().GetConfiguration();

			Logger.Debug("Open.");
			Logger.DebugFormat("\t Url -> {0}",configuration.CopernicoUrl);

			CopernicoSessionManager.UpdateCopernicoUseInfo(true);
			CopernicoSessionManager.UpdateCopernicoName(configuration.CopernicoUrl);
		}

		public void Close()
		{
			Logger.Debug("Close.");

			CopernicoSessionManager.UpdateCopernicoUseInfo(false);
			CopernicoSessionManager.UpdateCopernicoName(string.Empty);
		}

		public void InsertChipTime(List<TagReadToExportQueueItemEntity> data)
		{
			UpdateQueue(data, CopernicoSessionInfo.IsInUse, CopernicoConfigurationManagerFactory.GetManager().GetConfiguration().CopernicoFilterTypeTwo);
		}

		public void Export()
		{
			ExportQueue((data) =>
			{
				// Each queue item's tag read and device info are flattened into the shape that is
				// posted.
				var list = data.Select(item => new CopernicoTagReadItem()
				{
					Chip = item.TagRead.Chip,
					Moment = item.TagRead.Moment,
					UtcMoment = item.TagRead.UtcMoment,
					TimingPoint = item.TagRead.TimingPoint,
					Type = item.TagRead.ReadType,
					Antenna = item.TagRead.Antena,
					Source = item.DeviceInfo.Name,
					SourceType = item.DeviceInfo.Type
				}).ToList();

				var result = CopernicoPost(list);

				// The session is read again here, so the in-use state is only changed while export
				// is still active. A failed post stores null rather than false.
				if (CopernicoSessionInfo.IsInUse)
				{
					CopernicoSessionManager.UpdateCopernicoUseInfo(result.Success() ? true : (bool?)null);
				}

				// This throws after the status update, so the failure is recorded before it leaves
				// the batch callback.
				result.ThrowIfNotSuccess();
			}, CopernicoSessionInfo.IsInUse);

			// Copies the base class's Sent and Total counters into the session after the queue
			// pass.
			CopernicoSessionManager.UpdateCopernicoExportStats(Sent, Total);
		}

		private bool ValidateUrlFormat()
		{
			Uri uri;

			// Only absolute URIs with an http or https scheme pass, so a relative path or an ftp
			// address fails.
			return Uri.TryCreate(CopernicoUrl, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}

		private bool ValidateUrlGetRequest()
		{
			return CopernicoGet().Success();
		}

		private CopernicoRequestOutput CopernicoGet()
		{
			using (HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(7) })
			{
				try
				{
					using (HttpRequestMessage request = new HttpRequestMessage())
					{
						request.Method = new HttpMethod("GET");
						request.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

						request.RequestUri = new Uri(CopernicoUrl, UriKind.Absolute);

						return DoRequest(client, request);

					}
				}
				catch(Exception)
				{
					// Any exception, such as a 7-second timeout or a connection failure, yields
					// the default code 0, which Success treats as failure.
					return new CopernicoRequestOutput() { result = new CopernicoRequestOutputResult() };
				}
			}
		}

		private CopernicoRequestOutput CopernicoPost(List<CopernicoTagReadItem> data)
		{
			// Dates are written with three-digit milliseconds and a literal trailing Z, whatever
			// the DateTime's Kind.
			var json = JsonConvert.SerializeObject(data, new IsoDateTimeConverter() { DateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffZ" });

			using (HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(7) })
			{
				try
				{
					using (HttpRequestMessage request = new HttpRequestMessage())
					{
						request.Content = new StringContent(json);
						// StringContent defaults to text/plain, so the media type is replaced to
						// mark the body as JSON.
						request.Content.Headers.ContentType.MediaType = "application/json";
						request.Method = new HttpMethod("POST");
						request.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

						request.RequestUri = new Uri(CopernicoUrl, UriKind.Absolute);

						return DoRequest(client, request);
					}
				}
				catch (Exception)
				{
					return new CopernicoRequestOutput() { result = new CopernicoRequestOutputResult() };
				}
			}
		}

		private CopernicoRequestOutput DoRequest(HttpClient client, HttpRequestMessage request)
		{
			using (HttpResponseMessage response = client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).Result)
			{
				var headers = response.Headers.ToDictionary(h => h.Key, h => h.Value);

				foreach (var contentHeader in response.Content.Headers)
				{
					headers[contentHeader.Key] = contentHeader.Value;
				}

				// Only a 200 reply is parsed, and success then depends on the body's own code
				// being 1, not on the HTTP status alone.
				if (response.StatusCode == System.Net.HttpStatusCode.OK)
				{
					var content = response.Content.ReadAsStringAsync().Result;

					return JsonConvert.DeserializeObject<CopernicoRequestOutput>(content);
				}
				else
				{
					// Any other status gives code 0 with the reason phrase as the message, so
					// ThrowIfNotSuccess reports it.
					return new CopernicoRequestOutput() { result = new CopernicoRequestOutputResult() { message = response.ReasonPhrase } };
				}
			}
		}
	}
}
