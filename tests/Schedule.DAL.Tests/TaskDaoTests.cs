/*
 * Checks TaskDao against the live database: the task tree and its lookups, the update stamp and
 * the principal rule of saving and reporting, the day and window queries, deletion, and the
 * write-back of Gantt chart tasks. The Save helper gives each task a fresh ID, status "1" and a
 * creation day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HMQ.Contract;
using Schedule.Contract;
using Sec.Contract.Models;
using Xunit;
using static Schedule.DAL.Tests.ScheduleOrderDaoTests;

namespace Schedule.DAL.Tests
{
    public class TaskDaoTests
    {
        private readonly TaskDao dao = new TaskDao();

        private TaskDB Save(string parentID = null, DateTime? start = null, DateTime? finish = null, string status = "1", string relationID = null, int created = 1)
        {
            return dao.SaveTask(new TaskDB { ID = NewID(), ParentID = parentID, StartDatePlan = start, FinishDatePlan = finish, Status = status, RelationID = relationID, CreationTime = Day(created) });
        }

        [Fact]
        public void TaskTreeAndLookups()
        {
            string order = NewID(), relation = NewID();
            // The order is stored first because both tasks refer to it through OrderID.
            new ScheduleOrderDao().SaveScheduleOrder(new ScheduleOrder { ID = order });
            TaskDB parent = dao.SaveTask(new TaskDB { ID = NewID(), OrderID = order, CreationTime = Day(1) });
            TaskDB child = dao.SaveTask(new TaskDB { ID = NewID(), OrderID = order, ParentID = parent.ID, RelationID = relation, CreationTime = Day(1) });

            Assert.Contains(dao.GetParentTasks(), t => t.ID == parent.ID);
            Assert.DoesNotContain(dao.GetParentTasks(), t => t.ID == child.ID);
            Assert.Contains(dao.GetChildTasks(), t => t.ID == child.ID);
            Assert.DoesNotContain(dao.GetChildTasks(), t => t.ID == parent.ID);
            Assert.Equal(parent.ID, dao.GetParentTask(order).ID);
            Assert.Equal(child.ID, dao.GetTaskByRelationID(relation).ID);
            Assert.Equal(2, dao.GetTaskByOrderID(order).Count);
            Assert.Equal(child.ID, dao.GetChildTasks(parent.ID).Single().ID);
            Assert.Equal(parent.ID, dao.GetTask(parent.ID).ID);
            int count = dao.GetALLTask().Count();
            PagedList<TaskDB> page = dao.GetTaskByPage(1, count);
            Assert.Equal(count, page.TotalCount);
            // The page loads each task's SchOrder, so the order ID is read through it.
            Assert.Equal(order, page.Single(t => t.ID == child.ID).SchOrder.ID);
        }

        [Fact]
        public void SaveStampsUpdatesAndReportAddsPrincipalOnlyToTaskWithNone()
        {
            string first = NewID(), second = NewID();
            TaskDB task = Save();
            // The first save leaves LastUpdated null; saving the same ID again sets it.
            Assert.Null(dao.GetTask(task.ID).LastUpdated);
            dao.SaveTask(new TaskDB { ID = task.ID, Status = "1", CreationTime = Day(1) });
            Assert.NotNull(dao.GetTask(task.ID).LastUpdated);

            // This other task only serves to store the operators first and second, since reporting
            // with an unknown operator adds no principal.
            dao.SaveTask(new TaskDB { ID = NewID(), Principal = { new ROperator { ID = first }, new ROperator { ID = second } } });
            dao.ReportTask(task, NewID());
            Assert.Empty(dao.GetTask(task.ID).Principal);
            dao.ReportTask(task, first);
            dao.ReportTask(task, second);
            // Once first is principal, the report with second is ignored: a principal is added
            // only while the task has none.
            Assert.Equal(first, dao.GetTask(task.ID).Principal.Single().ID);

            TaskDB unknown = new TaskDB { ID = NewID(), Status = "7", CreationTime = Day(1) };
            // Reporting a task that is not stored saves it as given, keeping status "7", and adds
            // no principal.
            dao.ReportTask(unknown, first);
            Assert.Equal("7", dao.GetTask(unknown.ID).Status);
            Assert.Empty(dao.GetTask(unknown.ID).Principal);
        }

        [Fact]
        public void UnfinishedTasksOfADayOverlapItOldestFirst()
        {
            // At Day(10, 14), late started the evening before and finished at 08:00, before that
            // hour, yet counts because it overlaps day 10; early lies wholly in day 10. early was
            // created on day 2 and late on day 5, so oldest first puts early ahead.
            TaskDB late = Save(start: Day(9, 20), finish: Day(10, 8), created: 5);
            TaskDB early = Save(start: Day(10, 9), finish: Day(10, 23), created: 2);
            // Left out, in order: a done task (status "9"), one with a RelationID, one starting
            // the next day, and one with no start date.
            var excluded = new[] { Save(start: Day(10), finish: Day(11), status: "9"), Save(start: Day(10), finish: Day(11), relationID: NewID()), Save(start: Day(11), finish: Day(12)), Save(finish: Day(10, 12)) };

            var ids = dao.GetUnFinishedTask(Day(10, 14)).Select(t => t.ID).ToList();
            Assert.True(ids.IndexOf(early.ID) >= 0 && ids.IndexOf(early.ID) < ids.IndexOf(late.ID));
            Assert.DoesNotContain(ids, id => excluded.Any(t => t.ID == id));
        }

        [Fact]
        public void TasksOfAWindowStartFinishOrSpanIt()
        {
            // Against the window Day(10) to Day(20): starts inside, finishes inside, spans it, and
            // no start with a finish inside; outside ends on day 9, before the window.
            var matching = new[] { Save(start: Day(12), finish: Day(25)), Save(start: Day(5), finish: Day(12)), Save(start: Day(1), finish: Day(30)), Save(finish: Day(15)) };
            TaskDB outside = Save(start: Day(1), finish: Day(9));

            var ids = dao.GetTasks(Day(10), Day(20)).Select(t => t.ID).ToList();
            Assert.All(matching, t => Assert.Contains(t.ID, ids));
            Assert.DoesNotContain(outside.ID, ids);
        }

        [Fact]
        public void DeleteTaskClearsItsPrincipals()
        {
            string op = NewID();
            TaskDB task = dao.SaveTask(new TaskDB { ID = NewID(), Principal = { new ROperator { ID = op }, new ROperator { ID = NewID() } } });
            Assert.Equal(2, dao.GetTask(task.ID).Principal.Count);

            dao.DeleteTask(task.ID);
            Assert.Null(dao.GetTask(task.ID));
            using (var context = new PortalContext())
            {
                // The operator row outlives the task; only its TaskPrincipal pairs go.
                Assert.NotNull(context.Find<ROperator>(op));
            }
        }

        [Fact]
        public void GanttProjectUpdatesStoredTasksOnly()
        {
            string device = NewID(), op = NewID(), unknown = NewID();
            using (var context = new PortalContext())
            {
                // The device row is inserted directly so DevID names a stored device.
                context.Insert(new Device { ID = device });
            }
            TaskDB task = dao.SaveTask(new TaskDB { ID = NewID(), Status = "1", Principal = { new ROperator { ID = NewID() } } });
            dao.SaveTask(new TaskDB { ID = NewID(), Principal = { new ROperator { ID = op } } });
            // End - Start = 172800000 ms, two days, matching Duration 2; of the three principal
            // IDs only op names a stored operator.
            var gantt = new GanttTask { ID = task.ID, Start = 1922400000000, End = 1922572800000, Duration = 2, DevID = device, Status = "STATUS_DONE", Progress = 40, PrincipalID = new List<string> { "", op, NewID() } };

            // The null entry and the unknown ID are skipped without error, and no task is created
            // for the unknown one.
            Assert.Equal("ok", dao.SaveScheduleProject(new GanttProject { Tasks = new List<GanttTask> { gantt, null, new GanttTask { ID = unknown } } }));
            TaskDB stored = dao.GetTask(task.ID);
            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(1922400000000).LocalDateTime, stored.StartDatePlan);
            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(1922572800000).LocalDateTime, stored.FinishDatePlan);
            // Duration 2 is stored as the string "2", STATUS_DONE as "9", and Progress 40 as
            // ProcessRate.
            Assert.Equal(new object[] { "2", device, "9", 40 }, new object[] { stored.DurationPlan, stored.DeviceID, stored.Status, stored.ProcessRate });
            // The principals are replaced, not added to: the earlier one goes and op alone
            // remains.
            Assert.Equal(op, stored.Principal.Single().ID);
            // The save leaves two entries in the caller's list, so the list passed in is changed
            // by it.
            Assert.Equal(2, gantt.PrincipalID.Count);
            Assert.Null(dao.GetTask(unknown));
        }

        [Fact]
        public void GanttStatusNamesMapToStoredCodes()
        {
            // A name outside the map leaves the existing status as it was, here "5".
            var expected = new Dictionary<string, string> { ["STATUS_ACTIVE"] = "1", ["STATUS_DONE"] = "9", ["STATUS_FAILED"] = "0", ["STATUS_SUSPENDED"] = "0", ["STATUS_UNDEFINED"] = "0", ["OTHER"] = "5" };
            foreach (var pair in expected)
            {
                TaskDB task = new TaskDB { Status = "5" };
                dao.ConvertGanttTask(task, new GanttTask { Status = pair.Key });
                Assert.Equal(pair.Value, task.Status);
            }
        }
    }
}
