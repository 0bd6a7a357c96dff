/*
 * Builds the payloads for a set of read-only mobile API endpoints: the lottery menu grouped by
 * template, announcements, recent large wins, popular lotteries, promotions and app download URLs.
 * Each public method creates its own data-access object, reads rows, projects them into anonymous
 * objects or view models and wraps them in a ResultViewModel with status_code 200. On any
 * exception each method logs the stack trace and message at debug level and returns status 400
 * with error_id 3 and its own message, discarding any partial result. The methods share no state
 * beyond the logger and a five-minute cache entry for announcements, so they can be called in any
 * order.
 */
using ClsDatabase;
using mibelio;
using mibelio.Plan;
using mibelio.SLApi;
using mibelio.Util;
using SSC.Entity.Models;
using SSC.Entity.Models.ViewModel.Application;
using SSCMobile.Controllers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Utity;
using Utity.Common;
using Utity.Entity;

using log4net;

using ssc.lottery;
using mibelio.user;
using UULottery.Entity;

namespace SSC.API.Service
{
    public class ApplicationService
    {
        /// <summary>
        /// Shared by every method, and used only in the catch blocks at Debug level, so failures
        /// are not visible unless debug logging is enabled for this class.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        //我要娱乐API选单
        public ResultViewModel GetLotteryMenu()
        {
            ResultViewModel result = new ResultViewModel();
            try
            {
                CDBLottery_type db = new CDBLottery_type();
                // Each row must supply lottery_id, lottery_name, lottery_code and template, which
                // are read below.
                DataTable dt = db.GetAllOpenLottery();
                LotteryMenu lotteryMenu = new LotteryMenu();
                // Nine buckets, one per known template; a row whose template matches none of the
                // cases lands in listOther.
                List<object> listSSC = new List<object>();
                List<object> list11X5 = new List<object>();
                List<object> list3D = new List<object>();
                List<object> listHK6 = new List<object>();
                List<object> listK3 = new List<object>();
                List<object> listKL8 = new List<object>();
                List<object> listPCEGG = new List<object>();
                List<object> listPK10 = new List<object>();
                List<object> listOther = new List<object>();

                ssc.lottery.LotteryInfo lotteryInfo = new ssc.lottery.LotteryInfo();
                // The latest draw results for all lotteries are loaded once and then searched per
                // menu row, so there is one lookup call instead of one per lottery.
                List<SSC.Entity.Models.ViewModel.LotteryInfo> listLotteryInfo = lotteryInfo.GetAllLotteryOpenInfo();

                //已经开奖的彩种
                SSC.Entity.Models.ViewModel.LotteryInfo opened_lottery;

                foreach (DataRow dr in dt.Rows)
                {
                    // These defaults are what an MMC row returns, since MMC skips the schedule
                    // block: empty expect, last expect and open numbers, and time_diff 0.
                    string expectNumber = String.Empty;
                    string lastExpectNumber = String.Empty;
                    string openNumber = String.Empty;
                    double diffSecond = 0;
                    int lotteryType = CUtil.string2int(dr["lottery_id"].ToString());
                    if (lotteryType != (int)SSC.Entity.System.LotteryType.MMC)
                    {
                        // lottery_type is held as a string in the draw info, so the numeric id is
                        // converted before comparing; with no match the last expect number and
                        // open number stay empty.
                        opened_lottery = listLotteryInfo.FirstOrDefault(x => x.lottery_type == lotteryType.ToString());
                        if (opened_lottery != null)
                        {
                            lastExpectNumber = opened_lottery.expect_number;
                            openNumber = opened_lottery.open_number;
                        }

                        //排程由LotterySchedule类来读取和控制时间
                        LotterySchedule ptime = null;
                        //六合彩由新规则控制
                        if (lotteryType == (int)SSC.Entity.System.LotteryType.HK6)
                        {
                            // When no HK6 schedule is available, an empty LotterySchedule stands
                            // in so that the IssueOrder and EndTime reads below do not throw.
                            ptime = LotteryScheduleList.getXGLHCLotterySchedule() ?? new LotterySchedule();
                            expectNumber = ptime.IssueOrder.ToString();
                        }
                        else
                        {
                            // Every non-HK6 lottery builds its own LotteryPlan, which supplies
                            // both the current schedule and the next expect number.
                            LotteryPlan plan = new LotteryPlan(lotteryType);
                            ptime = plan.getCurrentLotterySchedule();
                            expectNumber = plan.getNextExpectNumber();
                        }
                        // time_diff is the seconds left until the current schedule ends, rounded
                        // to two decimals; for example an end 30.456 seconds from now gives 30.46,
                        // and an end already passed gives a negative value.
                        TimeSpan diff = ptime.EndTime - DateTime.Now;
                        diffSecond = Math.Round(diff.TotalSeconds, 2);
                    }
                    var one = new
                    {
                        lottery_id = lotteryType,
                        lottery_name = Convert.ToString(dr["lottery_name"]),
                        lottery_code = Convert.ToString(dr["lottery_code"]),
                        expect_number = expectNumber,
                        last_expect_number = lastExpectNumber,
                        open_number = openNumber,
                        time_diff = diffSecond
                    };

                    // Matching is exact and case-sensitive, so a template stored as "ssc" would
                    // fall to the default case and be listed under Other.
                    switch (Convert.ToString(dr["template"]))
                    {
                        case "SSC":
                            listSSC.Add(one);
                            break;
                        case "11X5":
                            list11X5.Add(one);
                            break;
                        case "3D":
                            list3D.Add(one);
                            break;
                        case "HK6":
                            listHK6.Add(one);
                            break;
                        case "K3":
                            listK3.Add(one);
                            break;
                        case "KL8":
                            listKL8.Add(one);
                            break;
                        case "PCEGG":
                            listPCEGG.Add(one);
                            break;
                        case "PK10":
                            listPK10.Add(one);
                            break;
                        default:
                            listOther.Add(one);
                            break;
                    }
                }

                // All nine templates are added in this fixed order even when their list is empty,
                // so the client always receives the same nine groups.
                lotteryMenu.lottery = new List<LotteryTemplate>();

                lotteryMenu.lottery.Add(new LotteryTemplate()
                {
                    display_template_name = "时时彩",
                    template_name = "SSC",
                    lottery = listSSC
                });

                lotteryMenu.lottery.Add(new LotteryTemplate()
                {
                    display_template_name = "11选5",
                    template_name = "11X5",
                    lottery = list11X5
                });

                lotteryMenu.lottery.Add(new LotteryTemplate()
                {
                    display_template_name = "3D",
                    template_name = "3D",
                    lottery = list3D
                });

                lotteryMenu.lottery.Add(new LotteryTemplate()
                {
                    display_template_name = "六合彩",
                    template_name = "HK6",
                    lottery = listHK6
                });
                lotteryMenu.lottery.Add(new LotteryTemplate()
                {
                    display_template_name = "快三",
                    template_name = "K3",
                    lottery = listK3
                });

                lotteryMenu.lottery.Add(new LotteryTemplate()
                {
                    display_template_name = "快乐8",
                    template_name = "KL8",
                    lottery = listKL8
                });

                lotteryMenu.lottery.Add(new LotteryTemplate()
                {
                    display_template_name = "幸运28",
                    template_name = "PCEGG",
                    lottery = listPCEGG
                });
                lotteryMenu.lottery.Add(new LotteryTemplate()
                {
                    display_template_name = "PK10",
                    template_name = "PK10",
                    lottery = listPK10
                });

                lotteryMenu.lottery.Add(new LotteryTemplate()
                {
                    display_template_name = "其他",
                    template_name = "Other",
                    lottery = listOther
                });

                result.status_code = 200;


                result.result = lotteryMenu;
            }
            catch (Exception ex)
            {
                // Any failure while reading a single row, such as a bad schedule, aborts the whole
                // menu rather than skipping that lottery.
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                result.status_code = 400;
                result.error = new Error()
                {
                    error_id = 3,
                    message = "获取游戏选单失败"
                };
            }


            return result;
        }

