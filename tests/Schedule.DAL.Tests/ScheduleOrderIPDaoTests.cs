/*
 * Saves two links of one new order to different plans and checks lookup by order, by order and
 * plan, the related flag, and deletion by link ID.
 */
using System.Linq;
using Schedule.Contract;
using Xunit;
using static Schedule.DAL.Tests.ScheduleOrderDaoTests;

namespace Schedule.DAL.Tests
{
    public class ScheduleOrderIPDaoTests
    {
        [Fact]
        public void LinksOfAnOrderAreFoundTestedAndDeleted()
        {
            var dao = new ScheduleOrderIPDao();
            string order = NewID(), first = NewID(), second = NewID();
            dao.SaveScheduleOrderIP(new ScheduleOrderIP { ID = first, OrderID = order, InspectionPlanID = "P1" });
            dao.SaveScheduleOrderIP(new ScheduleOrderIP { ID = second, OrderID = order, InspectionPlanID = "P2" });

            Assert.Equal(2, dao.GetScheduleOrderIP(order).Count());
            Assert.Equal(second, dao.GetScheduleOrderIP(order, "P2").ID);
            // A plan the order is not linked to gives null, and an order with no links reports
            // false.
            Assert.Null(dao.GetScheduleOrderIP(order, "P3"));
            Assert.True(dao.GetISRelatedIP(order));
            Assert.False(dao.GetISRelatedIP(NewID()));

            dao.DeleteScheduleOrderIP(first);
            Assert.Equal(second, dao.GetScheduleOrderIP(order).Single().ID);
        }
    }
}
