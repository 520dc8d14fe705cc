/*
 * Reads and writes inspection tasks through PortalContext, with each method opening its own
 * context and disposing it before it returns, so calls share no state and no call has to come
 * first. The list, paging and query methods all pass the same related names, Device and
 * Responsible, and the paged ones order by ID. The query method folds every filter field into one
 * predicate. Saving picks update or insert by looking the ID up first, and deleting skips an ID
 * that is not found.
 */
using HMQ.Contract;
using Schedule.Contract;
using Schedule.Contract.Models;
using System;
using System.Collections.Generic;
using Schedule.Contract.Models.SchSYRIRO;

namespace Schedule.DAL.SchSYRIRO
{
    public class SchInspectTaskDao
    {
        /// <summary>
        /// 获得所有的检验任务
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SchInspectTask> GetInspectTasks()
        {
            using (PortalContext db = new PortalContext())
            {
                return db.FindAll<SchInspectTask>(null, "Device,Responsible");
            }
        }

        /// <summary>
        /// 根据ID获得检验任务
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public SchInspectTask GetInspectTask(string ID)
        {
            using (PortalContext db = new PortalContext())
            {
                return db.Find<SchInspectTask>(ID);
            }
        }

        /// <summary>
        /// 分页获得所有的检验任务
        /// </summary>
        /// <param name="page"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public PagedList<SchInspectTask> GetInspectTasksWithPage(int page, int total)
        {
            using (PortalContext db = new PortalContext())
            {
                // Passes total ahead of page, the reverse of this method's own parameter order;
                // ordering by ID keeps the contents of each page stable from one request to the
                // next.
                return db.FindAllByPage<SchInspectTask, string>(null, p => p.ID, total, page, "Device,Responsible");
            }
        }

        /// <summary>
        /// 条件查询，分页获得检验任务
        /// </summary>
        /// <param name="page"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public PagedList<SchInspectTask> QueryInspectTasksWithPage(int page, int total, SYRIROTaskQueryItem condition)
        {
            using (PortalContext db = new PortalContext())
            {
                // Each clause is true when its filter is unset, so unset fields drop out: CarModel
                // when empty, DeviceID and ResponsibleID when empty or "-1", and Status and
                // SourceType only when "-1". Date bounds are inclusive, and once a bound is set a
                // task with no date on that side is excluded. For example, a planned-finish range
                // of day 1 to day 10 keeps a task due on day 10 but drops one with no planned
                // date.
                return db.FindAllByPage<SchInspectTask, string>(n => (string.IsNullOrEmpty(condition.CarModel) ? true : n.CarModel == condition.CarModel)
                     && ((string.IsNullOrEmpty(condition.DeviceID)|| "-1" == condition.DeviceID) ? true : n.DeviceID == condition.DeviceID)
                     && (condition.Status == "-1" ? true : n.Status == condition.Status)
                     && ((string.IsNullOrEmpty(condition.ResponsibleID) || "-1" == condition.ResponsibleID) ? true : n.ResponsibleID == condition.ResponsibleID)
                     && (condition.SourceType == "-1" ? true : n.SourceType == condition.SourceType)
                     && ((null == condition.FinishDatePlanLeft ? true : (n.FinishDatePlan != null && n.FinishDatePlan.Value.CompareTo(condition.FinishDatePlanLeft.Value) >= 0))
                     && (null == condition.FinishDatePlanRight ? true : (n.FinishDatePlan != null && n.FinishDatePlan.Value.CompareTo(condition.FinishDatePlanRight.Value) <= 0)))
                     && ((null == condition.FinishDateActualLeft ? true : (n.FinishDateActual != null && n.FinishDateActual.Value.CompareTo(condition.FinishDateActualLeft.Value) >= 0))
                     && (null == condition.FinishDateActualRight ? true : (n.FinishDateActual != null && n.FinishDateActual.Value.CompareTo(condition.FinishDateActualRight.Value) <= 0)))
                    , p => p.ID, total, page, "Device,Responsible");
            }
        }

        /// <summary>
        /// 保存检验任务
        /// </summary>
        /// <param name="task"></param>
        public void SaveInspectTask(SchInspectTask task)
        {
            using (PortalContext db = new PortalContext())
            {
                // An existing row with the same ID means update, otherwise the task is inserted,
                // so a new task must carry its ID before this call.
                if (db.Find<SchInspectTask>(task.ID) != null)
                {
                    db.Update<SchInspectTask>(task, true);
                }
                else
                {
                    db.Insert<SchInspectTask>(task, true);
                }
            }
        }

        public void DeleteInspectTask(string id)
        {
            using (PortalContext db = new PortalContext())
            {
                // An ID with no matching row is skipped, so repeating a delete changes nothing.
                if (db.Find<SchInspectTask>(id) != null)
                {
                    db.Delete<SchInspectTask>(db.Find<SchInspectTask>(id), true);
                }
            }
        }
    }
}
