namespace CYSAREX.Connector.Providers.TagReadReceivedQueue
{
    /// <summary>
    /// Tag Read Mode
    /// </summary>
    public enum TagReadReceivedMode
    {
        /// <summary>
        /// Sent via Real Time
        /// </summary>
        OnLive,

        /// <summary>
        /// Sent via Rewind
        /// </summary>
        Rewinded,
    }
}
