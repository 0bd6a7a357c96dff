using System.Collections.Generic;

namespace mibelio
{
    /// <summary>
    /// 下注结果. The engines answer result yes/no with the message, the frozen money and the
    /// balance (and, in credit mode, each bet's order id and odds); the betting servers answer
    /// success with the object sent to the client.
    /// </summary>
    public class ResultObj
    {
        public bool success;
        public object result_object;
        public string message;
        public string result;
        public string money_dongjie;
        public string userMoney;
        public List<string> ids = new List<string>();
        public List<double> odds = new List<double>();

        public ResultObj(bool success, object result_object, string message)
        {
            this.success = success;
            this.result_object = result_object;
            this.message = message;
            this.result = success ? "yes" : "no";
        }
    }
}
