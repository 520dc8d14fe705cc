/*
 * Reads, pages, saves and deletes work orders, where saving an order whose ID is already stored
 * updates that row. GMT2Local turns a browser date string into local time and returns
 * DateTime.MinValue when the string cannot be read.
 */
using System;
using System.Collections.Generic;

namespace Schedule.Contract
{
    /// <summary>
    /// 工作单服务
    /// </summary>
    public interface IScheduleOrderService
    {
        IEnumerable<ScheduleOrder> GetALLScheduleOrder();

        IEnumerable<ScheduleOrder> GetVerifiedSchOrders();

        PagedList<ScheduleOrder> GetScheduleOrderByPage(int page, int total);

        ScheduleOrder GetScheduleOrder(string orderID);

        ScheduleOrder GetScheduleOrderByCode(string orderCode);

        List<ScheduleOrder> GetScheduleOrders();

        ScheduleOrder SaveScheduleOrder(ScheduleOrder order);

        string SendScheduleOrder(ScheduleOrder order);

        DateTime GMT2Local(string gmt);

        void DeleteScheduleOrder(string ID);
    }
}
