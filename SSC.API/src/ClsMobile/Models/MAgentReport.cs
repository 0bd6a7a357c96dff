namespace ClsMobile.Models
{
    /// <summary>
    /// 代理盈亏报表: the member's own figures and, in the *_tuandui members, those of the team
    /// below them; cnt, user_cnt and new_user_count are counts of referred members.
    /// </summary>
    public class MAgentReport
    {
        public string cnt { get; set; }
        public decimal bet { get; set; }
        public decimal bet_tuandui { get; set; }
        public decimal return_point { get; set; }
        public decimal return_point_tuandui { get; set; }
        public decimal acount { get; set; }
        public decimal acount_tuandui { get; set; }
        public decimal return_point_other { get; set; }
        public decimal return_point_other_tuandui { get; set; }
        public decimal chongzhi { get; set; }
        public decimal chongzhi_tuandui { get; set; }
        public decimal tixian { get; set; }
        public decimal tixian_tuandui { get; set; }
        public string user_cnt { get; set; }
        public string new_user_count { get; set; }
        public decimal caijin { get; set; }
        public decimal caijin_tuandui { get; set; }
        public decimal fenhong_tuandui { get; set; }
    }
}
