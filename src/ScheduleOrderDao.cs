/*
 * Reads, pages, upserts and deletes work orders, each call in its own disposed PortalContext, and
 * converts browser-style date strings to local DateTime values. The full list and the paged list
 * name PublishMan, VerifyMan, Part and Creator as related data. GetVerifiedSchOrders,
 * GetScheduleOrder and GetScheduleOrders name none. Saving picks update or insert by whether the
 * order's ID already exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Schedule.Contract;
using FENROMEX.Contract;
using Sec.Contract.Models;
using FENROMEX.Util;
using System.Globalization;

namespace Schedule.DAL
{
    /// <summary>
    /// 工作单数据层
    /// </summary>
    public class ScheduleOrderDao : IScheduleOrderService
    {
        /// <summary>
        /// 获取工作单的所有工作单
        /// </summary>
        /// <returns>工作单</returns>
        public IEnumerable<ScheduleOrder> GetALLScheduleOrder()
        {
            using (var context = new PortalContext())
            {
                return context.FindAll<ScheduleOrder>(null, "PublishMan,VerifyMan,Part,Creator");
            }
        }

        /// <summary>
        /// 获取所有的执行工单
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ScheduleOrder> GetVerifiedSchOrders()
        {
            using (var context = new PortalContext())
            {
                // Keeps only orders whose Status is "5". Unlike GetALLScheduleOrder, it names no
                // related entities.
                return context.FindAll<ScheduleOrder>(n => n.Status == "5");
            }
        }

        /// <summary>
        /// 分页获取工作单的所有工作单
        /// </summary>
        /// <param name="page">页码</param>
        /// <param name="total">每页条数</param>
        /// <returns>工作单</returns>
        public PagedList<ScheduleOrder> GetScheduleOrderByPage(int page, int total)
        {
            using (var context = new PortalContext())
            {
                // Page size precedes page number, and orders are sorted by ID.
                return context.FindAllByPage<ScheduleOrder, String>(null, p => p.ID, total, page, "PublishMan,VerifyMan,Part,Creator");
            }
        }

        /// <summary>
        /// 得到某一个工作单
        /// </summary>
        /// <param name="orderID">工作单ID唯一键值</param>
        /// <returns>指定键值对应的工作单</returns>
        public ScheduleOrder GetScheduleOrder(string orderID)
        {
            using (var context = new PortalContext())
            {
                return context.Find<ScheduleOrder>(orderID);
            }
        }

        /// <summary>
        /// 得到某一个工作单
        /// </summary>
        /// <param name="orderCode">工作单编码</param>
        /// <returns></returns>
        public ScheduleOrder GetScheduleOrderByCode(string orderCode)
        {
            using (var context = new PortalContext())
            {
                return context.First<ScheduleOrder>(n => n.Code == orderCode);
            }
        }

        public List<ScheduleOrder> GetScheduleOrders()
        {
            using (var context = new PortalContext())
            {
                // Returns the same rows as GetALLScheduleOrder, but as a List and without naming
                // related entities.
                return context.FindAll<ScheduleOrder>().ToList();
            }
        }

        /// <summary>
        /// 保存工作单，如果有ID则更新，如果没有则为新建
        /// </summary>
        /// <param name="order">工作单实体类</param>
        public ScheduleOrder SaveScheduleOrder(ScheduleOrder order)
        {
            using (var context = new PortalContext())
            {
                // Updates when an order with this ID is stored, and inserts otherwise.
                if (context.Find<ScheduleOrder>(order.ID) != null)
                {
                    return context.Update<ScheduleOrder>(order);
                }
                else
                {
                    return context.Insert<ScheduleOrder>(order);
                }
            }
        }

        public string SendScheduleOrder(ScheduleOrder order)
        {
            return "";
        }

        public DateTime GMT2Local(string gmt)
        {
            // MinValue is what the caller gets when no branch assigns a result or any step throws.
            // The empty catch swallows every exception, including those from a null or too-short
            // input.
            DateTime dt = DateTime.MinValue;
            try
            {
                int pos = gmt.IndexOf("GMT");
                if (pos != -1)
                {
                    // Keeps the text up to GMT plus the five characters after it, so input ending
                    // in "GMT+0800 (zone name)" loses the zone name and keeps GMT+0800. If fewer
                    // than five characters follow GMT, Substring throws and MinValue is returned.
                    gmt = gmt.Substring(0, pos + 8);
                    string pattern = "";
                    // A signed offset after GMT strips the GMT letters and selects the zzz
                    // pattern, which parses an offset such as +0800 or -0500. Otherwise GMT stays
                    // in the text and the second pattern matches it as a literal.
                    if (gmt.IndexOf("GMT+") != -1 || gmt.IndexOf("GMT-") != -1)
                    {
                        gmt = gmt.Replace("GMT", "");
                        pattern = "ddd MMM dd yyyy HH':'mm':'ss zzz";
                    }
                    if (gmt.ToUpper().IndexOf("GMT") != -1)
                    {
                        pattern = "ddd MMM dd yyyy HH':'mm':'ss 'GMT'";
                    }

                    if (pattern != "")
                    {
                        // AdjustToUniversal yields a UTC value, which ToLocalTime then shifts to
                        // the server's time zone.
                        dt = DateTime.ParseExact(gmt, pattern, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                        dt = dt.ToLocalTime();
                    }
                    else
                    {
                        dt = Convert.ToDateTime(gmt);
                    }
                }
                // This check runs independently of the GMT branch, so a string containing UTC
                // overwrites any earlier result. The expected shape is weekday, month, day, time,
                // UTC followed by the offset, then the year, parsed with en-US names.
                if (gmt.Contains("UTC"))
                {
                    dt = DateTime.ParseExact(gmt, "ddd MMM d HH:mm:ss UTCK yyyy", new CultureInfo("en-us"));
                }
            }
            catch
            { }
            return dt;
        }

        /// <summary>
        /// 删除工作单
        /// </summary>
        /// <param name="ID">工作票ID，唯一键值</param>
        public void DeleteScheduleOrder(string ID)
        {
            using (var context = new PortalContext())
            {
                // Deleting an ID that is not stored does nothing.
                if (context.Find<ScheduleOrder>(ID) != null)
                {
                    context.Delete<ScheduleOrder>(context.Find<ScheduleOrder>(ID));
                }
            }
        }
    }
}
