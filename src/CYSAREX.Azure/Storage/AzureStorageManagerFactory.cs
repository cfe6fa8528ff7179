/*
 * Holds an optional process-wide IAzureStorageManager that TableHandler fetches before every
 * storage call. When none has been set, a fresh AzureStorageManager is used instead.
 */
namespace CYSAREX.Azure.Storage
{
    public class AzureStorageManagerFactory
    {
        /// <summary>
        /// Singleton instance
        /// </summary>
        private static IAzureStorageManager _instance;

        /// <summary>
        /// Sets the instance.
        /// </summary>
        /// <param name="newInstance">The new instance.</param>
        /// <returns></returns>
        public static IAzureStorageManager SetInstance(IAzureStorageManager newInstance)
        {
            // The assignment expression returns newInstance, so the caller gets back the manager
            // it passed in. Passing null clears it, and GetInstance falls back to the default
            // again.
            return _instance = newInstance;
        }

        /// <summary>
        /// Gets the dafault instance, if not setted yet create a new instance of IAzureStorageManager.
        /// </summary>
        /// <returns>IAzureStorageManager instance.</returns>
        public static IAzureStorageManager GetInstance()
        {
            // The fallback manager is not stored, so each call made without a set instance builds
            // a new AzureStorageManager.
            return _instance ?? new AzureStorageManager();
        }

    }
}
