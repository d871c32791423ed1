/*
 * Base class for the POS Web API controllers. Every controller instance gets its own id for the
 * log. Request bodies are read raw from HttpContext, logged, and turned into a typed object with
 * Newtonsoft. Failures come back as default(T) plus a MsgInfo rather than an exception, so callers
 * must check msgInfo before using the result.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Http;
using CommonService;
using Newtonsoft.Json;
using ThirdPartyInterface;

namespace CYUnifiedPosService.Controllers
{
    /// <summary>
    /// POS接口控制器基类：请求标识与请求参数解析
    /// </summary>
    public class BaseController : ApiController
    {
        /// <summary>
        /// 本次请求的标识，写在该次调用的每条日志上
        /// </summary>
        public string RequestId { get; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// 解析请求参数（不允许为空、记录日志、严格匹配字段）
        /// </summary>
        protected T GetParamObject<T>(string relativeUrl, out MsgInfo msgInfo)
        {
            return GetParamObject<T>(relativeUrl, false, out msgInfo, true, true);
        }

        /// <summary>
        /// 把请求正文按JSON解析为T；失败时返回default(T)并在msgInfo中说明原因
        /// </summary>
        protected T GetParamObject<T>(string relativeUrl, bool allowEmpty, out MsgInfo msgInfo, bool isLog, bool isStrict)
        {
            msgInfo = null;
            string body;
            // Disposing the reader also disposes the input stream, so the body can be read this
            // way only once per request.
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            if (isLog)
                LogHelper.Info(relativeUrl + "_request", RequestId, body);

            if (string.IsNullOrWhiteSpace(body))
            {
                // With allowEmpty, an empty or whitespace body gives default(T) and leaves msgInfo
                // null, the same outcome as a body of JSON null.
                if (!allowEmpty)
                    msgInfo = new MsgInfo { msg = "请求参数为空" };
                return default(T);
            }

            // In strict mode a JSON field with no matching member of T is an error, such as an
            // extra "tip" field. Members of T that are missing from the JSON are still allowed.
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                MissingMemberHandling = isStrict ? MissingMemberHandling.Error : MissingMemberHandling.Ignore
            };
            try
            {
                return JsonConvert.DeserializeObject<T>(body, settings);
            }
            catch (JsonException ex)
            {
                msgInfo = new MsgInfo { msg = "请求参数解析失败：" + ex.Message };
                LogHelper.Error(relativeUrl, RequestId, msgInfo.msg);
                return default(T);
            }
        }
    }
}
