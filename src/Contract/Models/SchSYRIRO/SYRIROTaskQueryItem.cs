/*
 * Filters for paged queries of inspection tasks, with each pair of date bounds inclusive. In the
 * tests "-1" matches any Status or SourceType, DeviceID "-1" or null matches any device, and
 * ResponsibleID "" or null matches any operator.
 */
using System;

namespace Schedule.Contract.Models.SchSYRIRO
{
    /// <summary>
    /// 检验任务查询条件
    /// </summary>
    public class SYRIROTaskQueryItem
    {
        public string CarModel { get; set; }

        public string DeviceID { get; set; }

        public string Status { get; set; }

        public string ResponsibleID { get; set; }

        public string SourceType { get; set; }

        public DateTime? FinishDatePlanLeft { get; set; }

        public DateTime? FinishDatePlanRight { get; set; }

        public DateTime? FinishDateActualLeft { get; set; }

        public DateTime? FinishDateActualRight { get; set; }
    }
}
