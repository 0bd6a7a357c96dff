/*
 * Sends HTML mail over SMTP, with the sender name, subject and body encoded as UTF-8. Send wraps
 * its single recipient in an array and forwards it to BatchSend with no attachment. BatchSend
 * builds one MailMessage for all recipients, may attach a file, and sends it through a new
 * SmtpClient on port 587 with SSL. It reports the outcome as a bool, and SMTP failures are logged
 * at debug level and become false.
 */
using System;
using System.Text;
using System.Net.Mail;
using System.IO;
using log4net;
using System.Net;

namespace SSC.API.Service
{
    public class EmailService
    {
        private static ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public bool Send(string host, string account, string password, string mailTo, string displayName, string subject, string body)
        {
            return BatchSend(host, new string[] { mailTo }, account, password, displayName, subject, body, null);
        }

        /// <summary>
        /// Every address in toMails goes on the To line of one message, so recipients see each
        /// other. A null or empty sentFilePath means no attachment, and a path to a missing file
        /// returns false before anything is sent.
        /// </summary>
        public bool BatchSend(string host, string[] toMails, string fromAccount, string fromPassword, string displayName, string subject, string body, string sentFilePath)
        {
            string mailSendTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            MailMessage Message = new MailMessage();
            foreach (string mailTo in toMails)
            {
                // To.Add parses the address outside the try, so a malformed address raises to the
                // caller instead of yielding false.
                Message.To.Add(mailTo);
            }
            Message.From = new MailAddress(fromAccount, displayName, System.Text.Encoding.UTF8);
            Message.Subject = subject;
            Message.SubjectEncoding = System.Text.Encoding.UTF8;
            Message.Body = body;
            Message.BodyEncoding = System.Text.Encoding.UTF8;
            Message.IsBodyHtml = true;
            Message.Priority = MailPriority.High;

            if (!string.IsNullOrEmpty(sentFilePath))
            {
                if (!File.Exists(sentFilePath))
                {
                    return false;
                }
                var sendfile = new System.Net.Mail.Attachment(sentFilePath);
                Message.Attachments.Add(sendfile);
            }
            SmtpClient objSmtpClient = new SmtpClient();
            objSmtpClient.Credentials = new System.Net.NetworkCredential(fromAccount, fromPassword);
            objSmtpClient.Port = 587;
            // An empty host falls back to smtp.gmail.com, still with port 587 and SSL.
            if (string.IsNullOrEmpty(host))
            {
                host = "smtp.gmail.com";
            }
            objSmtpClient.Host = host;
            objSmtpClient.EnableSsl = true;

            try
            {
                // Send waits for the server, so a refused login or recipient reaches this catch.
                objSmtpClient.Send(Message);
                return true;
            }
            catch (SmtpException ex)
            {
                // Only SmtpException is caught; other exceptions from Send still run the finally
                // block but then reach the caller.
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                return false;
            }
            finally
            {
                Message.Dispose();
                objSmtpClient.Dispose();
            }
        }
    }
}
