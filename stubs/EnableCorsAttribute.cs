// Stand-in for Microsoft.AspNet.WebApi.Cors's EnableCorsAttribute (the package is not served here):
// an action filter that adds the three Access-Control-Allow-* headers with its arguments.
using System.Web.Http.Filters;

namespace System.Web.Http.Cors
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class EnableCorsAttribute : ActionFilterAttribute
    {
        private readonly string _origins;
        private readonly string _headers;
        private readonly string _methods;

        public EnableCorsAttribute(string origins, string headers, string methods)
        {
            _origins = origins;
            _headers = headers;
            _methods = methods;
        }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            var response = actionExecutedContext.Response;
            // The library, once EnableCors is configured, answers only requests whose Origin is
            // allowed; this stub adds all three headers to every response.
            if (response != null)
            {
                response.Headers.Add("Access-Control-Allow-Origin", _origins);
                response.Headers.Add("Access-Control-Allow-Headers", _headers);
                response.Headers.Add("Access-Control-Allow-Methods", _methods);
            }
            base.OnActionExecuted(actionExecutedContext);
        }
    }
}
