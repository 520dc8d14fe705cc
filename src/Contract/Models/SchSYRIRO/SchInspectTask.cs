/*
 * Inspection task that SYRIROTaskQueryItem filters column by column. DeviceID and ResponsibleID
 * are the key values behind Device and Responsible, so setting either the ID or the navigation
 * object links the row, and in the tests a new Device or ROperator saved with a task is stored
 * with it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using HMQ.Contract;
using Sec.Contract.Models;

namespace Schedule.Contract.Models.SchSYRIRO
{
    /// <summary>
    /// 检验任务
    /// </summary>
    public class SchInspectTask
    {
        public string ID { get; set; }

        public string CarModel { get; set; }

        public string DeviceID { get; set; }

        [ForeignKey("DeviceID")]
        public virtual Device Device { get; set; }

        public string Status { get; set; }

        public string ResponsibleID { get; set; }

        [ForeignKey("ResponsibleID")]
        public virtual ROperator Responsible { get; set; }

        public string SourceType { get; set; }

        public DateTime? FinishDatePlan { get; set; }

        public DateTime? FinishDateActual { get; set; }
    }
}
