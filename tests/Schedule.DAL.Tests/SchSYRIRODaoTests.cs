/*
 * Runs the four inspection DAOs against the live database: each test saves rows under fresh IDs,
 * saves again to check that a known ID is updated, reads the rows back through lists, pages and
 * filtered queries, and deletes them. Query results are sorted by ID before comparing, since page
 * order is not checked, and whole-table counts are read right before the paged call, so other rows
 * in the table do not matter.
 */
using System;
using System.Linq;
using HMQ.Contract;
using Schedule.Contract.Models.SchSYRIRO;
using Schedule.DAL.SchSYRIRO;
using Sec.Contract.Models;
using Xunit;
using static Schedule.DAL.Tests.ScheduleOrderDaoTests;

namespace Schedule.DAL.Tests
{
    public class SchSYRIRODaoTests
    {
        [Fact]
        public void AnnualPlansAreSavedListedPagedAndDeleted()
        {
            var dao = new SchAnnualPlanDao();
            string id = NewID();
            dao.SaveAnnualPlan(new SchAnnualInspectionPlan { ID = id, Maker = new ROperator { ID = NewID() }, Publisher = new ROperator { ID = NewID() }, Level_1_Reviewer = new ROperator { ID = NewID() } });
            // Saving the same ID again without the three operators must keep the stored ones, as
            // the check after the read shows.
            dao.SaveAnnualPlan(new SchAnnualInspectionPlan { ID = id });

            SchAnnualInspectionPlan plan = dao.GetAnnualPlans().Single(p => p.ID == id);
            Assert.All(new[] { plan.Maker, plan.Publisher, plan.Level_1_Reviewer }, Assert.NotNull);
            int count = dao.GetAnnualPlans().Count();
            // Using the total as page size puts every row on page 1, so the new plan must be on
            // it.
            Assert.Equal(count, dao.GetAnnualPlansWithPage(1, count).TotalCount);
            Assert.Contains(dao.GetAnnualPlansWithPage(1, count), p => p.ID == id);
            Assert.NotNull(dao.GetAnnualPlan(id));

            dao.DeleteAnnualPlan(id);
            Assert.Null(dao.GetAnnualPlan(id));
        }

        [Fact]
        public void MonthlyPlansArePagedByTypeAndQueried()
        {
            var dao = new SchMonthlyPlanDao();
            string car = NewID(), device = NewID();
            // first carries a new Device object and comes first in the save loop, so the device
            // row exists before consign refers to it by DeviceID.
            SchMonthlyInspectionPlan first = new SchMonthlyInspectionPlan { ID = NewID(), Type = "0", CarModel = car, PlanDay = Day(1), Device = new Device { ID = device } };
            SchMonthlyInspectionPlan consign = new SchMonthlyInspectionPlan { ID = NewID(), Type = "1", CarModel = car, PlanDay = Day(10), DeviceID = device };
            // undated has no PlanDay, so any date bound leaves it out; later lies one day past the
            // bounds used below.
            SchMonthlyInspectionPlan undated = new SchMonthlyInspectionPlan { ID = NewID(), Type = "0", CarModel = car };
            SchMonthlyInspectionPlan later = new SchMonthlyInspectionPlan { ID = NewID(), Type = "0", CarModel = car, PlanDay = Day(11) };
            foreach (var plan in new[] { first, consign, undated, later })
            {
                dao.SaveMonthlyPlan(plan);
            }

            int monthly = dao.GetMonthlyPlans().Count(p => p.Type == "0");
            // A page size ten above the type "0" count keeps every monthly plan on page 1, and the
            // page must hold no consigned row.
            var page = dao.GetMonthlyPlansWithPage(1, monthly + 10);
            Assert.Equal(monthly, page.TotalCount);
            Assert.All(page, p => Assert.Equal("0", p.Type));

            // Each query asks for page 1 of 10 rows, more than the four plans of this car model,
            // and returns their IDs sorted.
            Func<SYRIROPlanQueryItem, string[]> query = c => dao.QueryMonthlyPlansWithPage(1, 10, c).Select(p => p.ID).OrderBy(p => p).ToArray();
            Func<SchMonthlyInspectionPlan[], string[]> ids = plans => plans.Select(p => p.ID).OrderBy(p => p).ToArray();
            // Without IsIncludeConsign the Type "1" plan is left out.
            Assert.Equal(ids(new[] { first, undated, later }), query(new SYRIROPlanQueryItem { CarModel = car }));
            Assert.Equal(ids(new[] { first, consign, undated, later }), query(new SYRIROPlanQueryItem { CarModel = car, IsIncludeConsign = true }));
            Assert.Equal(ids(new[] { first, consign }), query(new SYRIROPlanQueryItem { CarModel = car, DeviceID = device, IsIncludeConsign = true }));
            // Bounds Day(1) and Day(10) are inclusive: first and consign, on those days, match,
            // while later on day 11 and undated do not.
            Assert.Equal(ids(new[] { first, consign }), query(new SYRIROPlanQueryItem { CarModel = car, IsIncludeConsign = true, FinishDatePlanLeft = Day(1), FinishDatePlanRight = Day(10) }));

            // Changing Type and saving again updates the row in place rather than adding one.
            later.Type = "1";
            dao.SaveMonthlyPlan(later);
            Assert.Equal("1", dao.GetMonthlyPlan(later.ID).Type);
            dao.DeleteMonthlyPlan(later.ID);
            Assert.Null(dao.GetMonthlyPlan(later.ID));
        }

