/*
 * Posts a JSON string with a UTF-8 body and content type and returns the answer text. WebClient
 * throws on a failed connection or an error status, so failure never comes back as a value.
 */
using System.Net;
using System.Text;

namespace ThirdPartyInterface.kunlun
{
    /// <summary>
    /// 以JSON方式调用第三方接口
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// POST一段JSON到url，返回应答正文
        /// </summary>
        public static string PostJson(string url, string json)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                return client.UploadString(url, "POST", json);
            }
        }
    }
}
