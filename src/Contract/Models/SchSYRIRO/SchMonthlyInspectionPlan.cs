/*
 * Monthly inspection plans and consigned inspections share this class and its table, told apart by
 * Type. The monthly DAO pages only Type "0" rows and the consign DAO only Type "1" rows, while a
 * monthly plan query can return both; DeviceID is the key value behind Device.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using HMQ.Contract;
using Sec.Contract.Models;

namespace Schedule.Contract.Models.SchSYRIRO
{
    /// <summary>
    /// 月度检验计划与委托检验
    /// </summary>
    public class SchMonthlyInspectionPlan
    {
        public string ID { get; set; }

        /// <summary>
        /// "0" 月度检验计划，"1" 委托检验
        /// </summary>
        public string Type { get; set; }

        public string CarModel { get; set; }

        public string DeviceID { get; set; }

        [ForeignKey("DeviceID")]
        public virtual Device Device { get; set; }

        public DateTime? PlanDay { get; set; }

        public virtual ROperator Maker { get; set; }

        public virtual ROperator Publisher { get; set; }

        public virtual ROperator Level_1_Reviewer { get; set; }
    }
}
