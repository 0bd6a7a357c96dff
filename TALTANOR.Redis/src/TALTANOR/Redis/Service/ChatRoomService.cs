/*
 * Runs a chat room on a Redis list: a post is checked, turned into a JSON ChatContent and appended
 * to the list "ChatContent", and readers page, count and delete entries from that list.
 * InsertChatContent calls ValidateUser for ban, deposit and display name, then ValidateMessage for
 * text or ValidateImage for a data-URL image, both of which first pass the per-user two-second
 * limit in CheckChatPeriod. Images are decoded to a temporary file to check their size, then
 * posted to an HTTP upload service whose returned URL becomes the content. All instances share one
 * RedisHelper, the keyword list and the last-post times, which are static.
 */
using TALTANOR.Entity.Redis;
using TALTANOR.Redis.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web;
using ClsDatabase;
using log4net;
using Microsoft.Security.Application;
using Newtonsoft.Json;
using StackExchange.Redis;
using System.Net.Http;

namespace TALTANOR.Redis.Service
{
    public class ChatRoomService
    {
        private static ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Maps user id to the time of that user's last attempt; shared by all instances.
        /// </summary>
        private static Hashtable htChatLastTime = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
        private static string ChatRoomFilePath = System.Configuration.ConfigurationManager.AppSettings["ChatRoomFilePath"];
        private static string ChatRoomImageUploadToken = System.Configuration.ConfigurationManager.AppSettings["ChatRoomImageUploadToken"];
        private static string ChatRoomImageUploadAPI = System.Configuration.ConfigurationManager.AppSettings["ChatRoomImageUploadAPI"];
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Replaced by each constructor call; ValidateMessage reads whatever list the latest
        /// instance loaded.
        /// </summary>
        private static List<string> IrregularContent = new List<string>();
        static RedisHelper _redisHelper = new RedisHelper();

        public ChatRoomService()
        {
            string irregularKeyWord = string.Empty;
            // Cache first: the keyword list lives in Redis for 60 minutes, then is reloaded from
            // the database config, falling back to the built-in list when that is empty.
            if (_redisHelper.Exists("ChatIrregularKeyword"))
            {
                irregularKeyWord = _redisHelper.Get("ChatIrregularKeyword");
                // An empty entry, as from a doubled comma, would match every message, since
                // IndexOf of an empty string is 0.
                IrregularContent = irregularKeyWord.Split(',').ToList();
            }
            else
            {
                CDBSystem_config mblogic = new CDBSystem_config();
                irregularKeyWord = mblogic.GetInfo("CHAT_IRREGULAR_KEYWORD");
                if (string.IsNullOrEmpty(irregularKeyWord))
                {
                    irregularKeyWord = "黑平台,返佣,日返,代客操盘,代理,黑平台,返佣,加群,+群,高返佣,头寸,打包,手续费,黑公司,加Q,加q,+q,+Q,私聊,加V,加v,+v,+V,+微,加微";
                }
                // Stored through Set, so it is JSON-encoded, and Get above decodes it back to the
                // plain comma-separated text.
                _redisHelper.Set("ChatIrregularKeyword", irregularKeyWord, 60);
                IrregularContent = irregularKeyWord.Split(',').ToList();
            }
        }

        public string GetChatContentKey(string userId)
        {
            // Same id format as InsertChatContent: user id followed by 14 digits of local time to
            // the second.
            return $"{userId}{DateTime.Now.ToString("yyyyMMddHHmmss")}";

        }
        /// <summary>
        /// 保存聊天记录
        /// </summary>
        /// <param name="type">消息类型</param>
        /// <param name="userId">用户ID</param>
        /// <param name="msg">发言信息</param>
        /// <returns></returns>
        public ResultViewModel InsertChatContent(int type, string userId, string msg)
        {
            ResultViewModel ret = new ResultViewModel();
            var chatContent = new ChatContent();
            try
            {
                ret = ValidateUser(userId);
                if (!ret.success) {
                    return ret;
                }
                // On success ValidateUser returns the display name in Message.
                chatContent.NickName = ret.Message;

                switch (type)
                {
                    // Type 0 is text and 1 is an image; any other type skips validation and keeps
                    // ValidateUser's result, whose data is null, so the stored content is an empty
                    // string.
                    case 0:
                        ret = ValidateMessage(userId, msg);
                            break;
                    case 1:
                        ret = ValidateImage(userId, msg);
                        break;
                    default:
                        break;
                }
                if (ret.success) {
                    var redis = new RedisHelper();
                    var date = DateTime.Now;
                    // The id has one-second resolution; the two-second check in the validators
                    // keeps text and image posts by one user from sharing it.
                    chatContent.id = $"{userId}{date.ToString("yyyyMMddHHmmss")}";
                    chatContent.Type = type;
                    chatContent.UserId = userId;
                    chatContent.Content = Convert.ToString(ret.data);
                    // This 17-character layout is what TransToChatContent slices when reading
                    // back.
                    chatContent.CreatedTime = date.ToString("yyyyMMdd HH:mm:ss");
                    // The list gets a ten-second TTL reset on every push, so it expires ten
                    // seconds after the latest post.
                    redis.SetList("ChatContent", JsonConvert.SerializeObject(chatContent), TimeSpan.FromSeconds(10));
                }             
            }
            catch(Exception ex) {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                ret.success = false;
                // Any exception, from validation or from Redis, becomes this generic failure.
                ret.Message = "发言出现异常，请重新发言";
            }
            return ret;
        }

