using System.Diagnostics;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

using SSCMobile;

namespace SSC.API.Filters
{
    /// <summary>
    /// Adds the action's run time and the system name as response headers.
    /// </summary>
    public class ActionTimerAttribute: ActionFilterAttribute
    {
        /// <summary>
        /// A filter attribute instance can be reused across requests, so one shared Stopwatch can
        /// mix up timings of concurrent calls.
        /// </summary>
        Stopwatch sw;
        public ActionTimerAttribute()
        {

            sw = new Stopwatch();
        }
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            // Called before the Action executes
            sw.Start();

            base.OnActionExecuting(actionContext);
        }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {

            // Called after the Action has executed
            string controllerName = actionExecutedContext.ActionContext.ControllerContext.ControllerDescriptor.ControllerName;  // Get the ControllerName, 
            string actionName     = actionExecutedContext.ActionContext.ActionDescriptor.ActionName;                            // Get the ActionName

            sw.Stop();
            var elapsedTime = sw.Elapsed;
            sw.Reset();

            // Response is null when the action threw: the headers are then left out, and the
            // action's own exception goes on.
            actionExecutedContext.Response?.Headers.Add("X-Stopwatch", elapsedTime.ToString());
            actionExecutedContext.Response?.Headers.Add("X-Title",ClsAppSetting.SYSTEM_NAME);
            base.OnActionExecuted(actionExecutedContext);
        }
    }
}
