/*
 * Runs one awaitable service call of a client wrapper and waits for it: logs in again first when
 * the login was dropped, keeps the connection flag, drops the login when the device or the cloud
 * refuses it, and hands the outcome to the failure or success callback.
 */
#region using
using System;
using System.Threading.Tasks;
#endregion

namespace CYSAREX.Connector.ClientContract
{
    public partial class BaseClientWrapper
    {
        protected void Caller<T>(Func<Task<T>> service, Action<Exception> onFailAction, Action<T> onSucessAction)
        {
            T result;
            try
            {
                if (IsAuthenticatedFunc?.Invoke() == false)
                {
                    AuthorizeFunc?.Invoke();
                }

                result = service.Invoke().GetAwaiter().GetResult();
                Connected = true;
            }
            catch (Exception e)
            {
                Connected = false;
                if (IsUnauthorized(e))
                {
                    ClearAuthFunc?.Invoke();
                }
                onFailAction?.Invoke(e);
                return;
            }

            onSucessAction?.Invoke(result);
        }

        /// <summary>
        /// The generated clients throw their own exception types, each carrying the HTTP status
        /// code of the refused call in a StatusCode property.
        /// </summary>
        private static bool IsUnauthorized(Exception e)
        {
            var statusCode = e.GetType().GetProperty("StatusCode")?.GetValue(e)?.ToString();
            return statusCode == "401" || statusCode == "403";
        }
    }
}
