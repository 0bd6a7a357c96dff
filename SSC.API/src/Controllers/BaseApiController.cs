/*
 * Shared base for the API controllers that turns service outcomes into HTTP responses, with
 * ResponseResult wrapping every payload in a status_code/result/error envelope.
 */
using Microsoft.AspNet.Identity;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace SSC.API.Controllers
{
    /// <summary>
    /// API Controller 的模板
    /// </summary>
    public class BaseApiController : ApiController
    {
        protected IHttpActionResult GetErrorResult(IdentityResult result)
        {
            if (result == null)
                return InternalServerError();

            if (!result.Succeeded)
            {
                if (result.Errors != null)
                {
                    foreach (string error in result.Errors)
                    {
                            ModelState.AddModelError("", error);
                    }
                }

                if (ModelState.IsValid)
                    return BadRequest();

                return BadRequest(ModelState);
            }

            // Null means success, so callers continue only when this returns null. A null result
            // gives 500, and a failure with no error strings gives a bare 400.
            return null;
        }

        /// <summary>
        /// 回傳Resonse
        /// </summary>
        protected IHttpActionResult ResponseResult(int statusCode, object data, object error)
        {
            var responseData = new { status_code = statusCode, result = data, error = error };
            // Only 200 and 403 map to their own HTTP statuses; anything else, like 401 or 500, is
            // sent as 400.
            if (statusCode == 200)
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.OK, responseData));
            else if (statusCode == 403)
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.Forbidden, responseData));
            else
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.BadRequest, responseData));
        }
    }
}
