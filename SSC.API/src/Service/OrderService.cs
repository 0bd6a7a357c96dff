/*
 * Serves a signed-in user's lottery bet data: a paged or single-order bet list, a date-filtered
 * game history, cancellation of a pending bet, and the latest draw numbers for one lottery. The
 * constructor resolves the token and user once from the JWT, and the bet queries build their
 * connection string from that user's server zone. Bet rows become display records by splitting the
 * pipe-separated bet_record column and mapping raw status and account values to labels. Public
 * methods wrap results and caught exceptions in a ResultViewModel with status 200 or 400, and
 * CancelOrder hands its checks, fee charging and status update to the private CancelOrders.
 */
using ClsDatabase;
using log4net;
using mibelio.Plan;
using mibelio.services;
using mibelio.user;
using Newtonsoft.Json;
using SSC.Entity.Common;
using SSC.Entity.Models;
using SSC.Entity.Models.APIViewModel.Order;
using SSC.Entity.Models.APIViewModel.System;
using SSC.Entity.Models.ViewModel;
using SSCMobile.Controllers;
using SSCMobile.Models;
using ssc.myadmin.money;
using ssc.system;
using SSC.API.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using mibelio;
using UULottery.Entity;

namespace SSC.API.Service
{
    public class OrderService
    {
        /// <summary>
        /// Logger named after this class; each catch block in this class writes the exception's
        /// stack trace and message at Debug level before answering 400.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private string _token;
        /// <summary>
        /// User id read straight from the JWT. GetUserBetRecord queries with it, and CancelOrders
        /// uses it for the ownership check and the fee ledger entry, while GetBetRecord and
        /// GetLastOpenNumber use _user.user_id instead.
        /// </summary>
        private string _userId;
        private serverUser_sub _myserverUser;
        /// <summary>
        /// User object loaded once per service instance; methods read its server_zone, lottery_pan
        /// and user_id and call its money methods without a null check.
        /// </summary>
        private userClass _user;

        /// <summary>
        /// CheckLoginStatus is given the token before GetUser is called, so the order of these two
        /// calls must be kept when changing the constructor.
        /// </summary>
        public OrderService(string jwtToken)
        {
            _token = JwtManager.GetToken(jwtToken);
            _userId = JwtManager.GetUserId(jwtToken);
            _myserverUser = new serverUser_sub();
            _myserverUser.CheckLoginStatus(_token);
            _user = _myserverUser.GetUser();

        }

