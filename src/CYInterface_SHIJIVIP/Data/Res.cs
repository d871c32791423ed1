/*
 * Answer bodies read back from the member service. lpsvip.Call checks the answer's code field
 * first and converts the JSON object into one of these classes with JObject.ToObject only when
 * that code is "0". The conversion matches field names without regard to case and drops fields a
 * class does not declare. A declared field that the answer lacks keeps its default, such as 0 for
 * balance.
 */
namespace CYInterface_SHIJIVIP.Data
{
    /// <summary>
    /// 应答公共部分：code为"0"表示成功
    /// </summary>
    public class Res_public
    {
        /// <summary>
        /// Every class here inherits code and msg, so an answer stored by Call still holds the "0"
        /// it was accepted with.
        /// </summary>
        public string code { get; set; }
        public string msg { get; set; }
    }

    /// <summary>
    /// 会员三参数校验应答
    /// </summary>
    public class Res_query : Res_public
    {
        public string name { get; set; }
        public string level { get; set; }
        public decimal balance { get; set; }
        public int points { get; set; }
    }

    /// <summary>
    /// 会员支付应答
    /// </summary>
    public class Res_payment : Res_public
    {
        public decimal balance { get; set; }
    }

    /// <summary>
    /// 会员退款应答
    /// </summary>
    public class Res_refund : Res_public
    {
        public decimal balance { get; set; }
    }

    /// <summary>
    /// 会员支付订单查询应答
    /// </summary>
    public class Res_inquiry : Res_public
    {
        public string cardNo { get; set; }
        public decimal amount { get; set; }
        public decimal refundAmount { get; set; }
    }

    /// <summary>
    /// 会员核销应答
    /// </summary>
    public class Res_consume : Res_public
    {
        public int points { get; set; }
    }

    /// <summary>
    /// 会员核销撤销应答
    /// </summary>
    public class Res_voidConsume : Res_public
    {
        public int points { get; set; }
    }

    /// <summary>
    /// 会员兑换应答
    /// </summary>
    public class Res_redeem : Res_public
    {
        public int points { get; set; }
    }

    /// <summary>
    /// 折扣优惠计算应答
    /// </summary>
    public class Res_discount : Res_public
    {
        public decimal discountAmount { get; set; }
        public decimal payAmount { get; set; }
    }
}
