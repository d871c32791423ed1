/*
 * Relays point-of-sale member requests (profile check, payment, refund, consume and its void,
 * order inquiry, redeem and its cancellation, discount calculation, use and cancellation) to
 * matching static methods of the lpsvip class, and wraps each answer in a ResultInfo<object>. Each
 * of the eleven actions reads the request path, parses the body into its own request type with the
 * inherited GetParamObject, and passes that object to one lpsvip method. That method returns a
 * boolean and fills the response object and message through ref parameters. Each action keeps its
 * own locals; the only inherited members it touches are GetParamObject and RequestId, which tags
 * every log line.
 */
using CommonService;
using CommonService.PubData;
using System;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using CYInterface_SHIJIVIP;
using ThirdPartyInterface;
using ThirdPartyInterface.kunlun;
using CYInterface_SHIJIVIP.Data;
using System.Diagnostics;

namespace CYUnifiedPosService.Controllers.POS
{
	/// <summary>
	/// Every action below follows the same pattern: parse the request, call the matching lpsvip
	/// method, map its result to a code, then log the elapsed time. Code "0" means success, "-1"
	/// means a parse failure or a refusal from the server, and "2002" means an exception.
	/// </summary>
	[RoutePrefix("cyapi/pos/lpsvip")]
    public class lpsvipController : BaseController
    {
        /// <summary>
        /// 会员三参数校验
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("profile")]
        public ResultInfo<object> Profile()
        {
            // The local path is read before the try so that both catch handlers and the closing
            // timing log can tag their lines with it.
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            // Started before parsing, so the logged time covers parsing, the relay call and the
            // mapping of the result to a code.
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            // After GetParamObject, a non-null value here makes the action skip the relay. The
            // relay can also set it through ref when it returns false, and its msg becomes the
            // response text on the -1 path.
            MsgInfo msgInfo = null;
            // Stays null unless profileProc fills it. It is copied into Data only when the relay
            // returns true.
            Res_query obj_return = null;
            // bo_ret starts false, so any path that skips the relay call ends up in the failure
            // branch below.
            bool bo_ret = false;
            try
            {
                // If this call throws, control goes straight to the outer catch, bo_ret is never
                // examined, and the response carries 2002 with the outer handler's message.
                Req_query req_obj = GetParamObject<Req_query>(relativeUrl, false, out msgInfo, true, true);
                // A non-null msgInfo skips the relay; with bo_ret still false, the check below
                // turns it into a -1 response that carries msgInfo.msg.
                if (msgInfo == null)
                {
                    // This inner catch keeps a relay exception from reaching the outer handler.
                    // The failure branch below then leaves its "2002" as it is.
                    try
                    {
                        // The two ref arguments let profileProc hand back both the profile
                        // response and a refusal message in one call, alongside its boolean
                        // result.
                        bo_ret = lpsvip.profileProc(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "lpsvip.profile异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "lpsvip.profile发生异常";
                    }
                }

                // Three outcomes arrive here. If the relay returned true, the else-if sets 0. If
                // it returned false or was skipped, this branch sets -1. If it threw, Code is
                // already 2002, so neither branch runs and Data is left unset.
                if (bo_ret == false && resultInfo.Code != "2002")
                {
                    resultInfo.Code = "-1";
                    // The generic 失败 text is used only when msgInfo is null; a non-null msgInfo
                    // whose msg is empty is passed through as is.
                    if (msgInfo != null)
                        resultInfo.Msg = msgInfo.msg;
                    else
                        resultInfo.Msg = "失败";
                }
                else if (bo_ret)
                {
                    // A msgInfo left set by the relay is ignored on success; only the code, the
                    // data and the fixed 成功 text go back.
                    resultInfo.Code = "0";

                    resultInfo.Data = obj_return;
                    resultInfo.Msg = "成功";
                }
            }
            catch (Exception ex)
            {
                // Reached for exceptions outside the inner try, such as from GetParamObject or the
                // mapping code. The underscore before 异常 sets these log lines apart from relay
                // exceptions, which are logged without it.
                LogHelper.Error(relativeUrl, RequestId, "lpsvip.profile_异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "tlpsvip.profile_发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            // Because both catches fall through, this line logs the whole resultInfo for success,
            // refusal and caught exceptions alike. For example, a call taking 35 ms is logged with
            // processTime[35ms].
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

        /// <summary>
        /// 会员支付
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("payment")]
        public ResultInfo<object> Payment()
        {
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // Even if lpsvip.payment writes this object and then fails or throws, it is not
            // returned, because Data is set only on the bo_ret true branch.
            Res_payment obj_return = null;
            bool bo_ret = false;
            try
            {
                // Payment has no retry here. A relay exception returns "2002" once, and any repeat
                // is up to the caller.
                Req_payment req_obj = GetParamObject<Req_payment>(relativeUrl, false, out msgInfo, true, true);
                if (msgInfo == null)
                {
                    // An exception thrown during the payment relay is logged with its message. The
                    // response then carries code "2002".
                    try
                    {
                        // If the call throws, the assignment never completes, so bo_ret keeps its
                        // initial false and the 2002 set in the catch decides the outcome.
                        bo_ret = lpsvip.payment(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "lpsvip.Payment异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "lpsvip.Payment发生异常";
                    }
                }

                // Example: lpsvip.payment returns false and sets msgInfo.msg. Code is not 2002, so
                // this branch sets -1 and forwards that message to the caller.
                if (bo_ret == false && resultInfo.Code != "2002")
                {
                    resultInfo.Code = "-1";
                    if (msgInfo != null)
                        resultInfo.Msg = msgInfo.msg;
                    else
                        resultInfo.Msg = "失败";
                }
                else if (bo_ret)
                {
                    resultInfo.Code = "0";

                    resultInfo.Data = obj_return;
                    resultInfo.Msg = "成功";
                }
            }
            catch (Exception ex)
            {
                // A parse exception lands here rather than in the inner catch, so for payment it
                // signals that no payment call was attempted.
                LogHelper.Error(relativeUrl, RequestId, "lpsvip.Payment_异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "tlpsvip.Payment_发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

        /// <summary>
        /// 会员退款
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("refund")]
        public ResultInfo<object> Refund()
        {
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // Filled through ref by lpsvip.refund and returned as Data only on success.
            Res_refund obj_return = null;
            bool bo_ret = false;
            try
            {
                // When parsing reports a problem through msgInfo, lpsvip.refund is never called,
                // so no refund request is made for this call.
                Req_refund req_obj = GetParamObject<Req_refund>(relativeUrl, false, out msgInfo, true, true);
                if (msgInfo == null)
                {
                    // A refund exception is logged and then reported as "2002".
                    try
                    {
                        // The inner catch is the only step in this try that sets 2002 before the
                        // check below, and that check relies on it to keep the code from being
                        // overwritten with -1.
                        bo_ret = lpsvip.refund(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "lpsvip.refund异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "lpsvip.refund发生异常";
                    }
                }

                // Example: lpsvip.refund returns false without setting msgInfo; this branch then
                // answers -1 with 失败.
                if (bo_ret == false && resultInfo.Code != "2002")
                {
                    resultInfo.Code = "-1";
                    if (msgInfo != null)
                        resultInfo.Msg = msgInfo.msg;
                    else
                        resultInfo.Msg = "失败";
                }
                else if (bo_ret)
                {
                    resultInfo.Code = "0";

                    resultInfo.Data = obj_return;
                    resultInfo.Msg = "成功";
                }
            }
            catch (Exception ex)
            {
                // Handles failures outside the relay, mainly from parsing, and overrides any code
                // set earlier in the try.
                LogHelper.Error(relativeUrl, RequestId, "lpsvip.refund_异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "tlpsvip.refund_发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

        /// <summary>
        /// 会员核销
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("consume")]
        public ResultInfo<object> Consume()
        {
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // Response type for lpsvip.consume; null on every path except a true result.
            Res_consume obj_return = null;
            bool bo_ret = false;
            try
            {
                // Parsed into Req_consume; the relay below sees only this typed object, not the
                // raw body.
                Req_consume req_obj = GetParamObject<Req_consume>(relativeUrl, false, out msgInfo, true, true);
                if (msgInfo == null)
                {
                    // A consume exception is logged and ends in code "2002", not "-1".
                    try
                    {
                        // A true result is the only path that copies Res_consume into the answer;
                        // false or an exception both leave Data unset.
                        bo_ret = lpsvip.consume(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "lpsvip.consume异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "lpsvip.consume发生异常";
                    }
                }

                // Example: lpsvip.consume throws. Code becomes 2002 and bo_ret stays false, so
                // this test is false, the else-if is false, and 2002 stands.
                if (bo_ret == false && resultInfo.Code != "2002")
                {
                    resultInfo.Code = "-1";
                    if (msgInfo != null)
                        resultInfo.Msg = msgInfo.msg;
                    else
                        resultInfo.Msg = "失败";
                }
                else if (bo_ret)
                {
                    resultInfo.Code = "0";

                    resultInfo.Data = obj_return;
                    resultInfo.Msg = "成功";
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(relativeUrl, RequestId, "lpsvip.consume_异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "tlpsvip.consume_发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

        /// <summary>
        /// 会员核销撤销
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("voidConsume")]
        public ResultInfo<object> VoidConsume()
        {
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // Holds the void response; the type is separate from Res_consume, though both travel
            // back untyped in Data.
            Res_voidConsume obj_return = null;
            bool bo_ret = false;
            try
            {
                // Parsed into Req_voidConsume before the relay; a parse message skips the void
                // call altogether.
                Req_voidConsume req_obj = GetParamObject<Req_voidConsume>(relativeUrl, false, out msgInfo, true, true);
                if (msgInfo == null)
                {
                    // A void exception is logged and reported as "2002".
                    try
                    {
                        // lpsvip.voidConsume follows the same contract as the other relays:
                        // boolean result, response and message through ref.
                        bo_ret = lpsvip.voidConsume(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "lpsvip.voidConsume异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "lpsvip.voidConsume发生异常";
                    }
                }

                // The -1 path covers both a parse problem and a refusal from voidConsume; Msg
                // shows whichever message msgInfo holds.
                if (bo_ret == false && resultInfo.Code != "2002")
                {
                    resultInfo.Code = "-1";
                    if (msgInfo != null)
                        resultInfo.Msg = msgInfo.msg;
                    else
                        resultInfo.Msg = "失败";
                }
                else if (bo_ret)
                {
                    resultInfo.Code = "0";

                    resultInfo.Data = obj_return;
                    resultInfo.Msg = "成功";
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(relativeUrl, RequestId, "lpsvip.voidConsume_异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "tlpsvip.voidConsume_发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

        /// <summary>
        /// 会员支付订单查询
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("inquiry")]
        public ResultInfo<object> Inquiry()
        {
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // Filled with the inquiry answer by lpsvip.inquiry and returned only when it reports
            // success.
            Res_inquiry obj_return = null;
            bool bo_ret = false;
            try
            {
                // Parsed into Req_inquiry; the same parse options are passed as in the other
                // actions.
                Req_inquiry req_obj = GetParamObject<Req_inquiry>(relativeUrl, false, out msgInfo, true, true);
                if (msgInfo == null)
                {
                    // An inquiry exception is logged and ends as "2002".
                    try
                    {
                        // The inquiry outcome goes through the same three-way mapping to 0, -1 or
                        // 2002.
                        bo_ret = lpsvip.inquiry(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "lpsvip.inquiry异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "lpsvip.inquiry发生异常";
                    }
                }

                if (bo_ret == false && resultInfo.Code != "2002")
                {
                    resultInfo.Code = "-1";
                    if (msgInfo != null)
                        resultInfo.Msg = msgInfo.msg;
                    else
                        resultInfo.Msg = "失败";
                }
                else if (bo_ret)
                {
                    resultInfo.Code = "0";

                    resultInfo.Data = obj_return;
                    resultInfo.Msg = "成功";
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(relativeUrl, RequestId, "lpsvip.inquiry_异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "tlpsvip.inquiry_发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

        /// <summary>
        /// 会员兑换
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("redeem")]
        public ResultInfo<object> Redeem()
        {
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // Redeem response, also used by CancelRedeem.
            Res_redeem obj_return = null;
            bool bo_ret = false;
            try
            {
                // Req_redeem is also the request type of CancelRedeem, so both routes take the
                // same body shape.
                Req_redeem req_obj = GetParamObject<Req_redeem>(relativeUrl, false, out msgInfo, true, true);
                if (msgInfo == null)
                {
                    // A redeem exception is logged and reported as "2002".
                    try
                    {
                        // Only a true result from lpsvip.redeem exposes obj_return to the caller.
                        bo_ret = lpsvip.redeem(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "lpsvip.redeem异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "lpsvip.redeem发生异常";
                    }
                }

                if (bo_ret == false && resultInfo.Code != "2002")
                {
                    resultInfo.Code = "-1";
                    if (msgInfo != null)
                        resultInfo.Msg = msgInfo.msg;
                    else
                        resultInfo.Msg = "失败";
                }
                else if (bo_ret)
                {
                    resultInfo.Code = "0";

                    resultInfo.Data = obj_return;
                    resultInfo.Msg = "成功";
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(relativeUrl, RequestId, "lpsvip.redeem_异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "tlpsvip.redeem_发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

        /// <summary>
        /// 会员兑换撤销
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("cancelRedeem")]
        public ResultInfo<object> CancelRedeem()
        {
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // Uses Res_redeem like Redeem, so both routes return the same shape and differ only in
            // the lpsvip method called.
            Res_redeem obj_return = null;
            bool bo_ret = false;
            try
            {
                // Parsed as Req_redeem, the same type Redeem uses; the route alone decides between
                // redeem and cancelRedeem.
                Req_redeem req_obj = GetParamObject<Req_redeem>(relativeUrl, false, out msgInfo, true, true);
                if (msgInfo == null)
                {
                    // A reversal exception is logged and ends as "2002".
                    try
                    {
                        // The cancellation goes to lpsvip.cancelRedeem with the same request
                        // object type that lpsvip.redeem receives.
                        bo_ret = lpsvip.cancelRedeem(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "lpsvip.cancelRedeem异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "lpsvip.cancelRedeem发生异常";
                    }
                }

                // Example: parsing sets msgInfo. The relay is skipped, bo_ret stays false, and the
                // answer is -1 with the parser's message.
                if (bo_ret == false && resultInfo.Code != "2002")
                {
                    resultInfo.Code = "-1";
                    if (msgInfo != null)
                        resultInfo.Msg = msgInfo.msg;
                    else
                        resultInfo.Msg = "失败";
                }
                else if (bo_ret)
                {
                    resultInfo.Code = "0";

                    resultInfo.Data = obj_return;
                    resultInfo.Msg = "成功";
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(relativeUrl, RequestId, "lpsvip.cancelRedeem_异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "tlpsvip.cancelRedeem_发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

        /// <summary>
        /// 折扣优惠计算
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("discount")]
        public ResultInfo<object> Discount()
        {
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // Holds the calculated discount from lpsvip.discount; returned as Data only on a true
            // result.
            Res_discount obj_return = null;
            bool bo_ret = false;
            try
            {
                // Parsed into Req_discount; a parse message ends the action with -1 before any
                // calculation.
                Req_discount req_obj = GetParamObject<Req_discount>(relativeUrl, false, out msgInfo, true, true);
                if (msgInfo == null)
                {
                    // A calculation exception is logged and reported as "2002".
                    try
                    {
                        // Log and message texts in this action spell Discount with a capital D
                        // while the route and method use discount, so searches of the log must use
                        // that spelling.
                        bo_ret = lpsvip.discount(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "lpsvip.Discount异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "lpsvip.Discount发生异常";
                    }
                }

                if (bo_ret == false && resultInfo.Code != "2002")
                {
                    resultInfo.Code = "-1";
                    if (msgInfo != null)
                        resultInfo.Msg = msgInfo.msg;
                    else
                        resultInfo.Msg = "失败";
                }
                else if (bo_ret)
                {
                    resultInfo.Code = "0";

                    resultInfo.Data = obj_return;
                    resultInfo.Msg = "成功";
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(relativeUrl, RequestId, "lpsvip.Discount_异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "tlpsvip.Discount_发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

        /// <summary>
        /// 优惠使用
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("usageDiscount")]
        public ResultInfo<object> usageDiscount()
        {
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // Res_public is also the response type of cancelDiscount, so the two routes return the
            // same shape.
            Res_public obj_return = null;
            bool bo_ret = false;
            try
            {
                // Req_usageDiscount is also parsed by cancelDiscount; both routes take the same
                // body.
                Req_usageDiscount req_obj = GetParamObject<Req_usageDiscount>(relativeUrl, false, out msgInfo, true, true);
                if (msgInfo == null)
                {
                    // A usage exception is logged and ends as "2002".
                    try
                    {
                        // Only the method called differs from cancelDiscount; the surrounding
                        // mapping is the same.
                        bo_ret = lpsvip.usageDiscount(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "lpsvip.usageDiscount异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "lpsvip.usageDiscount发生异常";
                    }
                }

                // The -1 branch never fills Data, so a caller sees Res_public only with code 0.
                if (bo_ret == false && resultInfo.Code != "2002")
                {
                    resultInfo.Code = "-1";
                    if (msgInfo != null)
                        resultInfo.Msg = msgInfo.msg;
                    else
                        resultInfo.Msg = "失败";
                }
                else if (bo_ret)
                {
                    resultInfo.Code = "0";
                    resultInfo.Data = obj_return;
                    resultInfo.Msg = "成功";
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(relativeUrl, RequestId, "lpsvip.usageDiscount_异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "tlpsvip.usageDiscount_发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

        /// <summary>
        /// 取消优惠
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("cancelDiscount")]
        public ResultInfo<object> cancelDiscount()
        {
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // Shares the Res_public type with usageDiscount.
            Res_public obj_return = null;
            bool bo_ret = false;
            try
            {
                // Parses the same Req_usageDiscount type as usageDiscount, so a body built for one
                // route fits the other.
                Req_usageDiscount req_obj = GetParamObject<Req_usageDiscount>(relativeUrl, false, out msgInfo, true, true);
                if (msgInfo == null)
                {
                    // A cancellation exception is logged and reported as "2002".
                    try
                    {
                        // lpsvip.cancelDiscount receives the parsed usage request and reports
                        // through the same ref pair.
                        bo_ret = lpsvip.cancelDiscount(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "lpsvip.cancelDiscount异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "lpsvip.cancelDiscount发生异常";
                    }
                }

                if (bo_ret == false && resultInfo.Code != "2002")
                {
                    resultInfo.Code = "-1";
                    if (msgInfo != null)
                        resultInfo.Msg = msgInfo.msg;
                    else
                        resultInfo.Msg = "失败";
                }
                else if (bo_ret)
                {
                    resultInfo.Code = "0";
                    resultInfo.Data = obj_return;
                    resultInfo.Msg = "成功";
                }
            }
            catch (Exception ex)
            {
                // Covers parse and mapping exceptions for cancellation; the underscore in the log
                // text sets them apart from relay exceptions.
                LogHelper.Error(relativeUrl, RequestId, "lpsvip.cancelDiscount_异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "tlpsvip.cancelDiscount_发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            // The timing log is the last step before the return, so it records the final code as
            // the caller receives it.
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }
    
    }
}
