/*
 * Forwards trace messages and failures to the callbacks registered through
 * AzureStorageConfiguration.Configure, and does nothing when the matching callback is null.
 */
using System;

namespace CYSAREX.Azure.Storage
{
    public class AzureStorageLogger
    {
        public static void Trace(string message)
        {
            if (null != AzureStorageConfiguration.OnTrace)
                AzureStorageConfiguration.OnTrace.Invoke(message);
        }

        public static void Trace(Exception ex, string message)
        {
            // The caught exception becomes the inner exception, so the callback sees both the
            // context message and the original error.
            if (null != AzureStorageConfiguration.OnException)
                AzureStorageConfiguration.OnException.Invoke(new Exception(message, ex));
        }
    }
}
