/*
 * Serves the anonymous account endpoints under api/account: fetching a validation code, creating
 * an account and signing in. Each action creates a new AccountService and passes its status_code,
 * result and error to ResponseResult. Create and sign-in reject a null body or an invalid model
 * with 403 before calling the service, and turn any exception into a logged 500. A 200 sign-in
 * wraps the service's token and user type into a JWT through JwtManager, and only that JWT reaches
 * the client.
 */
using log4net;
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Web.Http.Description;
using SSC.API.Filters;
using SSC.API.Service;
using SSC.Entity.Common;
using SSC.Entity.Models;
using SSC.Entity.Models.APIViewModel;
using SSC.Entity.Models.APIViewModel.Account;
using SSC.Entity.Models.ViewModel.Account;
using SSC.Entity.System;
using Swashbuckle.Swagger.Annotations;

namespace SSC.API.Controllers
{
    /// <summary>
    /// Anonymous access is allowed on every action, and CORS accepts any origin, header and method.
    /// </summary>
    [AllowAnonymous, RoutePrefix("api/account"), ActionTimer]
    [EnableCorsAttribute("*", "*", "*")]
    public class AccountController : BaseApiController
    {
        /// <summary>
        /// One static logger, named after AccountController, is shared by all requests.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Has no try/catch, so an exception from CreateValidateCode is not turned into a 500 response
    /// here.
    /// </summary>
    [HttpGet,Route("validate-code")]
        [SwaggerResponse(HttpStatusCode.OK, "{'status_code': 200,'result': String ,'error': null}")]
        [SwaggerResponse(HttpStatusCode.BadRequest, "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult ValidatedCode()
        {
            // The service's status, result and error are passed through unchanged.
            AccountService service = new AccountService();
            var result = service.CreateValidateCode();
            return ResponseResult(result.status_code, result.result, result.error);
        }

        [ResponseType(typeof(AccountCreateUserViewModel)), HttpPost, Route("create-account")]
        [SwaggerResponse(HttpStatusCode.OK, "{'status_code': 200,'result': String,'error': null}")]
        [SwaggerResponse(HttpStatusCode.Forbidden, "{'status_code': 403,'result': null,'error': {'error_id':Int,'message':String}}")]
        [SwaggerResponse(HttpStatusCode.BadRequest, "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult CreateAccount([FromBody]AccountCreateUserViewModel model)
        {
            // A missing or unparsable body binds to null and is answered with 403 and error_id 2.
            if (model == null)
            {
                return ResponseResult(403, null, new Error() { error_id = 2, message = "条件不完整!" });
            }

            if (!ModelState.IsValid)
            {
                // Only the first validation error of the first field is reported.
                return ResponseResult(403, null, new Error() { error_id = 2, message = ModelState.Values.First().Errors[0].ErrorMessage });
            }
            // Any exception from the service becomes a 500 with the generic failure message.
            try
            {
                AccountService service = new AccountService();
                var result = service.CreateAccount(model);
                return ResponseResult(result.status_code, result.result, result.error);
            }
            catch (Exception e)
            {
                // Only the exception's Source and Message are logged, not its stack trace.
                logger.Error(e.Source);
                logger.Error(e.Message);
                // This message is also returned when sign-in fails.
                return ResponseResult(500, null, new Error() { error_id = (int)MessageIDAPI.处理失败, message = "抱歉，发生了意外错误，导致注册失败。如果此问题仍然存在，请联系客服。" });
            }
        }
        [ResponseType(typeof(SignInViewModel)), HttpPost, Route("sign-in")]
        [SwaggerResponse(HttpStatusCode.OK, "{'status_code': 200,'result': String ,'error': null}")]
        [SwaggerResponse(HttpStatusCode.Forbidden, "{'status_code': 403,'result': null,'error': {'error_id':Int,'message':String}}")]
        [SwaggerResponse(HttpStatusCode.BadRequest, "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult SignIn([FromBody]SignInViewModel loginModel)
        {
            // 確認登入參數
            if (loginModel == null)
            {
                // Uses the same 403 status as account creation, but with the sign-in failure id
                // instead of 2.
                return ResponseResult(403, null, new Error() { error_id = (int)MessageIDAPI.登入失败, message = "条件不完整!" });
            }

            // 確認是否有溢位
            if (!ModelState.IsValid)
            {
                return ResponseResult(403, null, new Error() { error_id = (int)MessageIDAPI.登入失败, message = ModelState.Values.First().Errors[0].ErrorMessage });
            }

            try
            {
                AccountService service = new AccountService();
                var result = service.SignIn(loginModel);

                // Only a 200 result is guaranteed to hold a SignIn object, so the cast depends on
                // this check.
                if (result.status_code == (int)HttpStatusCode.OK)
                {
                    var data = (SignIn)result.result;
                    var token = data.token;
                    var user_type = data.user_type;
                    // Token lifetime passed to GenerateToken, in the units that method uses.
                    int _sign_in_extended_stime = 1440;
                    // The JWT wraps the service token, which ActionLoginAttribute later takes back
                    // out to check the session.
                    var token_js = JwtManager.GenerateToken(loginModel.user_id, token, user_type, _sign_in_extended_stime);
                    // The client receives only the JWT inside a token field. The raw service token
                    // and user type are not sent on their own.
                    var r = new { token = token_js };
                    return ResponseResult(result.status_code, r, null);
                }
                else
                {
                    // On failure the service's status code and error are passed through, and the
                    // result is dropped.
                    return ResponseResult(result.status_code, null, result.error);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Source);
                logger.Error(e.Message);
                return ResponseResult(500, null, new Error() { error_id = (int)MessageIDAPI.处理失败, message = "抱歉，发生了意外错误，导致注册失败。如果此问题仍然存在，请联系客服。" });
            }
        }
    }
}
