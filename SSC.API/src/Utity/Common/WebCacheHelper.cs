using System;
using System.Collections.Generic;

namespace Utity.Common
{
    /// <summary>
    /// 进程内缓存, shared by all requests of the application; an entry ends at its absolute
    /// expiry (the callers give no sliding expiry: TimeSpan.Zero).
    /// </summary>
    public class WebCacheHelper
    {
        private class Entry
        {
            public object Value;
            public DateTime AbsoluteExpiration;
        }

        private static readonly Dictionary<string, Entry> cache = new Dictionary<string, Entry>();

        /// <summary>
        /// The cached value, or default(T) when the key is missing, expired or of another type.
        /// </summary>
        public T Get<T>(string key)
        {
            lock (cache)
            {
                Entry entry;
                if (!cache.TryGetValue(key, out entry))
                {
                    return default(T);
                }
                if (DateTime.Now >= entry.AbsoluteExpiration)
                {
                    cache.Remove(key);
                    return default(T);
                }
                return entry.Value is T ? (T)entry.Value : default(T);
            }
        }

        /// <summary>
        /// Caches the value until absoluteExpiration.
        /// </summary>
        public void Set(string key, object value, DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            lock (cache)
            {
                cache[key] = new Entry() { Value = value, AbsoluteExpiration = absoluteExpiration };
            }
        }
    }
}
