/*
 * Link row between a work order and an inspection plan, both held as plain ID strings.
 */
namespace Schedule.Contract
{
    /// <summary>
    /// 工单与巡检计划关系
    /// </summary>
    public class ScheduleOrderIP
    {
        public string ID { get; set; }

        public string OrderID { get; set; }

        public string InspectionPlanID { get; set; }
    }
}
