/*
 * Wraps one StackExchange.Redis connection per instance and exposes string, list and key commands
 * over it, storing objects as UTF-8 JSON. Every command goes through _db, which calls GetDatabase
 * and so GetConnection, so a dropped multiplexer is replaced under a lock before the command is
 * sent. Serialize and Deserialize form a pair: Set writes JSON bytes and Get reads them back,
 * while the list methods store raw strings that callers encode themselves. The server address and
 * password come from app settings, read once per process.
 */
using StackExchange.Redis;
using System.Configuration;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace TALTANOR.Redis
{
    public class RedisHelper
    {
        /// <summary>
        /// Read once when the type is first used; the constructor and GetConnection both append the
        /// password to it.
        /// </summary>
        private static string ConnectionString = ConfigurationManager.AppSettings["RedisServer"];
        private static string Pwd= ConfigurationManager.AppSettings["RedisServerPwd"];
        /// <summary>
        /// volatile so the unlocked check in GetConnection sees a multiplexer written by another
        /// thread under the lock.
        /// </summary>
        private volatile IConnectionMultiplexer _connection;
        /// <summary>
        /// Taken from the current connection at each use, so it follows GetConnection when that
        /// replaces a dropped multiplexer.
        /// </summary>
        private IDatabase _db => GetDatabase();
        public RedisHelper()
        {
            string configuration = $"{ConnectionString},password={Pwd}";
            // Connects eagerly; every command afterwards still passes through GetConnection.
            _connection = ConnectionMultiplexer.Connect(configuration);
        }

        public static IServer RedisServer;
        private readonly object _lock=new object();
        protected IConnectionMultiplexer GetConnection()
        {
            // Fast path without the lock while the current multiplexer is connected.
            if (_connection != null && _connection.IsConnected) {
                return _connection;
            }

            lock (_lock)
            {
                // Checked again inside the lock: a thread that waited here finds the multiplexer
                // another thread just rebuilt and keeps it instead of replacing it again.
                if (_connection != null && _connection.IsConnected)
                {
                    return _connection;
                }

                if (_connection != null)
                {
                    // The disconnected multiplexer is disposed before being replaced.
                    _connection.Dispose();
                }

                _connection = ConnectionMultiplexer.Connect($"{ConnectionString},password={Pwd}");
            }
            return _connection;
        }


        public IDatabase GetDatabase(int? db = null)
        {
            // -1 asks the library for the default database of the configuration; a number picks
            // that database.
            return GetConnection().GetDatabase(db ?? -1);
        }

        /// <summary>
        /// 判断某个数据是否已经被缓存
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public virtual bool Exists(string key)
        {
            return _db.KeyExists(key);
        }

        /// <summary>
        /// 删除单个key
        /// </summary>
        /// <param name="key">redis key</param>
        /// <returns>是否删除成功</returns>
        public bool Remove(string key)
        {
            return _db.KeyDelete(key);
        }

        public async Task SetAsync(string key, object value)
        {
            await _db.StringSetAsync(key, Serialize(value));
        }

        public async Task<object> GetAsync(string key)
        {
            return await _db.StringGetAsync(key);
        }

        /// <summary>
        /// 自增1
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public long Increment(string key)
        {
            // FireAndForget sends INCR without awaiting the reply; Redis treats a missing key as 0
            // before incrementing.
            return _db.StringIncrement(key, flags: CommandFlags.FireAndForget);
        }

        public long Decrement(string key, string value)
        {
            // Decrements a field inside the hash at key; FireAndForget means the reply is not
            // awaited.
            return _db.HashDecrement(key, value, flags: CommandFlags.FireAndForget);
        }


        public virtual void Set(string key, object data, int cacheTime)
        {
            if (data == null)
            {
                // Null data stores nothing and leaves any existing value and its expiry untouched.
                return;
            }
            byte[] value = Serialize(data);
            // cacheTime is in minutes: 60 gives a one-hour TTL.
            TimeSpan expiry = TimeSpan.FromMinutes(cacheTime);
            _db.StringSet(key, value, expiry);
        }

        /// <summary>
        /// 写入缓存
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="expiry"></param>
        /// <param name="when"></param>
        /// <param name="flags"></param>
        public virtual void Set(string key, object value, TimeSpan? expiry = null, When when = When.Always, CommandFlags flags = CommandFlags.None)
        {
            // A null expiry stores without a TTL; When.NotExists writes only if the key is absent.
            _db.StringSet(key, Serialize(value), expiry, when, flags);
        }

        /// <summary>
        /// 对list建立缓存
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        /// <param name="expiry"></param>
        /// <param name="when"></param>
        /// <param name="flags"></param>
        public virtual void SetList(string key, string data, TimeSpan? expiry = null, When when = When.Always, CommandFlags flags = CommandFlags.None)
        {
            // Appends to the tail, so list order is insertion order, oldest first; When.Exists
            // would push only onto an existing list.
            _db.ListRightPush(key, data, when, flags);
            if (expiry.HasValue)
            {
                // The TTL applies to the whole list and is set again after each push, so each
                // append restarts the countdown.
                _db.KeyExpire(key, expiry, flags);
            }
        }


        /// <summary>
        /// 读取缓存
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public virtual string Get(string key)
        {
            // Values written by Set are JSON, so a stored string comes back without its
            // surrounding quotes; a missing key gives null.
            return Deserialize<string>(_db.StringGet(key));
        }

        public virtual List<string> GetList(string key, int rowCount)
        {
            var data = new List<string>();

            var allLength = Convert.ToInt32(_db.ListLength(key));

            // Caps the count at the list length: length 50 with rowCount 40 reads indices 10 to
            // 49, the newest 40 in oldest-first order, while length 25 reads 0 to 24; an empty
            // list reads nothing.
            if (allLength < rowCount) rowCount = allLength;

            for (int i = allLength - rowCount; i < allLength; i++)
            {
                // One LINDEX round trip per item.
                data.Add(_db.ListGetByIndex(key, i));
            }

            return data;
        }

        public virtual List<string> GetAllList(string key)
        {
            var data = new List<string>();

            foreach (string x in _db.ListRange(key))
            {
                data.Add(x);
            }

            return data;
        }

        public virtual List<string> GetRangeList(string key, int fromIndex, int pageCount)
        {
            var data = new List<string>();

            // The LRANGE stop is inclusive: fromIndex 20 and pageCount 10 read 20 to 29. With
            // fromIndex 0 and pageCount 0 the stop is -1, which Redis reads as the last element.
            foreach (string x in _db.ListRange(key, fromIndex, fromIndex + pageCount - 1))
            {
                data.Add(x);
            }

            return data;
        }

        public virtual int GetChatCount(string key)
        {
            // A missing key has length 0.
            return Convert.ToInt32(_db.ListLength(key));
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="serializedObject"></param>
        /// <returns></returns>
        protected virtual T Deserialize<T>(byte[] serializedObject)
        {
            if (serializedObject == null)
            {
                // A missing key converts to a null byte array, giving default(T).
                return default(T);
            }
            string result = Encoding.UTF8.GetString(serializedObject);
            return JsonConvert.DeserializeObject<T>(result);
        }   

        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="data"></param>
        private byte[] Serialize(Object data)
        {
            // A string abc becomes the five characters "abc" with quotes, which is what
            // Deserialize<string> expects.
            var jsonString = JsonConvert.SerializeObject(data);
            return Encoding.UTF8.GetBytes(jsonString);
        }

        public virtual EndPoint[] GetEndPoints()
        {
            // Uses the field as it stands, without the reconnect in GetConnection.
            return _connection.GetEndPoints();
        }

        /// <summary>
        /// 根据索引删除List指定值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public void DeleteByIndex(string key, int index)
        {
            // The item is first overwritten with a unique marker, so that only this position is
            // removed and not every item of the same value.
            string marker = Guid.NewGuid().ToString();
            // An index past either end makes LSET fail with a server error before anything is
            // removed; a negative index counts from the tail.
            _db.ListSetByIndex(key, index, marker);
            // Count 1 removes only the first match from the head.
            _db.ListRemove(key, marker, 1, CommandFlags.None);
        }
    }
}
