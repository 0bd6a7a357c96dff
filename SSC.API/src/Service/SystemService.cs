/*
 * Handles account-side requests: sending a registration SMS, withdrawing money, listing wallets
 * and transfer directions, reading a game platform balance, and moving money between wallets. When
 * given a JWT the constructor resolves the token and user once; without one, _token and _user stay
 * null, which only suits SendRegSMS and the two fixed list methods. Withdrawal goes through
 * serverMoney and an XML reply, while balance and transfer go through Transfer and a JSON reply
 * read as TransferBalanceModel. Each public method returning ResultViewModel catches exceptions,
 * logs them and answers 400.
 */
using System;
using System.Collections.Generic;
using SSC.Entity.Models;
using ClsDatabase;
using mibelio.SMSSendService;
using log4net;
using mibelio.services;
using System.Xml;
using mibelio.user;
using SSC.Entity.Models.ViewModel;
using Newtonsoft.Json;
using SSC.Entity.Models.APIViewModel.System;

namespace SSC.API.Service
{
    public class SystemService
    {
        /// <summary>
        /// Logger named after this class; SendRegSMS logs at Error, the other methods at Debug.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private string _token;
        private string _userId;
        private serverUser_sub _myserverUser;
        private userClass _user;

        /// <summary>
        /// The token is optional: the login check and user lookup run only for a non-blank token,
        /// so a service built without one leaves _token, _userId and _user null.
        /// </summary>
        public SystemService(string jwtToken = "")
        {
            if (!string.IsNullOrWhiteSpace(jwtToken))
            {
                _token = JwtManager.GetToken(jwtToken);
                _userId = JwtManager.GetUserId(jwtToken);
                _myserverUser = new serverUser_sub();
                _myserverUser.CheckLoginStatus(_token);
                _user = _myserverUser.GetUser();
            }
        }

