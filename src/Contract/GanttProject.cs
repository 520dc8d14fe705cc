/*
 * Holds the Gantt chart's tasks that ITaskService.SaveScheduleProject writes back in one call.
 */
using System.Collections.Generic;

namespace Schedule.Contract
{
    /// <summary>
    /// 甘特图表数据
    /// </summary>
    public class GanttProject
    {
        public List<GanttTask> Tasks { get; set; }
    }
}
