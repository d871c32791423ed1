/*
 * Request bodies for the member service, one class for each lpsvip call. lpsvip.Call turns each
 * into JSON with Newtonsoft's default settings, so the lower-case property names, as written, are
 * the field names the service receives. A string left null is sent as a JSON null rather than
 * dropped. Amounts are decimal, so a value such as 30.5 goes out exactly, while points is a whole
 * number.
 */
namespace CYInterface_SHIJIVIP.Data
{
    /// <summary>
    /// 会员三参数校验请求
    /// </summary>
    public class Req_query
    {
        public string cardNo { get; set; }
        public string mobile { get; set; }
        public string password { get; set; }
    }

    /// <summary>
    /// 会员支付请求
    /// </summary>
    public class Req_payment
    {
        public string cardNo { get; set; }
        public string password { get; set; }
        public string orderNo { get; set; }
        public decimal amount { get; set; }
    }

    /// <summary>
    /// 会员退款请求
    /// </summary>
    public class Req_refund
    {
        public string orderNo { get; set; }
        public decimal amount { get; set; }
    }

    /// <summary>
    /// 会员支付订单查询请求
    /// </summary>
    public class Req_inquiry
    {
        public string orderNo { get; set; }
    }

    /// <summary>
    /// 会员核销请求
    /// </summary>
    public class Req_consume
    {
        public string cardNo { get; set; }
        public string orderNo { get; set; }
        public decimal amount { get; set; }
    }

    /// <summary>
    /// 会员核销撤销请求
    /// </summary>
    public class Req_voidConsume
    {
        public string orderNo { get; set; }
    }

    /// <summary>
    /// 会员兑换（及兑换撤销）请求
    /// </summary>
    public class Req_redeem
    {
        /// <summary>
        /// Shared by lpsvip.redeem and lpsvip.cancelRedeem, so both routes receive the same three
        /// fields.
        /// </summary>
        public string cardNo { get; set; }
        public string orderNo { get; set; }
        public int points { get; set; }
    }

    /// <summary>
    /// 折扣优惠计算请求
    /// </summary>
    public class Req_discount
    {
        public string cardNo { get; set; }
        public decimal amount { get; set; }
    }

    /// <summary>
    /// 优惠使用（及取消优惠）请求
    /// </summary>
    public class Req_usageDiscount
    {
        public string cardNo { get; set; }
        public string orderNo { get; set; }
        public decimal discountAmount { get; set; }
    }
}
