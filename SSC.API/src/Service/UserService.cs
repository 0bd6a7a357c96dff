/*
 * Serves account requests for one signed-in user: profile, bank-card binding and masked display,
 * password changes, alert settings, shipping contact details, balances, messages, referral data,
 * the deposit link and logout. The constructor pulls a session token and a user id out of the JWT,
 * checks login status with that token and caches the resulting user object. Methods then read that
 * cached snapshot, call the checked session object, or query the database classes by the user id.
 * Every public method after the constructor returns a ResultViewModel holding either status 200
 * and a result, or 400 and an Error. Any exception is logged at Debug level and replaced by a
 * fixed 400 message, so it does not reach the caller.
 */
using ClsDatabase;
using mibelio;
using SSC.Entity.Models;
using SSC.Entity.Models.APIViewModel;
using SSC.Entity.Models.APIViewModel.User;
using log4net;
using System;
using System.Collections.Generic;
using System.Web;
using SSCMobile;
using SSCMobile.Controllers;
using System.Data;

namespace SSC.API.Service
{
    public class UserService
    {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// _token is the session token taken from the JWT and is placed in deposit links and handed
        /// to the mobile user service. _userId keys the direct database reads and updates.
        /// </summary>
        private string _token;
        private string _userId;

        /// <summary>
        /// Session object checked against _token in the constructor. Bank binding, both password
        /// changes, the deposit lookup and the referral month check go through serverUser_sub
        /// rather than the database classes.
        /// </summary>
        private mibelio.services.serverUser_sub _myserverUser;
        /// <summary>
        /// User snapshot taken once at construction. Values read from it, such as balances, flags
        /// and bank fields, reflect that moment and not later changes made through the same
        /// instance.
        /// </summary>
        private mibelio.user.userClass _user;  
         
        /// <summary>
        /// GetUser is called only after CheckLoginStatus has been given the token. Nothing here is
        /// caught, so a failure in token parsing or the login check reaches whoever constructs the
        /// service.
        /// </summary>
        public UserService(string jwtToken)
        {
            _token = JwtManager.GetToken(jwtToken);
            _userId = JwtManager.GetUserId(jwtToken);
            _myserverUser = new mibelio.services.serverUser_sub();
            _myserverUser.CheckLoginStatus(_token); 
            _user = _myserverUser.GetUser(); 
        }

     
        /// <summary>
        /// 取得用户资讯
        /// </summary>
        public ResultViewModel GetUser()
        {
            ResultViewModel result = new ResultViewModel();
            try
            {  
                UserViewModel model = new UserViewModel();
                model.user_id = _user.user_id;
                model.user_type = _user.user_type;
                model.user_number = _user.user_number;
                // For example, a vipCode of "VIP" gives the image path "/images/vip/VIP.png".
                model.vip_code = _user.vip.vipCode;//用户等级VIP或VVIP
                model.vip_code_image_url = String.Format("/images/vip/{0}.png", _user.vip.vipCode);
                model.vip_name = _user.vipName;
                model.vip_customer_service_url = _user.vip.vipKefu;//客服地址
                // available_point is derived rather than stored. For example, user_money 500 with
                // 120 frozen gives 380.
                model.freeze_point = _user.money_dongjie();
                model.user_money = _user.user_money;
                model.available_point = model.user_money - model.freeze_point;
                model.bank_name = _user.bank_name;
                // Holder name and card number go through the CStaticUtitl format helpers, while
                // bank_name is returned as stored.
                model.bank_user_name = mibelio.user.CStaticUtitl.FormatBank_user(_user.bank_user);
                model.bank_number = mibelio.user.CStaticUtitl.FormatBank_Number(_user.bank_number);
                // The id, type and number are also sent encrypted with SafeClass's default key,
                // alongside the plain values set above.
                model.encryt_user_id = ssc.system.SafeClass.Encrypt(_user.user_id, ssc.system.SafeClass.default_key);
                model.encryt_user_type = ssc.system.SafeClass.Encrypt(_user.user_type.ToString(), ssc.system.SafeClass.default_key);
                model.encryt_user_number = ssc.system.SafeClass.Encrypt(_user.user_number, ssc.system.SafeClass.default_key);
                model.user_payment_type = CMobileUtil.GetbankInfoPayType(_user.bank_name);
                model.update_time = _user.update_time;
                model.is_bet_alert = _user.is_bet_alert;
                model.is_show_bet_confirm = _user.is_show_betconfirm;
                CDBSystem_config db_syl = new CDBSystem_config();
                var depositurl = db_syl.GetInfo("SYSTEM_DEPOSIT_URL", false);
                // The deposit link takes the configured base D and appends the user number and
                // session token, giving D?id=<user_number>&token=<token>. GetDepositUrl builds the
                // same shape.
                model.system_deposit_url = String.Format("{0}?id={1}&token={2}", depositurl, _user.user_number, _token); 
                result.status_code = 200;
                result.result = model;
            }
            catch (Exception ex)
            {
                // Both lines log at Debug, so with the logger set above Debug these failures leave
                // no record. The same pattern repeats in every catch below.
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "获取用户信息失败！" };
            }