        private ResultViewModel ValidateUser(string userId)
        {
            ResultViewModel ret = new ResultViewModel();
            try
            {
                ret.success = true;
                CDBUser mblogic = new CDBUser();
                var userInfo = mblogic.GetUserInfos(userId, "is_ban_chatroom,user_name");

                // A value of "1" bans the user; this check runs before the deposit query.
                if (userInfo["is_ban_chatroom"].Equals("1"))
                {
                    ret.success = false;
                    ret.type = 1;
                    ret.Message = "已被设置为限制发言，请联系客服";
                    return ret;
                }

                CDBReport reportLogic = new CDBReport();
                var depositAmount = reportLogic.GetUserTotalDepositMoneyByID(userId);
                CDBSystem_config mLogic = new CDBSystem_config();
                var topUpAmount = Convert.ToDouble(mLogic.GetInfo("CHAT_MET_TOPUP_AMOUNT"));

                // Total deposits below the configured threshold block posting: with a threshold of
                // 100, deposits of 99.5 fail and 100 passes.
                if (depositAmount < topUpAmount)
                {
                    ret.success = false;
                    ret.type = 1;
                    ret.Message = $"抱歉，您的充值金额不足 {topUpAmount} 元，不能发言。";
                    return ret;
                }

                string userName = string.Empty;
                if (!Convert.IsDBNull(userInfo["user_name"]))
                {
                    userName = Convert.ToString(userInfo["user_name"]);
                }

                // A null, DBNull or blank user name falls back to the user id as the display name.
                if (string.IsNullOrWhiteSpace(userName))
                {
                    ret.Message = userId;
                }
                else {
                    ret.Message = userName;

                }
            }
            catch(Exception ex)
            {
                // On an exception Message stays null and type stays 0, so the caller sees a
                // failure without text.
                ret.success = false;
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
            }
            return ret;
        }
        /// <summary>
        /// 验证发言信息
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public ResultViewModel ValidateMessage(string userId, string message)
        {
            ResultViewModel ret = new ResultViewModel();
            try
            {
                // The rate check comes first and records the attempt even when a later check
                // rejects the message.
                if (!CheckChatPeriod(userId))
                {
                    ret.success = false;
                    ret.type = 1;
                    ret.Message = "发言速度太快,请稍等";
                    return ret;
                }

                if (!string.IsNullOrWhiteSpace(message))
                {
                    message = message.Trim();
                    // Length is counted after trimming, so 100 characters plus surrounding spaces
                    // still pass.
                    if (message.Length > 100)
                    {
                        ret.success = false;
                        ret.type = 1;
                        ret.Message = "超过限制字数";
                        return ret;
                    }
                }

                // Any keyword found as a substring rejects the whole message; the check sees the
                // text before HTML sanitizing.
                bool result = IrregularContent.Any(n => message.IndexOf(n) != -1);
                if (result)
                {
                    ret.success = false;
                    ret.type = 1;
                    ret.Message = "抱歉，您输入的内容包含敏感词";
                    return ret;
                }
                // Sanitizing runs last, so the stored and returned text is the AntiXSS-cleaned
                // fragment.
                message = Sanitizer.GetSafeHtmlFragment(message);
                ret.success = true;
                ret.type = 0;
                ret.Message = message;
                // InsertChatContent stores data; Message carries the same text.
                ret.data = message;
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                ret.success = false;
            }
            return ret;
        }

