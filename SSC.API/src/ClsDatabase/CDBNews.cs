/*
 * Reads the shown announcements (status 是) from table news through CDBServer.Query and copies each
 * row into a News object, keeping the order of sort, then newest date_time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Utity.Entity;

namespace ClsDatabase
{
    /// <summary>
    /// 公告 (table news; news_type 1 = 一般公告, 2 = 弹窗公告; status 是 = shown)
    /// </summary>
    public class CDBNews : CDBServer
    {
        /// <summary>
        /// 所有显示中的公告, by sort and then newest first.
        /// </summary>
        public List<News> GetAllNews()
        {
            List<News> list = new List<News>();
            // The id tiebreak keeps the order fixed when sort and date_time are equal.
            foreach (DataRow dr in Query("SELECT * FROM news WHERE status = '是' ORDER BY sort, date_time DESC, id DESC").Rows)
            {
                // Convert.ToInt32 throws on a DBNull in sort, id, company_id or news_type, while
                // Convert.ToString turns a DBNull into an empty string.
                list.Add(new News()
                {
                    sort = Convert.ToInt32(dr["sort"]),
                    id = Convert.ToInt32(dr["id"]),
                    company_id = Convert.ToInt32(dr["company_id"]),
                    news_title = Convert.ToString(dr["news_title"]),
                    news_content = Convert.ToString(dr["news_content"]),
                    status = Convert.ToString(dr["status"]),
                    date_time = Convert.ToString(dr["date_time"]),
                    news_type = Convert.ToInt32(dr["news_type"])
                });
            }
            return list;
        }
    }
}
