/*
 * Reads and writes monthly inspection plans. Consign inspections use the same entity, and Type
 * tells the two apart: "0" for plain monthly plans and "1" for the consigned rows that the consign
 * DAO pages. Every method opens and disposes its own PortalContext. The full list and the lookup
 * by ID ignore Type, plain paging keeps Type "0" only, and the query adds consigned rows only when
 * asked. Save and delete follow the same find-then-act steps as the task DAO.
 */
using HMQ.Contract;
using Schedule.Contract;
using Schedule.Contract.Models;
using System;
using System.Collections.Generic;
using Schedule.Contract.Models.SchSYRIRO;

namespace Schedule.DAL.SchSYRIRO
{
    public class SchMonthlyPlanDao
    {
        /// <summary>
        /// 获得所有的检验计划
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SchMonthlyInspectionPlan> GetMonthlyPlans()
        {
            using (PortalContext db = new PortalContext())
            {
                return db.FindAll<SchMonthlyInspectionPlan>(null, "Device,Maker,Publisher,Level_1_Reviewer");
            }
        }

        /// <summary>
        /// 根据ID获得检验计划
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public SchMonthlyInspectionPlan GetMonthlyPlan(string ID)
        {
            using (PortalContext db = new PortalContext())
            {
                return db.Find<SchMonthlyInspectionPlan>(ID);
            }
        }

        /// <summary>
        /// 分页获得所有的月度检验计划
        /// </summary>
        /// <param name="page"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public PagedList<SchMonthlyInspectionPlan> GetMonthlyPlansWithPage(int page, int total)
        {
            using (PortalContext db = new PortalContext())
            {
                // Keeps only Type "0" rows, so consigned plans never appear in this list, even
                // though GetMonthlyPlans returns them.
                return db.FindAllByPage<SchMonthlyInspectionPlan, string>(n=>n.Type=="0", p => p.ID, total, page, "Device,Maker,Publisher,Level_1_Reviewer");
            }
        }

        /// <summary>
        /// 条件查询，分页获得检验计划
        /// </summary>
        /// <param name="page"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public PagedList<SchMonthlyInspectionPlan> QueryMonthlyPlansWithPage(int page, int total, SYRIROPlanQueryItem condition)
        {
            using (PortalContext db = new PortalContext())
            {
                // Unlike the task query, a DeviceID of "-1" is not treated as unset here and is
                // compared as a literal device ID. When IsIncludeConsign is true the Type clause
                // drops out and both types are returned. The FinishDatePlan bounds are checked
                // against PlanDay and are inclusive at both ends, and a plan without a PlanDay is
                // dropped once either bound is set.
                return db.FindAllByPage<SchMonthlyInspectionPlan, string>(n => (string.IsNullOrEmpty(condition.CarModel) ? true : n.CarModel == condition.CarModel)
                     && (string.IsNullOrEmpty(condition.DeviceID) ? true : n.DeviceID == condition.DeviceID)
                     && (condition.IsIncludeConsign ? true : n.Type=="0")
                     && (null == condition.FinishDatePlanLeft ? true : (n.PlanDay != null && n.PlanDay.Value.CompareTo(condition.FinishDatePlanLeft.Value) >= 0))
                     && (null == condition.FinishDatePlanRight ? true : (n.PlanDay!=null &&n.PlanDay.Value.CompareTo(condition.FinishDatePlanRight.Value) <= 0))
                    , p => p.ID, total, page, "Device,Maker,Publisher,Level_1_Reviewer");
            }
        }

        /// <summary>
        /// 保存检验计划
        /// </summary>
        /// <param name="plan"></param>
        public void SaveMonthlyPlan(SchMonthlyInspectionPlan plan)
        {
            using (PortalContext db = new PortalContext())
            {
                // Updates when the ID already exists and inserts otherwise; Type is stored as
                // given, so it decides which paged list the plan appears in.
                if (db.Find<SchMonthlyInspectionPlan>(plan.ID) != null)
                {
                    db.Update<SchMonthlyInspectionPlan>(plan, true);
                }
                else
                {
                    db.Insert<SchMonthlyInspectionPlan>(plan, true);
                }
            }
        }

        public void DeleteMonthlyPlan(string id)
        {
            using (PortalContext db = new PortalContext())
            {
                if (db.Find<SchMonthlyInspectionPlan>(id) != null)
                {
                    db.Delete<SchMonthlyInspectionPlan>(db.Find<SchMonthlyInspectionPlan>(id), true);
                }
            }
        }
    }
}
