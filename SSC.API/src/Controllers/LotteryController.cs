/*
 * Exposes lottery details, draw history, schedules, rates and the two betting modes under
 * api/lottery. Every action takes the token from the request's Authorization header, builds a
 * fresh BetService with it, calls one service method and returns its status_code, result and error
 * through ResponseResult. The three POST actions first reject a missing body or an invalid
 * ModelState with status 403 and error_id 2, before any service is built. No action keeps state,
 * so each request stands alone.
 */
using System.Linq;
using System.Net;
using System.Web.Http;
using SSC.API.Filters;
using SSC.API.Service;
using SSC.Entity.Models;
using Swashbuckle.Swagger.Annotations;
using SSC.Entity.Models.APIViewModel.Lottery;

namespace SSC.API.Controllers
{
    /// <summary>
    /// Lottery 投注
    /// </summary>
    [AllowAnonymous]
    [JwtAuthentication]
    [ActionLogin]
    [RoutePrefix("api/lottery")]
    [ActionTimer]
    public class LotteryController : BaseApiController
    {
        /// <summary>
        /// 彩種詳細資訊
        /// </summary>
        /// <param name="lottery_id">彩種ID</param>
        [HttpGet]
        [Route("lottery")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'default_value' : { 'rule_id' : String , 'rule_type' : String } , 'bet_type_list' : [{ 'BetName' : String , 'BetId' : Int , 'lotteryid' : Int , 'BetTypeId' : Int , 'IsReturnPointLocked' : Bool , 'LockedReturnPoint' : Double , 'LotteryId' : Int , 'MinUnitPaymentPrice' : Int , 'OffsetPaymentPrice' : Int , 'RulesString' : String , 'SortOrder' : Int , 'TypeLevel' : Int , 'UnitPaymentPrice' : Int , 'DataPanel' : String , 'PreDataPanel' : String , 'DataValue' : String ,}] , 'lottery_class_id' : Int , 'lottery_id' : Int , 'lottery_name' : String },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult Lottery(int lottery_id)
        {
            // Authorization.Parameter is the credential after the scheme, so "Bearer abc" gives
            // "abc". If the request has no Authorization header, the Authorization property is
            // null and this access throws, so the action relies on the header being present.
            BetService betService = new BetService(Request.Headers.Authorization.Parameter);
            // Unlike the history actions, lottery_id has no default; it is passed unchanged to
            // GetLottery.
            ResultViewModel result = betService.GetLottery(lottery_id);
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 開獎號碼下拉選單
        /// </summary>
        /// <param name="lotter_id">彩種ID（時時彩=1 十一選五=2 3D=3 六合彩=4 快三=5 快樂8=6 PK10=7）</param>
        [HttpGet]
        [Route("history-lottery-menu")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'lottery_info' : array , 'lottery_opentime' : array },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult HistoryLotteryMenu(int lotter_id = 1)
        {
            // lotter_id is used as spelled, and that spelling is the query-string key the value
            // binds from; it defaults to 1 when omitted.
            BetService betService = new BetService(Request.Headers.Authorization.Parameter);
            // The value is not checked against the known ids, so GetHistoryLotteryMenu decides how
            // an unknown id is handled.
            ResultViewModel result = betService.GetHistoryLotteryMenu(lotter_id);
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 近一月下注记录
        /// </summary>
        [HttpPost]
        [Route("history-lottery-record")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "時時彩:{'status_code': 200,'result': { 'digit_info' : [{ 'digit_name' : String , 'digit_number' : String , 'digit_status' : String  , 'attribute' : String}] , 'issue_number' : String , 'open_number' : String },'error': null }十一選五:{'status_code': 200,'result': { 'digit_info' : [{ 'digit_name' : String , 'digit_number' : String }] , 'issue_number' : String , 'sum' : Int },'error': null }3D:{'status_code': 200,'result': { 'digit_info' : [{ 'digit_name' : String , 'digit_number' : String }] , 'issue_number' : String , 'sum' : Int , 'open_number' : String , 'group_status' : [ 'digit_status' : String , 'attribute' : String ] , 'sum_status' : [ 'digit_status' : String , 'attribute' : String]},'error': null }六合彩:{'status_code': 200,'result': { 'digit_info' : [{ 'digit_name' : String , 'digit_number' : String }] , 'issue_number' : String , 'sum' : Int , 'open_number' : String , 'sum_odd_or_even' : [ 'digit_status' : String , 'attribute' : String ] , 'sum_big_or_small' : [ 'digit_status' : String , 'attribute' : String] , 'special_odd_or_even' : [ 'digit_status' : String , 'attribute' : String] , 'special_big_or_small' : [ 'digit_status' : String , 'attribute' : String]},'error': null }快3{'status_code': 200,'result': { 'digit_info' : [{ 'digit_name' : String , 'digit_number' : String }] , 'issue_number' : String , 'sum' : Int , 'open_number' : String , 'sum_status' : [ 'digit_status' : String , 'attribute' : String ] , 'number_status' : [ 'digit_status' : String , 'attribute' : String ]},'error': null }快樂8:{'status_code': 200,'result': { 'digit_info' : [{ 'digit_name' : String , 'digit_number' : String }] , 'issue_number' : String , 'sum' : Int , 'sum_status' : [ 'digit_status' : String , 'attribute' : String ]},'error': null }PK10:{'status_code': 200,'result': { 'digit_info' : [{ 'digit_name' : String , 'digit_number' : String }] , 'issue_number' : String , 'sum' : Int , 'sum_status' : [ 'digit_status' : String , 'attribute' : String ]},'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult HistoryLotteryRecord([FromBody] HistoryRecordViewModel model)
        {
            // An empty or unreadable JSON body binds to null without necessarily adding ModelState
            // errors, so this check runs before the ModelState test.
            if (model == null)
                return ResponseResult(403, null, new Error { error_id = 2, message = "条件不完整!" });

            // Only the first message of the first ModelState entry is returned, so two invalid
            // fields still yield one message. Status 403 makes ResponseResult send HTTP Forbidden
            // rather than 400.
            if (!ModelState.IsValid)
                return ResponseResult(403, null, new Error { error_id = 2, message = ModelState.Values.First().Errors[0].ErrorMessage });
 
            // The service is built only after both checks pass, so invalid requests never reach
            // BetService.
            BetService betService = new BetService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = betService.QueryHistoryLotteryRecord(model);
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 歷史走勢圖
        /// </summary>
        /// <param name="lottery_id">彩種ID（時時彩=1 十一選五=2 3D=3 六合彩=4 快三=5 快樂8=6 PK10=7）</param>
        /// <param name="count">查詢筆數</param>
        [HttpGet]
        [Route("history-analysis")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': [{ 'digit_info' : null , 'issue_number' : String , 'open_number' : String}],'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult HistoryAnalysisRecord(int lottery_id = 1, int count = 20)
        {
            // The two defaults apply independently: a bare request queries lottery 1 with 20
            // records, while ?count=50 keeps lottery 1 but asks for 50.
            BetService betService = new BetService(Request.Headers.Authorization.Parameter);
            // count is forwarded without a range check at this level.
            ResultViewModel result = betService.QueryHistoryAnalysis(lottery_id, count);
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 開獎、官方時間與期號資訊
        /// </summary>
        /// <param name="lottery_id">彩種ID（時時彩=1 11選5=2 快3=3 快樂8=4）</param>
        [HttpGet]
        [Route("current-schedule-issue-number")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'lottery_record' : [{ 'issue_number' : String ,'open_number' : String }] , 'pre_open_number' : String , 'pre_issue_number' : String , 'current_issue_number' : String , 'countdown_seconds' : Int , 'advance_seal_seconds' : Int },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult ScheduleAndIssueNumber(int lottery_id)
        {
            // Token handling is the same as in the other actions: the per-request BetService
            // carries the token into GetScheduleAndIssueNumber.
            BetService betService = new BetService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = betService.GetScheduleAndIssueNumber(lottery_id);
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 官方盤投注
        /// </summary>
        [HttpPost]
        [Route("official-mode-bettng")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'message' : String , 'freeze_point' : Double , 'user_money' : Double , 'available_point' : Double},'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult OfficialModeBetting([FromBody] OfficialBettingViewModel model)
        {
            // Betting uses the same guard order as the record query: null body first, then
            // ModelState, both answered with 403 and error_id 2.
            if (model == null)
                return ResponseResult(403, null, new Error { error_id = 2, message = "条件不完整!" });

            if (!ModelState.IsValid)
                return ResponseResult(403, null, new Error { error_id = 2, message = ModelState.Values.First().Errors[0].ErrorMessage });
            // Each call reaches OfficialBetting once, only after validation; whether a repeated
            // request places a second bet depends on the service.
            BetService betService = new BetService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = betService.OfficialBetting(model);
            // Any non-200 status from the service other than 403 reaches the client as HTTP 400,
            // with the service's number kept in the body.
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 信用盤投注
        /// </summary>
        [HttpPost]
        [Route("credit-mode-bettng")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'message' : String , 'freeze_point' : Double , 'user_money' : Double , 'available_point' : Double , 'ids' : {} , 'odds' : {} },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult CreditModeBetting([FromBody] CreditModeBettingViewModel model)
        {
            // Credit-mode betting repeats the official-mode guards, so all three POST actions give
            // clients the same error responses for a missing or invalid body.
            if (model == null)
                return ResponseResult(403, null, new Error { error_id = 2, message = "条件不完整!" });

            if (!ModelState.IsValid)
                return ResponseResult(403, null, new Error { error_id = 2, message = ModelState.Values.First().Errors[0].ErrorMessage });
            // CreditBetting receives the bound CreditModeBettingViewModel as is; the controller
            // checks its fields only through ModelState.
            BetService betService = new BetService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = betService.CreditBetting(model);
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 信用盤彩金
        /// </summary>
        [HttpGet]
        [Route("lottery-rates")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': { 'message' : String , 'freeze_point' : Double , 'user_money' : Double , 'available_point' : Double , 'ids' : {} , 'odds' : {} },'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult GetLotteryRates(int lottery_id)
        {
            // This is a GET with a required lottery_id, and the caller's token is still passed to
            // the service even though the action only reads rates.
            BetService betService = new BetService(Request.Headers.Authorization.Parameter);
            ResultViewModel result = betService.GetLotteryRates(lottery_id);
            return ResponseResult(result.status_code, result.result, result.error);
        }
    }
}
