/*
 * Handles consigned inspection requests, which are stored as SchMonthlyInspectionPlan rows and are
 * set apart from monthly plans only by Type "1" in the paged list. Each method uses a fresh
 * PortalContext. Save and delete repeat the look-up-then-act steps of the plan DAO, so a request
 * saved here and a plan saved there end up in the same entity set.
 */
using HMQ.Contract;
using Schedule.Contract;
using Schedule.Contract.Models;
using System;
using System.Collections.Generic;
using Schedule.Contract.Models.SchSYRIRO;

namespace Schedule.DAL.SchSYRIRO
{
    public class SchConsignInspectDao
    {
        /// <summary>
        /// 获得所有的检验计划
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SchMonthlyInspectionPlan> GetConsignIPs()
        {
            using (PortalContext db = new PortalContext())
            {
                // No Type filter is applied, so monthly plans come back too, and Device is not
                // among the related names passed.
                return db.FindAll<SchMonthlyInspectionPlan>(null, "Maker,Publisher,Level_1_Reviewer");
            }
        }

        /// <summary>
        /// 根据ID获得委托检验
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public SchMonthlyInspectionPlan GetConsignIP(string ID)
        {
            using (PortalContext db = new PortalContext())
            {
                // The ID lookup does not check Type, so a monthly plan's ID also returns a result
                // here.
                return db.Find<SchMonthlyInspectionPlan>(ID);
            }
        }

        /// <summary>
        /// 分页获得所有的委托检验
        /// </summary>
        /// <param name="page"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public PagedList<SchMonthlyInspectionPlan> GetConsignIPsWithPage(int page, int total)
        {
            using (PortalContext db = new PortalContext())
            {
                // A request only shows here if it was saved with Type "1", and SaveConsignIP does
                // not set that value.
                return db.FindAllByPage<SchMonthlyInspectionPlan, string>(n=>n.Type=="1", p => p.ID, total, page, "Maker,Publisher,Level_1_Reviewer");
            }
        }

        /// <summary>
        /// 保存委托检验
        /// </summary>
        /// <param name="plan"></param>
        public void SaveConsignIP(SchMonthlyInspectionPlan plan)
        {
            using (PortalContext db = new PortalContext())
            {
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

        public void DeleteConsignIP(string id)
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
