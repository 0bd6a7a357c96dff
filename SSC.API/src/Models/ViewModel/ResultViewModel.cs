namespace SSC.API.Models.ViewModel
{
    /// <summary>
    /// Shared reply shape; data is serialized as whatever object is assigned to it.
    /// </summary>
    public class ResultViewModel
    {
        /// <summary>
        /// 请求是否成功
        /// </summary>
        public bool success { get; set; }
        /// <summary>
        /// 请求结果讯息
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 回传资料
        /// </summary>
        public object data { get; set; }
    }

}
