namespace CYSAREX.Connector.Providers.Connectivity
{
	/// <summary>
	/// Connectivity provider
	/// </summary>
	class ConnectivityProvider : MemoryProvider<bool>
	{
	}
}
