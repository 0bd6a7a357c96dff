/*
 * One chat entry: id, numeric type, creation time as a string, user ID, nickname and content.
 */
using System;

namespace SSC.Entity.Redis
{
    public class ChatContent
    {
        public string id { get; set; }
        public int Type { get; set; }
        public string CreatedTime { get; set; }
        public string UserId { get; set; }
        public string NickName { get; set; }
        public string Content { get; set; }
    }
}
