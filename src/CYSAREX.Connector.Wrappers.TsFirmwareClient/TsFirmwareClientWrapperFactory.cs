/*
 * Holds one client wrapper per host and timing point in a static dictionary. Handlers register,
 * look up and remove their wrapper here, and removal disposes it.
 */
namespace CYSAREX.Connector.Wrappers.TsFirmwareClient
{
    using System.Collections.Generic;

    public class TsFirmwareClientWrapperFactory
    {
        private static readonly Dictionary<string, ITsFirmwareClientWrapper>
            Instances = new Dictionary<string, ITsFirmwareClientWrapper>();

        private static string GetKey(string host, string timingPointId)
        {
            // For example, host dev1 and timing point abc give dev1::abc. A null timing point
            // concatenates as empty, giving dev1::.
            return host + "::" + timingPointId;
        }

        public static ITsFirmwareClientWrapper? GetWrapper(string host, string? timingPointId)
        {
            var key = GetKey(host, timingPointId);
            if (Instances.ContainsKey(key))
            {
                return Instances[key];
            }

            return null;
        }

        public static void AddWrapper(string host, string timingPointId, ITsFirmwareClientWrapper? newWrapper)
        {
            // An existing entry under the same key is replaced without being disposed.
            Instances[GetKey(host, timingPointId)] = newWrapper;
        }

        internal static void RemoveWrapper(string host, string? timingPointId)
        {
            var key = GetKey(host, timingPointId);
            if (!Instances.ContainsKey(key))
            {
                return;
            }

            // The wrapper is disposed before its entry is dropped, which stops its polling and its
            // SNTP registration.
            Instances[key].Dispose();
            Instances.Remove(key);
        }
    }
}
