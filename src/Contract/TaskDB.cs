/*
 * Work task of a work order, kept in a tree by ParentID. OrderID and DeviceID are the key values
 * behind SchOrder and Device, while the principals live in a separate TaskPrincipal join table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using HMQ.Contract;
using Sec.Contract.Models;

namespace Schedule.Contract
{
    /// <summary>
    /// 工作任务
    /// </summary>
    public class TaskDB
    {
        public string ID { get; set; }

        /// <summary>
        /// 父任务ID，为空时是汇总任务
        /// </summary>
        public string ParentID { get; set; }

        public string OrderID { get; set; }

        [ForeignKey("OrderID")]
        public virtual ScheduleOrder SchOrder { get; set; }

        /// <summary>
        /// A task with a RelationID is left out of GetUnFinishedTask.
        /// </summary>
        public string RelationID { get; set; }

        /// <summary>
        /// Codes seen with the Gantt chart: "1" active, "9" done, "0" failed, suspended or
        /// undefined; tasks with "9" drop out of the unfinished list.
        /// </summary>
        public string Status { get; set; }

        public DateTime? StartDatePlan { get; set; }

        public DateTime? FinishDatePlan { get; set; }

        public string DurationPlan { get; set; }

        public string DeviceID { get; set; }

        [ForeignKey("DeviceID")]
        public virtual Device Device { get; set; }

        public int ProcessRate { get; set; }

        public DateTime CreationTime { get; set; }

        /// <summary>
        /// Stays null on the first save and is set when a later save updates the task.
        /// </summary>
        public DateTime? LastUpdated { get; set; }

        public virtual ROperator PublishMan { get; set; }

        public virtual ROperator VerifyMan { get; set; }

        public virtual ROperator Creator { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public virtual ICollection<ROperator> Principal { get; set; } = new List<ROperator>();
    }
}
