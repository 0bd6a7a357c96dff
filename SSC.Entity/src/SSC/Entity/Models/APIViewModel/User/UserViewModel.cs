namespace SSC.Entity.Models.APIViewModel.User
{
    /// <summary>
    /// 用户实体
    /// </summary>
    public class UserViewModel
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string user_id { get; set; }

        /// <summary>
        /// 用户类别
        /// </summary>
        public int user_type { get; set; }

        /// <summary>
        /// 用户编号
        /// </summary>
        public string user_number { get; set; }

        /// <summary>
        /// VIP标志
        /// </summary>
        public string vip_code { get; set; }

        /// <summary>
        /// VIP 二维码
        /// </summary>
        public string vip_code_image_url { get; set; }

        /// <summary>
        /// VIP 名称
        /// </summary>
        public string vip_name { get; set; }

        /// <summary>
        /// VIP专属客服
        /// </summary>
        public string vip_customer_service_url { get; set; }

        /// <summary>
        /// 冻结金额
        /// </summary>
        public double freeze_point { get; set; }
        /// <summary>
        /// 会员余额
        /// </summary>
        public double user_money { get; set; }

        /// <summary>
        /// 可用金额
        /// </summary>
        public double available_point { get; set; }

        /// <summary>
        /// 开户银行
        /// </summary>
        public string bank_name { get; set; }

        /// <summary>
        /// 开户姓名
        /// </summary>
        public string bank_user_name { get; set; }

        /// <summary>
        /// 银行卡号
        /// </summary>
        public string bank_number { get; set; }

        /// <summary>
        /// 加密用户ID
        /// </summary>
        public string encryt_user_id { get; set; }

        /// <summary>
        /// 加密用户类型
        /// </summary>
        public string encryt_user_type { get; set; }

        /// <summary>
        /// 加密用户编号
        /// </summary>
        public string encryt_user_number { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string user_payment_type { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public string update_time { get; set; }

        /// <summary>
        /// 停投弹窗开关
        /// </summary>
        public string is_bet_alert { get; set; }

        /// <summary>
        /// 选号弹窗开关
        /// </summary>
        public string is_show_bet_confirm { get; set; }

        /// <summary>
        /// 充值对接线上URL
        /// </summary>
        public string system_deposit_url { get; set; }
    }
}