        [Fact]
        public void ConsignedInspectionsArePagedByTypeSavedAndDeleted()
        {
            var dao = new SchConsignInspectDao();
            string id = NewID();
            dao.SaveConsignIP(new SchMonthlyInspectionPlan { ID = id, Type = "1" });
            // The second save of the same ID updates it, as the CarModel "C" check shows.
            dao.SaveConsignIP(new SchMonthlyInspectionPlan { ID = id, Type = "1", CarModel = "C" });

            int consigned = dao.GetConsignIPs().Count(p => p.Type == "1");
            var page = dao.GetConsignIPsWithPage(1, consigned + 10);
            Assert.Equal(consigned, page.TotalCount);
            Assert.All(page, p => Assert.Equal("1", p.Type));
            Assert.Contains(page, p => p.ID == id);
            Assert.Equal("C", dao.GetConsignIP(id).CarModel);

            dao.DeleteConsignIP(id);
            Assert.Null(dao.GetConsignIP(id));
        }

        [Fact]
        public void InspectTasksAreQueriedSavedPagedAndDeleted()
        {
            var dao = new SchInspectTaskDao();
            string car = NewID(), device = NewID(), responsible = NewID();
            // first alone has a device, a responsible operator and an actual finish date, so each
            // of those filters should find only it.
            SchInspectTask first = new SchInspectTask { ID = NewID(), CarModel = car, Device = new Device { ID = device }, Responsible = new ROperator { ID = responsible }, Status = "1", SourceType = "A", FinishDatePlan = Day(1), FinishDateActual = Day(2) };
            SchInspectTask second = new SchInspectTask { ID = NewID(), CarModel = car, Status = "2", SourceType = "B", FinishDatePlan = Day(10) };
            SchInspectTask undated = new SchInspectTask { ID = NewID(), CarModel = car, Status = "1", SourceType = "A" };
            foreach (var task in new[] { first, second, undated })
            {
                dao.SaveInspectTask(task);
            }

            // The wrapper fills in this test's car model so results stay within its rows, and "-1"
            // for Status and SourceType, the value that matches any.
            Func<SYRIROTaskQueryItem, string[]> query = c => { c.CarModel = c.CarModel ?? car; c.Status = c.Status ?? "-1"; c.SourceType = c.SourceType ?? "-1"; return dao.QueryInspectTasksWithPage(1, 10, c).Select(t => t.ID).OrderBy(t => t).ToArray(); };
            Func<SchInspectTask[], string[]> ids = tasks => tasks.Select(t => t.ID).OrderBy(t => t).ToArray();
            // DeviceID "-1" and an empty ResponsibleID set no filter, so all three tasks come
            // back.
            Assert.Equal(ids(new[] { first, second, undated }), query(new SYRIROTaskQueryItem { DeviceID = "-1", ResponsibleID = "" }));
            Assert.Equal(ids(new[] { first }), query(new SYRIROTaskQueryItem { DeviceID = device }));
            Assert.Equal(ids(new[] { first }), query(new SYRIROTaskQueryItem { ResponsibleID = responsible }));
            Assert.Equal(ids(new[] { second }), query(new SYRIROTaskQueryItem { Status = "2" }));
            Assert.Equal(ids(new[] { first, undated }), query(new SYRIROTaskQueryItem { SourceType = "A" }));
            Assert.Equal(ids(new[] { first, second }), query(new SYRIROTaskQueryItem { FinishDatePlanLeft = Day(1), FinishDatePlanRight = Day(10) }));
            // The one-day range Day(2) to Day(2) still matches first's actual finish, since both
            // bounds are inclusive.
            Assert.Equal(ids(new[] { first }), query(new SYRIROTaskQueryItem { FinishDateActualLeft = Day(2), FinishDateActualRight = Day(2) }));
            Assert.Empty(query(new SYRIROTaskQueryItem { CarModel = NewID() }));

            second.Status = "3";
            dao.SaveInspectTask(second);
            Assert.Equal("3", dao.GetInspectTask(second.ID).Status);
            int count = dao.GetInspectTasks().Count();
            Assert.Equal(count, dao.GetInspectTasksWithPage(1, count).TotalCount);
            // GetInspectTasks loads Responsible, so its ID can be read from the list.
            Assert.Equal(responsible, dao.GetInspectTasks().Single(t => t.ID == first.ID).Responsible.ID);
            dao.DeleteInspectTask(second.ID);
            Assert.Null(dao.GetInspectTask(second.ID));
        }
    }
}
