/*
 * Holds static settings shared by the manager, the logger and the retry helper. Configure sets
 * them all at once and must run before any storage call; until then the account and key are null
 * and Retries is 0.
 */
using System;

namespace CYSAREX.Azure.Storage
{
    public class AzureStorageConfiguration
    {
        #region Internal properties

        internal static string AzureStorageAccount { get; private set; }
        internal static string AzureStorageKey { get; private set; }
        /// <summary>
        /// Total attempts allowed in TraceHelper. A value of 0 or 1 means a failed call is never
        /// repeated.
        /// </summary>
        internal static int Retries { get; private set; }
        internal static int MaxItemPerBatchRequest { get; private set; }
        internal static Action<string> OnTrace { get; private set; }
        internal static Action<Exception> OnException { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Every call overwrites every setting, so omitted callbacks are reset to null even if they
        /// were set earlier.
        /// </summary>
        public static void Configure(string azureStorageAccount, string azureStorageKey, int retries = 1, int maxItemPerBatchRequest = 100, Action<string> onTrace = null, Action<Exception> onException = null)
        {
            AzureStorageAccount = azureStorageAccount;
            AzureStorageKey = azureStorageKey;
            Retries = retries;
            OnTrace = onTrace;
            OnException = onException;
            MaxItemPerBatchRequest = maxItemPerBatchRequest;
        }

        #endregion
    }
}
