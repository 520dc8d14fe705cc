/*
 * Reads, pages, saves and deletes the log entries of work tasks; GetTaskLogByTask selects the
 * entries by their TaskID.
 */
using System.Collections.Generic;

namespace Schedule.Contract
{
    /// <summary>
    /// 工作任务日志服务
    /// </summary>
    public interface ITaskLogService
    {
        IEnumerable<TaskLog> GetALLTaskLog();

        PagedList<TaskLog> GetTaskLogByPage(int page, int total);

        TaskLog GetTaskLog(string id);

        List<TaskLog> GetTaskLogByTask(string taskID);

        TaskLog SaveTaskLog(TaskLog log);

        void DeleteTaskLog(string ID);
    }
}
