/*
 * Filters for paged queries of monthly plans; the finish-date bounds are inclusive and are matched
 * against PlanDay, and consigned inspections are left out unless IsIncludeConsign is set.
 */
using System;

namespace Schedule.Contract.Models.SchSYRIRO
{
    /// <summary>
    /// 检验计划查询条件
    /// </summary>
    public class SYRIROPlanQueryItem
    {
        public string CarModel { get; set; }

        public string DeviceID { get; set; }

        public bool IsIncludeConsign { get; set; }

        public DateTime? FinishDatePlanLeft { get; set; }

        public DateTime? FinishDatePlanRight { get; set; }
    }
}