        /// <summary>
        /// 验证图片
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="base64"></param>
        /// <returns></returns>
        public ResultViewModel ValidateImage(string userId, string base64)
        {
            ResultViewModel ret = new ResultViewModel();
            try
            {
                if (!CheckChatPeriod(userId))
                {
                    ret.success = false;
                    ret.type = 1;
                    ret.Message = "发言速度太快,请稍等";
                    return ret;
                }

                // One folder per day under the configured path.
                string imgPath = $"{ChatRoomFilePath}\\{DateTime.Now.ToString("yyyyMMdd")}";
                // The Guid keeps two uploads in the same second apart.
                string fileName = $"{DateTime.Now.ToString("yyyyMMddHHmmss")}{Guid.NewGuid().ToString("N")}.jpg";
                // Errors are swallowed inside; a failed write leaves no file, FileInfo.Length
                // below then throws, and the catch turns that into failure.
                Base64StringToImage(imgPath, fileName, base64);
                string filePath = $"{imgPath}\\{fileName}";

                FileInfo imgInfo = new FileInfo(filePath);
                // 2097152 bytes is 2 MiB (2 × 1024 × 1024); the size measured is that of the file
                // written by Base64StringToImage, which re-encodes the image as PNG.
                if (imgInfo.Length > 2097152)
                {
                    File.Delete(filePath);
                    ret.success = false;
                    ret.type = 1;
                    ret.Message = "图片超过限制";
                    return ret;
                }
                // The local file serves only the size check and is deleted either way.
                File.Delete(filePath);

                // The original base64 text, not the re-encoded file, is posted to the upload
                // service.
                string imgUrl=uploadImg(base64);
                byte[] imgBuffer = Convert.FromBase64String(base64.Split(',')[1]);
                using (var ms = new System.IO.MemoryStream(imgBuffer))
                {
                    // Image.FromStream throws for bytes that are not an image, and the catch turns
                    // that into failure.
                    Image.FromStream(ms).Dispose();
                }

                ret.success = true;
                // type 1 with success marks an image record, as ResultViewModel describes.
                ret.type = 1;
                ret.Message = imgUrl;
                ret.data = imgUrl;

            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
                ret.success = false;
            }
            return ret;
        }

        private bool CheckChatPeriod(string userId)
        {
            bool ret = true;
            try {
                DateTime now = DateTime.Now;

                // The check and the update are made under one lock, so of two first posts at once
                // only one is let through.
                lock (htChatLastTime.SyncRoot)
                {
                    // A user's first post is allowed and only records the time.
                    if (!htChatLastTime.ContainsKey(userId))
                    {
                        htChatLastTime.Add(userId, DateTime.Now);
                    }
                    else
                    {
                        // The time goes through its string form, which drops fractions of a
                        // second: a last post at 10.9 s is read as 10 s, so a new one at 12.1 s
                        // passes with 2.1 s measured.
                        DateTime thisTime = DateTime.Parse(Convert.ToString(htChatLastTime[userId]));
                        if ((now - thisTime).TotalSeconds < 2)
                        {
                            // Under two seconds rejects, yet the time is still updated below, so
                            // each attempt restarts the window.
                            ret = false;
                        }
                        htChatLastTime[userId] = DateTime.Now;
                    }
                }
            }
            catch (Exception ex) {
                // On an exception ret stays true and the post is allowed.
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
            }
            return ret;
        }


        private string uploadImg(string base64)
        {
            var request = (HttpWebRequest)WebRequest.Create(ChatRoomImageUploadAPI);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // ParseQueryString on an empty string yields a collection whose ToString URL-encodes
            // the pairs, as the form content type needs.
            NameValueCollection postParams = HttpUtility.ParseQueryString(string.Empty);
            postParams.Add("token", ChatRoomImageUploadToken);
            postParams.Add("imageBase64", base64);
            var bytes = Encoding.UTF8.GetBytes(postParams.ToString());

            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }

            //发送POST请求到服务器并读取服务器返回信息
            string responseData = string.Empty;
            // A non-success HTTP status throws WebException here, which ValidateImage catches.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();                    
            using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
            {
                responseData = streamReader.ReadToEnd();
            }

            var resultData = JsonConvert.DeserializeObject<ResultViewModel>(responseData);
            // The service's reply is read as a ResultViewModel, and its data is taken as the image
            // URL.
            return Convert.ToString(resultData.data);

        }