        /// <summary>
        /// 发送注册验证码
        /// </summary>
        /// <param name="userTel"></param>
        /// <param name="userId"></param>
        public void SendRegSMS(string userTel, string userId)
        {
            // An SMS goes out only when IS_SENDSMS is "是" and REGSMS is non-empty. REGSMS is a
            // format string whose {0} receives userId, and it is sent with the company code,
            // template id and company name to userTel. Failures are logged and swallowed, and the
            // method returns nothing, so the caller cannot tell whether a message was sent.
            try
            {
                CDBSystem_config database = new CDBSystem_config();
                string is_sendsms = database.GetInfo("IS_SENDSMS");
                if (is_sendsms == "是")
                {
                    string regsms = database.GetInfo("REGSMS");
                    string company_code = database.GetInfo("COMPANY_CODE");
                    string company_name = database.GetInfo("COMPANY_NAME");
                    string templateid = database.GetInfo("REGSMS_TEMPLATE_ID");

                    if (!string.IsNullOrEmpty(regsms))
                    {
                        var proxy = new SMSWebServiceSoapClient();

                        proxy.SendSMS("smsaccount@mail.example", company_code, templateid, company_name, userTel, string.Format(regsms, userId));
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.StackTrace);
                logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// 会员提款
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResultViewModel UserWithdraw(WithdrawViewModel model)
        {
            ResultViewModel vm = new ResultViewModel();
            try
            {
                // The flag must be exactly "withdraw", otherwise the call is refused with 400
                // before any money call is made.
                if (string.IsNullOrEmpty(model.flag) || !model.flag.Equals("withdraw"))
                {
                    vm.status_code = 400;
                    vm.error = new Error()
                    {
                        error_id = 0,
                        message = "操作不合法！"
                    };
                    return vm;
                }

                string txmoney = model.withdraw_amount;
                string txpassword = model.withdraw_password;

                // Amount and password must both be non-empty; the amount goes on as text without
                // parsing here.
                if (!string.IsNullOrEmpty(txmoney) && !string.IsNullOrEmpty(txpassword))
                {
                    serverMoney server = new serverMoney();
                    server.Login(_token);

                    // The money server is logged in with the session token first, and the password
                    // is sent as its MD5 hash rather than as typed.
                    txpassword = SSC.API.Common.Security.Md5(txpassword);

                    // The first argument is a timestamp five seconds before now. The reply is XML
                    // read through its "result" and "message" elements.
                    string xml = server.moneyGet(DateTime.Now.AddSeconds(-5d).ToString(), txmoney, txpassword);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(xml);
                    // A result of "no" gives 400, but the error is only set when the message is
                    // non-empty, so an empty message leaves error null. Any other result gives 200
                    // with the message text. A reply without these elements makes Item(0) null and
                    // throws, which ends in the generic failure below.
                    if (doc.GetElementsByTagName("result").Item(0).InnerText == "no")
                    {
                        vm.status_code = 400;
                        if (doc.GetElementsByTagName("message").Item(0).InnerText != "")
                        {
                            vm.error = new Error()
                            {
                                error_id = 0,
                                message = doc.GetElementsByTagName("message").Item(0).InnerText
                            };
                        }
                    }
                    else
                    {
                        vm.status_code = 200;
                        vm.result = doc.GetElementsByTagName("message").Item(0).InnerText;
                    }
                }
                else
                {
                    vm.status_code = 400;
                    vm.error = new Error()
                    {
                        error_id = 0,
                        message = "请输入提款金额和提款密码！"
                    };
                }
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);

                // Any exception during withdrawal is reported with this one fixed message and
                // error_id 0.
                vm.status_code = 400;
                vm.error = new Error()
                {
                    error_id = 0,
                    message = "获取账户资讯失败！"
                };
            }

            return vm;
        }

        /// <summary>
        /// 平台余额列表
        /// </summary>
        /// <returns></returns>
        public ResultViewModel GetPlatformBalanceItems()
        {
            ResultViewModel vm = new ResultViewModel();
            try
            {
                List<object> platforms = new List<object>();
                // Three fixed wallet entries are returned; nothing is queried, so this method does
                // not use the token.
                platforms.Add(new { platform_name = "账户余额", platform_code = "LOCAL" });
                platforms.Add(new { platform_name = "AG钱包余额", platform_code = "AG" });
                platforms.Add(new { platform_name = "棋牌钱包余额", platform_code = "POKER" });

                vm.status_code = 200;
                vm.result = platforms;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);

                vm.status_code = 400;
                vm.error = new Error()
                {
                    error_id = 0,
                    message = "获取充值地址失败！"
                };
            }

            return vm;
        }

        /// <summary>
        /// 获取平台额度
        /// </summary>
        /// <param name="platform_code"></param>
        /// <returns></returns>
        public ResultViewModel GamePlatformBalance(string platform_code)
        {
            ResultViewModel vm = new ResultViewModel();
            try
            {
                Transfer transfer = new Transfer();
                // The balance is fetched with the session token for the given platform code and
                // the JSON reply is parsed. A status of "ok" returns code, money, userMoney and
                // msg; any other status gives 400 with error_id 3 and msg. A null status throws
                // and is reported through the catch.
                string result = transfer.GetBalance(_token, platform_code);
                TransferBalanceModel balanceCls = JsonConvert.DeserializeObject<TransferBalanceModel>(result);
                if (balanceCls.status.Equals("ok"))
                {
                    vm.status_code = 200;
                    vm.result = new
                    {
                        code = balanceCls.code,
                        money = balanceCls.money,
                        userMoney = balanceCls.userMoney,
                        message = balanceCls.msg
                    };
                }
                else
                {
                    vm.status_code = 400;
                    vm.error = new Error()
                    {
                        error_id = 3,
                        message = balanceCls.msg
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
                    message = "获取充值地址失败！"
                };
            }

            return vm;
        }

        /// <summary>
        /// 平台额度转换列表
        /// </summary>
        /// <returns></returns>
        public ResultViewModel TransferPlatformItems()
        {
            ResultViewModel vm = new ResultViewModel();
            try
            {
                List<object> items = new List<object>();
                // Four fixed transfer directions, each between the main wallet and one platform,
                // with the code the client sends back.
                items.Add(new { transfer_text = "我的钱包--转到--AG娱乐场", transfer_code = "USERTOAG" });
                items.Add(new { transfer_text = "我的钱包--转到--棋牌娱乐场", transfer_code = "USERTOPOKER" });
                items.Add(new { transfer_text = "AG娱乐场--转到--我的钱包", transfer_code = "AGTOUSER" });
                items.Add(new { transfer_text = "棋牌娱乐场--转到--我的钱包", transfer_code = "POKERTOUSER" });

                vm.status_code = 200;
                vm.result = items;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);

                vm.status_code = 400;
                vm.error = new Error()
                {
                    error_id = 0,
                    message = "获取充值地址失败！"
                };
            }

            return vm;
        }

        /// <summary>
        /// 平台额度转换
        /// </summary>
        /// <param name="model"></param>
        /// <param name="user_ip"></param>
        /// <returns></returns>
        public ResultViewModel TransferMoney(TransferMoneyViewModel model, string user_ip)
        {
            ResultViewModel vm = new ResultViewModel();
            try
            {
                Transfer transfer = new Transfer();
                // The exchange is sent with the session token, transfer code, amount and client
                // IP. Success here is an empty status, unlike "ok" in GamePlatformBalance; any
                // non-empty status gives 400 with error_id 3 and the reply's msg.
                string result = transfer.Exchange(_token, model.transfer_code, model.transfer_money, user_ip);
                TransferBalanceModel balanceCls = JsonConvert.DeserializeObject<TransferBalanceModel>(result);
                if (balanceCls.status.Equals(string.Empty))
                {
                    vm.status_code = 200;
                    vm.result = balanceCls.msg;
                }
                else
                {
                    vm.status_code = 400;
                    vm.error = new Error()
                    {
                        error_id = 3,
                        message = balanceCls.msg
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
                    message = "获取充值地址失败！"
                };
            }

            return vm;
        }
    }
}