        /// <summary>
        /// 获取公告
        /// </summary>
        /// <param name="type">支持alert(弹窗), all(所有公告)</param>
        /// <returns></returns>
        public ResultViewModel GetAnnouncements(string type)
        {
            ResultViewModel result = new ResultViewModel();
            try
            {
                // The cache holds the full, unfiltered news list, and both the alert and non-alert
                // filters are applied after reading it, so one entry serves every type.
                string cacheKey = "all_news_cache_key";
                WebCacheHelper cacheHelper = new WebCacheHelper();
                List<News> news = cacheHelper.Get<List<News>>(cacheKey);
                List<News> resultList = new List<News>();
                // An empty cached list counts as a miss, so the database is queried again whenever
                // the cached list has no items.
                if (news == null || news.Count == 0)
                {
                    CDBNews cdbNews = new CDBNews();
                    news = cdbNews.GetAllNews();
                    if (news != null)
                    {
                        // The entry expires five minutes after being set, with no sliding renewal;
                        // a null result from the database is not cached.
                        cacheHelper.Set(cacheKey, news, DateTime.Now.AddMinutes(5), TimeSpan.Zero);
                    }
                }
                if (news != null)
                {
                    // The comparison is exact and case-sensitive; any other value, including
                    // "all", takes the else branch, and a null type throws and yields the 400
                    // response.
                    if (type.Equals("alert"))
                    {
                        // Only news_type 2 is kept, each copied into a new News carrying just
                        // title, content and date time, and at most the first two in list order
                        // are returned.
                        resultList = news.Where(t => t.news_type == 2).Select(t => new News
                        {
                            news_title = t.news_title,
                            news_content = t.news_content,
                            date_time = t.date_time
                        }).Take(2).ToList();
                    }
                    else
                    {
                        // Returns the first six items of any type with all their fields, in the
                        // order the list was loaded.
                        resultList = news.Take(6).ToList();
                    }
                }


                result.status_code = 200;
                result.result = resultList;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                result.status_code = 400;
                result.error = new Error()
                {
                    error_id = 3,
                    message = "获取公告失败!"
                };
            }

            return result;
        }

