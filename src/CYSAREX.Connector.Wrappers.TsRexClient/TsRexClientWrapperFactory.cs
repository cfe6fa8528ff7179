/*
 * Keeps one static registry of reader wrappers, keyed by host plus timing point id, that every
 * handler in the process shares for adding, finding and disposing wrappers.
 */
using System.Collections.Generic;

namespace CYSAREX.Connector.Wrappers.TsRexClient
{
    /// <summary>
    /// TsRexClientWrapper Factory
    /// </summary>
    public class TsRexClientWrapperFactory
    {
        static readonly Dictionary<string, ITsRexClientWrapper> Instances = new Dictionary<string, ITsRexClientWrapper>();

        static string GetKey(string host, string timingPointId)
        {
            // Host "reader" with id "abc" gives the key "reader::abc".
            return host + "::" + timingPointId;
        }

        /// <summary>
        /// Wrapper取得
        /// </summary>
        public static ITsRexClientWrapper GetWrapper(string host, string timingPointId)
        {
            string key = GetKey(host, timingPointId);

            // Returns null for an unknown key rather than throwing.
            return Instances.ContainsKey(key) ? Instances[key] : null;
        }

        /// <summary>
        /// Wrapper 追加
        /// </summary>
        public static void AddWrapper(string host, string timingPointId, ITsRexClientWrapper newWrapper)
        {
            // An existing entry under the same key is overwritten without being disposed.
            Instances[GetKey(host, timingPointId)] = newWrapper;
        }

        /// <summary>
        /// Wrapper 削除
        /// </summary>
        internal static void RemoveWrapper(string host, string timingPointId)
        {
            string key = GetKey(host, timingPointId);

            // An unknown key is a no-op, so removing twice is harmless.
            if (!Instances.ContainsKey(key))
            {
                return;
            }

            Instances[key].Dispose();
            Instances.Remove(key);
        }
    }
}
