// Stand-in for the SMS gateway's web service client (service reference SMSSendService,
// SMSWebServiceSoapClient.SendSMS), which cannot be had here: it sends nothing and logs each
// message it is given (log4net, so a run shows it in the server's output).
using log4net;

namespace mibelio.SMSSendService
{
    public class SMSWebServiceSoapClient
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(SMSWebServiceSoapClient));

        public void SendSMS(string account, string company_code, string template_id, string company_name, string mobile, string content)
        {
            logger.Info(string.Format("SMS to {0} (account {1}, company {2} {3}, template {4}): {5}",
                mobile, account, company_code, company_name, template_id, content));
        }
    }
}
