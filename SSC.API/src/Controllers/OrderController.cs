/*
 * Exposes bet-history, latest draw result and order cancellation endpoints under api/order. Each
 * action builds an OrderService from the bearer token in the request's Authorization header and
 * forwards its query or body values to one service method. The service answers with a
 * ResultViewModel whose status_code, result and error are handed unchanged to the inherited
 * ResponseResult, so every response shape comes from the service except the null-body rejection in
 * UserBetRecord. The two bet-record routes share GetBetRecord and differ only in which of its two
 * arguments they fix.
 */
using System.Net;
using System.Web.Http;
using Swashbuckle.Swagger.Annotations;
using SSC.Entity.Models;
using SSC.Entity.Models.APIViewModel.Order;
using SSC.API.Filters;
using SSC.API.Service;
using System.Web;

namespace SSC.API.Controllers
{
    /// <summary>
    /// These filter attributes apply to every action in the controller; AllowAnonymous is the Web
    /// API attribute that exempts actions from Authorize checks, and the other three are the same
    /// set used on the system and user controllers.
    /// </summary>
    [JwtAuthentication]
    [ActionLogin]
    [AllowAnonymous]
    [ActionTimer]
    [RoutePrefix("api/order")]
    public class OrderController : BaseApiController
    {
        #region 個人下注紀錄

        /// <summary>
        /// 個人下注紀錄
        /// </summary>
        /// <param name="order_id">注單編號</param>
        /// <returns></returns>
        [HttpGet, Route("bet-record")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'total_pages' : Int , 'total_count' : Int , 'current_page' : Int , 'bet_records' : { 'user_name' : String , 'order_id' : String , 'issue_number' : String , 'lottery_id' : Int , 'lottery_name' : String , 'rule_id' : String , 'rule_name' : String , 'insert_date' : String , 'bet_mode' : Int , 'bet_mode_name' : String , 'bet_unit_price' : String , 'order_status' : String , 'open_number' : String , 'bet_amount' : String , 'unit_payment_price' : String , 'return_point' : String , 'bet_count' : String , 'bet_number' : String , 'win_amount' : Int }},'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult BetRecord(string order_id)
        {
            // Parameter is the part of the Authorization header after the scheme, e.g. the token
            // in "Bearer abc", so this line relies on the header being present; a new service
            // bound to that token is created for each request.
            OrderService orderService = new OrderService(Request.Headers.Authorization.Parameter);
            // Pairing order_id with a fixed page of 1 makes the paged lookup answer for one order;
            // BetRecords calls the same method the other way round, with a null id and a
            // caller-chosen page.
            ResultViewModel result = orderService.GetBetRecord(order_id, 1);
            // The service's status code is relayed as is, so a failure reported by GetBetRecord
            // reaches the client with whatever code and error the service set.
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

        #region 個人下注紀錄(分頁)

        /// <summary>
        /// 個人下注紀錄(分頁)
        /// </summary>
        /// <param name="current_page">頁數</param>
        /// <returns></returns>
        [HttpGet, Route("bet-records")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'total_pages' : Int , 'total_count' : Int , 'current_page' : Int , 'bet_records' : { 'user_name' : String , 'order_id' : String , 'issue_number' : String , 'lottery_id' : Int , 'lottery_name' : String , 'rule_id' : String , 'rule_name' : String , 'insert_date' : String , 'bet_mode' : Int , 'bet_mode_name' : String , 'bet_unit_price' : String , 'order_status' : String , 'open_number' : String , 'bet_amount' : String , 'unit_payment_price' : String , 'return_point' : String , 'bet_count' : String , 'bet_number' : String , 'win_amount' : Int }},'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult BetRecords(int current_page = 1)
        {
            // Bound from the query string; a request to bet-records with no query string takes the
            // default current_page of 1.
            OrderService orderService = new OrderService(Request.Headers.Authorization.Parameter);
            // Here order_id is null and only the page varies, the mirror image of BetRecord, which
            // fixes the page and passes an id.
            ResultViewModel result = orderService.GetBetRecord(null, current_page);
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

        #region 最後結果

        /// <summary>
        /// 最後結果
        /// </summary>
        /// <param name="lottery_id">彩種編號</param>
        /// <returns></returns>
        [HttpGet, Route("last-open-number")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': [{ 'id' : String , 'lottery_name' : String , 'lottery_type' : String , 'expect_number' : String , 'open_number' : String , 'fenxi' : String , 'open_time' : String , 'accountTimes' : String , 'accountTime' : String }],'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult GetLastOpenNumber(int lottery_id)
        {
            // The lottery id is passed straight to GetLastOpenNumber; the controller applies no
            // range or existence check to it.
            OrderService orderService = new OrderService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = orderService.GetLastOpenNumber(lottery_id);
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion


        #region 個人下注紀錄
        /// <summary>
        /// 個人下注紀錄
        /// </summary>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        [HttpPost, Route("user-bet-record")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'begin_date' : String , 'end_date' : String , 'current_page' : Int , 'page_size' : Int , 'rows' : { 'order_id' : String , 'lottery_name' : String , 'rule_name' : String , 'issue_number' : String , 'order_status' : String , 'order_date' : String , 'bet_money' : Double , 'profit_and_loss' : Double , 'reward' : Double , 'open_number' : String , 'order_rate' : String , 'bet_content' : String , 'bet_mode_name' : String } },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult UserBetRecord([FromBody]OrderQueryViewModel queryModel)
        {
            // A missing or empty request body binds queryModel as null, so this guard answers
            // before any service is created and GetUserBetRecord never receives null.
            if (queryModel == null)
            {
                // The rejection uses status 403 with error_id 2, the same pair every null-body
                // guard in these controllers returns.
                return ResponseResult(403, null, new Error() { error_id = 2, message = "条件不完整!" });
            }
            OrderService orderService = new OrderService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = orderService.GetUserBetRecord(queryModel);
            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

        #region 取消訂單

        /// <summary>
        /// 取消訂單
        /// </summary>
        /// <param name="order_id">訂單號</param>
        /// <returns></returns>
        [HttpGet, Route("cancel-order")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': String ,'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult CancelOrder(string order_id)
        {
            // order_id arrives as a query value on a GET request and is passed without any check,
            // so every rule about which orders may be cancelled is applied inside CancelOrder.
            OrderService orderService = new OrderService(Request.Headers.Authorization.Parameter);
            var result = orderService.CancelOrder(order_id);

            return ResponseResult(result.status_code, result.result, result.error);
        }
        #endregion

    }
}
