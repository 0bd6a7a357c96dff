/*
 * One message for a user: id, user, type, title, content and time, all as strings.
 */
using System.ComponentModel.DataAnnotations;

namespace SSC.Entity.Models.ViewModel
{
    public class UserMessageModel
    {
        public string id { get; set; }
        public string user_id { get; set; }
        public string message_type { get; set; }
        public string message_title { get; set; }
        public string message_content { get; set; }


        public string date_time { get; set; }
    }
}
