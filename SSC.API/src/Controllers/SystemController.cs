/*
 * Serves withdrawal, game-platform balance and balance-transfer endpoints under api/system. Each
 * action builds a SystemService from the token in the Authorization header, calls one service
 * method and relays its status_code, result and error to ResponseResult. The two POST actions
 * first reject a null body with status 403 and error_id 2, and TransferMoney also hands the
 * service the caller's IP address along with the model.
 */
using System;
using System.Net;
using System.Web;
using System.Web.Http;
using Swashbuckle.Swagger.Annotations;
using SSC.Entity.Models;
using SSC.Entity.Models.APIViewModel.User;
using SSC.API.Filters;
using SSC.API.Service;
using SSC.Entity.Models.APIViewModel.System;

namespace SSC.API.Controllers
{
    /// <summary>
    /// The same filter set as the order and user controllers, applied to every action here;
    /// AllowAnonymous exempts these actions from Authorize checks.
    /// </summary>
    [JwtAuthentication]
    [ActionLogin]
    [AllowAnonymous]
    [ActionTimer]
    [RoutePrefix("api/system")]
    public class SystemController : BaseApiController
    {
        #region 銀行取款

        /// <summary>
        /// 銀行取款
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost, Route("bank-withdraw")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': String ,'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UserWithdraw([FromBody]WithdrawViewModel model)
        {
            // A missing or empty body binds as null; answering here keeps a null WithdrawViewModel
            // from reaching the service.
            if (model == null)
            {
                // Status 403 with error_id 2 matches the other null-body guards, so clients can
                // treat an incomplete request the same way on every route.
                return ResponseResult(403, null, new Error() { error_id = 2, message = "条件不完整!" });
            }
            // The SystemService is bound to the caller's token; withdrawal rules live in
            // UserWithdraw.
            SystemService systemService = new SystemService(Request.Headers.Authorization.Parameter);
            var result = systemService.UserWithdraw(model);
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

        #region 遊戲平台餘額

        /// <summary>
        /// 遊戲平台餘額
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("platform-balance-items")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { { 'name' : String , 'platform_code' : String } },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult PlatformBalanceItems()
        {
            // Takes no input beyond the token; according to its Swagger description each returned
            // item pairs a name with a platform_code.
            SystemService systemService = new SystemService(Request.Headers.Authorization.Parameter);
            var result = systemService.GetPlatformBalanceItems();
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

        #region 遊戲平台餘額
        /// <summary>
        /// 遊戲平台餘額
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("platform-balance")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'platform_code' : String , 'platform_balance' : String , 'user_money' : String , 'message' : String },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult PlatformBalance(string platform_code)
        {
            // platform_code is handed to GamePlatformBalance without any check in the controller,
            // so validating the code and reporting an unknown platform are left to the service's
            // result.
            SystemService systemService = new SystemService(Request.Headers.Authorization.Parameter);
            var result = systemService.GamePlatformBalance(platform_code);
            return ResponseResult(result.status_code, result.result, result.error);

        }
        #endregion

        #region 額度轉換列表
        /// <summary>
        /// 額度轉換列表
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("transfer-platform-items")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { {  'action_name' : String , 'transfer_code' : String } },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult TransferPlatformItems()
        {
            // Like PlatformBalanceItems, this takes no parameters; the list it returns pairs an
            // action_name with a transfer_code.
            SystemService systemService = new SystemService(Request.Headers.Authorization.Parameter);
            var result = systemService.TransferPlatformItems();
            return ResponseResult(result.status_code, result.result, result.error);

        }
        #endregion

        #region 額度轉換
        /// <summary>
        /// 額度轉換
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("transfer-money")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': String ,'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult TransferMoney([FromBody]TransferMoneyViewModel model)
        {
            // Guards TransferMoney the same way as UserWithdraw, so TransferMoney is only called
            // with a non-null model.
            if (model == null)
            {
                return ResponseResult(403, null, new Error() { error_id = 2, message = "条件不完整!" });
            }
            SystemService systemService = new SystemService(Request.Headers.Authorization.Parameter);
            // HttpContext.Current is only set when the API runs inside the ASP.NET System.Web
            // pipeline, and UserHostAddress is the address of the connection that reached the
            // server, which the service receives next to the transfer request.
            var result = systemService.TransferMoney(model, HttpContext.Current.Request.UserHostAddress);
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion
    }
}
