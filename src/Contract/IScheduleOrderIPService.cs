/*
 * Links work orders to inspection plans by ID, and one order may have several links;
 * GetISRelatedIP tells whether an order has any link, and deletion goes by the link's own ID.
 */
using System;
using System.Collections.Generic;

namespace Schedule.Contract
{
    /// <summary>
    /// 工单与巡检计划关系服务
    /// </summary>
    public interface IScheduleOrderIPService
    {
        IEnumerable<ScheduleOrderIP> GetALLScheduleOrderIP();

        IEnumerable<ScheduleOrderIP> GetScheduleOrderIP(string orderID);

        ScheduleOrderIP GetScheduleOrderIP(string orderID, string ipID);

        Boolean GetISRelatedIP(string orderID);

        ScheduleOrderIP SaveScheduleOrderIP(ScheduleOrderIP order);

        void DeleteScheduleOrderIP(string ID);
    }
}
