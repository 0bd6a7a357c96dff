using System;
using ClsDatabase;

namespace SSCMobile.Controllers
{
    /// <summary>
    /// 手机端会员服务: the member of a session token.
    /// </summary>
    public class serverUser
    {
        private readonly string _token;

        public serverUser(string token)
        {
            _token = token;
        }

        /// <summary>
        /// The member's information as stored now, without the lottery settings (odds); null when
        /// the token is no live session.
        /// </summary>
        public UserInfo GetUserInfoWithoutSetting()
        {
            var dr = new CDBUser().GetUserByToken(_token);
            if (dr == null)
            {
                return null;
            }
            return new UserInfo()
            {
                BankInfo = new BankInfo()
                {
                    AccNo = Convert.ToString(dr["bank_number"]),
                    AccName = Convert.ToString(dr["bank_user"]),
                    PaymentTypeName = Convert.ToString(dr["bank_name"])
                }
            };
        }
    }

    /// <summary>
    /// 会员资讯
    /// </summary>
    public class UserInfo
    {
        public BankInfo BankInfo { get; set; }
    }

    /// <summary>
    /// 会员银行账户: 卡号, 开户人, 银行
    /// </summary>
    public class BankInfo
    {
        public string AccNo { get; set; }
        public string AccName { get; set; }
        public string PaymentTypeName { get; set; }
    }
}
