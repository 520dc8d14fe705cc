// Stand-in for the maker's utility module (FENROMEX.Util): the one conversion that this project
// calls.
using System;

namespace FENROMEX.Util
{
    public static class TimeStampHelper
    {
        /// <summary>
        /// 将1970-01-01 UTC起的毫秒数(浏览器甘特图的时间)转换为本地时间
        /// </summary>
        public static DateTime UnixTimestampToDateTime(long timestamp)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(timestamp).LocalDateTime;
        }
    }
}
