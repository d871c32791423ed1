namespace ThirdPartyInterface
{
    /// <summary>
    /// 处理失败时的说明信息
    /// </summary>
    public class MsgInfo
    {
        /// <summary>
        /// 失败原因
        /// </summary>
        public string msg { get; set; }
    }
}
