/*
 * Annual inspection plan whose maker, publisher and reviewer are operator references with no
 * foreign-key property on this class; a later save without them keeps the stored ones.
 */
using Sec.Contract.Models;

namespace Schedule.Contract.Models.SchSYRIRO
{
    /// <summary>
    /// 年度检验计划
    /// </summary>
    public class SchAnnualInspectionPlan
    {
        public string ID { get; set; }

        public virtual ROperator Maker { get; set; }

        public virtual ROperator Publisher { get; set; }

        public virtual ROperator Level_1_Reviewer { get; set; }
    }
}
