// Calls the DAOs the way the web layer does and prints what comes back. Needs the database of
// db/start (or SCHEDULE_DB).
using System;
using System.Collections.Generic;
using System.Linq;
using Schedule.Contract;
using Schedule.Contract.Models.SchSYRIRO;
using Schedule.DAL;
using Schedule.DAL.SchSYRIRO;
using Sec.Contract.Models;

// The timestamp suffix makes every key and code of this run new, so repeated runs on one database
// do not clash, and the EndsWith filters below pick out this run's tasks alone.
string run = DateTime.Now.ToString("yyyyMMddHHmmss");
var orders = new ScheduleOrderDao();
var tasks = new TaskDao();

// Status "5" is what the order tests expect of every verified order.
ScheduleOrder order = orders.SaveScheduleOrder(new ScheduleOrder { ID = "O1-" + run, Code = "WO-1-" + run, Status = "5" });
orders.SaveScheduleOrder(new ScheduleOrder { ID = "O2-" + run, Code = "WO-2-" + run, Status = "1" });
Console.WriteLine($"saved orders; by code WO-2-{run}: {orders.GetScheduleOrderByCode("WO-2-" + run)?.ID}");

ScheduleOrderIP link = new ScheduleOrderIPDao().SaveScheduleOrderIP(new ScheduleOrderIP { ID = "L-" + run, OrderID = order.ID, InspectionPlanID = "IP-1" });
Console.WriteLine($"linked {link.OrderID} to plan {link.InspectionPlanID}; related: {new ScheduleOrderIPDao().GetISRelatedIP(order.ID)}");

DateTime today = DateTime.Today;
TaskDB parent = tasks.SaveTask(new TaskDB { ID = "T1-" + run, OrderID = order.ID, Status = "1", CreationTime = DateTime.Now, StartDatePlan = today, FinishDatePlan = today.AddDays(2) });
TaskDB child = tasks.SaveTask(new TaskDB { ID = "T2-" + run, OrderID = order.ID, ParentID = parent.ID, Status = "1", CreationTime = DateTime.Now, StartDatePlan = today, FinishDatePlan = today.AddHours(8) });
// The operator row is inserted first because reporting with an operator ID that has no row adds no
// principal, as the task tests expect.
using (var context = new PortalContext())
{
    context.Insert(new ROperator { ID = "U-" + run });
}
child = tasks.ReportTask(child, "U-" + run);
Console.WriteLine($"reported {child.ID}; principals: {string.Join(",", tasks.GetTask(child.ID).Principal.Select(p => p.ID))}");
Console.WriteLine($"unfinished today: {string.Join(",", tasks.GetUnFinishedTask(today).Where(t => t.ID.EndsWith(run)).Select(t => t.ID))}");

// Start and End are milliseconds since 1970 UTC; this puts the child at local midnight tomorrow,
// and 86400000 ms is one day, paired with Duration 1.
long start = new DateTimeOffset(today.AddDays(1)).ToUnixTimeMilliseconds();
var gantt = new GanttTask { ID = child.ID, Start = start, End = start + 86400000, Duration = 1, Status = "STATUS_DONE", Progress = 100, PrincipalID = new List<string> { "U-" + run } };
Console.WriteLine($"gantt save: {tasks.SaveScheduleProject(new GanttProject { Tasks = new List<GanttTask> { gantt } })}");
child = tasks.GetTask(child.ID);
Console.WriteLine($"{child.ID}: {child.StartDatePlan} - {child.FinishDatePlan}, status {child.Status}, progress {child.ProcessRate}");
// After the Gantt save the child is done (STATUS_DONE is stored as "9") and starts tomorrow, so
// only the parent, which spans today, should remain in this list.
Console.WriteLine($"unfinished today: {string.Join(",", tasks.GetUnFinishedTask(today).Where(t => t.ID.EndsWith(run)).Select(t => t.ID))}");

new SchMonthlyPlanDao().SaveMonthlyPlan(new SchMonthlyInspectionPlan { ID = "M-" + run, Type = "0", CarModel = "CRH", PlanDay = today });
new SchConsignInspectDao().SaveConsignIP(new SchMonthlyInspectionPlan { ID = "C-" + run, Type = "1", CarModel = "CRH", PlanDay = today });
// Both pages read one table: the monthly page holds only Type "0" rows and the consigned page only
// Type "1" rows.
PagedList<SchMonthlyInspectionPlan> monthly = new SchMonthlyPlanDao().GetMonthlyPlansWithPage(1, 5);
PagedList<SchMonthlyInspectionPlan> consigned = new SchConsignInspectDao().GetConsignIPsWithPage(1, 5);
Console.WriteLine($"monthly plans: {monthly.TotalCount} in all, page 1: {string.Join(",", monthly.Select(p => p.ID))}");
Console.WriteLine($"consigned: {consigned.TotalCount} in all, page 1: {string.Join(",", consigned.Select(p => p.ID))}");