            return result;
        } 

        /// <summary>
        ///银行信息
        /// </summary>
        public ResultViewModel UserBankAccount()
        {
            ResultViewModel result = new ResultViewModel();

            try
            { 
                // Binding is one-time. Once bank name, holder and number are all non-blank, a 400
                // is returned and no list is sent. If any one of them is blank, the choice list is
                // offered.
                if (!string.IsNullOrWhiteSpace(_user.bank_name) && !string.IsNullOrWhiteSpace(_user.bank_user) && !string.IsNullOrWhiteSpace(_user.bank_number))
                {
                    result.status_code = 400;
                    result.error = new Error() { error_id = 0, message = "银行卡绑定后不可修改。如需修改，请联系客服！" };
                }
                else
                {
                    // A fixed list of thirteen bank names. These are the only choices this method
                    // offers the client.
                    List<string> banknames = new List<string>();
                    banknames.Add("中国银行");
                    banknames.Add("建设银行");
                    banknames.Add("工商银行");
                    banknames.Add("农业银行");
                    banknames.Add("民生银行");
                    banknames.Add("光大银行");
                    banknames.Add("交通银行");
                    banknames.Add("招商银行");
                    banknames.Add("中信银行");
                    banknames.Add("华夏银行");
                    banknames.Add("平安银行");
                    banknames.Add("中国邮政储蓄银行");
                    banknames.Add("上海浦东发展银行");

                    var resultModel = new { bank_names = banknames };
                    result.result = resultModel;
                    result.status_code = 200;
                } 
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "修改用户昵称失败！" };
            }