        protected void Base64StringToImage(string path, string fileName, string strbase64)
        {
            try
            {
                // The input is a data URL whose second comma-separated part is the base64 payload;
                // text without a comma throws IndexOutOfRangeException, which is only logged.
                byte[] imgBuffer = Convert.FromBase64String(strbase64.Split(',')[1]);
                //转为图片
                // 定义一个内存流类，指向上面定义的缓冲区
                using (var ms = new System.IO.MemoryStream(imgBuffer))
                {
                    // 定义Image，表示上面定义的图片
                    using (Image img = Image.FromStream(ms))
                    {
                        if (!Directory.Exists(path))
                        {
                            // CreateDirectory also makes any missing parent folders.
                            Directory.CreateDirectory(path);
                        }
                        //保存到本地
                        img.Save($"{path}\\{fileName}", System.Drawing.Imaging.ImageFormat.Png);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Debug(ex.StackTrace);
                logger.Debug(ex.Message);
            }
        }

        /// <summary>
        /// 加载聊天记录
        /// </summary>
        /// <returns></returns>
        public List<ChatContent> LoadChatContent()
        {
            List<string> contents = new List<string>();
            if (_redisHelper.Exists("ChatContent"))
            {
                // The last 40 entries, oldest first.
                contents = _redisHelper.GetList("ChatContent",40);
            }

            return contents.ConvertAll(TransToChatContent);
        }

        private ChatContent TransToChatContent(string msg)
        {
            var t = JsonConvert.DeserializeObject<ChatContent>(msg);
            var dateTime = t.CreatedTime;
            // Slices the stored "yyyyMMdd HH:mm:ss" text: positions 4-5 month, 6-7 day, 9-10 hour,
            // 12-13 minute and 15-16 second give "MM/dd HH:mm:ss"; a shorter string throws
            // ArgumentOutOfRangeException.
            t.CreatedTime = $"{dateTime.Substring(4, 2)}/{dateTime.Substring(6, 2)} {dateTime.Substring(9, 2)}:{dateTime.Substring(12, 2)}:{dateTime.Substring(15, 2)}";
            return t;
        }

        /// <summary>
        /// 分页加载聊天记录
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="fromIndex"></param>
        /// <param name="pageCount"></param>
        /// <returns></returns>
        public List<ChatContent> GetRangeChatContent(string userId, int fromIndex, int pageCount)
        {            
            List<string> contents = new List<string>();
            if (_redisHelper.Exists("ChatContent"))
            {
                // Indices count from the oldest entry at 0.
                contents = _redisHelper.GetRangeList("ChatContent", fromIndex,pageCount);
            }

            List<ChatContent> chatList = contents.ConvertAll(TransToChatContent);

            List<ChatContent> ret = new List<ChatContent>();

            // Filtering happens after paging, so a page for one user can hold fewer than pageCount
            // entries; a blank userId returns the page unfiltered.
            if (!string.IsNullOrWhiteSpace(userId))
            {
                foreach (ChatContent ct in chatList)
                {
                    if (ct.UserId.Equals(userId))
                    {
                        ret.Add(ct);
                    }
                }
            }
            else
            {
                ret = chatList;
            }
            return ret;
        }

        /// <summary>
        /// 获取聊天记录总数
        /// </summary>
        /// <returns></returns>
        public int GetChatCount(string userId)
        {
            // A missing key reads as an empty list and counts 0, so no Exists check is needed.
            List<string> contents = _redisHelper.GetAllList("ChatContent");
            List<ChatContent> chatList = contents.ConvertAll(TransToChatContent);

            List<ChatContent> ret = new List<ChatContent>();

            // Same filter as GetRangeChatContent, but over the whole list, deserializing every
            // entry.
            if (!string.IsNullOrWhiteSpace(userId))
            {
                foreach (ChatContent ct in chatList)
                {
                    if (ct.UserId.Equals(userId))
                    {
                        ret.Add(ct);
                    }
                }
            }
            else
            {
                ret = chatList;
            }
            return ret.Count;
        }

        public string DeleteChatContent(string id) {

            if (_redisHelper.Exists("ChatContent"))
            {
                // A position in this list matches the Redis index because GetAllList reads the
                // whole list in order.
                var contents = _redisHelper.GetAllList("ChatContent").ConvertAll(TransToChatContent);
                for (int i = 0; i < contents.Count;i++) {
                    if (contents[i].id .Equals( id)) {
                        // Only the first entry with this id is removed.
                        _redisHelper.DeleteByIndex("ChatContent", i);
                        return id;
                    }
                }
            }
            // An empty string means no entry had this id or the list is absent.
            return string.Empty;
        }
    }
}
