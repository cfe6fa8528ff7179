/*
 * Runs a local SNTP responder for the device clock sync and reports whether that path is usable.
 * The constructor registers an SntpWrapper, whose callback raises the sync-complete event, and
 * records its port. Any failure turns UseNtpSync off.
 */
namespace CYSAREX.Connector.Wrappers.TsFirmwareClient
{
    using System;
    using Connector.Events;
    using Connector.Wrappers.Sntp;

    internal class TsFirmwareClientWrapperSyncHelper : IDisposable
    {
        public bool UseNtpSync { get; } = true;

        public int? NtpPort { get; }

        public TsFirmwareClientWrapperSyncHelper()
        {
            try
            {
                var sntpWrapper = new SntpWrapper(device =>
                {
                    TsFirmwareEvents.RaiseSyncCompleteReceived(new TsFirmwareEvents.SyncCompleteReceivedArguments(device));
                });
                SntpWrapperFactory.AddWrapper(sntpWrapper);
                NtpPort = sntpWrapper.Port;
            }
            catch (Exception)
            {
                UseNtpSync = false;
            }
        }

        public void Dispose()
        {
            // NtpPort stays null when construction failed before the port was read, so nothing was
            // registered and nothing needs removing.
            if (!NtpPort.HasValue)
            {
                return;
            }

            SntpWrapperFactory.RemoveWrapper(NtpPort.Value);
        }
    }
}
