/*
 * Declares the single Start operation that DiscoveryWrapperManager hands out and DiscoveryWrapper
 * implements.
 */
namespace CYSAREX.Connector.Wrappers.Discovery
{
    public interface IDiscoveryWrapper
    {
        void Start();
    }
}
