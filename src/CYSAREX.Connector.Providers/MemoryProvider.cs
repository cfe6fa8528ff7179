/*
 * Keeps one in-memory value per type argument T, which starts as a new T and is read or replaced
 * through the static GetValue and SetValue.
 */
namespace CYSAREX.Connector.Providers
{
    internal class MemoryProvider<T> where T : new()
    {
        /// <summary>
        /// This value is keyed by T alone, so subclasses that share the same T also share the
        /// value.
        /// </summary>
        private static readonly MemoryProvider<T> ProviderInstance = new MemoryProvider<T>();

        public T Data;

        public MemoryProvider()
        {
            Data = new T();
        }

        public static T GetValue()
        {
            return ProviderInstance.Data;
        }

        public static void SetValue(T value)
        {
            ProviderInstance.Data = value;
        }
    }
}
