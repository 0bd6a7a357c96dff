/*
 * Backs the lottery API: each public method reads lottery data (default play, bet panels, draw
 * history, current schedule, odds) or places a bet, and wraps the outcome in a ResultViewModel
 * with status_code 200 and a result, or 400/403 with an error object. The constructor resolves the
 * caller from a JWT into _token and _user, which GetLottery, the MMC branch of
 * GetScheduleAndIssueNumber, GetLotteryRates and the two betting methods read. With the default
 * empty token those fields stay null; methods that read _user then fail inside their try block and
 * return the 400 error. Draw history requests are routed by lottery class to per-family builders
 * that split the comma-separated open_number into per-position details.
 */
using log4net;
using SSC.Entity.Models;
using SSC.Entity.Models.APIViewModel.Lottery;
using SSC.Entity.Models.ViewModel;
using System;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using SSCMobile.Controllers;
using ssc.system;
using ClsDatabase;
using SSC.Entity.Common;
using mibelio;
using mibelio.Plan;
using mibelio.services;
using SSC.API.Server.Betting;
using mibelio.SLApi;
using UULottery.Entity;
using SSC.Entity.System;

namespace SSC.API.Service
{
    public class BetService
    {
        /// <summary>
        /// Shared by all instances; every catch block writes the stack trace and then the message
        /// at Debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Session token taken from the JWT and passed on to the betting servers; null when no JWT
        /// was given.
        /// </summary>
        private string _token;
        /// <summary>
        /// User id taken from the JWT; only assigned here and not read by the methods below.
        /// </summary>
        private string _userId;
        /// <summary>
        /// Holds the login check result; GetUser is read from this same instance, so both calls
        /// must use one object.
        /// </summary>
        private serverUser_sub _myserverUser;
        /// <summary>
        /// Logged-in user whose level_value, user_level, lottery_pan, server_zone and user_id drive
        /// panels, odds and MMC bet lookup.
        /// </summary>
        private mibelio.user.userClass _user;
        /// <summary>
        /// jwtToken defaults to an empty string, so the service can be built without a caller for
        /// the methods that need no user.
        /// </summary>
        public BetService(string jwtToken="")
        {
            // Whitespace-only tokens are treated like no token: all four fields keep their default
            // null values.
            if (!string.IsNullOrWhiteSpace(jwtToken)) {
                this._token = JwtManager.GetToken(jwtToken);
                this._userId = JwtManager.GetUserId(jwtToken);
                this._myserverUser = new serverUser_sub();
                // The login check runs on the extracted token before GetUser is read on the same
                // serverUser_sub instance.
                this._myserverUser.CheckLoginStatus(_token);
                this._user = _myserverUser.GetUser();
            }
        }
        /// <summary>
        /// 投注页面的接口
        /// </summary>
        /// <param name="lottery_id"></param>
        /// <returns></returns>
        public ResultViewModel GetLottery(int lottery_id)
        {
            // A fresh model per call; only one of result or error is filled before it is returned.
            ResultViewModel model = new ResultViewModel();
            try
            {
                // The lottery id is mapped to its class id, and the class, not the id, selects the
                // default play and the panels.
                var lottery_class_id = settingClass.toLotteryClass(lottery_id);
                // The user's level value and lottery_pan are passed along so the panels match this
                // user.
                double userPan = this._user.level_value();
                string user_type = this._user.user_level;
                CDBHelper helper = new CDBHelper();
                // Anonymous object serialized as the result; lottery_id and lottery_class_id are
                // echoed back to the client.
                var res = new
                {
                    default_value = GetLotteryDefaultValue(lottery_class_id),
                    playred_panel = helper.GetBetTypePanels(user_type, userPan, _user.lottery_pan, lottery_class_id),
                    lottery_class_id = lottery_class_id,
                    lottery_id = lottery_id,
                    lottery_name = CMobileUtil.GetLotteryName(lottery_id)
                };
                model.status_code = 200;
                model.result = res;
            }
            catch (Exception ex)
            {
                // Any failure, including a null _user when no token was given, ends here and
                // returns 400 with error_code 0.
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                model.status_code = 400;
                var error = new
                {
                    error_code = 0,
                    error_message = "获取赔率失败"
                };
                model.error = error;
            }
            return model;
        }
        /// <summary>
        /// 获取选中的彩种的投注默认项[传递 彩种类型]
        /// </summary>
        /// <param name="lottery_class_id"></param>
        /// <returns></returns>
        private object GetLotteryDefaultValue(int lottery_class_id)
        {
            // Unknown classes fall to the default branch and get an empty dictionary rather than
            // null.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // Several classes share the same rule_id value with different rule_type texts; rule_id
            // is stored as a string, not a number.
            switch (lottery_class_id)
            {
                case (int)LotteryTemplate.SSC:
                    dic.Add("rule_id", "12");
                    dic.Add("rule_type", "后一直选");
                    break;
                case (int)LotteryTemplate.ElevenX5:
                    dic.Add("rule_id", "8");
                    dic.Add("rule_type", "三星直选");
                    break;
                case (int)LotteryTemplate.F3D:
                    dic.Add("rule_id", "44");
                    dic.Add("rule_type", "三星直选");
                    break;
                case (int)LotteryTemplate.HK6:
                    dic.Add("rule_id", "44");
                    dic.Add("rule_type", "3D直选");
                    break;
                case (int)LotteryTemplate.K3:
                    dic.Add("rule_id", "44");
                    dic.Add("rule_type", "后一直选");
                    break;
                case (int)LotteryTemplate.PCEGG:
                    dic.Add("rule_id", "8");
                    dic.Add("rule_type", "三星直选");
                    break;
                case (int)LotteryTemplate.PK10:
                    dic.Add("rule_id", "44");
                    dic.Add("rule_type", "3D直选");
                    break;
                default:
                    break;
            }
            // The result always holds either two keys (rule_id, rule_type) or none.
            return dic;
        }
        /// <summary>
        /// 根据彩种ID返回历史开奖信息[传递 彩种ID、期数]/setting/QueryHistory
        /// </summary>
        /// <param name="lottery_id"></param>
        /// <returns></returns>
        public ResultViewModel QueryHistoryAnalysis(int lottery_id, int count)
        {
            ResultViewModel model = new ResultViewModel();
            try
            {
                // Counts above 100 are reset to 20, not limited to 100: 150 becomes 20 while 100
                // stays 100; zero or negative counts pass through unchanged.
                if (count > 100)
                {
                    count = 20;
                }
                CDBLottery_info lotteryInfoData = new CDBLottery_info();
                // Latest draws for the lottery, at most count rows, as produced by
                // QueryOpenNumberById.
                DataTable table = lotteryInfoData.QueryOpenNumberById(lottery_id, count);
                List<Record> list = new List<Record>();
                Record record = null;
                // Each row becomes a Record with only issue_number and open_number; an empty table
                // gives an empty list with status 200.
                foreach (DataRow row in table.Rows)
                {
                    record = new Record();
                    record.issue_number = Convert.ToString(row["expect_number"]);
                    record.open_number = Convert.ToString(row["open_number"]);
                    list.Add(record);
                }
                model.status_code = 200;
                model.result = list;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                model.status_code = 400;
                var error = new
                {
                    error_code = 0,
                    error_message = "获取记录失败"
                };
                model.error = error;
            }
            return model;
        }
        /// <summary>
        /// 获取一个彩种的选单
        /// </summary>
        /// <param name="lotter_id"></param>
        /// <returns></returns>
        public ResultViewModel GetHistoryLotteryMenu(int lotter_id = 1)
        {
            ResultViewModel model = new ResultViewModel();
            try
            {
                CDBLottery_info CDBlottery_info = new CDBLottery_info();
                List<string> lstLottery = new List<string>();
                // Rows of the given lottery type; only their open_time values are collected, in
                // table order, as strings.
                DataTable table = CDBlottery_info.GetBylottery_type(lotter_id);
                foreach (System.Data.DataRow row in table.Rows)
                    lstLottery.Add(Convert.ToString(row["open_time"]));
                settingClass cls = new settingClass();
                // The menu comes from the lotteryNameArray of a new settingClass instance and does
                // not depend on lotter_id.
                var res = new { menu = cls.lotteryNameArray, time = lstLottery };
                model.status_code = 200;
                model.result = res;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                model.status_code = 400;
                var error = new
                {
                    error_code = 0,
                    error_message = "获取选单失败"
                };
                model.error = error;
            }
            return model;
        }
        /// <summary>
        /// 获取当前时间、期数、开奖号码及间隔时间
        /// </summary>
        /// <returns></returns>
        public ResultViewModel GetScheduleAndIssueNumber(int lottery_id)
        {
            ResultViewModel model = new ResultViewModel();
            try
            {
                // Database server time, not local time, is the reference for the default MMC
                // period and for all countdowns below.
                var serverNow = CDBServer.GetServerCurrentTime();                
               // MMC draws are per user: the latest code and period come from the user's own bet
               // rows, not from the shared draw table.
               if(lottery_id == (int)LotteryType.MMC)
                {
                    // The connection string is chosen by the user's server_zone, so bets are read
                    // from that zone's database.
                    string connectionString = CUser_lottery_pan.GetConnectionString(this._user.server_zone);
                    CDBlottery_bet bet = new CDBlottery_bet(connectionString);
                    DataTable dtBets = bet.loadUserLotteryBet(this._user.user_id,Convert.ToString( lottery_id),this._user.lottery_pan);
                    List<object> list = new List<object>();
                    // Placeholders used when the user has no MMC bets: five zeros and a 14-digit
                    // yyyyMMddHHmmss period built from server time.
                    string code = "0,0,0,0,0";
                    string period = serverNow.ToString("yyyyMMddHHmmss");
                    if(dtBets !=null && dtBets.Rows.Count > 0)
                    {
                        // The first returned row is taken as the newest, so the order from
                        // loadUserLotteryBet decides which draw is shown.
                        code = Convert.ToString(dtBets.Rows[0]["open_number"]);
                        period = Convert.ToString(dtBets.Rows[0]["expect_number"]);
                        foreach(DataRow dr in dtBets.Rows)
                        {
                            var ba = new { issue_number=Convert.ToString(dr["expect_number"]), open_number =Convert.ToString (dr["open_number"])};
                            list.Add(ba);
                        }
                    }
                    // MMC has no countdown, so interval_time is fixed at 0 and no expect_number or
                    // award_interval is sent.
                    var res = new { code= code, period =period , list=list,interval_time =0 };
                    model.result =res  ;
                }
                else
                {
                    CDBLottery_info lotteryInfoData = new CDBLottery_info();
                    // Placeholder shown when the lottery has no draws yet; period then stays
                    // empty.
                    string code = "1,2,3,4,5,6,7,8,9,10";
                    string period = string.Empty;
                    // Five latest draws; the first row gives code and period and all five feed
                    // awardNewList.
                    DataTable LstOpen = lotteryInfoData.QueryOpenNumberById(lottery_id, 5);
                    if (LstOpen.Rows.Count > 0)
                    {
                        code = Convert.ToString(LstOpen.Rows[0]["open_number"]);
                        period = Convert.ToString(LstOpen.Rows[0]["expect_number"]);
                    }
                    LotteryPlan plan = null;
                    LotterySchedule schedule = null;
                    string expected_number = string.Empty;
                    // Non-HK6 lotteries get their current schedule and next issue number from
                    // LotteryPlan built for this id.
                    if (lottery_id != (int)LotteryType.HK6)
                    {
                        plan = new LotteryPlan(lottery_id);
                        schedule = plan.getCurrentLotterySchedule();
                        expected_number = plan.getNextExpectNumber();
                    }
                    else
                    {
                        // HK6 uses its own schedule list; if none is found an empty
                        // LotterySchedule is used so the time math below still runs.
                        schedule = LotteryScheduleList.getXGLHCLotterySchedule();
                        if (schedule == null)
                        {
                            schedule = new LotterySchedule();
                        }
                        // For HK6 the next issue number is the schedule's IssueOrder as text.
                        expected_number = "" + schedule.IssueOrder;
                    }
                    // Time left until betting closes; a negative value means betting is closed and
                    // is sent as 0.
                    TimeSpan tsInterval = schedule.EndTime - serverNow;
                    int interval_time = 0;
                    // award_interval is the seconds until the result is announced, capped at the
                    // gap between close and announcement.
                    if (lottery_id != (int)LotteryType.MMC)
                    {
                        TimeSpan tsawardNumberTime = schedule.AnnounceTime - serverNow;
                        TimeSpan tsawardIntervalTime = schedule.AnnounceTime - schedule.EndTime;
                        // Example with close at 10:00:00 and announcement at 10:01:00: at 10:00:20
                        // the gap 60 exceeds the remaining 40, so 40 is sent; at 09:59:00 the
                        // remaining 120 is not below 60, so 60 is sent; past 10:01:00 it drops to
                        // 0.
                        if (tsawardIntervalTime.TotalSeconds > tsawardNumberTime.TotalSeconds)
                            interval_time = tsawardNumberTime.TotalSeconds <= 0 ? 0 : Convert.ToInt32(tsawardNumberTime.TotalSeconds);
                        else
                            interval_time = Convert.ToInt32(tsawardIntervalTime.TotalSeconds);
                    }
                    else
                    {
                        // Fixed 1800-second value for the MMC case of this test.
                        interval_time = 1800;
                    }
                    // Converts the same five rows read above into LotteryInfo objects for the
                    // recent-draw list.
                    List<LotteryInfo> awards = new List<LotteryInfo>();
                    foreach (DataRow dr in LstOpen.Rows)
                    {
                        awards.Add(new LotteryInfo
                        {
                            id = Convert.ToString(dr["id"]),
                            lottery_type = Convert.ToString(dr["lottery_type"]),
                            expect_number =Convert.ToString( dr["expect_number"]),
                            open_number =Convert.ToString(dr["open_number"]),
                            open_time =Convert.ToString( dr["open_time"])
                        });
                    }                    
                    // interval_time is sent as fractional seconds (double), while award_interval
                    // is a whole number of seconds.
                    model.result = new { code = code, period = period, expect_number = expected_number, awardNewList = awards, interval_time = tsInterval.TotalSeconds > 0 ? tsInterval.TotalSeconds : 0, award_interval = interval_time };
                }
                model.status_code = 200;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                model.status_code = 400;
                var error = new
                {
                    error_code = 0,
                    error_message = "获取开奖时间失败"
                };
                model.error = error;
            }
            return model;
        }
        /// <summary>
        /// 下拉查询历史开奖记录
        /// </summary>
        /// <returns></returns>
        public ResultViewModel QueryHistoryLotteryRecord(HistoryRecordViewModel model)
        {
            ResultViewModel responseModel = new ResultViewModel();
            try
            {
                // Counts above 50 are reset to 20, not limited to 50: 60 becomes 20, while 50
                // stays 50.
                if (model.count > 50)
                {
                    model.count = 20;
                }
                // lottery_id arrives as a string; a non-numeric value throws here and is returned
                // through the catch block.
                int lottery_type = settingClass.toLotteryClass(Convert.ToInt32(model.lottery_id));
                List<object> list = null;
                // Each lottery class has its own record shape; any class not listed, SSC included,
                // takes the SSC builder.
                switch (lottery_type)
                {
                    case (int)LotteryTemplate.ElevenX5://11选5
                        list = Get11x5HistoryRecord(model.lottery_id, model.open_time, model.count);
                        break;
                    case (int)LotteryTemplate.F3D://3D
                        list = Get3DHistoryRecord(model.lottery_id, model.open_time, model.count);
                        break;
                    case (int)LotteryTemplate.HK6://六合彩
                        list = GetHK6HistoryRecord(model.lottery_id, model.open_time, model.count);
                        break;
                    case (int)LotteryTemplate.K3://快3
                        list = GetK3HistoryRecord(model.lottery_id, model.open_time, model.count);
                        break;
                    case (int)LotteryTemplate.PCEGG://PCEGG
                        list = GetK8HistoryRecord(model.lottery_id, model.open_time, model.count);
                        break;
                    case (int)LotteryTemplate.PK10://北京赛车
                        list = GetPK10HistoryRecord(model.lottery_id, model.open_time, model.count);
                        break;
                    default://时时彩
                        list = GetSSCHistoryRecord(model.lottery_id, model.open_time, model.count);
                        break;
                }
                responseModel.status_code = 200;
                // The list holds the class-specific record objects; an empty list means no draws
                // matched.
                responseModel.result = list;                
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                responseModel.status_code = 400;
                var error = new
                {
                    error_code = 0,
                    error_message = ex.ToString()
                };
                responseModel.error = error;
            }
            return responseModel;
        }
        /// <summary>
        /// 北京赛车历史开奖记录
        /// </summary>
        /// <param name="lottery_id"></param>
        /// <param name="open_time"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private List<object> GetPK10HistoryRecord(string lottery_id, string open_time,int count)
        {
            // Every history builder below follows one pattern: pick rows by latest count or by one
            // calendar day, then build one record per draw.
            List<object> list = new List<object>();
            CDBLottery_info info = new CDBLottery_info();
            DataTable table =null;
            // Without open_time the newest count draws are returned; with it, draws of that day
            // only, still limited by count.
            if (string.IsNullOrWhiteSpace(open_time))
            {
                table = info.QueryOpenNumberById(Convert.ToInt32(lottery_id), count);
            }
            else {
                // open_time must be a date string that Convert.ToDateTime accepts once " 00:00:00"
                // is appended; otherwise it throws.
                DateTime begin = Convert.ToDateTime(string.Format("{0} 00:00:00", open_time));
                DateTime dd = begin.AddDays(1);
                // The end bound is the next midnight, rebuilt through ToShortDateString, so
                // parsing relies on the current culture's date format.
                DateTime end = Convert.ToDateTime(string.Format("{0} 00:00:00", dd.ToShortDateString()));
                table = info.QueryOpenNumberByOpenTime(Convert.ToInt32(lottery_id), begin, end, count);
            }
            PK10Record data = null;
            foreach (DataRow row in table.Rows)
            {
                data = new PK10Record();
                data.issue_number = Convert.ToString(row["expect_number"]);
                // open_number is split on commas; each part is expected to be an integer, as
                // Convert.ToInt32 below requires.
                string[] arr = Convert.ToString(row["open_number"]).Split(',');
                // The sum uses only the first two numbers; the bounds 3 and 19 passed next equal
                // 1+2 and 9+10.
                string[] tempArr =new string[] { arr[0], arr[1] };
                data.sum = LotteryTool.GetSum(tempArr);
                data.sum_status = LotteryTool.GetSumStatus(data.sum, 3, 19);
                data.digit_info = new List<object>();
                for (int i = 0; i < arr.Length; i++)
                {
                    // Each position is paired with its mirror index for dragon/tiger: with ten
                    // numbers, 0 pairs with 9 and 4 with 5; the per-number bounds are 1 and 10.
                    data.digit_info.Add(new { number = arr[i], sum_status = LotteryTool.GetSumStatus(Convert.ToInt32(arr[i]), 1, 10), dragon_tiger = LotteryTool.GetDragonOrTiger(arr, i, arr.Length - 1 - i) });
                }
                list.Add(data);
            }
            return list;
        }
        /// <summary>
        /// PCEGG历史开奖记录
        /// </summary>
        /// <param name="lottery_id"></param>
        /// <param name="open_time"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private List<object> GetK8HistoryRecord(string lottery_id, string open_time, int count)
        {
            List<object> list = new List<object>();
            CDBLottery_info info = new CDBLottery_info();
            DataTable table = null;
            if (string.IsNullOrWhiteSpace(open_time))
            {
                table = info.QueryOpenNumberById(Convert.ToInt32(lottery_id), count);
            }
            else {
                DateTime begin = Convert.ToDateTime(string.Format("{0} 00:00:00", open_time));
                DateTime dd = begin.AddDays(1);
                DateTime end = Convert.ToDateTime(string.Format("{0} 00:00:00", dd.ToShortDateString()));
                table = info.QueryOpenNumberByOpenTime(Convert.ToInt32(lottery_id), begin, end, count);
            }
            K8Record data = null;
            foreach (DataRow row in table.Rows)
            {
                data = new K8Record();
                data.issue_number = Convert.ToString(row["expect_number"]);
                string[] arr = Convert.ToString(row["open_number"]).Split(',');
                // For PCEGG all drawn numbers are summed, and the status uses the PCEGG-specific
                // rule instead of fixed bounds.
                data.sum = LotteryTool.GetSum(arr);
                data.sum_status = LotteryTool.GetK8SumStatus(data.sum);
                data.digit_info = new List<object>();
                for (int i = 0; i < arr.Length; i++)
                {
                    // Digits carry only their number; PCEGG records have no per-position labels.
                    data.digit_info.Add(new { number = arr[i] });
                }
                list.Add(data);
            }
            return list;
        }
        /// <summary>
        /// 快三、江苏快三、老快三
        /// </summary>
        /// <param name="lottery_id"></param>
        /// <param name="open_time"></param>
        /// <param name="count"></param>
        private List<object> GetK3HistoryRecord(string lottery_id, string open_time, int count)
        {
            List<object> list = new List<object>();
            CDBLottery_info info = new CDBLottery_info();
            DataTable table = null;
            if (string.IsNullOrWhiteSpace(open_time))
            {
                table = info.QueryOpenNumberById(Convert.ToInt32(lottery_id), count);
            }
            else {
                DateTime begin = Convert.ToDateTime(string.Format("{0} 00:00:00", open_time));
                DateTime dd = begin.AddDays(1);
                DateTime end = Convert.ToDateTime(string.Format("{0} 00:00:00", dd.ToShortDateString()));
                table = info.QueryOpenNumberByOpenTime(Convert.ToInt32(lottery_id), begin, end, count);                
            }
            // Position labels cover three numbers, so open_number must hold at most three values
            // or str[i] goes out of range.
            string[] str = new string[] { "一", "二", "三" };
            K3Recored data = null;
            foreach (DataRow row in table.Rows)
            {
                data = new K3Recored();
                data.issue_number = Convert.ToString(row["expect_number"]);
                string[] arr = Convert.ToString(row["open_number"]).Split(',');
                data.sum = LotteryTool.GetSum(arr);
                // Bounds 3 and 18 are passed for the sum status, and GetNumberStatus classifies
                // the whole set of numbers.
                data.sum_status = LotteryTool.GetSumStatus(data.sum, 3, 18);
                data.number_status = LotteryTool.GetNumberStatus(arr);
                data.digit_info = new List<object>();
                for (int i = 0; i < arr.Length; i++)
                {
                    data.digit_info.Add(new { name = str[i], number = arr[i] });
                }
                list.Add(data);
            }
            return list;
        }
        /// <summary>
        /// 六合彩
        /// </summary>
        /// <param name="lottery_id"></param>
        /// <param name="open_time"></param>
        /// <param name="count"></param>
        private List<object> GetHK6HistoryRecord(string lottery_id, string open_time, int count)
        {
            List<object> list = new List<object>();
            CDBLottery_info info = new CDBLottery_info();
            DataTable table = null;
            if (string.IsNullOrWhiteSpace(open_time))
            {
                table = info.QueryOpenNumberById(Convert.ToInt32(lottery_id), count);
            }
            else {
                DateTime begin = Convert.ToDateTime(string.Format("{0} 00:00:00", open_time));
                DateTime dd = begin.AddDays(1);
                DateTime end = Convert.ToDateTime(string.Format("{0} 00:00:00", dd.ToShortDateString()));
                table = info.QueryOpenNumberByOpenTime(Convert.ToInt32(lottery_id), begin, end, count);
            }
            // Seven labels: six regular positions then the special number, so open_number needs at
            // least seven values and at most seven.
            string[] str = new string[] { "正码一", "正码二", "正码三", "正码四", "正码五", "正码六", "特码" };
            HK6Record data = null;
            foreach (DataRow row in table.Rows)
            {
                data = new HK6Record();
                data.issue_number = Convert.ToString(row["expect_number"]);
                string[] arr = Convert.ToString(row["open_number"]).Split(',');
                // The sum includes all numbers, the special one too, and feeds both the odd/even
                // and the big/small status.
                data.sum = LotteryTool.GetSum(arr);
                data.sum_odd_or_even = LotteryTool.GetSumOddOrEvenStatus(data.sum);
                data.sum_big_or_small = LotteryTool.GetHK6SumBigOrSmall(data.sum);
                // Index 6 is the seventh value, the special number, which gets its own odd/even
                // and big/small status.
                data.special_odd_or_even = LotteryTool.GetSumOddOrEvenStatus(Convert.ToInt32(arr[6]));
                data.special_big_or_small = LotteryTool.GetHK6SpecialBigOrSmall(Convert.ToInt32(arr[6]));
                data.digit_info = new List<object>();
                for (int i = 0; i < arr.Length; i++)
                {
                    data.digit_info.Add(new { name = str[i], number = arr[i] });
                }
                list.Add(data);
            }
            return list;
        }
        /// <summary>
        /// 3D、排列三历史开奖地址
        /// </summary>
        /// <param name="lottery_id"></param>
        /// <param name="open_time"></param>
        /// <param name="count"></param>
        private List<object> Get3DHistoryRecord(string lottery_id, string open_time, int count)
        {
            List<object> list = new List<object>();
            CDBLottery_info info = new CDBLottery_info();
            DataTable table = null;
            if (string.IsNullOrWhiteSpace(open_time))
            {
                table = info.QueryOpenNumberById(Convert.ToInt32(lottery_id), count);
            }
            else {
                DateTime begin = Convert.ToDateTime(string.Format("{0} 00:00:00", open_time));
                DateTime dd = begin.AddDays(1);
                DateTime end = Convert.ToDateTime(string.Format("{0} 00:00:00", dd.ToShortDateString()));
                table = info.QueryOpenNumberByOpenTime(Convert.ToInt32(lottery_id), begin, end, count);
            }
            // Three position labels, so a 3D draw must have at most three values.
            string[] str = new string[] { "一", "二", "三" };
            FC3DRecord data = null;
            foreach (DataRow row in table.Rows)
            {
                data = new FC3DRecord();
                data.issue_number = Convert.ToString(row["expect_number"]);
                string[] arr = Convert.ToString(row["open_number"]).Split(',');
                data.sum = LotteryTool.GetSum(arr);
                // Bounds 0 and 27 equal 0+0+0 and 9+9+9; GetGroupStatus classifies the three
                // numbers together.
                data.sum_status = LotteryTool.GetSumStatus(data.sum, 0, 27);
                data.group_status = LotteryTool.GetGroupStatus(arr);
                data.digit_info = new List<object>();
                for (int i = 0; i < arr.Length; i++)
                {
                    data.digit_info.Add(new { name = str[i], number = arr[i] });
                }
                list.Add(data);
            }
            return list;
        }
        /// <summary>
        /// 时时彩历史历时信息
        /// </summary>
        /// <param name="lottery_id"></param>
        /// <param name="open_time"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private List<object> GetSSCHistoryRecord(string lottery_id, string open_time, int count)
        {
            List<object> list = new List<object>();
            CDBLottery_info info = new CDBLottery_info();
            DataTable table = null;
            if (string.IsNullOrWhiteSpace(open_time))
            {
                table = info.QueryOpenNumberById(Convert.ToInt32(lottery_id), count);
            }
            else {
                DateTime begin = Convert.ToDateTime(string.Format("{0} 00:00:00", open_time));
                DateTime dd = begin.AddDays(1);
                DateTime end = Convert.ToDateTime(string.Format("{0} 00:00:00", dd.ToShortDateString()));
                table = info.QueryOpenNumberByOpenTime(Convert.ToInt32(lottery_id), begin, end, count);
            }
            // Five position labels for a five-number draw; more values would overrun str.
            string[] str = new string[] { "万", "千", "百", "十", "个" };
            SSCRecord data = null;
            foreach (DataRow row in table.Rows)
            {
                data = new SSCRecord();
                data.issue_number = Convert.ToString(row["expect_number"]);
                string[] arr = Convert.ToString(row["open_number"]).Split(',');
                DigitInfo digit = null;
                data.digit_info = new List<object>();
                for (int i = 0; i < arr.Length; i++)
                {
                    // Each digit is classified on its own; its status and attribute are copied
                    // into the digit entry, and no sum is built for this family.
                    digit = LotteryTool.GetNumberStatus(Convert.ToInt32(arr[i]));
                    data.digit_info.Add(new { name = str[i], number = arr[i], status = digit.digit_status, attribute = digit.attribute });
                }
                list.Add(data);
            }
            return list;
        }
        /// <summary>
        /// 11选5历史开奖记录
        /// </summary>
        /// <param name="lottery_id"></param>
        /// <param name="open_time"></param>
        /// <param name="count"></param>
        private List<object> Get11x5HistoryRecord(string lottery_id, string open_time, int count)
        {
            List<object> list = new List<object>();
            CDBLottery_info info = new CDBLottery_info();
            DataTable table =null;
            if (string.IsNullOrWhiteSpace(open_time))
            {
                table =  info.QueryOpenNumberById(Convert.ToInt32(lottery_id), count);
            }
            else {
                DateTime begin = Convert.ToDateTime(string.Format("{0} 00:00:00", open_time));
                DateTime dd = begin.AddDays(1);
                DateTime end = Convert.ToDateTime(string.Format("{0} 00:00:00", dd.ToShortDateString()));
                table = info.QueryOpenNumberByOpenTime(Convert.ToInt32(lottery_id), begin, end, count);
            }
            // Five labels for five drawn numbers; only the sum is added, with no sum status.
            string[] str = new string[] { "一", "二", "三", "四", "五" };
            ElevenFiveRecord data = null;
            foreach (DataRow row in table.Rows)
            {
                data = new ElevenFiveRecord();
                data.issue_number = Convert.ToString(row["expect_number"]);
                string[] arr = Convert.ToString(row["open_number"]).Split(',');
                data.sum = LotteryTool.GetSum(arr);
                data.digit_info = new List<object>();
                for (int i = 0; i < arr.Length; i++)
                {
                    data.digit_info.Add(new { name = str[i], number = arr[i] });
                }
                list.Add(data);
            }
            return list;
        }
        /// <summary>
        /// 官方模式下注
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResultViewModel OfficialBetting(OfficialBettingViewModel model)
        {
            ResultViewModel response = new ResultViewModel();
            try
            {
                ResultObj reObj = null;
                OfficialBettingServer server = new OfficialBettingServer();
                // lottery_id is parsed before the per-class checks, so a null or non-numeric id
                // throws and returns the generic 400 message.
                int iLottery_id = Int32.Parse(model.lottery_id);                
                int lottery_class = settingClass.toLotteryClass(iLottery_id);
                // The class decides both which fields must be present and which
                // OfficialBettingServer method places the bet.
                switch (lottery_class)
                {
                    case (int)LotteryTemplate.HK6://六合彩
                        // HK6 needs id, bet type, count, total money and content; any empty one
                        // returns 400 with error_code 2 before calling the server.
                        if (string.IsNullOrEmpty(model.lottery_id) || string.IsNullOrEmpty(model.bet_type_id) || string.IsNullOrEmpty(model.bet_count) || string.IsNullOrEmpty(model.bet_total_money) || string.IsNullOrEmpty(model.bet_content))
                        {
                            response.status_code = 400;
                            var err = new
                            {
                                error_code = 2,
                                error_message = "投注失败.请刷新页面,重新投注."
                            };
                            response.error = err;
                            return response;
                        }
                        reObj = server.BetHK6(_token,  model);
                        break;
                    case (int)LotteryTemplate.PCEGG://PCEGG
                        // PCEGG needs the same fields as HK6 except bet_type_id.
                        if (string.IsNullOrEmpty(model.lottery_id) || string.IsNullOrEmpty(model.bet_count) || string.IsNullOrEmpty(model.bet_total_money) || string.IsNullOrEmpty(model.bet_content))
                        {
                            response.status_code = 400;
                            var err = new
                            {
                                error_code = 2,
                                error_message = "投注失败.请刷新页面,重新投注."
                            };
                            response.error = err;
                            return response;
                        }
                        reObj = server.BetPCEGG(_token, model);
                        break;
                    default:
                        // Other classes only need content and id, and a failure here returns 403
                        // instead of 400.
                        if (string.IsNullOrEmpty(model.bet_content) || string.IsNullOrWhiteSpace(model.lottery_id))
                        {
                            response.status_code = 403;
                            var err = new
                            {
                                error_code = 2,
                                error_message = "投注失败.请刷新页面,重新投注."
                            };
                            response.error = err;
                            return response;
                        }
                        reObj = server.Bet(_token,  model);
                        break;                                
                }
                // reObj comes from the selected server call; success passes its result_object
                // through, failure passes its message as error_code 2.
                if (reObj.success)
                {
                    response.status_code = 200;
                    response.result = reObj.result_object;
                }
                else
                {
                    response.status_code = 400;
                    var err = new
                    {
                        error_code = 2,
                        error_message = reObj.message
                    };
                    response.error = err;
                }
            }
            catch (Exception ex)
            {
                // Parse errors and exceptions from the betting server both end here as 400 with
                // error_code 0.
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                response.status_code = 400;
                var err = new
                {
                    error_code = 0,
                    error_message = "投注失败!"
                };
                response.error = err;
            }
            return response;
        }
        /// <summary>
        /// Credit mode does no field checks here: the whole model and the token go to
        /// CreditBettingServer.Betting, and its ResultObj maps to 200 or 400.
        /// </summary>
        public ResultViewModel CreditBetting(CreditModeBettingViewModel model)
        {
            ResultViewModel response = new ResultViewModel();
            try
            {
                ResultObj reObj = null;
                CreditBettingServer server = new CreditBettingServer();
                reObj = server.Betting(_token, model);
                if (reObj.success)
                {
                    response.status_code = 200;
                    response.result = reObj.result_object;
                }
                else
                {
                    response.status_code = 400;
                    var err = new
                    {
                        error_code = 2,
                        error_message = reObj.message
                    };
                    response.error = err;
                }
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                response.status_code = 400;
                var err = new
                {
                    error_code = 0,
                    error_message = "投注失败!"
                };
                response.error = err;
            }
            return response;
        }
        /// <summary>
        /// 获取投注的号码和大小歌诗的赔率
        /// </summary>
        /// <param name="lottery_id"></param>
        /// <returns></returns>
        public ResultViewModel GetLotteryRates(int lottery_id)
        {
            ResultViewModel response = new ResultViewModel();
            try
            {
                CDBlottery_setting CDBlottery_setting = new CDBlottery_setting();
                int lottery_class = settingClass.toLotteryClass(lottery_id);
                // Odds rows for the lottery class and the user's lottery_pan; no rows gives an
                // empty list with status 200.
                DataView ratesView = CDBlottery_setting.GetBonusByLottery_class(lottery_class, _user.lottery_pan);
                List<object> resultList = new List<object>();
                if (ratesView != null && ratesView.Table.Rows.Count > 0)
                {
                    foreach (DataRow row in ratesView.Table.Rows)
                    {
                        string bet_id = Convert.ToString(row["bet_id"]);
                        string bet_name = Convert.ToString(row["bet_name"]).Trim();
                        double tempUserStep = _user.level_value();
                        double minBonus = double.Parse(row["begin_bonus"].ToString());
                        double multiStep = double.Parse(row["bonus_distance"].ToString());
                        // Odds grow with user level: each 0.005 of level adds one bonus_distance
                        // step. Example: begin_bonus 1.9, level 0.01, bonus_distance 0.02 gives
                        // 1.9 + 2 × 0.02 = 1.94, rounded to 3 decimals.
                        double realBonus = Math.Round(minBonus + tempUserStep / 0.005 * multiStep, 3);
                        string bonusString = "";
                        // For this bet name extralodds is a fixed list of sum:odds pairs,
                        // independent of the user's level.
                        if (bet_name.Equals("冠亚组合"))
                            bonusString = "3:40,4:30,5:20,6:16,7:12,8:10,9:8,10:6,11:4,12:6,13:8,14:10,15:12,16:16,17:20,18:30,19:40";
                        else if (bet_name == "和值")
                        {
                            // For this bet name the extra odds string is copied as stored in the
                            // bet_peilv_free column.
                            bonusString = row["bet_peilv_free"].ToString();
                        }
                        else if (bet_name.Equals("牛牛") || bet_name.Equals("斗牛大小单双"))
                        {
                            // Only bet ids 80 and 81 under these two names read sub-settings;
                            // other ids keep an empty extralodds.
                            if (bet_id.Equals("80") || bet_id.Equals("81"))
                            {
                                CDBlottery_setting_sub subSetting = new CDBlottery_setting_sub();
                                DataTable subTable = subSetting.GetAllByLottery_type(lottery_class, Convert.ToInt32(bet_id));
                                string tempBonus = "";
                                foreach (DataRow subRow in subTable.Rows)
                                {
                                    // realBonus is overwritten for each sub-row, so the odds sent
                                    // for the parent row are those of the last sub-row.
                                    realBonus = Math.Round(Convert.ToDouble(subRow["begin_bonus"]) + tempUserStep / 0.005 * Convert.ToDouble(subRow["bonus_distance"]), 3);
                                    tempBonus = tempBonus + subRow["bet_name"] + ":" + realBonus + ",";
                                }
                                // Pairs are joined as "name:odds," and the trailing comma is cut;
                                // with no sub-rows the string stays empty.
                                bonusString = tempBonus.Length > 0 ? tempBonus.Substring(0, tempBonus.Length - 1) : tempBonus;
                            }
                        }
                        // odds is sent as a string built from the rounded double.
                        resultList.Add(new { betid = bet_id, bettype = bet_name, odds = Convert.ToString(realBonus), extralodds = bonusString });
                        // For 11-choose-5, this bet row is repeated under bet id 79 with the same
                        // odds and extra odds.
                        if (lottery_class == (int)LotteryTemplate.ElevenX5 && bet_name.Equals("定位胆"))
                        {
                            resultList.Add(new { betid = "79", bettype = "后一直选", odds = Convert.ToString(realBonus), extralodds = bonusString });
                        }
                    }
                }
                response.status_code = 200;
                response.result = resultList;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                response.status_code = 400;
                var err = new
                {
                    error_code = 0,
                    error_message = "获取赔率失败!"
                };
                response.error = err;
            }
            return response;
        }
    }
}
