// Stand-in for the maker's part module (FENROMEX.Contract): only the part's key, which is all that
// this project reads.
namespace FENROMEX.Contract
{
    /// <summary>
    /// 零件
    /// </summary>
    public class Part
    {
        public string ID { get; set; }
    }
}
