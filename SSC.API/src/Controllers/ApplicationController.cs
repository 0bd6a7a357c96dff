/*
 * Serves the public read-only data under api/application: the lottery menu, announcements, winner
 * list, popular lotteries, promotions and mobile download links. Every action is a GET that builds
 * a new ApplicationService, calls one getter, and hands the service's status_code, result and
 * error to the inherited ResponseResult, which picks the HTTP status from status_code. No action
 * reads the Authorization header or keeps state between calls, so the actions can be called in any
 * order.
 */
using Newtonsoft.Json;
using SSC.API.Filters;
using SSC.API.Service;
using SSC.Entity.Models;
using Swashbuckle.Swagger.Annotations;
using System.Net;
using System.Web.Http;

namespace SSC.API.Controllers
{
    /// <summary>
    /// Application 應用
    /// </summary>
    [AllowAnonymous]
    [RoutePrefix("api/application")]
    [ActionTimer]
    public class ApplicationController : BaseApiController
    {
        /// <summary>
        ///彩种菜单 
        /// </summary>
        [HttpGet]
        [Route("lottery-menu")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': {'lottery': [ { 'display_template_name': String, 'template_name': String , 'lottery': [ { 'lottery_id': Int, 'lottery_name': String, 'lottery_english_name': String , 'lottery_template_name' : String , 'current_issue_number' : String , 'last_issue_number' : String , 'last_open_number' : String , 'remain_open_time' : Double } ] } ]} ,'error': null}")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult LotteryMenu()
        {
            // A new service is built for each request, so nothing is cached or shared across calls
            // at this level.
            ApplicationService applicationService = new ApplicationService();
            ResultViewModel result = applicationService.GetLotteryMenu();
            // The service's status_code decides the HTTP status: 200 gives OK, 403 gives
            // Forbidden, and any other value, such as 500, gives 400 while the body still carries
            // the original number.
            return ResponseResult(result.status_code, result.result, result.error);
        }        

        /// <summary>
        /// 公告信息
        /// </summary>
        [HttpGet]
        [Route("announcements")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': [{'sort': Int , 'id': Int , 'company_id' : Int , 'news_title' : String , 'news_content' : String , 'status' : String , 'date_time' : String , 'news_type' : Int }] ,'error': null}")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult Announcements(string newsType = "all")
        {
            // newsType defaults to "all" when the query string omits it and is forwarded as
            // received, so GetAnnouncements decides which values are allowed.
            ApplicationService applicationService = new ApplicationService();
            ResultViewModel result = applicationService.GetAnnouncements(newsType);
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 中獎信息
        /// </summary>
        [HttpGet]
        [Route("winner-informations")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': [{ 'lottery_type' : String , '' : String , '' : String , '' : String , '' : String }],'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult WinnerInformations(int count = 15)
        {
            // count defaults to 15, and a request like ?count=5 forwards 5; no range check happens
            // here, so zero or negative values also reach the service.
            ApplicationService applicationService = new ApplicationService();
            ResultViewModel result = applicationService.GetWinnerInformations(count);
            // The body always has status_code, result and error fields, because ResponseResult
            // builds that envelope whatever the service returns.
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 熱門彩種
        /// </summary>
        [HttpGet]
        [Route("popular-lottery")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': [{ 'lottery_id' : Int , 'lottery_name' : String , 'issue_number' : String , 'open_number' : String , 'array_open_number' : array }],'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult PopularLottery()
        {
            ApplicationService applicationService = new ApplicationService();
            ResultViewModel result = applicationService.GetPopularLottery();
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 優惠公告
        /// </summary>
        [HttpGet]
        [Route("promotion")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': [{ 'id' : Int , 'title' : String , 'small_pic_url' : String , 'big_pic_url' : String , 'active_time' : String , 'active_object' : String , 'profile' : String , 'detail' : String , 'jump_url' : String , 'status' : String , 'date_time' : String }],'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult Promotion()
        {
            ApplicationService applicationService = new ApplicationService();
            // result.result is passed through as a plain object, so the promotion fields are
            // serialized from the service's model, not from anything this controller defines.
            ResultViewModel result = applicationService.GetPromotion();
            return ResponseResult(result.status_code, result.result, result.error);
        }

        /// <summary>
        /// 手機下載
        /// </summary>
        [HttpGet]
        [Route("mobile-lottery")]
        [SwaggerResponse(HttpStatusCode.OK, Description = "{'status_code': 200,'result': [{ 'android_mobile_download_url' : String , 'android_mobile_h5_download_url' : String , 'ios_mobile_download_url' : String , 'ios_mobile_h5_download_url' : String }],'error': null }")]
        [SwaggerResponse(HttpStatusCode.BadRequest, Description = "{'status_code': 400,'result': null,'error': {'error_id':Int,'message':String}}")]
        public IHttpActionResult MobileLottery()
        {
            ApplicationService applicationService = new ApplicationService();
            ResultViewModel result = applicationService.GetMobileUrl();
            // Swagger describes the result as a list holding one object of Android and iOS links,
            // but the shape is whatever GetMobileUrl returns, passed through unchanged.
            return ResponseResult(result.status_code, result.result, result.error);
        }
    }
}
