using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Http;
using Mono.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SSC.API.Tests
{
    /// <summary>
    /// The web application in memory, joined by the same WebApiConfig.Register as at start, over a
    /// fresh database made from App_Data/schema.sql.
    /// </summary>
    public static class Api
    {
        private static readonly HttpClient Client;
        private static int _users;

        static Api()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ssc-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
            using (var conn = new SqliteConnection("Data Source=" + Path.Combine(dir, "ssc.db")))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
                cmd.ExecuteNonQuery();
            }
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            Client = new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost/api/") };
        }

        public static HttpResponseMessage Send(HttpMethod method, string path, object body = null, string jwt = null)
        {
            var request = new HttpRequestMessage(method, path);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            if (jwt != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", jwt);
            return Client.SendAsync(request).Result;
        }

        public static JObject Get(string path, string jwt = null)
        {
            return Read(Send(HttpMethod.Get, path, null, jwt));
        }

        public static JObject Post(string path, object body, string jwt = null)
        {
            return Read(Send(HttpMethod.Post, path, body, jwt));
        }

        public static JObject Read(HttpResponseMessage response)
        {
            return JObject.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// A new member, registered and signed in through the account routes; returns the JWT.
        /// </summary>
        public static string NewMember(out string userId, string password = "abc12345")
        {
            userId = "member" + (++_users) + DateTime.Now.ToString("HHmmss");
            var created = Post("account/create-account", new { user_id = userId, password = password, password_confirm = password, mobile = "13812345678" });
            Assert.Equal(200, (int)created["status_code"]);
            return SignIn(userId, password);
        }

        public static string SignIn(string userId, string password)
        {
            var signedIn = Post("account/sign-in", new { user_id = userId, password = password, login_type = 0 });
            Assert.Equal(200, (int)signedIn["status_code"]);
            return (string)signedIn["result"]["token"];
        }

        /// <summary>
        /// Waits until the lottery's current issue takes bets for 15 s more, by the server's clock:
        /// it has whole seconds, and a bet at StartTime itself is refused.
        /// </summary>
        public static void WaitOpen(int lottery_id)
        {
            while (true)
            {
                var ls = new mibelio.Plan.LotteryPlan(lottery_id).getCurrentLotterySchedule();
                var now = ClsDatabase.CDBServer.GetServerCurrentTime();
                if (now > ls.StartTime && (ls.EndTime - now).TotalSeconds > 15) return;
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Runs SQL against the test database, for arranging what no route sets (money, draws).
        /// </summary>
        public static object Sql(string sql, params object[] args)
        {
            return new ClsDatabase.CDBServer().Scalar(sql, args);
        }
    }
}
