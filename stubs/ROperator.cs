// Stand-in for the maker's security module (Sec.Contract): only the operator's key, which is all
// that this project reads.
namespace Sec.Contract.Models
{
    /// <summary>
    /// 操作员
    /// </summary>
    public class ROperator
    {
        public string ID { get; set; }
    }
}