            return result;
        }


        /// <summary>
        /// 绑定银行卡
        /// </summary>
        public ResultViewModel UserBindBank(UserBankBindingModel model)
        {
            ResultViewModel result = new ResultViewModel();

            try
            {
                // The first three arguments are empty strings, and only the model's bank name,
                // number and holder are supplied.
                object[] obs = _myserverUser.UpdateUserBank("", "", "", model.bank_name, model.bank_number, model.bank_user);
                // The reply is an array: element 0 converts to the success flag, and element 1 is
                // either the result payload or the error text. Both password methods below read it
                // the same way.
                if (System.Convert.ToBoolean(obs[0]))
                {
                    result.status_code = 200;
                    result.result = obs[1];
                }
                else
                {
                    result.status_code = 400;
                    result.error = new Error() { error_id = 0, message = System.Convert.ToString(obs[1]) };
                }
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "绑定银行卡失败！" };
            }

            return result;
        }

        /// <summary>
        /// 修改用户昵称
        /// </summary>
        public ResultViewModel UpdateUserName(string nick_name)
        {
            ResultViewModel result = new ResultViewModel();

            try
            {
                // The id comes from the token, so the request supplies only the new name.
                CDBUser db = new CDBUser();
                db.UpdateUser_name(_userId, nick_name); 
                result.status_code = 200;
                result.result = @"修改成功";
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "修改用户昵称失败！" };
            }

            return result;
        }
          
        /// <summary>
        ///  修改登入密码
        /// </summary>
        public ResultViewModel UpdateUserPassword(UpdateLoginPassword model)
        {
            ResultViewModel result = new ResultViewModel();

            try
            {
                // Both passwords are MD5-hashed here, so the server call receives only hashes. The
                // argument order is new first, then old.
                string oldpassword = SSC.API.Common.Security.Md5(model.old_password);
                string newpassword = SSC.API.Common.Security.Md5(model.new_password);
                object[] obs = _myserverUser.UpdateUserLoginPassword(newpassword, oldpassword);
                if (System.Convert.ToBoolean(obs[0]))
                {
                    result.status_code = 200;
                    result.result = obs[1];
                }
                else
                {
                    result.status_code = 400;
                    result.error = new Error() { error_id = 0, message = System.Convert.ToString(obs[1]) };
                }
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "修改密码失败！" };
            }

            return result;
        }
         
        /// <summary>
        ///  修改银行密码
        /// </summary>
        /// <returns></returns>
        public ResultViewModel UpdateUserBankPassword(UpdateBankPassword model)
        {
            ResultViewModel result = new ResultViewModel();

            try
            {
                string oldpassword = SSC.API.Common.Security.Md5(model.old_password);
                string newpassword = SSC.API.Common.Security.Md5(model.new_password);
                // Same flow as the login-password change but through UpdateUserPassword, again
                // with the new hash first.
                object[] obs = _myserverUser.UpdateUserPassword(newpassword, oldpassword);
                if (System.Convert.ToBoolean(obs[0]))
                {
                    result.status_code = 200;
                    result.result = obs[1];
                }
                else
                {
                    result.status_code = 400;
                    result.error = new Error() { error_id = 0, message = System.Convert.ToString(obs[1]) };
                }
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "修改资金密码失败！" };
            }

            return result;
        }



        /// <summary>
        ///  弹窗提醒设定
        /// </summary>
        public ResultViewModel UpdateAlertSetting(string type, string setting)
        {
            ResultViewModel result = new ResultViewModel();

            try
            {
                // A blank type or setting is refused before any database call.
                if (string.IsNullOrWhiteSpace(type) || string.IsNullOrWhiteSpace(setting))
                {
                    result.status_code = 400;
                    result.error = new Error() { error_id = 0, message = "设置失败" };
                    return result;
                }

                var db = new CDBUser();
                // Only the exact, case-sensitive strings "bet_alert" and "show_bet_confirm" are
                // accepted. The setting is passed through unchanged, and any other type returns
                // 400 without touching the database.
                if (type.Equals("bet_alert"))
                {
                    db.update_user_bet_alert(_userId, setting);
                }
                else if (type.Equals("show_bet_confirm"))
                {
                    db.update_user_show_betconfirm(_userId, setting);
                }
                else
                {
                    result.status_code = 400;
                    result.error = new Error() { error_id = 0, message = "设置失败" };
                    return result;
                }

                result.status_code = 200;
                result.result = @"设置成功";
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "修改资金密码失败！" };
            }

            return result;
        }
         
        /// <summary>
        /// 取得收件资讯
        /// </summary>
        public ResultViewModel GetUserAddress()
        {
            ResultViewModel result = new ResultViewModel();
            try
            {
                var db = new CDBRegister_record();
                var dr = db.loadRegisterRecord4UserId(_userId);
                string name = string.Empty, phone = string.Empty, address = string.Empty;
                // A missing registration record is not an error. The three fields stay empty
                // strings and the status is still 200.
                if (dr != null)
                {
                    name = Convert.ToString(dr["name"]);
                    // Phone and address pass through format helpers, while name does not. If those
                    // helpers put '*' into the text, sending it back to UpdateUserAddress is
                    // refused there.
                    phone = mibelio.user.CStaticUtitl.FormatTel(Convert.ToString(dr["phone"]));
                    address = mibelio.user.CStaticUtitl.FormatAddress(Convert.ToString(dr["address"]));
                }
                var model = new { name = name, phone = phone, address = address };
                result.status_code = 200;
                result.result = model;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "获取用户信息失败！" };
            }
            return result;
        }

        /// <summary>
        /// 修改收件资讯
        /// </summary>
        public ResultViewModel UpdateUserAddress(UserAddressViewModel model)
        {
            ResultViewModel result = new ResultViewModel();
            try
            {
                var db = new CDBRegister_record();
                // A '*' anywhere in phone or address rejects the whole update. Phone is checked
                // first, so only the first problem found is reported.
                if (model.phone.IndexOf("*") >= 0)
                {
                    result.status_code = 400;
                    result.error = new Error() { error_id = 0, message = "联系电话不可包含*，请重新填写！" };
                }
                else if (model.address.IndexOf("*") >= 0)
                {
                    result.status_code = 400;
                    result.error = new Error() { error_id = 0, message = "联系地址不可包含*，请重新填写！" };
                }
                else
                {
                    // Works as insert-or-update: it adds a record when the user has none and
                    // otherwise overwrites it. The remaining fields are sent as empty strings in
                    // both calls.
                    var dr = db.loadRegisterRecord4UserId(_userId);
                    if (dr == null)
                    {
                        db.addRegisterRecord(model.name, model.phone, model.address, "", "", _userId, "");
                    }
                    else
                    {
                        db.updateRegisterRecord(model.name, model.phone, model.address, "", "", _userId, "");
                    }
                    // The submitted values are echoed back as given, without the formatting
                    // GetUserAddress applies.
                    result.result = new { message = "登记成功", name = model.name, phone = model.phone, address = model.address };
                    result.status_code = 200;
                }
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "获取用户信息失败！" };
            }
            return result;
        }

        /// <summary>
        ///取得主页需锁定的余额、可用余额
        /// </summary>
        public ResultViewModel GetUserMoney()
        {
            ResultViewModel result = new ResultViewModel();

            try
            {
                // Both values come from the snapshot taken in the constructor. Nothing is re-read
                // here.
                var model = new { user_money = _user.user_money, bet_money = _user.bet_money };
                result.status_code = 200;
                result.result = model;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "获取用户信息失败！" };
            }

            return result;
        }

        /// <summary>
        ///取得主页未读消息
        /// </summary>
        public ResultViewModel GetUnReadMessages()
        {
            ResultViewModel result = new ResultViewModel();

            try
            {
                var m = new CDBMessage();
                // The result is the bare count, not a wrapping object.
                int unreadnum = m.GetMessageCount(_userId);
                result.status_code = 200;
                result.result = unreadnum;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "获取未读信息失败！" };
            }

            return result;
        }

        /// <summary>
        ///取得帐号充值地址
        /// </summary>
        public ResultViewModel GetDepositUrl()
        {
            ResultViewModel result = new ResultViewModel();

            try
            {
                // The user is read again from the session object rather than taken from _user. The
                // link is then built by plain concatenation into the same shape as in GetUser.
                mibelio.user.userClass user = _myserverUser.GetUser();
                CDBSystem_config db_syl = new CDBSystem_config();
                var depositurl = db_syl.GetInfo("SYSTEM_DEPOSIT_URL", false);
                result.status_code = 200;
                result.result = depositurl + "?id=" + user.user_number + "&token=" + _token;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "获取充值地址失败！" };
            }

            return result;
        }

        /// <summary>
        ///取得系统讯息
        /// </summary>
        public ResultViewModel UserMessages(int current_page = 1)
        {
            ResultViewModel result = new ResultViewModel();

            try
            {
                var dbmessage = new CDBMessage();
                List<Object> messages = new List<Object>();
                // Requests pages of 15 messages. current_page defaults to 1 and is echoed back
                // with the list. A null or empty table still gives status 200 with an empty list.
                var dt = dbmessage.getUserMessages(_userId, 15, current_page);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        messages.Add(new
                        {
                            id = Convert.ToString(dr["id"]),
                            user_id = Convert.ToString(dr["user_id"]),
                            message_type = Convert.ToString(dr["message_type"]),
                            message_title = Convert.ToString(dr["message_title"]),
                            message_content = Convert.ToString(dr["message_content"]),
                            date_time = Convert.ToString(dr["date_time"])
                        });
                    }
                }

                var model = new { current_page = current_page, messages = messages };
                result.status_code = 200;
                result.result = model;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "获取用户信息失败！" };
            }

            return result;
        }
         
        /// <summary>
        ///取得会员推广网址
        /// </summary>
        public ResultViewModel UserRecommendUrl()
        {
            ResultViewModel result = new ResultViewModel();

            try
            {
                // Only user_type 3 may continue. Every other type gets a 400 before any lookup is
                // made.
                if (_user.user_type != 3)
                {
                    result.status_code = 400;
                    result.error = new Error() { error_id = 0, message = "温馨提示：您是代理账号，不能参与该活动。" };
                    return result;
                }

                mibelio.services.serverUser_sub suser = new mibelio.services.serverUser_sub();
                // A null reply means no link and a tip message instead. Any non-null array,
                // whatever its contents, yields the link.
                string[] ary = suser.getCountAndMoneyByMonth(_user.user_number);
                string referral_url = String.Empty;
                string tip_message = String.Empty;
                if (ary != null)
                {
                    string domain = ClsAppSetting.SYSTEM_MAINWEBSITE;
                    // This ensures exactly one '/' before register.aspx. A base X without a
                    // trailing slash becomes X/, and one that already ends in '/' is left alone.
                    if (domain.LastIndexOf("/") != (domain.Length - 1))
                    {
                        domain += "/";
                    }
                    // The user's own number is the reid query value, so the link identifies who
                    // referred the new account.
                    referral_url = string.Format("{0}register.aspx?reid={1}", domain, _user.user_number);
                }
                else
                {
                    tip_message = "温馨提示：您当月没有充值记录，不能参与该活动。";
                }

                var referral_by = new List<Object>();

                CDBReport dbreport = new CDBReport();
                // This list is loaded whether or not a link was issued above, so a user shown the
                // tip message still gets the referred-users rows.
                var dt = dbreport.AnalysisUserDepositSum(_userId, 30);

                foreach (DataRow dr in dt.Rows)
                {
                    referral_by.Add(new
                    {
                        referral_user_id = Convert.ToString(dr["user_id"]),
                        referral_time = Convert.ToString(dr["date_time"]),
                        deposit_count = Convert.ToString(dr["chongzhi_times"]),
                        deposit_money = Convert.ToString(dr["chongzhi"]),
                        bet_money = Convert.ToString(dr["bet"])
                    });
                }

                var model = new { system_name = ClsAppSetting.SYSTEM_NAME, referral_url = referral_url, tip_message = tip_message, referral_by = referral_by };
                result.status_code = 200;
                result.result = model;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "获取用户信息失败！" };
            }

            return result;
        }
         
        /// <summary>
        /// 登出
        /// </summary>
        public ResultViewModel Logout()
        {
            ResultViewModel result = new ResultViewModel();
            try
            {
                // Logout is called on the snapshot object created in the constructor.
                _user.Logout(); 
                result.status_code = 200;
                result.result = "登出成功";
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "登出失败！" };
            }
            return result;
        }

        /// <summary>
        ///取得用户银行账户资讯
        /// </summary>
        public ResultViewModel UserBankInformation()
        {
            ResultViewModel result = new ResultViewModel();

            try
            {
                // Bank data here comes from the mobile-side serverUser built from the same token,
                // not from the cached _user.
                var userService = new SSCMobile.Controllers.serverUser(_token);
                var user = userService.GetUserInfoWithoutSetting();
                // An empty or null account number counts as no card bound and returns 400.
                if (!string.IsNullOrEmpty(user.BankInfo.AccNo))
                {
                    var accountNo = string.Empty;
                    // Masking keeps the first three and last three characters and puts one
                    // asterisk in place of each hidden one. For example, a 16-digit number shows 3
                    // digits, 10 asterisks and 3 digits (16 - 6 = 10). Numbers of six characters
                    // or fewer are shown in full.
                    if (user.BankInfo.AccNo.Length > 6)
                    {
                        accountNo = user.BankInfo.AccNo.Substring(0, 3) + @"*********************************************".Substring(0, user.BankInfo.AccNo.Length - 6) + user.BankInfo.AccNo.Substring(user.BankInfo.AccNo.Length - 3);
                    }
                    else
                    {
                        accountNo = user.BankInfo.AccNo;
                    }

                    // The holder name keeps its first and last character around three asterisks,
                    // so "ABCD" becomes "A***D" whatever the name's length.
                    var model = new { payment_type_name = user.BankInfo.PaymentTypeName, account_name = user.BankInfo.AccName.Substring(0, 1) + "***" + user.BankInfo.AccName.Substring(user.BankInfo.AccName.Length - 1), account_number = accountNo };
                    result.status_code = 200;
                    result.result = model;
                }
                else
                {
                    result.status_code = 400;
                    result.error = new Error() { error_id = 0, message = "您尚未绑定银行卡，请先进行卡号绑定！" };
                }
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                //不使用抛异常方式，不然前端无法捕捉真正错误讯息
                result.status_code = 400;
                result.error = new Error() { error_id = 0, message = "获取账户资讯失败！" };
            }

            return result;
        }
    }
}