        /// <summary>
        /// 获取注单记录
        /// </summary>
        /// <param name="order_id"></param>
        /// <param name="CurrentPage"></param>
        /// <returns></returns>
        public ResultViewModel GetBetRecord(string order_id, int CurrentPage = 1)
        {
            ResultViewModel vm = new ResultViewModel();
            try
            {
                // Five records per page, used both for the row window and for the page count.
                int rps = 5;

                // The connection string depends on the user's server zone, so bets are read from
                // that zone's database rather than one shared database.
                string connectionString = mibelio.SLApi.CUser_lottery_pan.GetConnectionString(_user.server_zone);
                CDBlottery_bet cb = new CDBlottery_bet(connectionString);

                int _totalCount = 1;
                int totalPage = 1;
                // When an order id is given, only that order for this user is fetched, and
                // totalCount and totalPage keep their initial value of 1.
                DataTable dt = null;
                //按注单号查詢
                if (!string.IsNullOrWhiteSpace(order_id))
                {
                    dt = cb.GetBetRecordByID(_user.user_id, order_id);
                }
                else //分页查詢
                {
                    // One-based inclusive row window: page 3 gives rows 11 to 15, page 1 gives
                    // rows 1 to 5. A page of 0 or less gives a window ending before row 1.
                    int begin = ((CurrentPage - 1) * rps) + 1;
                    int end = ((CurrentPage - 1) * rps) + rps;

                    dt = cb.GetBetRecord(_user.user_id, begin, end);
                    _totalCount = cb.GetTotalRecordCount(_user.user_id);
                    // Ceiling division: 12 records give 12 / 5 = 2.4, rounded up to 3 pages; 0
                    // records give 0 pages.
                    totalPage = Convert.ToInt32(Math.Ceiling((decimal)_totalCount / rps));
                }

                List<OrderRecord> gList = new List<OrderRecord>();
                OrderRecord record = null;
                foreach (DataRow dr in dt.Rows)
                {
                    record = new OrderRecord();
                    record.user_name = _user.user_id;
                    record.order_id = Convert.ToString(dr["order_id"]);
                    record.issue_number = Convert.ToString(dr["expect_number"]);
                    record.lottery_id = Convert.ToInt32(dr["lottery_type"]);
                    record.lottery_name = CMobileUtil.GetLotteryName(Convert.ToInt32(dr["lottery_type"]));
                    // Insert time is formatted with a 24-hour clock so clients get a fixed text
                    // layout.
                    record.insert_date = Convert.ToDateTime(dr["date_time"]).ToString("yyyy-MM-dd HH:mm:ss");
                    record.win_amount = SystemTool.StringToDecimal(Convert.ToString(dr["reward"]));
                    string order_status = Convert.ToString(dr["status"]);
                    decimal account = SystemTool.StringToDecimal(Convert.ToString(dr["account"]));
                    string show_status = string.Empty;

                    // A raw status of "否" is labelled as awaiting the draw no matter what account
                    // holds; otherwise the sign of account picks the label: 0 gives "平", a
                    // positive amount "已中奖", a negative one "未中奖".
                    if (order_status.Equals("否"))
                    {
                        show_status = "待开奖";
                    }
                    else if (account == decimal.Zero)
                    {
                        show_status = "平";
                    }
                    else if (account > decimal.Zero)
                    {
                        show_status = "已中奖";
                    }
                    else
                    {
                        show_status = "未中奖";
                    }
                    record.order_status = show_status;

                    // bet_record is pipe-separated and fields 2 to 5 are read below. Rows with
                    // fewer than six fields skip this whole block, leaving unit price, amount,
                    // count, return point and bet number unset on the record.
                    string[] record_bet = Convert.ToString(dr["bet_record"]).Split('|');
                    int bet_mode = Convert.ToInt32(dr["bet_mode"]);
                    record.bet_mode = bet_mode;

                    if (record_bet.Length >= 6)
                    {
                        record.bet_unit_price = SystemTool.StringToDecimal(record_bet[3]);
                        record.bet_amount = record_bet[4];
                        // Bet count is amount divided by unit price, e.g. amount "10" at unit
                        // price 2 gives 5. A unit price of 0 throws DivideByZeroException, which
                        // the catch turns into a failure for the whole page.
                        record.bet_count = Convert.ToString(SystemTool.StringToDecimal(record_bet[4]) / (record.bet_unit_price));

                        // Field 2 is split on '-': the text after the dash becomes return_point,
                        // and the number before it is halved for unit_payment_price, e.g.
                        // "19.6-0.5" gives return point "0.5" and unit payment "9.8". Field 2
                        // without a dash throws on index 1.
                        var arrReturnPoint = record_bet[2].Split("-".ToCharArray());
                        record.return_point = arrReturnPoint[1];
                        record.unit_payment_price = Convert.ToString(SystemTool.StringToDecimal(arrReturnPoint[0]) / 2);

                        // In R mode the bet numbers come from field 5. HK6 and PCEGG keep the raw
                        // text, while other lotteries drop spaces and turn dashes into semicolons,
                        // e.g. "1 2-3 4" becomes "12;34". Any other mode takes the bet_record_bz
                        // column instead.
                        if (bet_mode.Equals((int)BetType.R))
                        {
                            record.bet_mode_name = Convert.ToString(BetType.R);

                            if (record.lottery_id == (int)SSC.Entity.System.LotteryType.HK6 || record.lottery_id == (int)SSC.Entity.System.LotteryType.PCEGG)
                            {
                                record.bet_number = record_bet[5];
                            }
                            else
                            {
                                record.bet_number = record_bet[5].Replace(" ", "").Replace("-", ";");
                            }
                        }
                        else
                        {
                            record.bet_mode_name = Convert.ToString(BetType.Z);
                            record.bet_number = Convert.ToString(dr["bet_record_bz"]);
                        }
                        // Bet numbers longer than 10 characters are cut to their first 10 plus
                        // "...", so the list shows only a preview.
                        if (record.bet_number.Length > 10)
                            record.bet_number = record.bet_number.Substring(0, 10) + "...";
                    }


                    // Rule id is always bet_id. In R mode, HK6 and PCEGG use bet_content as the
                    // rule name, while other lotteries map the id through the lottery class and
                    // the user's lottery_pan. Any other mode reuses bet_record_bz. This part runs
                    // even when bet_record had too few fields.
                    if (bet_mode.Equals((int)BetType.R))
                    {
                        record.rule_id = Convert.ToString(dr["bet_id"]);
                        if (record.lottery_id == (int)SSC.Entity.System.LotteryType.HK6 || record.lottery_id == (int)SSC.Entity.System.LotteryType.PCEGG)
                        {
                            record.rule_name = Convert.ToString(dr["bet_content"]);
                        }
                        else
                        {
                            int lottery_class = settingClass.toLotteryClass(record.lottery_id);
                            record.rule_name = CMobileUtil.GetHomeRuleName(lottery_class, _user.lottery_pan, Convert.ToInt32(record.rule_id));
                        }

                    }
                    else
                    {
                        record.rule_id = Convert.ToString(dr["bet_id"]);
                        record.rule_name = Convert.ToString(dr["bet_record_bz"]);
                    }

                    gList.Add(record);
                }
                // These property names become the JSON keys the client reads. currentPage echoes
                // the request even for a lookup by order id.
                var p = new
                {
                    betlist = gList,
                    totalPage = totalPage,
                    totalCount = _totalCount,
                    currentPage = CurrentPage
                };
                vm.status_code = 200;
                vm.result = p;
            }
            catch (Exception ex)
            {
                // Only a fixed message with error_id 0 reaches the client; the exception detail
                // goes to the log alone.
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);

                vm.status_code = 400;
                vm.error = new Error()
                {
                    error_id = 0,
                    message = "获取注单记录失败"
                };
            }

