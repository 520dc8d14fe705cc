/*
 * Serves the work task table: lookups by ID, order, parent, relation and date window, plus upsert,
 * report and delete, each inside its own short-lived PortalContext. Tasks form a two-level tree in
 * which an empty ParentID marks a summary task and a set ParentID marks a child. Every read passes
 * Principal among the navigation names it hands the context. Gantt saves flow from
 * SaveScheduleProject through SaveConvertGanttTask, which loads each stored task, lets
 * ConvertGanttTask copy dates, duration, device, status and progress onto it, rebuilds its
 * Principal list from operator IDs and updates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Schedule.Contract;
using Sec.Contract.Models;
using FENROMEX.Contract;
using FENROMEX.Util;
using System.Data.Entity;

namespace Schedule.DAL
{
    /// <summary>
    /// 工作任务数据层
    /// </summary>
    public class TaskDao : ITaskService
    {
        #region 工作任务
        /// <summary>
        /// 获取工作任务的所有任务
        /// </summary>
        /// <returns>工作任务</returns>
        public IEnumerable<TaskDB> GetALLTask()
        {
            using (var context = new PortalContext())
            {
                // Along with GetTaskByPage, this is the only read that also names SchOrder,
                // Device, PublishMan, VerifyMan and Creator besides Principal.
                return context.FindAll<TaskDB>(null, "SchOrder,Device,PublishMan,VerifyMan,Principal,Creator");
            }
        }

        /// <summary>
        /// 获取工作任务的所有汇总任务
        /// </summary>
        /// <returns>工作任务</returns>
        public IEnumerable<TaskDB> GetParentTasks()
        {
            using (var context = new PortalContext())
            {
                // A null or empty ParentID marks a summary task. GetChildTasks below takes exactly
                // the complement.
                return context.FindAll<TaskDB>(s => String.IsNullOrEmpty(s.ParentID), "Principal");
            }
        }

        /// <summary>
        /// 获取工作任务的所有子任务
        /// </summary>
        /// <returns>工作任务</returns>
        public IEnumerable<TaskDB> GetChildTasks()
        {
            using (var context = new PortalContext())
            {
                return context.FindAll<TaskDB>(s => !String.IsNullOrEmpty(s.ParentID), "Principal");
            }
        }

        /// <summary>
        /// 分页获取工作任务的所有任务
        /// </summary>
        /// <param name="page">页码</param>
        /// <param name="total">每页条数</param>
        /// <returns>工作任务</returns>
        public PagedList<TaskDB> GetTaskByPage(int page, int total)
        {
            using (var context = new PortalContext())
            {
                // Page size precedes page number in FindAllByPage, and results are ordered by ID.
                return context.FindAllByPage<TaskDB, string>(null, p => p.ID, total, page, "SchOrder,Device,PublishMan,VerifyMan,Principal,Creator");
            }
        }

        /// <summary>
        /// 得到某一个工作任务
        /// </summary>
        /// <param name="taskID">工作任务ID唯一键值</param>
        /// <returns>指定键值对应的工作任务</returns>
        public TaskDB GetTask(string taskID)
        {
            using (var context = new PortalContext())
            {
                return context.First<TaskDB>(n => n.ID == taskID, "Principal");
            }
        }

        /// <summary>
        /// 获取计划时间覆盖指定日期且未完成的任务(按创建时间排序)
        /// </summary>
        public IEnumerable<TaskDB> GetUnFinishedTask(DateTime datetime)
        {
            using (var context = new PortalContext())
            {
                // The day's bounds run from 00:00:00 to 23:59:59 of the given date, so a call at
                // 14:30 covers that whole calendar day. A task planned from the previous day up to
                // 08:00 of this day still overlaps and is returned.
                DateTime dtStart = new DateTime(datetime.Year, datetime.Month, datetime.Day, 0, 0, 0);
                DateTime dtEnd = new DateTime(datetime.Year, datetime.Month, datetime.Day, 23, 59, 59);

                // The overlap test runs in the query. Tasks with a null StartDatePlan or
                // FinishDatePlan do not satisfy it.
                List<TaskDB> list = context.FindAll<TaskDB>(s => s.StartDatePlan <= dtEnd && s.FinishDatePlan >= dtStart, "Principal").ToList();
                // The remaining filters run in memory. They drop tasks that have a RelationID and
                // tasks whose Status is "9", the code ConvertGanttTask writes for STATUS_DONE.
                list = list.Where(s => String.IsNullOrEmpty(s.RelationID) && s.Status != "9").ToList();
            
                // Oldest CreationTime comes first.
                return list.OrderBy(s => s.CreationTime).ToList();
            }
        }

        /// <summary>
        /// 得到某一个大类工作任务
        /// </summary>
        /// <param name="orderID">工作单ID唯一键值</param>
        /// <returns>指定工作单对应的大类工作任务</returns>
        public TaskDB GetParentTask(string orderID)
        {
            using (var context = new PortalContext())
            {
                // An order's summary task is the one with that OrderID and no ParentID. If an
                // order had several such tasks, only the first is returned.
                return context.First<TaskDB>(s => s.OrderID == orderID && String.IsNullOrEmpty(s.ParentID), "Principal");
            }
        }

        /// <summary>
        /// 得到某一个子工作任务
        /// </summary>
        /// <param name="relationID">关联ID</param>
        /// <returns>指定关联ID对应的工作任务</returns>
        public TaskDB GetTaskByRelationID(string relationID)
        {
            using (var context = new PortalContext())
            {
                // GetUnFinishedTask leaves out every task that has a RelationID, so tasks found
                // here never appear there.
                return context.First<TaskDB>(s => s.RelationID == relationID, "Principal");
            }
        }

        /// <summary>
        /// 获得某一个工作单的所有工作任务
        /// </summary>
        /// <param name="orderID">工作单ID唯一键值</param>
        /// <returns>特定工作单的工作任务</returns>
        public List<TaskDB> GetTaskByOrderID(string orderID)
        {
            using (var context = new PortalContext())
            {
                return context.FindAll<TaskDB>((s) => s.OrderID == orderID, "Principal");
            }
        }
        /// <summary>
        /// 获得某一个工作任务的子任务
        /// </summary>
        /// <param name="parentID">工作任务父ID唯一键值</param>
        /// <returns>特定工作任务的子任务</returns>
        public List<TaskDB> GetChildTasks(string parentID)
        {
            using (var context = new PortalContext())
            {
                return context.FindAll<TaskDB>((s) => s.ParentID == parentID, "Principal");
            }
        }

        /// <summary>
        /// 保存工作任务，如果有ID则更新，如果没有则为新建
        /// </summary>
        /// <param name="task">工作任务实体类</param>
        public TaskDB SaveTask(TaskDB task)
        {
            using (var context = new PortalContext())
            {
                // For an existing ID, LastUpdated is stamped with the current local time before
                // the update. A new task is inserted without touching LastUpdated.
                if (context.Find<TaskDB>(task.ID) != null)
                {
                    task.LastUpdated = DateTime.Now;
                    return context.Update<TaskDB>(task);
                }
                else
                {
                    return context.Insert<TaskDB>(task);
                }
            }
        }

        /// <summary>
        /// The stored row is reloaded by the incoming task's ID, and only its LastUpdated and
        /// possibly its Principal list change. Other fields of the passed task are not written. An
        /// unknown ID inserts the passed task as it is.
        /// </summary>
        public TaskDB ReportTask(TaskDB task, string userid)
        {
            using (var context = new PortalContext())
            {
                TaskDB ptask = context.First<TaskDB>(n => n.ID == task.ID, "Principal");

                if (ptask != null)
                {
                    // The reporting user is added as principal only when the task has an empty,
                    // non-null Principal list and userid names an existing operator. A task that
                    // already has principals keeps them unchanged, and an unknown userid adds
                    // nobody.
                    if (ptask.Principal != null && ptask.Principal.Count == 0 && !String.IsNullOrEmpty(userid))
                    {
                        ROperator operatorTemp = context.Find<ROperator>(userid);
                        if (operatorTemp != null)
                        {
                            ptask.Principal.Add(operatorTemp);
                        }
                    }

                    ptask.LastUpdated = DateTime.Now;
                    return context.Update<TaskDB>(ptask);
                }
                else
                {
                    return context.Insert<TaskDB>(task);
                }
            }
        }
        #endregion

        #region 甘特图
        /// <summary>
        /// 获取指定起止时间内的TaskDB
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public IEnumerable<TaskDB> GetTasks(DateTime start, DateTime end)
        {
            using (var context = new PortalContext())
            {
                // A task matches in three cases: its planned start lies within [start, end], its
                // planned finish lies within [start, end], or it starts on or before start and
                // finishes on or after end. With a window from day 10 to day 20, a task from day 5
                // to day 12 matches on its finish and one from day 1 to day 30 matches on the
                // spanning case. A task from day 1 to day 9 does not match. A task with only one
                // planned date can match only through the first two cases.
                return context.FindAll<TaskDB>(a => ((a.StartDatePlan != null && a.StartDatePlan.Value.CompareTo(end) <= 0 && a.StartDatePlan.Value.CompareTo(start) >= 0) || (a.FinishDatePlan != null && a.FinishDatePlan.Value.CompareTo(start) >= 0 && a.FinishDatePlan.Value.CompareTo(end) <= 0) || (a.StartDatePlan != null && a.FinishDatePlan != null && a.StartDatePlan.Value.CompareTo(start) <= 0 && a.FinishDatePlan.Value.CompareTo(end) >= 0)), "Principal");
            }
        }

        /// <summary>
        /// 删除工作任务
        /// </summary>
        /// <param name="ID">工作任务ID，唯一键值</param>
        public void DeleteTask(string ID)
        {
            using (var context = new PortalContext())
            {
                TaskDB task = context.First<TaskDB>(n => n.ID == ID, "Principal");
                if (task != null)
                {
                    // Principal links are cleared and saved first, so the task row is deleted only
                    // after it no longer references any operator.
                    task.Principal.Clear();
                    task = context.Update<TaskDB>(task);
                    context.SaveChanges();

                    context.Delete<TaskDB>(task);
                }
            }
        }

        /// <summary>
        /// 保存甘特图表数据
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public String SaveScheduleProject(GanttProject project)
        {
            TaskDao taskDao = new TaskDao();
            // Null entries are skipped. A task whose ID is not stored yields null from
            // SaveConvertGanttTask and is passed over. The method returns "ok" whenever it does
            // not throw.
            foreach (GanttTask task in project.Tasks)
            {
                if (task != null)
                {
                    this.SaveConvertGanttTask(task, taskDao);
                }
            }

            return "ok";
        }

        /// <summary>
        /// 更新转换甘特图表数据
        /// </summary>
        /// <param name="task"></param>
        /// <param name="taskDao"></param>
        /// <returns></returns>
        public TaskDB SaveConvertGanttTask(GanttTask task, TaskDao taskDao)
        {
            using (var context = new PortalContext())
            {
               // Only tasks that are already stored are changed. A Gantt task with an unknown ID
               // is not inserted, and null is returned.
               TaskDB taskdb = context.First<TaskDB>(n => n.ID == task.ID, "Principal");
                if (taskdb != null)
                {
                    this.ConvertGanttTask(taskdb, task);

                    // The Principal list is rebuilt from scratch. After clearing, only IDs that
                    // resolve to an existing operator are added back, so a null PrincipalID leaves
                    // the task with no responsible people.
                    taskdb.Principal.Clear();
                    if (task.PrincipalID != null)
                    {
                        // Looping over a ToList copy lets empty IDs be removed from the caller's
                        // PrincipalID list mid-loop without breaking the enumeration.
                        foreach (String p in task.PrincipalID.ToList())
                        {
                            if (string.IsNullOrEmpty(p))
                            {
                                task.PrincipalID.Remove(p);
                            }
                            else
                            {
                                ROperator roperator = context.Find<ROperator>(p);
                                if (roperator != null)
                                {
                                    taskdb.Principal.Add(roperator);
                                }
                            }
                        }
                    }



                    // taskdb was loaded from this same context above, so this lookup finds it and
                    // the update branch stamps LastUpdated.
                    if (context.Find<TaskDB>(taskdb.ID) != null)
                    {
                        taskdb.LastUpdated = DateTime.Now;
                        return context.Update<TaskDB>(taskdb);
                    }
                    else
                    {
                        return context.Insert<TaskDB>(taskdb);
                    }
                }
                else
                {
                    return null;
                }
            }
            
        }

        /// <summary>
        /// 将GanttTask的数据转化到TaskDB
        /// </summary>
        /// <param name="taskdb"></param>
        /// <param name="task"></param>
        public void ConvertGanttTask(TaskDB taskdb, GanttTask task)
        {
            if (taskdb != null)
            {
                // Start and End arrive as Unix timestamps and are turned into DateTime values by
                // TimeStampHelper before they become the planned dates.
                DateTime dtStart = TimeStampHelper.UnixTimestampToDateTime(task.Start);
                DateTime dtEnd = TimeStampHelper.UnixTimestampToDateTime(task.End);

                taskdb.StartDatePlan = dtStart;
                taskdb.FinishDatePlan = dtEnd;
                // The numeric duration is stored as its string form.
                taskdb.DurationPlan = task.Duration.ToString();
                taskdb.DeviceID = task.DevID;
                 
                // Gantt status names map to stored codes: STATUS_ACTIVE to "1", STATUS_DONE to
                // "9", and STATUS_FAILED, STATUS_SUSPENDED and STATUS_UNDEFINED all to "0". Any
                // other value leaves the stored Status unchanged.
                if (task.Status == "STATUS_ACTIVE")
                {
                    taskdb.Status = "1";
                }
                else if (task.Status == "STATUS_DONE")
                {
                    taskdb.Status = "9";
                }
                else if (task.Status == "STATUS_FAILED")
                {
                    taskdb.Status = "0";
                }
                else if (task.Status == "STATUS_SUSPENDED")
                {
                    taskdb.Status = "0";
                }
                else if (task.Status == "STATUS_UNDEFINED")
                {
                    taskdb.Status = "0";
                }

                // Progress is copied as is, with no range check.
                taskdb.ProcessRate = task.Progress;
            }
        }
        #endregion
    }
}