        /// <summary>
        /// 获取最新中奖信息
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public ResultViewModel GetWinnerInformations(int count = 15)
        {
            ResultViewModel result = new ResultViewModel();
            try
            {
   
                // Only requests above 20 are reset to 15, while values from 1 to 20, zero or
                // negative pass through to the query below.
                if (count > 20)
                {
                    count = 15;
                }
                // Each connection string is a separate bet database, and the winners from all of
                // them are concatenated in hashtable order, not merged or sorted. With n
                // databases, up to count·n rows can be returned.
                Hashtable connectionStringHashTable = CUser_lottery_pan.GetAllConnectionString();

                // Reassigned for each database in the loop; no instance is carried over between
                // databases.
                CDBlottery_bet currentDBLottery_bet = null;

                List<object> resultList = new List<object>();
                foreach (string connectionString in connectionStringHashTable.Values)
                {
                    // Each bet database gets its own data-access object built from its connection
                    // string.
                    currentDBLottery_bet = new CDBlottery_bet(connectionString);

                    // Wins of at least 300 count.
                    DataTable winnerBet = currentDBLottery_bet.GetTopBetWinner(count, 300);
                    if (winnerBet != null && winnerBet.Rows.Count > 0)
                    {
                        foreach (DataRow dr in winnerBet.Rows)
                        {
                            // lottery_type and reward are converted with Convert.ToInt32 and
                            // Convert.ToDecimal, which throw on a database null, so such a row
                            // fails the whole request; the user id is passed through FormatUserId
                            // instead of being returned as stored.
                            resultList.Add(new
                            {
                                lotteryName = CMobileUtil.GetLotteryName(Convert.ToInt32(dr["lottery_type"])), //彩种名称
                                expectNumber = Convert.ToString(dr["expect_number"]), //期数
                                loginName = SSC.Entity.Common.SystemTool.FormatUserId(Convert.ToString(dr["user_id"])), //用户名
                                betContent = Convert.ToString(dr["bet_content"]), //下注内容
                                rewardAmount = Convert.ToDecimal(dr["reward"]) //中奖金额
                            });
                        }
                    }
                }

                result.status_code = 200;
                result.result = resultList;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                result.status_code = 400;
                result.error = new Error()
                {
                    error_id = 3,
                    message = "获取中奖信息失败!"
                };
            }

            return result;
        }


