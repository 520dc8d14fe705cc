/*
 * Checks ScheduleOrderDao against the live database and holds the NewID and Day helpers the other
 * test classes import. Parallel runs are turned off for the whole assembly because the tests share
 * one database and compare whole-table counts with paged totals, which a concurrent insert would
 * upset.
 */
using System;
using System.Globalization;
using System.Linq;
using FENROMEX.Contract;
using Schedule.Contract;
using Schedule.DAL;
using Sec.Contract.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Schedule.DAL.Tests
{
    public class ScheduleOrderDaoTests
    {
        private readonly ScheduleOrderDao dao = new ScheduleOrderDao();

        /// <summary>
        /// 32 hex digits with no dashes; a fresh key per row keeps runs apart, since rows from
        /// earlier runs stay in the database.
        /// </summary>
        internal static string NewID()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Year and month are fixed, so day must exist in that month or the DateTime constructor
        /// throws.
        /// </summary>
        internal static DateTime Day(int day, int hour = 0)
        {
            return new DateTime(2031, 3, day, hour, 0, 0);
        }

        [Fact]
        public void OrdersAreUpsertedReadPagedAndDeleted()
        {
            string id = NewID(), other = NewID();
            dao.SaveScheduleOrder(new ScheduleOrder { ID = id, Status = "1", PublishMan = new ROperator { ID = NewID() }, VerifyMan = new ROperator { ID = NewID() }, Part = new Part { ID = NewID() }, Creator = new ROperator { ID = NewID() } });
            dao.SaveScheduleOrder(new ScheduleOrder { ID = other, Status = "1" });
            // A detached order with a stored ID updates that row.
            dao.SaveScheduleOrder(new ScheduleOrder { ID = id, Status = "5" });

            Assert.Equal("5", dao.GetScheduleOrder(id).Status);
            ScheduleOrder full = dao.GetALLScheduleOrder().Single(o => o.ID == id);
            // The later update carried no people or part, yet all four references remain as first
            // stored.
            Assert.All(new object[] { full.PublishMan, full.VerifyMan, full.Part, full.Creator }, Assert.NotNull);
            Assert.Contains(dao.GetScheduleOrders(), o => o.ID == other);
            Assert.Contains(dao.GetVerifiedSchOrders(), o => o.ID == id);
            Assert.All(dao.GetVerifiedSchOrders(), o => Assert.Equal("5", o.Status));

            string[] ids = dao.GetScheduleOrders().Select(o => o.ID).OrderBy(o => o, StringComparer.Ordinal).ToArray();
            // Page 2 of size 2 skips (2 - 1) * 2 = 2 IDs in ordinal order and takes the next two.
            PagedList<ScheduleOrder> page = dao.GetScheduleOrderByPage(2, 2);
            Assert.Equal(ids.Skip(2).Take(2), page.Select(o => o.ID));
            Assert.Equal(ids.Length, page.TotalCount);

            dao.DeleteScheduleOrder(id);
            // Deleting an ID that has no row must not throw.
            dao.DeleteScheduleOrder(NewID());
            Assert.Null(dao.GetScheduleOrder(id));
            Assert.NotNull(dao.GetScheduleOrder(other));
        }

        [Fact]
        public void EachCodeFindsItsOwnOrder()
        {
            string a = NewID(), b = NewID();
            dao.SaveScheduleOrder(new ScheduleOrder { ID = a, Code = "A" + a });
            dao.SaveScheduleOrder(new ScheduleOrder { ID = b, Code = "B" + b });

            Assert.Equal(a, dao.GetScheduleOrderByCode("A" + a).ID);
            Assert.Equal(b, dao.GetScheduleOrderByCode("B" + b).ID);
            Assert.Null(dao.GetScheduleOrderByCode(NewID()));
        }

        [Fact]
        public void BrowserDatesBecomeLocalTime()
        {
            DateTime expected = new DateTimeOffset(2026, 12, 23, 14, 30, 0, TimeSpan.FromHours(8)).LocalDateTime;

            Assert.Equal(expected, dao.GMT2Local("Wed Dec 23 2026 14:30:00 GMT+0800 (China Standard Time)"));
            // 01:30 at -05:00 is 06:30 UTC, the same instant as 14:30 at +08:00.
            Assert.Equal(expected, dao.GMT2Local("Wed Dec 23 2026 01:30:00 GMT-0500 (Eastern Standard Time)"));
            Assert.Equal(expected, dao.GMT2Local("Wed Dec 23 14:30:00 UTC+0800 2026"));
            // Text that cannot be read yields DateTime.MinValue rather than an exception.
            Assert.Equal(DateTime.MinValue, dao.GMT2Local("not a date"));
        }
    }
}
