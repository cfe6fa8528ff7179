/*
 * Models the endpoint's JSON reply and judges it. A result succeeds only when its code equals 1, so
 * an empty reply or one without a result fails; ThrowIfNotSuccess then raises HttpRequestException
 * carrying the reply's message, if any.
 */
using CYSAREX.Connector.Models;

namespace CYSAREX.Connector.Wrappers.Copernico
{
	internal class CopernicoRequestOutput
	{
		public CopernicoRequestOutputResult result { get; set; }
	}

	internal class CopernicoRequestOutputResult
	{
		public int code { get; set; }
		public string message { get; set; }
	}

	internal static class CopernicoRequestOutputExtensions
	{
		public static bool Success(this CopernicoRequestOutput output)
		{
			return output?.result?.code == 1;
		}

		public static void ThrowIfNotSuccess(this CopernicoRequestOutput output)
		{
			if (!output.Success())
			{
				throw new System.Net.Http.HttpRequestException(output?.result?.message);
			}
		}
	}
}
