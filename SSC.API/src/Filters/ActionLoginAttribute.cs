/*
 * Rejects a Web API request before its action runs unless it has an Authorization header with the
 * "Bearer" scheme, a non-empty parameter, and a token that the user service reports as logged in.
 * Each of the three failures sets a 400 response whose JSON body holds the same login-required
 * error id and message. Only a request that passes all three checks reaches the base filter and
 * the action.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http.Filters;
using mibelio;
using mibelio.services;
using SSC.Entity.System;

namespace SSC.API.Filters
{
    public class ActionLoginAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(System.Web.Http.Controllers.HttpActionContext actionContext)
        {
            var request = actionContext.Request;
            var authorization = request.Headers.Authorization;
            // The scheme test is an exact, case-sensitive string comparison, so a header sent as
            // "bearer" is rejected here.
            if (authorization == null || authorization.Scheme != "Bearer")
            {
                var json = new
                {
                    status_code = HttpStatusCode.BadRequest,
                    result = "",
                    error = new { error_id = (int)MessageIDAPI.请先登入, message = "請先登入!!" }
                };
                var response = request.CreateResponse(HttpStatusCode.BadRequest, json);
                // Assigning a response in OnActionExecuting short-circuits the pipeline, so the
                // action never executes. The return keeps the later checks from running.
                actionContext.Response = response;
                return;
            }
            if (string.IsNullOrEmpty(authorization.Parameter))
            {
                var json = new
                {
                    status_code = HttpStatusCode.BadRequest,
                    result = "",
                    error = new { error_id = (int)MessageIDAPI.请先登入, message = "請先登入!!" }
                };
                var response = request.CreateResponse(HttpStatusCode.BadRequest, json);
                actionContext.Response = response;
                return;
            }
            string token_js = authorization.Parameter;
            // The raw header parameter goes through JwtManager.GetToken, and its result, not the
            // header text, is what CheckLoginStatus judges.
            string token = JwtManager.GetToken(token_js);
            serverUser_sub clsservermain = new serverUser_sub();
            if (!clsservermain.CheckLoginStatus(token))
            {
                var json = new
                {
                    status_code = HttpStatusCode.BadRequest,
                    result = "",
                    error = new { error_id = (int)MessageIDAPI.请先登入, message = "請先登入!!" }
                };
                var response = request.CreateResponse(HttpStatusCode.BadRequest, json);
                actionContext.Response = response;
                return;
            }
            base.OnActionExecuting(actionContext);
        }
    }
}
