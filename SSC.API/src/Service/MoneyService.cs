/*
 * Builds per-user money reports for API responses, each wrapped in a ResultViewModel with
 * status_code 200, or 400 plus an error message when any step throws. The constructor takes the
 * token and user id from the JWT, checks login status with the token and loads the user object.
 * GetUserAnalysis reads from that user object, while the other two methods query by the id string
 * taken from the token. Date strings in the query model are widened to whole-day bounds before the
 * report, order and user-count queries run.
 */
using ClsDatabase;
using ClsMobile.Models;
using System;
using System.Collections.Generic;
using System.Data;
using SSC.Entity.Models;
using mibelio;
using log4net;
using SSC.Entity.Models.APIViewModel.Money;
using SSC.Entity.Common;

namespace SSC.API.Service
{
    public class MoneyService
    {
        private string _token;
        private string _userId;
        private mibelio.services.serverUser_sub _myserverUser;
        private mibelio.user.userClass _user;
        private static ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// The fields set here are the only identity the report methods use, so each instance
        /// serves the caller whose JWT it was built with.
        /// </summary>
        public MoneyService(string jwtToken)
        {
            _token = JwtManager.GetToken(jwtToken);
            _userId = JwtManager.GetUserId(jwtToken);
            _myserverUser = new mibelio.services.serverUser_sub();
            _myserverUser.CheckLoginStatus(_token);
            _user = _myserverUser.GetUser();
        }

        /// <summary>
        /// Gathers one user's totals over a day range: chongzhi, tixian, bet, return_point, caijin
        /// and acount come from the first row of GetUserAnalysisById, and the valid bet total comes
        /// from the money-order query.
        /// </summary>
        public ResultViewModel GetUserAnalysis(MoneyQueryViewModel queryModel)
        {
            ResultViewModel result = new ResultViewModel();
            try
            {
                // Callers send date-only strings. A blank begin becomes the start of yesterday,
                // and a given one gets 00:00:00 appended, so a yyyy-MM-dd value counts from its
                // first second. The model is changed in place, so the response echoes the widened
                // strings.
                if (string.IsNullOrWhiteSpace(queryModel.begin_date))
                {
                    queryModel.begin_date = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00");
                }
                else
                {
                    queryModel.begin_date = queryModel.begin_date + " 00:00:00";
                }
                // End works the same way with 23:59:59, so a blank range defaults to all of
                // yesterday, and equal begin and end dates cover one full day.
                if (string.IsNullOrWhiteSpace(queryModel.end_date))
                {
                    queryModel.end_date = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59");
                }
                else
                {
                    queryModel.end_date = queryModel.end_date + " 23:59:59";
                }
                // The balance comes from the user object loaded in the constructor, not from the
                // date range.
                decimal ye = Convert.ToDecimal(_user.user_money);
                var dataBase = new CDBReport();
                var dt = dataBase.GetUserAnalysisById(_user.user_id, queryModel.begin_date, queryModel.end_date);
                // When the query returns no row, indexing Rows[0] throws and the catch below
                // answers with status 400.
                var chongzhi = SystemTool.StringToDecimal(dt.Rows[0]["chongzhi"].ToString());
                var tixian = SystemTool.StringToDecimal(dt.Rows[0]["tixian"].ToString());
                var bet = SystemTool.StringToDecimal(dt.Rows[0]["bet"].ToString());
                var fanshui = SystemTool.StringToDecimal(dt.Rows[0]["return_point"].ToString());
                var caijin = SystemTool.StringToDecimal(dt.Rows[0]["caijin"].ToString());
                var count = SystemTool.StringToDecimal(dt.Rows[0]["acount"].ToString());
                var cdbMoneyOrder = new CDBMoney_order();
                var totalBet = cdbMoneyOrder.GetTotalOrderMoneyById(_user.user_id, queryModel.begin_date, queryModel.end_date);
                var resultMoneyModel = new
                {
                    begin_date = queryModel.begin_date,
                    end_date = queryModel.end_date,
                    caijin = caijin,//彩金
                    chongzhi = chongzhi,//充值
                    tixian = tixian, //提现
                    ye = ye,// 余额
                    zongtouru = bet,//总投入
                    totalBet = totalBet, //总有效投注
                    fanshui = fanshui, //总返水
                    count = count //有效投注人数
                };
                result.result = resultMoneyModel;
                result.status_code = 200;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "获取充值地址失败！" };
            }
            return result;
        }

