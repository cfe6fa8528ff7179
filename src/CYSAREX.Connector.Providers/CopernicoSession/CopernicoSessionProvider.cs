/*
 * Holds one Copernico session's state, kept in memory by CopernicoSessionProvider: the name, a
 * three-state use flag and file transfer progress as total and sent lengths.
 */
namespace CYSAREX.Connector.Providers.CopernicoSession
{
    /// <summary>
	/// Copernico Session entity
	/// </summary>
    public class CopernicoSessionEntity
    {
        public string CopernicoName { get; internal set; } = string.Empty;

        public bool IsInUse => CopernicoUse != false;

        /// <summary>
        /// false means not in use, true means in use, and null means in use with the connection
        /// lost; IsInUse and IsConnectionLost read these states.
        /// </summary>
        internal bool? CopernicoUse { get; set; } = false;

        /// <summary>
        /// Copernico Session connection lost
        /// </summary>
        public bool IsConnectionLost => IsInUse && !CopernicoUse.HasValue;

        /// <summary>
        /// Copernico Session file length
        /// </summary>
        public long Total { get; internal set; }

        /// <summary>
        /// Copernico Session file sent
        /// </summary>
        public long Sent { get; internal set; }
    }

	/// <summary>
	/// Session provider
	/// </summary>
	class CopernicoSessionProvider : MemoryProvider<CopernicoSessionEntity>
	{
	}
}
