/*
 * Relays three UMP coupon requests (verify, cancel verify and query) to the UMP methods of the
 * static lpsvip class, and wraps each answer in a ResultInfo<object>. Each action parses the body
 * as a plain object, passes it with ref response and message slots, maps true to 0, false to -1
 * and an exception to 2002, then logs the elapsed time. Unlike the lpsvip controller, the log and
 * error texts here carry no action name, so only the logged path tells the routes apart.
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
    /// Each action route is relative to this prefix, for example cyapi/pos/umpvip/verify.
    /// </summary>
    [RoutePrefix("cyapi/pos/umpvip")]
    public class umpvipController : BaseController
    {
        /// <summary>
        /// 会员券核销
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("verify")]
        public ResultInfo<object> Verify()
        {
            // Read before the try so both catch handlers can log it.
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // Untyped, so whatever lpsvip.UMPVerify writes becomes Data unchanged on success.
            object obj_return = null;
            bool bo_ret = false;
            try
            {
                // This two-argument overload parses into object. Nothing here inspects the fields,
                // so any shape checking has to happen inside the UMP method.
                object req_obj = GetParamObject<object>(relativeUrl, out msgInfo);
                if (msgInfo == null)
                {
                    try
                    {
                        // UMPVerify is called on the lpsvip class, the same class that serves the
                        // lpsvip routes.
                        bo_ret = lpsvip.UMPVerify(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        // The "2002" set here is kept, as the failure branch below skips it.
                        LogHelper.Error(relativeUrl, RequestId, "异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "发生异常";
                    }
                }

                // Example: UMPVerify returns false and leaves msgInfo null; the answer is -1 with
                // 失败.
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
                // This text matches the inner catch's log, so a parse exception and a relay
                // exception look alike in the log apart from the path and RequestId.
                LogHelper.Error(relativeUrl, RequestId, "异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

        /// <summary>
        /// UMP消券
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("cancelVerify")]
        public ResultInfo<object> CancelVerify()
        {
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // Holds the untyped cancellation result and reaches the caller only on success.
            object obj_return = null;
            bool bo_ret = false;
            try
            {
                // Parsed without a target type, like Verify; a non-null msgInfo skips the
                // cancellation call.
                object req_obj = GetParamObject<object>(relativeUrl,  out msgInfo);
                if (msgInfo == null)
                {
                    // A reversal exception is logged and then reported as "2002".
                    try
                    {
                        bo_ret = lpsvip.UMPCancelVerify(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "发生异常";
                    }
                }

                // A 2002 from the inner catch passes both tests unchanged, since bo_ret is false
                // and the first test excludes 2002.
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
                LogHelper.Error(relativeUrl, RequestId, "异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

        /// <summary>
        /// UMP我的券
        /// </summary>
        /// <returns>应答结果</returns>
        [Route("query")]
        public ResultInfo<object> Query()
        {
            string relativeUrl = HttpContext.Current.Request.Url.LocalPath;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            ResultInfo<object> resultInfo = new ResultInfo<object>();
            MsgInfo msgInfo = null;
            // The query result stays untyped; callers must know its shape from lpsvip.UMPQuery.
            object obj_return = null;
            bool bo_ret = false;
            try
            {
                // Parsed as a plain object before the query; parse messages end the action with
                // -1.
                object req_obj = GetParamObject<object>(relativeUrl,  out msgInfo);
                if (msgInfo == null)
                {
                    // A query exception is logged and results in "2002".
                    try
                    {
                        // On a true result, the object written here is returned as Data without
                        // conversion.
                        bo_ret = lpsvip.UMPQuery(req_obj, ref obj_return, ref msgInfo);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(relativeUrl, RequestId, "异常" + ex.Message);
                        resultInfo.Code = "2002";
                        resultInfo.Msg = "发生异常";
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
                LogHelper.Error(relativeUrl, RequestId, "异常" + ex.Message);
                resultInfo.Code = "2002";
                resultInfo.Msg = "发生异常";
            }

            watch.Stop();
            string processTime = watch.ElapsedMilliseconds.ToString() + "ms";
            // Logged for every outcome that reaches the end of the action, with the elapsed
            // milliseconds and the final resultInfo.
            LogHelper.Info(relativeUrl + "_response]_processTime[" + processTime + "]_", RequestId, resultInfo);
            return resultInfo;
        }

    }
}