            return vm;
        }

        /// <summary>
        /// 获取個人遊戲記錄
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResultViewModel GetUserBetRecord(OrderQueryViewModel model)
        {
            ResultViewModel vm = new ResultViewModel();
            try
            {
                // A page size above 30 is replaced by 15, while 30 or less passes through
                // unchanged.
                if (model.page_size > 30)
                {
                    //最大记录数为30
                    model.page_size = 15;
                }

                // With no end date the range ends at the close of yesterday, and with no begin
                // date it starts at the start of yesterday, so a request with neither covers
                // exactly the previous day. Given dates are widened to whole days by reformatting
                // them to 00:00:00 and 23:59:59.
                DateTime bdate, edate;
                //默认结束时间
                if (string.IsNullOrWhiteSpace(model.end_date))
                {
                    edate = Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59")); //与线上端读取记录时间一致
                }
                else
                {
                    edate = Convert.ToDateTime(Convert.ToDateTime(model.end_date).ToString("yyyy-MM-dd 23:59:59"));
                }

                //默认开始时间
                if (string.IsNullOrWhiteSpace(model.begin_date))
                {
                    bdate = Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00"));  //与线上端读取记录时间一致
                }
                else
                {
                    bdate = Convert.ToDateTime(Convert.ToDateTime(model.begin_date).ToString("yyyy-MM-dd 00:00:00"));
                }

                // A range crossing a month boundary is cut to start on the 1st of the end date's
                // month; e.g. a begin on the 25th and an end on the 5th of the next month moves
                // the begin to the 1st of that next month. Only month numbers are compared, so
                // equal months in different years are left as they are.
                if (bdate.Month != edate.Month)
                {
                    model.begin_date = $"{edate.Year}-{edate.Month}-01 00:00:00";
                    bdate = Convert.ToDateTime(model.begin_date);
                }

                // End dates more than 93 days before now are refused with error_id 3; the message
                // names the month two months before the current one.
                TimeSpan ts = DateTime.Now.Subtract(edate);
                double dayDiff = ts.TotalDays;
                if (dayDiff > 93)
                {
                    vm.status_code = 400;
                    vm.error = new Error()
                    {
                        error_id = 3,
                        message = $"只可查询至{DateTime.Now.AddMonths(-2).Month}月记录"
                    };
                    return vm;
                }

                List<object> saveLogs = new List<object>();

                string connectionString = mibelio.SLApi.CUser_lottery_pan.GetConnectionString(_user.server_zone);

                CDBlottery_bet cb = new CDBlottery_bet(connectionString);
                settingClass set = new settingClass();

                int totalCount;
                // The query filters by user, range, lottery, lottery_pan and order status, returns
                // one page, and reports the total match count through the out parameter.
                DataTable dtbet = cb.loadUserLotteryBet(_userId, bdate, edate, model.page_size, model.current_page, model.lottery_id, _user.lottery_pan, model.order_status, out totalCount);
                foreach (DataRow dr in dtbet.Rows)
                {
                    int lottery_id = int.Parse(dr["lottery_type"].ToString());

                    int bet_id = Convert.ToInt32(dr["bet_id"]);
                    // The label stays "未结算" unless the trimmed status is "是"; then an empty
                    // open_number means cancelled and a filled one means settled.
                    string order_status = "未结算";
                    if (Convert.ToString(dr["status"]).Trim() == "是")
                    {
                        if (string.IsNullOrEmpty(Convert.ToString(dr["open_number"])))
                        {
                            order_status = "已撤单";
                        }
                        else
                        {
                            order_status = "已结算";
                        }

                    }

                    string bet_record = Convert.ToString(dr["bet_record"]);
                    string[] beInfo = bet_record.Split("|".ToArray<char>());
                    string bet_number = string.Empty;
                    string return_point = string.Empty;
                    // Bet number and return point are only filled when bet_record has at least six
                    // fields. Here HK6 and JSK3 keep their raw numbers, unlike GetBetRecord, which
                    // keeps HK6 and PCEGG raw.
                    if (beInfo.Length > 5)
                    {
                        if (lottery_id == (int)SSC.Entity.System.LotteryType.HK6 || lottery_id == (int)SSC.Entity.System.LotteryType.JSK3)
                        {
                            bet_number = beInfo[5];
                        }
                        else
                        {
                            bet_number = beInfo[5].Replace(" ", "").Replace("-", ";");
                        }
                        // Rules 3003 and 3005 in field 1 carry two comma-separated rates before
                        // the dash, each shown with its half: "40,10-0" under 3003 gives
                        // "中三:40.00/20.00  中二:10.00/5.00". A rate text without a comma throws on
                        // index 1, and the catch reports it.
                        if (beInfo[1] == "3003")
                        {
                            string rp = beInfo[2].Split(new char[] { '-' })[0];
                            decimal one = SystemTool.StringToDecimal(rp.Split(new char[] { ',' })[0]);
                            decimal two = SystemTool.StringToDecimal(rp.Split(new char[] { ',' })[1]);
                            decimal one_back = one / 2;
                            decimal two_back = two / 2;
                            return_point = $"中三:{one.ToString("#0.00")}/{one_back.ToString("#0.00")}  中二:{two.ToString("#0.00")}/{two_back.ToString("#0.00")}";
                        }
                        else if (beInfo[1] == "3005")
                        {
                            string rp = beInfo[2].Split(new char[] { '-' })[0];
                            decimal one = SystemTool.StringToDecimal(rp.Split(new char[] { ',' })[0]);
                            decimal two = SystemTool.StringToDecimal(rp.Split(new char[] { ',' })[1]);
                            decimal one_back = one / 2;
                            decimal two_back = two / 2;
                            return_point = $"中二:{one.ToString("#0.00")}/{one_back.ToString("#0.00")}  中特:{two.ToString("#0.00")}/{two_back.ToString("#0.00")}";
                        }
                        else if (bet_id == SSC.Entity.System.SSC_11X5_Home_Rule.牛牛 || bet_id == SSC.Entity.System.SSC_11X5_Home_Rule.斗牛大小单双)
                        {
                            return_point = beInfo[2].Split(new char[] { '-' })[0];
                        }
                        else
                        {
                            // Other rules show one rate and its half, e.g. "19.5-0" gives
                            // "19.50/9.75".
                            decimal rp = SystemTool.StringToDecimal(beInfo[2].Split(new char[] { '-' })[0]);
                            decimal rp_back = rp / 2;
                            return_point = $"{rp.ToString("#0.00")}/{rp_back.ToString("#0.00")}";

                        }
                    }
                    int bet_mode = Convert.ToInt32(dr["bet_mode"]);
                    // Any bet_mode other than Z is labelled R.
                    string bet_mode_name = Convert.ToString(BetType.R);
                    if (bet_mode.Equals((int)BetType.Z))
                    {
                        bet_mode_name = Convert.ToString(BetType.Z);
                    }

                    // Lottery names are looked up at lottery_id - 1, so ids are one-based here; an
                    // id of 0 or one past the array throws and is reported as a failure.
                    saveLogs.Add(new
                    {
                        order_id = Convert.ToString(dr["order_id"]),
                        lottery_type = set.lotteryNameArray[lottery_id - 1],
                        bet_content = Convert.ToString(dr["bet_content"]),
                        issue_number = Convert.ToString(dr["expect_number"]),
                        order_status = order_status,
                        time_insert = Convert.ToString(dr["date_time"]),
                        bet_money = SystemTool.StringToDecimal(Convert.ToString(dr["bet_money"])),
                        account = SystemTool.StringToDecimal(Convert.ToString(dr["account"])),
                        reward = SystemTool.StringToDecimal(Convert.ToString(dr["reward"])),
                        lottery_number = Convert.ToString(dr["open_number"]),
                        return_point = return_point,
                        bet_number = bet_number,
                        bet_mode = bet_mode_name
                    });
                }

                // beginDate and endDate hold the range after defaults and month trimming.
                // totalPage is total divided by page size, rounded up, e.g. 31 rows at 15 per page
                // give 3; a page size of 0 throws and is reported as a failure.
                var result = new
                {
                    beginDate = bdate,
                    endDate = edate,
                    svrLogs = saveLogs,
                    currentPage = model.current_page,
                    totalPage = Convert.ToInt32(Math.Ceiling((decimal)totalCount / model.page_size))
                };

                vm.status_code = 200;

                vm.result = result;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);

                vm.status_code = 400;
                vm.error = new Error()
                {
                    error_id = 0,
                    message = "获取个人游戏记录失败！"
                };
            }

