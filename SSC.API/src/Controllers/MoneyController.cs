/*
 * Serves account reports under api/money: an account summary, profit and loss statistics, and a
 * balance ledger, each a POST that takes the same MoneyQueryViewModel. Each action rejects a null
 * body with status 403 and error_id 2. It then builds a MoneyService from the Authorization
 * header's token and returns the service's status_code, result and error through ResponseResult.
 */
using Newtonsoft.Json;
using SSC.API.Filters;
using SSC.API.Service;
using SSC.Entity.Models;
using Swashbuckle.Swagger.Annotations;
using SSC.Entity.Models.APIViewModel.Money;
using System.Net;
using System.Web.Http;

namespace SSC.API.Controllers
{
    /// <summary>
    /// AllowAnonymous makes any AuthorizeAttribute check skip this controller; the other filters
    /// listed with it still apply.
    /// </summary>
    [AllowAnonymous]
    [JwtAuthentication]
    [ActionLogin]
    [RoutePrefix("api/money")]
    [ActionTimer]
    public class MoneyController : BaseApiController
    {        
        /// <summary>
        /// 個人帳務資料
        /// </summary>
        [HttpPost]
        [Route("user-analysis")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'begin_date' : String , 'end_date' : String , 'commission' : Int , 'top_up' : Int , 'withdraw' : Int , 'balance' : Int , 'bet' : Int , 'reward' : Int , 'return_point' : Int , 'profit_and_loss' : Int },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UserAnalysis([FromBody] MoneyQueryViewModel queryModel)
        {
            // Only a missing body is rejected here; ModelState is not consulted, so a body that
            // binds with field errors still reaches the service.
            if (queryModel == null)
                return ResponseResult(403, null, new Error { error_id = 2, message = "条件不完整!" });

            // If the Authorization header is absent, Request.Headers.Authorization is null, and
            // reading Parameter throws before the service is built.
            MoneyService moneyService = new MoneyService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = moneyService.GetUserAnalysis(queryModel);
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 個人盈虧統計
        /// </summary>
        [HttpPost]
        [Route("user-profit-loss")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'begin_date' : String , 'end_date' : String , 'page' : Int , 'total' : Int , 'records' : Int , 'rows' : { 'cnt' : String , 'bet' : Int , 'bet_tuandui' : Int , 'return_point' : Int , 'return_point_tuandui' : Int , 'acount' : Int , 'acount_tuandui' : Int , 'return_point_other' : Int , 'return_point_other_tuandui' : Int , 'chongzhi' : Int , 'chongzhi_tuandui' : Int , 'tixian' : Int , 'tixian_tuandui' : Int , 'user_cnt' : String , 'new_user_count' : String , 'caijin' : Int , 'caijin_tuandui' : Int , 'fenhong_tuandui' : Int } },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UserProfitAndLoss([FromBody] MoneyQueryViewModel queryModel)
        {
            // This is the same null-body guard as in UserAnalysis; ResponseResult sends status 403
            // as HTTP Forbidden.
            if (queryModel == null)
                return ResponseResult(403, null, new Error { error_id = 2, message = "条件不完整!" });

            MoneyService moneyService = new MoneyService(Request.Headers.Authorization.Parameter);
            // One query model serves all three reports, so each MoneyService method decides which
            // of its fields apply.
            ResultViewModel result = moneyService.GetUserProfitAndLoss(queryModel);
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 個人帳戶餘額
        /// </summary>
        [HttpPost]
        [Route("user-balance")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'begin_date' : String , 'end_date' : String , 'current_page' : Int  , 'page_size' : Int , 'rows' : {{ 'order_id' : String , 'order_detail' : String , 'order_money' : String , 'user_money' : String , 'order_source' : String , 'order_status' : String , 'order_date' : String } } },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UserBalance([FromBody] MoneyQueryViewModel queryModel)
        {
            if (queryModel == null)
                return ResponseResult(403, null, new Error { error_id = 2, message = "条件不完整!" });

            // The MoneyService is built per request from this caller's token, and no instance is
            // shared between requests.
            MoneyService moneyService = new MoneyService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = moneyService.GetUserBalance(queryModel);
            // A service status other than 200 or 403 is returned as HTTP 400, with the original
            // number in the body.
            return ResponseResult(result.status_code, result.result, result.error);
        }
    }
}
