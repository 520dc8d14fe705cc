/*
 * Manages the work-task tree, in which a task with no ParentID heads the tasks of an order.
 * Besides reads by order, parent, relation, day and time window, it reports a task for an operator
 * and writes Gantt chart edits back, with ConvertGanttTask copying one chart task onto a task.
 */
using System;
using System.Collections.Generic;

namespace Schedule.Contract
{
    /// <summary>
    /// 工作任务服务
    /// </summary>
    public interface ITaskService
    {
        IEnumerable<TaskDB> GetALLTask();

        IEnumerable<TaskDB> GetParentTasks();

        IEnumerable<TaskDB> GetChildTasks();

        PagedList<TaskDB> GetTaskByPage(int page, int total);

        TaskDB GetTask(string taskID);

        IEnumerable<TaskDB> GetUnFinishedTask(DateTime datetime);

        TaskDB GetParentTask(string orderID);

        TaskDB GetTaskByRelationID(string relationID);

        List<TaskDB> GetTaskByOrderID(string orderID);

        List<TaskDB> GetChildTasks(string parentID);

        TaskDB SaveTask(TaskDB task);

        TaskDB ReportTask(TaskDB task, string userid);

        IEnumerable<TaskDB> GetTasks(DateTime start, DateTime end);

        void DeleteTask(string ID);

        String SaveScheduleProject(GanttProject project);

        void ConvertGanttTask(TaskDB taskdb, GanttTask task);
    }
}