            return vm;
        }

        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="order_id"></param>
        /// <returns></returns>
        public ResultViewModel CancelOrder(string order_id)
        {
            ResultViewModel vm = new ResultViewModel();
            try
            {
                // CancelOrders returns [success flag, text]. On success the text, the free or fee
                // notice, becomes the result; on refusal it becomes the error message. Exceptions
                // thrown inside CancelOrders come up to the catch here.
                var result = CancelOrders(order_id);
                if (Convert.ToBoolean(result[0]))
                {
                    vm.status_code = 200;

                    vm.result = result[1];
                }
                else
                {
                    vm.status_code = 400;
                    vm.error = new Error()
                    {
                        error_id = 0,
                        message = Convert.ToString(result[1])
                    };
                }
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);

                vm.status_code = 400;
                vm.error = new Error()
                {
                    error_id = 0,
                    message = "撤单失败！"
                };
            }

            return vm;
        }

        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="order_id"></param>
        private object[] CancelOrders(string order_id)
        {
            // Checks run in this order, and the first one that fails returns [false, message]
            // before any data changes: cancelling is enabled, the order exists, it belongs to the
            // JWT user, its status is not "是", a schedule exists for its issue, and now is not
            // past that schedule's EndTime. Only then is the free count or fee applied, the cancel
            // record saved, the bet status text updated and the frozen balance recomputed.
            object[] result = new object[2];  //[0]表示处理结果；[1]处理结果相关信息
            // The "chedan" setting is pipe-separated: [0] is the free cancellation count given to
            // a user with no record yet, [1] the fee multiplier on bet money, and [2] a flag where
            // "否" disables cancelling. A setting with fewer than three fields throws here.
            string[] setting_transaction = CSettting.getSetting("chedan").Split(new char[] { '|' });  // 交易方面的系统设置

            if (setting_transaction[2].Equals("否"))
            {
                result[0] = false;
                result[1] = "系统暂时不能撤单,请返回!";
                return result;
            }

            string connectionString = mibelio.SLApi.CUser_lottery_pan.GetConnectionString(_user.server_zone);
            CDBlottery_bet cb = new CDBlottery_bet(connectionString);
            DataView myview = cb.GetOrderByorderid(order_id);

            bool bool_error = false;
            string usr_id = string.Empty;
            int lottery_id = 0;
            string expect = "";
            string bet_money = string.Empty;
            string bz_record = string.Empty;
            string status = string.Empty;

            // Only the first row is read. bool_error is set true when a row exists, and a false
            // value leads to the not-found answer.
            if (myview.Count > 0)
            {
                DataRowView dv = myview[0];
                bool_error = true;
                usr_id = dv["user_id"].ToString();
                lottery_id = int.Parse(dv["lottery_type"].ToString());  // 哪一个彩种
                expect = Convert.ToString(dv["expect_number"]);   // 哪一期
                bet_money = Convert.ToString(dv["bet_money"]);      // 投注金额
                bz_record = Convert.ToString(dv["bet_record_bz"]);  // 标准资讯
                status = Convert.ToString(dv["status"]);            // 目前挂单状态
            }
            if (!bool_error)
            {
                result[0] = false;
                result[1] = "撤单失败,订单不存在, 请检查!";
                return result;
            }
            // Ownership is compared with the id from the JWT, not with _user.user_id.
            if (usr_id != _userId)
            {
                result[0] = false;
                result[1] = "撤单失败,此订单不是您的, 请检查!";
                return result;
            }
            if (status.Equals("是"))
            {
                result[0] = false;
                result[1] = "撤单失败,此订单已经结算或者已经撤单, 请检查!";
                return result;
            }

            // The issue's schedule comes from the lottery's plan; no schedule gives error 103 and
            // a time past EndTime gives error 102, both before any money moves.
            LotteryPlan lp = new LotteryPlan(lottery_id); // 取得该期的开奖计划
            LotterySchedule lottery_schedule = lp.getLotterySchedule(expect);

            if (lottery_schedule == null)
            {
                result[0] = false;
                result[1] = "撤单失败,已经过了撤单时间,请返回103!";
                return result;
            }
            if (DateTime.Now > lottery_schedule.EndTime)
            {
                result[0] = false;
                result[1] = "撤单失败,已经过了投注时间,请返回102!";
                return result;

            }

            // 开始对用户进行撤单操作

            string chedan_info = _user.getUserInfo("chedan");  // 取出上一次撤单的时间和次数
            int cedan_cis = 0;  // 剩余免费撤单次数
            string date_string = string.Empty;
            // The user's cancel record has the form "date|remaining". On first use the date is
            // today's month-day and the count comes from setting [0]; otherwise both parts are
            // parsed from the stored text, and a non-integer count throws.
            if (string.IsNullOrWhiteSpace(chedan_info))     // 当用户第一次撤单时
            {
                DateTime dt = System.DateTime.Now;
                date_string = string.Format("{0}-{1}", dt.Month, dt.Day);      // 取出当前时间
                cedan_cis = Convert.ToInt32(setting_transaction[0]);
            }
            else
            {
                date_string = chedan_info.Split(new char[] { '|' })[0];
                cedan_cis = Convert.ToInt32(chedan_info.Split(new char[] { '|' })[1]);
            }
            string return_strings = "撤单成功,本次撤单是免费的!";
            // With no free cancellations left the fee is bet money times setting [1], e.g. 100 ×
            // 0.05 = 5. addMoney(-5) runs first, and the balance passed to the cancel_order ledger
            // entry is read after that call. The count stays at 0, while a positive count drops by
            // one, e.g. 3 becomes 2, and the notice says the cancellation was free.
            if (cedan_cis <= 0)   // 撤单收费
            {
                double chedan_val = double.Parse(bet_money) * Convert.ToDouble(setting_transaction[1]);      // 计算收费金额
                orderClass order = new ssc.myadmin.money.orderClass();
                string orders = order.make_order_id();
                string order_bz = string.Format("帐号({0})于{1}撤单,订单号:{2},手续费:{3}元", _userId, DateTime.Now, order_id, chedan_val);
                _user.addMoney(-chedan_val);   // 从用户账号减掉钱
                order.add(_user.is_xuxian, orders, Convert.ToString((int)SSC.Entity.System.OrderTypeEnum.cancel_order), _userId, -chedan_val, Convert.ToDouble(_user.getUserInfo("user_money")), "撤单手续费", order_bz, order_id, "是");    // 创建一个手续费单
                return_strings = string.Format("撤单成功,本次撤单收取手续费:{0}元,请查看资金明细表!", chedan_val);
                cedan_cis = 0;
            }
            else
            {
                cedan_cis--;  // 如果次数没有用完
            }
            // The saved value keeps the previous date part, or today's on first use, with the new
            // count, as "month-day|count".
            date_string = string.Format("{0}|{1}", date_string, cedan_cis);  // 把撤单信息串连起来
            CDBUser cuser = new CDBUser();
            cuser.UpdateChedan(_userId, date_string);   // 更新撤单次数和时间
            // The bet's status text is prefixed with the cancel time, and the frozen balance is
            // recomputed and written back only after this update.
            cb.updateStatus(string.Format("(于{0}撤单成功){1}", DateTime.Now, bz_record), order_id);  // 更新注单状态为已撤单
            double money_dongjie = _user.money_dongjie(); // 更新帐号冻结余额
            _user.updateMoney_dongjie(money_dongjie);

            result[0] = true;
            result[1] = return_strings;

            return result;
        }

        /// <summary>
        /// 获取最近五期开奖
        /// </summary>
        /// <param name="lottery_id"></param>
        /// <returns></returns>
        public ResultViewModel GetLastOpenNumber(int lottery_id)
        {
            ResultViewModel vm = new ResultViewModel();
            try
            {
                List<LotteryInfo> gList = new List<LotteryInfo>();

                // For MMC the draws come from this user's own bets in the user's zone database,
                // and a null or empty table yields an empty list. Other lotteries take their
                // latest 5 draws from CDBHelper.
                if (lottery_id == (int)SSC.Entity.System.LotteryType.MMC)
                {
                    string connectionString = mibelio.SLApi.CUser_lottery_pan.GetConnectionString(_user.server_zone);

                    CDBlottery_bet cb = new CDBlottery_bet(connectionString);

                    DataTable dt = cb.loadUserLotteryBet(_user.user_id, lottery_id.ToString(), _user.lottery_pan);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            LotteryInfo info = new LotteryInfo { expect_number = dr["expect_number"].ToString(), open_number = dr["open_number"].ToString() };
                            gList.Add(info);
                        }
                    }
                }
                else
                {
                    CDBHelper database = new CDBHelper();
                    gList = database.GetLottery_Info(lottery_id, 5);
                }

                vm.status_code = 200;
                vm.result = gList;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);

                vm.status_code = 400;
                vm.error = new Error()
                {
                    error_id = 0,
                    message = "获取注单记录失败"
                };
            }

            return vm;
        }
    }
}
