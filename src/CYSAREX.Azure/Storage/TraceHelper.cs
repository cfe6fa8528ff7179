/*
 * Runs a storage call and retries it only while it throws a StorageException with HTTP status 400,
 * up to AzureStorageConfiguration.Retries attempts in total. The whole run is timed, including
 * failed attempts. The result is reported through AzureStorageLogger as a success message with
 * elapsed milliseconds and try count, or as a failure carrying the exception. The three overloads
 * share this loop for value-returning, void and asynchronous calls. Failures are always rethrown
 * after they are logged.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;

namespace CYSAREX.Azure.Storage
{
    internal static class TraceHelper
    {
        #region internal methods

        public static T TraceExecution<T>(string message, Func<T> execution)
        {
            var timer = new Stopwatch();
            // Declared outside the outer try so the failure message can report how many attempts
            // were made.
            var tries = 0;
            try
            {
                timer.Start();
                T result;
                while (true)
                {
                    tries++;
                    try
                    {
                        result = execution();
                        break;
                    }
                    catch (StorageException ex)
                    {
                        // With Retries = 3, the first and second 400 responses loop straight into
                        // the next attempt with no delay, and the third is rethrown. Any other
                        // status is rethrown at once, and any non-storage exception skips this
                        // catch entirely.
                        if (ex.RequestInformation.HttpStatusCode != 400 || tries >= AzureStorageConfiguration.Retries) throw;
                    }
                }
                timer.Stop();
                AzureStorageLogger.Trace(string.Format("{0} SUCCESSFULLY in {1}ms [{2} tries]", message, timer.ElapsedMilliseconds, tries));
                return result;
            }
            catch (Exception ex)
            {
                // Also catches exceptions that were never retried. The plain throw keeps the
                // original exception and stack trace for the caller.
                AzureStorageLogger.Trace(ex, string.Format("{0} FAILED [{1} tries]", message, tries));
                throw;
            }
        }

        /// <summary>
        /// Same retry, timing and logging as the generic overload, but without a result.
        /// </summary>
        public static void TraceExecution(string message, Action execution)
        {
            var timer = new Stopwatch();
            var tries = 0;
            try
            {
                timer.Start();
                while (true)
                {
                    tries++;
                    try
                    {
                        execution();
                        break;
                    }
                    catch (StorageException ex)
                    {
                        if (ex.RequestInformation.HttpStatusCode != 400 || tries >= AzureStorageConfiguration.Retries) throw;
                    }
                }
                timer.Stop();
                AzureStorageLogger.Trace(string.Format("{0} SUCCESSFULLY in {1}ms [{2} tries]", message, timer.ElapsedMilliseconds, tries));
            }
            catch (Exception ex)
            {
                AzureStorageLogger.Trace(ex, string.Format("{0} FAILED [{1} tries]", message, tries));
                throw;
            }
        }

        public static async Task<T> TraceExecutionAsync<T>(string message, Func<Task<T>> execution)
        {
            var timer = new Stopwatch();
            var tries = 0;
            try
            {
                timer.Start();
                T result;
                while (true)
                {
                    tries++;
                    try
                    {
                        // The delegate is called again on each attempt, so every retry gets a
                        // fresh task. Awaiting inside the try lets a faulted task's
                        // StorageException reach the retry check.
                        result = await execution();
                        break;
                    }
                    catch (StorageException ex)
                    {
                        if (ex.RequestInformation.HttpStatusCode != 400 || tries >= AzureStorageConfiguration.Retries) throw;
                    }
                }
                timer.Stop();
                AzureStorageLogger.Trace(string.Format("{0} SUCCESSFULLY in {1}ms [{2} tries]", message, timer.ElapsedMilliseconds, tries));
                return result;
            }
            catch (Exception ex)
            {
                AzureStorageLogger.Trace(ex, string.Format("{0} FAILED [{1} tries]", message, tries));
                throw;
            }
        }

        #endregion
    }
}