        //获取热门彩种
        public ResultViewModel GetPopularLottery()
        {
            ResultViewModel result = new ResultViewModel();
            try
            {
                CDBLottery_info cdb = new CDBLottery_info();
                // Each row must supply lottery_type, expect_number and open_number.
                DataTable dt = cdb.GetPopularLottery();

                List<object> resultList = new List<object>();

                foreach (DataRow dr in dt.Rows)
                {
                    // The lottery type is used both as the id and to look up the display name.
                    int lottery_type = Convert.ToInt32(dr["lottery_type"]);
                    // split_open_number splits open_number on commas, so "1,5,8" becomes
                    // ["1","5","8"]; a null or empty open number becomes an empty string and
                    // splits into a single empty element.
                    resultList.Add(new
                    {
                        lottery_type = lottery_type,
                        lottery_name = CMobileUtil.GetLotteryName(lottery_type),
                        expect_number = Convert.ToString(dr["expect_number"]),
                        open_number = Convert.ToString(dr["open_number"]),
                        split_open_number = Convert.ToString(dr["open_number"]).Split(',')
                    });
                }

                result.status_code = 200;
                result.result = resultList;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                result.status_code = 400;
                result.error = new Error()
                {
                    error_id = 3,
                    message = "获取热门彩种失败!"
                };
            }

            return result;
        }

        //获取优惠活动
        public ResultViewModel GetPromotion()
        {
            ResultViewModel result = new ResultViewModel();
            try
            {
                // Promotions are read straight from the database on every call, with no caching,
                // unlike announcements.
                CDBPromotion cdb = new CDBPromotion();
                DataTable dt = cdb.LoadAllPromotion();

                List<Promotion> list = new List<Promotion>();

                foreach (DataRow dr in dt.Rows)
                {
                    // Every field is taken with ToString, so a database null becomes an empty
                    // string and active_time is returned as text, not as a date.
                    list.Add(new Promotion()
                    {
                        title = dr["title"].ToString(),
                        small_pic_url = dr["small_pic_url"].ToString(),
                        big_pic_url = dr["big_pic_url"].ToString(),
                        active_time = dr["active_time"].ToString(),
                        active_object = dr["active_object"].ToString(),
                        profile = dr["profile"].ToString(),
                        jump_url = dr["jump_url"].ToString()
                    });
                }

                result.status_code = 200;
                result.result = list;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                result.status_code = 400;
                result.error = new Error()
                {
                    error_id = 3,
                    message = "获取优惠活动失败!"
                };
            }

            return result;
        }

        /// <summary>
        /// 获取手机走地下载URL
        /// </summary>
        /// <returns></returns>
        public ResultViewModel GetMobileUrl()
        {
            ResultViewModel result = new ResultViewModel();
            try
            {
                CDBSystem_config systemConfigDB = new CDBSystem_config();
                // All four keys must be present in the returned dictionary, because each one is
                // read by indexer below.
                string[] settingItems = new string[] { "ANDROID_MOBILE_DOWNLOAD_URL", "ANDROID_MOBILE_H5_DOWNLOAD_URL", "IOS_MOBILE_DOWNLOAD_URL", "IOS_MOBILE_H5_DOWNLOAD_URL" };
                // The settings are fetched together in one call and come back keyed by the same
                // setting names.
                Dictionary<string, string> urls = systemConfigDB.GetInfo(true, settingItems);
                // The Dictionary indexer throws KeyNotFoundException for any missing setting,
                // which sends the request to the catch block and a 400 response instead of a
                // partial set of URLs.
                var response = new
                {
                    android_mobile_download_url = urls["ANDROID_MOBILE_DOWNLOAD_URL"],
                    android_mobile_h5_download_url = urls["ANDROID_MOBILE_H5_DOWNLOAD_URL"],
                    ios_mobile_download_url = urls["IOS_MOBILE_DOWNLOAD_URL"],
                    ios_mobile_h5_download_url = urls["IOS_MOBILE_H5_DOWNLOAD_URL"]
                };
                result.status_code = 200;
                result.result = response;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                result.status_code = 400;
                // Uses error_id 3 like every other method here, so clients can tell the failing
                // endpoint apart only by the message.
                result.error = new Error
                {
                    error_id = 3,
                    message = "获取手机购彩地址失败!"
                };
            }
            return result;
        }
    }
}
