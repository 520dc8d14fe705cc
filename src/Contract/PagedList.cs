/*
 * One page of query results that is itself a List<T>, so callers enumerate the items directly and
 * read the paging figures beside them. TotalCount counts every matching record, not just this
 * page: with 23 matches and 10 per page, page 3 holds 3 items and TotalCount is 23.
 */
using System.Collections.Generic;

namespace Schedule.Contract
{
    /// <summary>
    /// 分页列表：当前页的记录，以及页码、每页条数和总条数
    /// </summary>
    public class PagedList<T> : List<T>
    {
        public PagedList(IEnumerable<T> items, int pageIndex, int pageSize, int totalCount)
            : base(items)
        {
            PageIndex = pageIndex;
            PageSize = pageSize;
            TotalCount = totalCount;
        }

        /// <summary>
        /// 页码，第一页为1
        /// </summary>
        public int PageIndex { get; private set; }

        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize { get; private set; }

        /// <summary>
        /// 总条数
        /// </summary>
        public int TotalCount { get; private set; }
    }
}