        /// <summary>
        /// Fills an MAgentReport with personal and _tuandui figures for the id from the token, plus
        /// three user counts, over the widened day range.
        /// </summary>
        public ResultViewModel GetUserProfitAndLoss(MoneyQueryViewModel queryModel)
        {
            ResultViewModel result = new ResultViewModel();
            try
            {
                if (string.IsNullOrWhiteSpace(queryModel.begin_date))
                {
                    queryModel.begin_date = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00");
                }
                else
                {
                    queryModel.begin_date = queryModel.begin_date + " 00:00:00";
                }
                if (string.IsNullOrWhiteSpace(queryModel.end_date))
                {
                    queryModel.end_date = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59");
                }
                else
                {
                    queryModel.end_date = queryModel.end_date + " 23:59:59";
                }

                MAgentReport model = new MAgentReport();
                var dataBase = new CDBReport();
                // The widened strings are parsed back with Convert.ToDateTime, so an unparsable
                // date throws and yields status 400.
                var report = dataBase.GetUserReportByID(_userId, Convert.ToDateTime(queryModel.begin_date), Convert.ToDateTime(queryModel.end_date));

                // With no report row, every money field keeps its default, yet the user counts
                // below are still queried and returned.
                if (report.Rows.Count > 0)
                {
                    model.bet = SystemTool.StringToDecimal(report.Rows[0]["bet"].ToString());
                    model.bet_tuandui = SystemTool.StringToDecimal(report.Rows[0]["bet_tuandui"].ToString());
                    model.return_point = SystemTool.StringToDecimal(report.Rows[0]["return_point"].ToString());
                    model.return_point_tuandui = SystemTool.StringToDecimal(report.Rows[0]["return_point_tuandui"].ToString());
                    model.acount = SystemTool.StringToDecimal(report.Rows[0]["acount"].ToString());
                    model.acount_tuandui = SystemTool.StringToDecimal(report.Rows[0]["acount_tuandui"].ToString());
                    model.return_point_other = SystemTool.StringToDecimal(report.Rows[0]["return_point_other"].ToString());
                    model.return_point_other_tuandui = SystemTool.StringToDecimal(report.Rows[0]["return_point_other_tuandui"].ToString());
                    model.chongzhi = SystemTool.StringToDecimal(report.Rows[0]["chongzhi"].ToString());
                    model.chongzhi_tuandui = SystemTool.StringToDecimal(report.Rows[0]["chongzhi_tuandui"].ToString());
                    model.tixian = SystemTool.StringToDecimal(report.Rows[0]["tixian"].ToString());
                    model.tixian_tuandui = SystemTool.StringToDecimal(report.Rows[0]["tixian_tuandui"].ToString());
                    model.caijin = SystemTool.StringToDecimal(report.Rows[0]["caijin"].ToString());
                    model.caijin_tuandui = SystemTool.StringToDecimal(report.Rows[0]["caijin_tuandui"].ToString());
                    model.fenhong_tuandui = SystemTool.StringToDecimal(report.Rows[0]["fenhong_tuandui"].ToString());
                }
                var mUser = new CDBUser();
                // cnt and new_user_count both use the date range, while user_cnt calls the
                // overload without dates.
                model.cnt = mUser.GetUserCountByID(_userId, Convert.ToDateTime(queryModel.begin_date), Convert.ToDateTime(queryModel.end_date));
                model.user_cnt = mUser.GetUserCntByID(_userId);
                model.new_user_count = mUser.GetUserCntByID(_userId, Convert.ToDateTime(queryModel.begin_date), Convert.ToDateTime(queryModel.end_date));
                var resultModel = new
                {
                    begin_date = queryModel.begin_date,
                    end_date = queryModel.end_date,
                    is_admin = 1,//因为在数据库中表示是代理还是会员的那个字段固定，所以先写死
                    is_member = 1,
                    row = model,
                    user_id = 1
                };
                result.result = resultModel;
                result.status_code = 200;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "获取用户盈亏报表失败！" };
            }
            return result;
        }

        /// <summary>
        /// Pages the money-order rows of one calendar month, because orders are read from per-month
        /// tables; the range is clamped into end's month before the query.
        /// </summary>
        public ResultViewModel GetUserBalance(MoneyQueryViewModel queryModel)
        {
            ResultViewModel result = new ResultViewModel();
            try
            {
                // Page sizes above 30 drop back to 15, not to 30; zero or negative sizes pass
                // through unchanged.
                if (queryModel.page_size > 30) queryModel.page_size = 15;
                // Both bounds are parsed, reformatted to the day's first or last second and parsed
                // again, which drops any time part the caller sent. Blank values default to
                // yesterday.
                DateTime end = string.IsNullOrWhiteSpace(queryModel.end_date) ?
                    Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59")) : Convert.ToDateTime(Convert.ToDateTime(queryModel.end_date).ToString("yyyy-MM-dd 23:59:59"));
                DateTime date = string.IsNullOrWhiteSpace(queryModel.begin_date) ?
                    Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00")) : Convert.ToDateTime(Convert.ToDateTime(queryModel.begin_date).ToString("yyyy-MM-dd 00:00:00"));
                // A range that spans months or runs backwards restarts on the first day of end's
                // month, so the query stays inside one table. For example, a begin in month 2 and
                // an end on day 10 of month 3 becomes day 1 to day 10 of month 3.
                if (date.Month != end.Month || date > end)
                {
                    queryModel.begin_date = $"{end.Year}-{end.Month}-01 00:00:00";
                    date = Convert.ToDateTime(queryModel.begin_date);
                }
                // The table suffix is the year plus a two-digit month, so month 3 gives
                // money_order_{year}03, while the begin_date string above leaves the month
                // unpadded.
                string table_name = $"money_order_{end.Year}{end.Month.ToString("00")}";
                List<Object> listOrders = new List<object>();
                var CDBMoney_order = new CDBMoney_order();
                var orders = CDBMoney_order.GetOrderByUserIDAndPeriod(_userId, table_name, date, end, queryModel.current_page, queryModel.page_size);
                // Each column is converted with Convert.ToString, so DBNull values become empty
                // strings in the response.
                foreach (DataRow row in orders.Rows)
                {
                    listOrders.Add(new
                    {
                        order_id = Convert.ToString(row["order_id"]),
                        order_bz = Convert.ToString(row["order_bz"]),
                        order_money = Convert.ToString(row["order_money"]),
                        user_money = Convert.ToString(row["user_money"]),
                        money_from = Convert.ToString(row["money_from"]),
                        status = Convert.ToString(row["status"]),
                        date_time = Convert.ToString(row["date_time"])
                    });
                }
                // The response echoes the clamped bounds as DateTime values along with the paging
                // inputs, so callers can see when begin was moved.
                var resultOrder = new
                {
                    date = date,
                    end = end,
                    list = listOrders,
                    page = queryModel.current_page,
                    page_size = queryModel.page_size
                };
                result.status_code = 200;
                result.result = resultOrder;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "获取用户帐变数据失败！" };
            }
            return result;
        }
    }
}
