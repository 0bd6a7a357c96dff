/*
 * A plain property bag for one announcement, with no logic; status and date_time stay raw strings,
 * so any parsing falls to callers.
 */
namespace Utity.Entity
{
    /// <summary>
    /// 公告
    /// </summary>
    public class News
    {
        public int sort { get; set; }
        public int id { get; set; }
        public int company_id { get; set; }
        public string news_title { get; set; }
        public string news_content { get; set; }
        public string status { get; set; }
        public string date_time { get; set; }
        /// <summary>
        /// 1 = 一般公告, 2 = 弹窗公告
        /// </summary>
        public int news_type { get; set; }
    }
}
