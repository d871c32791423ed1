/*
 * Relays POS operations to two outside HTTP services, whose base addresses come from the lpsvipUrl
 * and umpvipUrl app settings. Each public method appends its route to a base address and hands the
 * request to Call. Call posts it as JSON through HttpHelper.PostJson, parses the answer and
 * decides success from its code field. Member operations use the typed classes from Data, while
 * the coupon methods take and return plain object. The class keeps no state of its own.
 */
using System.Configuration;
using CYInterface_SHIJIVIP.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ThirdPartyInterface;
using ThirdPartyInterface.kunlun;

namespace CYInterface_SHIJIVIP
{
    /// <summary>
    /// 会员与券接口转发：把POS请求以JSON发给会员服务（lpsvipUrl）或券服务（umpvipUrl）
    /// </summary>
    public static class lpsvip
    {
        /// <summary>
        /// Read from configuration on every access. A missing key gives null, and the concatenation
        /// then yields only the route, such as "/profile".
        /// </summary>
        private static string LpsUrl { get { return ConfigurationManager.AppSettings["lpsvipUrl"]; } }
        private static string UmpUrl { get { return ConfigurationManager.AppSettings["umpvipUrl"]; } }

        /// <summary>会员三参数校验</summary>
        public static bool profileProc(Req_query req, ref Res_query obj_return, ref MsgInfo msgInfo)
        {
            return Call(LpsUrl + "/profile", req, ref obj_return, ref msgInfo);
        }

        /// <summary>会员支付</summary>
        public static bool payment(Req_payment req, ref Res_payment obj_return, ref MsgInfo msgInfo)
        {
            return Call(LpsUrl + "/payment", req, ref obj_return, ref msgInfo);
        }

        /// <summary>会员退款</summary>
        public static bool refund(Req_refund req, ref Res_refund obj_return, ref MsgInfo msgInfo)
        {
            return Call(LpsUrl + "/refund", req, ref obj_return, ref msgInfo);
        }

        /// <summary>会员核销</summary>
        public static bool consume(Req_consume req, ref Res_consume obj_return, ref MsgInfo msgInfo)
        {
            return Call(LpsUrl + "/consume", req, ref obj_return, ref msgInfo);
        }

        /// <summary>会员核销撤销</summary>
        public static bool voidConsume(Req_voidConsume req, ref Res_voidConsume obj_return, ref MsgInfo msgInfo)
        {
            return Call(LpsUrl + "/voidConsume", req, ref obj_return, ref msgInfo);
        }

        /// <summary>会员支付订单查询</summary>
        public static bool inquiry(Req_inquiry req, ref Res_inquiry obj_return, ref MsgInfo msgInfo)
        {
            return Call(LpsUrl + "/inquiry", req, ref obj_return, ref msgInfo);
        }

        /// <summary>会员兑换</summary>
        public static bool redeem(Req_redeem req, ref Res_redeem obj_return, ref MsgInfo msgInfo)
        {
            return Call(LpsUrl + "/redeem", req, ref obj_return, ref msgInfo);
        }

        /// <summary>会员兑换撤销</summary>
        public static bool cancelRedeem(Req_redeem req, ref Res_redeem obj_return, ref MsgInfo msgInfo)
        {
            return Call(LpsUrl + "/cancelRedeem", req, ref obj_return, ref msgInfo);
        }

        /// <summary>折扣优惠计算</summary>
        public static bool discount(Req_discount req, ref Res_discount obj_return, ref MsgInfo msgInfo)
        {
            return Call(LpsUrl + "/discount", req, ref obj_return, ref msgInfo);
        }

        /// <summary>优惠使用</summary>
        public static bool usageDiscount(Req_usageDiscount req, ref Res_public obj_return, ref MsgInfo msgInfo)
        {
            return Call(LpsUrl + "/usageDiscount", req, ref obj_return, ref msgInfo);
        }

        /// <summary>取消优惠</summary>
        public static bool cancelDiscount(Req_usageDiscount req, ref Res_public obj_return, ref MsgInfo msgInfo)
        {
            return Call(LpsUrl + "/cancelDiscount", req, ref obj_return, ref msgInfo);
        }

        /// <summary>会员券核销</summary>
        public static bool UMPVerify(object req, ref object obj_return, ref MsgInfo msgInfo)
        {
            // With obj_return typed as object, ToObject<object> in Call hands back the whole
            // answer as a JObject, so the caller sees every field the coupon service sent, code
            // and msg included.
            return Call(UmpUrl + "/verify", req, ref obj_return, ref msgInfo);
        }

        /// <summary>UMP消券</summary>
        public static bool UMPCancelVerify(object req, ref object obj_return, ref MsgInfo msgInfo)
        {
            return Call(UmpUrl + "/cancelVerify", req, ref obj_return, ref msgInfo);
        }

        /// <summary>UMP我的券</summary>
        public static bool UMPQuery(object req, ref object obj_return, ref MsgInfo msgInfo)
        {
            return Call(UmpUrl + "/query", req, ref obj_return, ref msgInfo);
        }

        /// <summary>
        /// 发送请求并读取应答：code为"0"时返回true并填obj_return，否则返回false并以应答的msg填msgInfo
        /// </summary>
        private static bool Call<T>(string url, object req, ref T obj_return, ref MsgInfo msgInfo)
        {
            // A request that fails in PostJson, or an answer that is not a JSON object, throws out
            // of Call, so callers get an exception rather than false.
            JObject answer = JObject.Parse(HttpHelper.PostJson(url, JsonConvert.SerializeObject(req)));
            // A missing code reads as null, which is not "0", so that answer counts as refused.
            // The string cast also turns a numeric 0 into "0".
            if ((string)answer["code"] != "0")
            {
                // This replaces any msgInfo the caller passed in and leaves obj_return as it came,
                // so on false obj_return holds no answer data.
                msgInfo = new MsgInfo { msg = (string)answer["msg"] };
                return false;
            }
            obj_return = answer.ToObject<T>();
            return true;
        }
    }
}
