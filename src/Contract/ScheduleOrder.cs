/*
 * Work order; status "5" marks the orders GetVerifiedSchOrders returns. The people and the part
 * are references with no foreign-key property, so updating a detached order leaves them as stored.
 */
using FENROMEX.Contract;
using Sec.Contract.Models;

namespace Schedule.Contract
{
    /// <summary>
    /// 工作单
    /// </summary>
    public class ScheduleOrder
    {
        public string ID { get; set; }

        /// <summary>
        /// 工作单编码
        /// </summary>
        public string Code { get; set; }

        public string Status { get; set; }

        public virtual ROperator PublishMan { get; set; }

        public virtual ROperator VerifyMan { get; set; }

        public virtual ROperator Creator { get; set; }

        public virtual Part Part { get; set; }
    }
}
