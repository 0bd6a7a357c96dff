/*
 * Provides the signed-in member's account endpoints under api/user: profile and balance, bank
 * binding, login and withdrawal passwords, nickname, alert settings, address, messages, referral
 * link, deposit link and logout. Every action constructs a UserService from the bearer token in
 * the Authorization header, calls exactly one service method and passes the returned status_code,
 * result and error to ResponseResult. Actions that take a JSON body run two checks before the
 * service is built: a null body, then invalid model state, each yielding status 403 with error_id
 * 2. GET actions pass their query values straight through.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using SSC.API.Common;
using Swashbuckle.Swagger.Annotations;
using SSC.Entity.Models;
using SSC.Entity.Models.APIViewModel.User;
using SSC.API.Filters;
using SSC.API.Service;

namespace SSC.API.Controllers
{
    /// <summary>
    /// The same filter set as the order and system controllers, applied to every action here;
    /// AllowAnonymous exempts these actions from Authorize checks.
    /// </summary>
    [JwtAuthentication]
    [ActionLogin]
    [AllowAnonymous]
    [RoutePrefix("api/user")]
    [ActionTimer]
    public class UserController : BaseApiController
    {
        #region 會員

        /// <summary>
        /// 會員
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("user")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'user_id' : String , 'user_type' : Int , 'user_number' : String , 'vip_code' : String , 'vip_code_image_url' : String , 'vip_name' : String , 'vip_customer_service_url' : String , 'freeze_point' : Double , 'user_money' : Double , 'available_point' : Double , 'bank_name' : String , 'bank_user_name' : String , 'bank_number' : String , 'encryt_user_id' : String , 'encryt_user_type' : String , 'encryt_user_number' : String , 'user_payment_type' : String , 'update_time' : String , 'is_bet_alert' : String , 'is_show_bet_confirm' : String , 'system_deposit_url' : String },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult User()
        {
            // GetUser takes no argument, so which member is loaded is decided only by the token
            // given to the UserService constructor; the same holds for every parameterless call in
            // this controller.
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = userService.GetUser();
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

        #region 會員餘額
        /// <summary>
        /// 會員餘額
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("user-money")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'user_money' : Double , 'freeze_point' : Double },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UserMoney()
        {
            // Swagger describes a reply of just user_money and freeze_point, a smaller answer than
            // the full profile returned by User.
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = userService.GetUserMoney();
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

        #region 綁定銀行
        /// <summary>
        /// 綁定銀行
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("user-bank")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'bank_list' : [] },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UserBankAccount()
        {
            // This GET returns a bank_list according to its Swagger description, while the POST
            // that shares the region title performs the binding through UserBindBank.
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = userService.UserBankAccount();
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

        #region 綁定銀行
        /// <summary>
        /// 綁定銀行
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost, Route("user-bind-bank")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': String ,'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UserBindBankAccount([FromBody]UserBankBindingModel model)
        {
            // The null check must come first: with an absent body ModelState can still be valid
            // because nothing was bound, so without this guard UserBindBank could receive null.
            if (model == null)
            {
                return ResponseResult(403, null, new Error() { error_id = 2, message = "条件不完整!" });
            }
            // ModelState holds the binding and validation errors collected for the body; if any
            // entry failed, the request stops here and the service is never constructed.
            if (!ModelState.IsValid)
            {
                // Only one message is returned: First() takes the first model-state entry and
                // Errors[0] its first error, so with two failing fields the client learns of one
                // and sees the next only after resubmitting.
                return ResponseResult(403, null, new Error() { error_id = 2, message = ModelState.Values.First().Errors[0].ErrorMessage });
            }
            // The service is created only after both guards pass, so UserBindBank always gets a
            // non-null model that passed validation.
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            var result = userService.UserBindBank(model);
            return ResponseResult(result.status_code, result.result, result.error);

        }
        #endregion

        #region 未讀留言
        /// <summary>
        /// 未讀留言
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("unread-messages")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': Int ,'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UnReadMessages()
        {
            // Swagger describes the result as a single Int, the count for the member identified by
            // the token.
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = userService.GetUnReadMessages();
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

        #region 連至入款頁面，有登入資訊
        /// <summary>
        /// 連至入款頁面，有登入資訊
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("depositurl")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': String ,'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult DepositUrl()
        {
            // GetDepositUrl takes no arguments, so the login information named in the region title
            // can only come from the token the service was built with.
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = userService.GetDepositUrl();

            return ResponseResult(result.status_code, result.result, result.error);
        }

        #endregion

        #region 會員銀行資訊
        /// <summary>
        /// 會員銀行資訊
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("user-bank-information")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'bank_name' : String , 'bank_user_name' : String , 'bank_number' : String },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UserBankInformation()
        {
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = userService.UserBankInformation();
            return ResponseResult(result.status_code, result.result, result.error);
        }

        #endregion

        #region 變更登入密碼
        /// <summary>
        /// 變更登入密碼
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost, Route("user-password")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': String ,'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UpdateUserPassword([FromBody]UpdateLoginPassword model)
        {
            // Follows the same two-step guard as UserBindBankAccount: a null body is rejected
            // before model state is consulted.
            if (model == null)
            {
                return ResponseResult(403, null, new Error() { error_id = 2, message = "条件不完整!" });
            }
            if (!ModelState.IsValid)
            {
                // The text returned here is the validation message of the first failing entry, so
                // editing the model's validation messages changes what clients receive from this
                // route.
                return ResponseResult(403, null, new Error() { error_id = 2, message = ModelState.Values.First().Errors[0].ErrorMessage});
            }
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            var result = userService.UpdateUserPassword(model);
            return ResponseResult(result.status_code, result.result, result.error);

        }
        #endregion

        #region 設定暱稱
        /// <summary>
        /// 設定暱稱
        /// </summary>
        /// <param name="nick_name"></param>
        /// <returns></returns>
        [HttpGet, Route("user-name")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': String ,'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UpdateUserName(string nick_name)
        {
            // The nickname arrives as a GET query value and is passed without any check, so the
            // controller enforces no emptiness or length rule on it.
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            var result = userService.UpdateUserName(nick_name);
            return ResponseResult(result.status_code, result.result, result.error);

        }
        #endregion

        #region 變更提款密碼
        /// <summary>
        /// 變更提款密碼
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost, Route("user-bank-password")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': String ,'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UpdateUserBankPassword([FromBody]UpdateBankPassword model)
        {
            // Same guard order as UpdateUserPassword: null body first, then model state, and both
            // failures use error_id 2.
            if (model == null)
            {
                return ResponseResult(403, null, new Error() { error_id = 2, message = "条件不完整!" });
            }
            if (!ModelState.IsValid)
            {
                return ResponseResult(403, null, new Error() { error_id = 2, message = ModelState.Values.First().Errors[0].ErrorMessage });
            }
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            var result = userService.UpdateUserBankPassword(model);
            return ResponseResult(result.status_code, result.result, result.error);

        }
        #endregion

        #region 會員整體通知設定
        /// <summary>
        /// 會員整體通知設定
        /// </summary>
        /// <param name="type"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        [HttpGet, Route("user-alert-setting")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': String ,'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UpdateAlertSetting(string type, string setting)
        {
            // Both type and setting are free-form query strings that the controller does not
            // restrict to known values; interpreting them, and rejecting unknown ones, is up to
            // UpdateAlertSetting.
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            var result = userService.UpdateAlertSetting(type, setting);
            return ResponseResult(result.status_code, result.result, result.error);

        }
        #endregion

        #region 會員地址資訊
        /// <summary>
        /// 會員地址資訊
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("user-address")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'contact_name' : String , 'phone_number' : String , 'address' : String },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UserAddress()
        {
            // This GET and the POST below share the route user-address, and the HTTP method alone
            // decides which action runs.
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = userService.GetUserAddress();
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

        #region 會員地址變更
        /// <summary>
        /// 會員地址變更
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost, Route("user-address")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'message' : String , 'name' : String , 'phone_number' : String , 'address' : String },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UpdateUserAddress([FromBody]UserAddressViewModel model)
        {
            // Selected by HttpPost on the shared user-address route; the body must pass the null
            // and model-state guards before UpdateUserAddress runs.
            if (model == null)
            {
                return ResponseResult(403, null, new Error() { error_id = 2, message = "条件不完整!" });
            }
            if (!ModelState.IsValid)
            {
                return ResponseResult(403, null, new Error() { error_id = 2, message = ModelState.Values.First().Errors[0].ErrorMessage });
            }
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            var result = userService.UpdateUserAddress(model);
            return ResponseResult(result.status_code, result.result, result.error);

        }
        #endregion

        #region 會員訊息資訊
        /// <summary>
        /// 會員訊息資訊
        /// </summary>
        /// <param name="current_page"></param>
        /// <returns></returns>
        [HttpGet, Route("user-message")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'current_page' : Int , 'messages' : [{ 'id' ; String  'user_id' ; String  'message_type' ; String  'message_title' ; String  'message_content' ; String  'date_time' ; String }]},'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UserMessages(int current_page = 1)
        {
            // current_page defaults to 1 when the query omits it, e.g. user-message with no query
            // string asks for page 1; no lower bound is checked here, so 0 or a negative page
            // reaches UserMessages unchanged.
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = userService.UserMessages(current_page);
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

        #region 推薦網址
        /// <summary>
        /// 推薦網址
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("user-recommend-url")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'system_name' : String  'recommend_url' : String  'message' : String , 'recommend_list' : [{ 'user_id' : String , 'register_date' : String , 'deposit_times' : String , 'deposit_amount' : String , 'bet_amount' : String }] },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UserRecommendUrl()
        {
            // The referral data, including recommend_list, is built for the member identified only
            // by the token; the action takes no parameters.
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = userService.UserRecommendUrl();
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

        #region 登出
        /// <summary>
        /// 登出
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("logout")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': String ,'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult Logout()
        {
            // Logout is a GET that hands only the token to the service; the controller holds no
            // fields or session of its own, so whatever ends the login happens inside
            // UserService.Logout.
            UserService userService = new UserService(Request.Headers.Authorization.Parameter);
            var result = userService.Logout();
            return ResponseResult(result.status_code, result.result, result.error);

        }
        #endregion
    }

}
