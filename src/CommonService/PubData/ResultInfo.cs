namespace CommonService.PubData
{
    /// <summary>
    /// 接口应答结果
    /// </summary>
    public class ResultInfo<T>
    {
        /// <summary>
        /// 应答码："0"成功，"-1"失败，"2002"异常
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 应答信息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 应答数据
        /// </summary>
        public T Data { get; set; }
    }
}
