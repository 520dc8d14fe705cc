/*
 * Runs TaskLogDao against its store: one ID is saved twice, then read back by ID, task and page,
 * and deleted.
 */
using System;
using System.Linq;
using Schedule.Contract;
using Xunit;
using static Schedule.DAL.Tests.ScheduleOrderDaoTests;

namespace Schedule.DAL.Tests
{
    public class TaskLogDaoTests
    {
        [Fact]
        public void LogsAreUpsertedReadPagedAndDeleted()
        {
            var dao = new TaskLogDao();
            string id = NewID(), task = NewID();
            dao.SaveTaskLog(new TaskLog { ID = id, TaskID = NewID(), CreationTime = new DateTime(2026, 12, 1, 8, 0, 0) });
            // Same ID with a new task and later time; the asserts below expect this save to
            // replace the first record rather than add a second.
            dao.SaveTaskLog(new TaskLog { ID = id, TaskID = task, CreationTime = new DateTime(2026, 12, 2, 8, 0, 0) });

            Assert.Equal(new DateTime(2026, 12, 2, 8, 0, 0), dao.GetTaskLog(id).CreationTime);
            Assert.Equal(id, dao.GetTaskLogByTask(task).Single().ID);
            int count = dao.GetALLTaskLog().Count();
            // Page size equals the full count, so page 1 should hold every log, including the new
            // one.
            PagedList<TaskLog> page = dao.GetTaskLogByPage(1, count);
            Assert.Equal(count, page.TotalCount);
            Assert.Contains(page, l => l.ID == id);

            dao.DeleteTaskLog(id);
            Assert.Null(dao.GetTaskLog(id));
            Assert.Empty(dao.GetTaskLogByTask(task));
        }
    }
}
