/*
 * One task row of a browser Gantt chart, which SaveScheduleProject copies onto the stored TaskDB
 * of the same ID: Start and End become the planned dates, Status names become status codes,
 * Progress becomes ProcessRate, Duration becomes DurationPlan and DevID becomes DeviceID.
 */
using System.Collections.Generic;

namespace Schedule.Contract
{
    /// <summary>
    /// 甘特图表中的任务
    /// </summary>
    public class GanttTask
    {
        public string ID { get; set; }

        /// <summary>
        /// 开始时间，1970-01-01 UTC起的毫秒数
        /// </summary>
        public long Start { get; set; }

        /// <summary>
        /// 结束时间，1970-01-01 UTC起的毫秒数
        /// </summary>
        public long End { get; set; }

        public int Duration { get; set; }

        public string DevID { get; set; }

        public string Status { get; set; }

        public int Progress { get; set; }

        public List<string> PrincipalID { get; set; }
    }
}
