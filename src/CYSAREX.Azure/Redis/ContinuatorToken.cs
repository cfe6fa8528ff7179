/*
 * Carries a scan position between calls. It starts at cursor 0 with pages of 10 and copies cursor,
 * offset and page size from a scanning cursor after each page. It reports more data while the
 * cursor is non-zero.
 */
using StackExchange.Redis;

namespace CYSAREX.Azure.Redis
{
    public class ContinuatorToken : IContinuatorToken
    {
        public long Cursor { get; set; }
        public int PageSize { get; set; }
        public int PageOffset { get; set; }

        public ContinuatorToken()
        {
            PageOffset = 0;
            PageSize = 10;
        }
        
        public void UpdateFromScanningCursor(IScanningCursor cursor)
        {
            Cursor = cursor.Cursor;
            PageOffset = cursor.PageOffset;
            PageSize = cursor.PageSize;
        }

        public bool IsContinuable()
        {
            return Cursor != 0 ;
        }
    }
}
