/*
 * Serves the account endpoints: a captcha image returned as a base64 PNG data URI, member
 * registration, and sign-in. Each method returns a ResultViewModel whose status_code is 200 with a
 * result on success, or 403 with an error on failure. Passwords are stored and compared only as
 * their Security.Md5 hash, never as plain text.
 */
using System;
using ClsDatabase;
using SSC.API.Common;
using SSC.Entity.Common;
using SSC.Entity.Models;
using SSC.Entity.Models.APIViewModel.Account;
using SSC.Entity.Models.ViewModel.Account;
using SSC.Entity.System;

namespace SSC.API.Service
{
    /// <summary>
    /// 验证码、注册、登录
    /// </summary>
    public class AccountService
    {
        /// <summary>
        /// 产生验证码图片 (PNG data URI)
        /// </summary>
        public ResultViewModel CreateValidateCode()
        {
            ValidateCode validateCode = new ValidateCode();
            validateCode.GetValidateCode();
            byte[] image = validateCode.ImageToByte();
            return new ResultViewModel() { status_code = 200, result = "data:image/png;base64," + Convert.ToBase64String(image) };
        }

        /// <summary>
        /// 会员注册
        /// </summary>
        public ResultViewModel CreateAccount(AccountCreateUserViewModel model)
        {
            ResultViewModel result = new ResultViewModel();
            CDBUser db = new CDBUser();
            // A user_id that is already taken stops registration with error_id 2 before anything
            // is written.
            if (db.GetUserByUserId(model.user_id) != null)
            {
                result.status_code = 403;
                result.error = new Error() { error_id = 2, message = "用户名已存在" };
                return result;
            }
            // Optional contact fields and the invite code that are null are stored as empty
            // strings.
            db.AddUser(model.user_id, Security.Md5(model.password), 3, model.mobile ?? "", model.email ?? "", model.wechat ?? "", model.QQ ?? "", model.invite_code ?? "");
            new SystemService().SendRegSMS(model.mobile, model.user_id);
            result.status_code = 200;
            result.result = "注册成功";
            return result;
        }

        /// <summary>
        /// 会员登录: a new session token for the member whose md5 password matches.
        /// </summary>
        public ResultViewModel SignIn(SignInViewModel model)
        {
            ResultViewModel result = new ResultViewModel();
            CDBUser db = new CDBUser();
            var dr = db.GetUserByUserId(model.user_id);
            // An unknown user and a wrong password get the same error, so the reply does not
            // reveal which check failed.
            if (dr == null || Convert.ToString(dr["password"]) != Security.Md5(model.password))
            {
                result.status_code = 403;
                result.error = new Error() { error_id = (int)MessageIDAPI.登入失败, message = "用户名或密码错误" };
                return result;
            }
            // A fresh token is made on every sign-in; the "N" format gives 32 hex digits with no
            // hyphens.
            string token = Guid.NewGuid().ToString("N");
            db.UpdateToken(model.user_id, token, SystemEnum.LoginType[model.login_type]);
            result.status_code = 200;
            // user_type is taken from the row read before the token update.
            result.result = new SignIn() { token = token, user_type = Convert.ToString(dr["user_type"]) };
            return result;
        }
    }
}
