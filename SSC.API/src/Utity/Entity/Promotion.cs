namespace Utity.Entity
{
    /// <summary>
    /// 优惠活动
    /// </summary>
    public class Promotion
    {
        public string title { get; set; }
        public string small_pic_url { get; set; }
        public string big_pic_url { get; set; }
        /// <summary>
        /// 活动时间
        /// </summary>
        public string active_time { get; set; }
        /// <summary>
        /// 活动对象
        /// </summary>
        public string active_object { get; set; }
        /// <summary>
        /// 活动简介
        /// </summary>
        public string profile { get; set; }
        public string jump_url { get; set; }
    }
}
