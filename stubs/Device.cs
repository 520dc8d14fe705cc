// Stand-in for the maker's device module (HMQ.Contract): only the device's key, which is all that
// this project reads.
namespace HMQ.Contract
{
    /// <summary>
    /// 设备
    /// </summary>
    public class Device
    {
        public string ID { get; set; }
    }
}
