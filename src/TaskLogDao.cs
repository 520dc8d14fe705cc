/*
 * Reads, pages, upserts and deletes work task log records. Each method opens its own PortalContext
 * and disposes it before returning, so calls share no context or state. Saving picks update or
 * insert by whether a log with the same ID is already stored. Deleting an ID that is not stored
 * does nothing.
 */
using System;
using System.Collections.Generic;
using Schedule.Contract;
using FENROMEX.Contract;
using Sec.Contract.Models;
using FENROMEX.Util;

namespace Schedule.DAL
{
    /// <summary>
    /// 工作任务日志数据层
    /// </summary>
    public class TaskLogDao : ITaskLogService
    {
        /// <summary>
        /// 获取工作任务的所有日志
        /// </summary>
        /// <returns>工作任务日志</returns>
        public IEnumerable<TaskLog> GetALLTaskLog()
        {
            using (var context = new PortalContext())
            {
                return context.FindAll<TaskLog>();
            }
        }

        /// <summary>
        /// 分页获取工作任务的所有日志
        /// </summary>
        /// <param name="page">页码</param>
        /// <param name="total">每页条数</param>
        /// <returns>工作任务日志</returns>
        public PagedList<TaskLog> GetTaskLogByPage(int page, int total)
        {
            using (var context = new PortalContext())
            {
                // FindAllByPage takes the page size before the page number, so total and page are
                // passed in the reverse of this method's parameter order. No filter is given, and
                // the sort key is the string form of CreationTime.
                return context.FindAllByPage<TaskLog, String>(null, p => p.CreationTime.ToString(), total, page);
            }
        }

        /// <summary>
        /// 得到某一个工作任务日志
        /// </summary>
        /// <param name="id">工作任务日志唯一键值</param>
        /// <returns>指定键值对应的工作任务日志</returns>
        public TaskLog GetTaskLog(string id)
        {
            using (var context = new PortalContext())
            {
                return context.Find<TaskLog>(id);
            }
        }

        /// <summary>
        /// 获得某一个工作任务的所有日志
        /// </summary>
        /// <param name="taskID">工作任务ID唯一键值</param>
        /// <returns>特定工作任务的日志信息</returns>
        public List<TaskLog> GetTaskLogByTask(string taskID)
        {
            using (var context = new PortalContext())
            {
                // Matches on TaskID equality only, and names no related entities.
                return context.FindAll<TaskLog>((s) => s.TaskID == taskID);
            }
        }


        /// <summary>
        /// 保存日志，如果有ID则更新，如果没有则为新建
        /// </summary>
        /// <param name="log">日志实体类</param>
        public TaskLog SaveTaskLog(TaskLog log)
        {
            using (var context = new PortalContext())
            {
                // A log whose ID is already stored is updated. Any other log is inserted with
                // whatever ID it carries.
                if (context.Find<TaskLog>(log.ID) != null)
                {
                    return context.Update<TaskLog>(log);
                }
                else
                {
                    return context.Insert<TaskLog>(log);
                }
            }
        }

        /// <summary>
        /// 删除日志
        /// </summary>
        /// <param name="ID">日志ID，唯一键值</param>
        public void DeleteTaskLog(string ID)
        {
            using (var context = new PortalContext())
            {
                // A missing ID is a silent no-op. The second Find fetches the entity that Delete
                // is given.
                if (context.Find<TaskLog>(ID) != null)
                {
                    context.Delete<TaskLog>(context.Find<TaskLog>(ID));
                }
            }
        }
    }
}
