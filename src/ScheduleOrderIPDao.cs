/*
 * Manages the rows that link a work order to an inspection plan. It lists all links or those of
 * one order, finds the link for an order and plan pair, tests whether an order has any link, and
 * upserts or deletes one link by ID. Each method opens and disposes its own PortalContext, and no
 * read names related entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Schedule.Contract;
using FENROMEX.Contract;
using Sec.Contract.Models;
using FENROMEX.Util;

namespace Schedule.DAL
{
    /// <summary>
    /// 工单与巡检计划关系数据层
    /// </summary>
    public class ScheduleOrderIPDao : IScheduleOrderIPService
    {
        /// <summary>
        /// 获取工单和线路巡检的所有记录
        /// </summary>
        /// <returns>工作单可巡检单的所有记录</returns>
        public IEnumerable<ScheduleOrderIP> GetALLScheduleOrderIP()
        {
            using (var context = new PortalContext())
            {
                return context.FindAll<ScheduleOrderIP>();
            }
        }

        public IEnumerable<ScheduleOrderIP> GetScheduleOrderIP(string orderID)
        {
            using (var context = new PortalContext())
            {
                return context.FindAll<ScheduleOrderIP>(s => s.OrderID == orderID);
            }
        }

        public ScheduleOrderIP GetScheduleOrderIP(string orderID, string ipID)
        {
            using (var context = new PortalContext())
            {
                // Returns the first link with this order and plan pair, or null when there is
                // none. If a pair were stored twice, only one of its rows would be returned.
                return context.FindAll<ScheduleOrderIP>(s => s.OrderID == orderID && s.InspectionPlanID == ipID).FirstOrDefault();
            }
        }

        public Boolean GetISRelatedIP(string orderID)
        {
            using (var context = new PortalContext())
            {
                // True when the order has at least one linked inspection plan.
                return context.FindAll<ScheduleOrderIP>(s => s.OrderID == orderID).Count() > 0;
            }
        }

        /// <summary>
        /// 保存工作单可巡检单，如果有ID则更新，如果没有则为新建
        /// </summary>
        /// <param name="order">工作单可巡检单实体类</param>
        public ScheduleOrderIP SaveScheduleOrderIP(ScheduleOrderIP order)
        {
            using (var context = new PortalContext())
            {
                // Updates when a link with this ID is already stored, and inserts otherwise.
                if (context.Find<ScheduleOrderIP>(order.ID) != null)
                {
                    return context.Update<ScheduleOrderIP>(order);
                }
                else
                {
                    return context.Insert<ScheduleOrderIP>(order);
                }
            }
        }

        /// <summary>
        /// 删除工作单可巡检单
        /// </summary>
        /// <param name="ID">工作票ID，唯一键值</param>
        public void DeleteScheduleOrderIP(string ID)
        {
            using (var context = new PortalContext())
            {
                // Deleting an ID that is not stored does nothing.
                if (context.Find<ScheduleOrderIP>(ID) != null)
                {
                    context.Delete<ScheduleOrderIP>(context.Find<ScheduleOrderIP>(ID));
                }
            }
        }
    }
}
