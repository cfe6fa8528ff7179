namespace CYSAREX.Connector.Providers.Device
{
    internal class DeviceProvider : MemoryProvider<System.Collections.Generic.List<DeviceEntity>>
    {
    }
}
