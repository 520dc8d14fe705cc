/*
 * Log entry of a work task, tied to it only by the TaskID string.
 */
using System;

namespace Schedule.Contract
{
    /// <summary>
    /// 工作任务日志
    /// </summary>
    public class TaskLog
    {
        public string ID { get; set; }

        public string TaskID { get; set; }

        public DateTime CreationTime { get; set; }
    }
}
