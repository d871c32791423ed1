/*
 * Turns on attribute routing at startup, so each route comes from attributes on controller
 * actions.
 */
using System.Web;
using System.Web.Http;

namespace CYUnifiedPosService
{
    /// <summary>
    /// 站点启动：注册Web API特性路由
    /// </summary>
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(config => config.MapHttpAttributeRoutes());
        }
    }
}
