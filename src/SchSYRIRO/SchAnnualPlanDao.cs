/*
 * Reads, pages, saves and deletes annual inspection plans, each call in its own disposed
 * PortalContext. The list and paged reads name Maker, Publisher and Level_1_Reviewer as related
 * data, while the single-plan read names none. Unlike the other data classes shown, it implements
 * no service contract. Saving returns nothing and picks update or insert by whether the plan's ID
 * already exists.
 */
using System;
using System.Collections.Generic;
using FENROMEX.Contract;
using FENROMEX.Util;
using Sec.Contract.Models;
using Schedule.Contract.Models.SchSYRIRO;
using Schedule.Contract;


namespace Schedule.DAL.SchSYRIRO
{
    public class SchAnnualPlanDao
    {

        public IEnumerable<SchAnnualInspectionPlan> GetAnnualPlans()
        {
            using (var context = new PortalContext())
            {
                return context.FindAll<SchAnnualInspectionPlan>(null, "Maker,Publisher,Level_1_Reviewer");
            }
        }

        public SchAnnualInspectionPlan GetAnnualPlan(String ID)
        {
            using (var context = new PortalContext())
            {
                return context.Find<SchAnnualInspectionPlan>(ID);
            }
        }

        public PagedList<SchAnnualInspectionPlan> GetAnnualPlansWithPage(int page, int total)
        {
            using (var context = new PortalContext())
            {
                // Page size comes before page number, and plans are ordered by ID.
                return context.FindAllByPage<SchAnnualInspectionPlan, String>(null, p => p.ID, total, page, "Maker,Publisher,Level_1_Reviewer");
            }
        }

        public void SaveAnnualPlan(SchAnnualInspectionPlan plan)
        {
            using (var context = new PortalContext())
            {
                // Updates when a plan with this ID exists and inserts otherwise. The stored entity
                // is not handed back to the caller.
                if (context.Find<SchAnnualInspectionPlan>(plan.ID) != null)
                {
                    context.Update<SchAnnualInspectionPlan>(plan);
                }
                else
                {
                    context.Insert<SchAnnualInspectionPlan>(plan);
                }
            }
        }

        public void DeleteAnnualPlan(String id)
        {
            using (var context = new PortalContext())
            {
                // An ID that is not stored is ignored.
                if (context.Find<SchAnnualInspectionPlan>(id) != null)
                {
                    context.Delete<SchAnnualInspectionPlan>(context.Find<SchAnnualInspectionPlan>(id));
                }
            }
        }
    }
}
