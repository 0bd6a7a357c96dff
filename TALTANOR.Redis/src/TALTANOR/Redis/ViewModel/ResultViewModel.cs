/*
 * Carries an outcome: success flag, type code, display message and a payload such as chat text or
 * an image URL.
 */
namespace TALTANOR.Redis.ViewModel
{
    public class ResultViewModel
    {
        public int Code { get; set; }

        //返回是否成功
        public bool success { get; set; }

        //返回错误类型或者是聊天记录的类型 1为错误型 0为正常聊天记录 1为正常图片聊天记录
        public int type { get; set; }

        //返回前台友好显示信息
        public string Message { get; set; }

        public object data { get; set; }
    }
}
