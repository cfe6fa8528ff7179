/*
 * Paging state for cursor-based key scans: cursor, page size and offset, refreshed from each
 * scanning cursor.
 */
using StackExchange.Redis;

namespace CYSAREX.Azure.Redis
{
    public interface IContinuatorToken
    {
        long Cursor { get; set; }
        int PageSize { get; set; }
        int PageOffset { get; set; }
        void UpdateFromScanningCursor(IScanningCursor cursor);
        bool IsContinuable();
    }
}
