/*
 * Checks the system routes for withdrawing to the bound bank card, listing and reading the three
 * wallet balances, and moving money between the balance and a wallet. It also checks the welcome
 * SMS sent on registration. Member sets up the state withdrawals need. Money and OrderTable read
 * back the balance and the current month's money orders each move writes, so tests check both the
 * balance and the recorded order_type, amount and balance after.
 */
using System;
using System.Linq;
using log4net.Appender;
using Newtonsoft.Json.Linq;
using SSC.API.Common;
using SSC.API.Service;
using SSC.Entity.Models.APIViewModel.System;
using Xunit;

namespace SSC.API.Tests
{
    public class SystemTests
    {
        /// <summary>
        /// A member with 100 on the balance, fund password 123456 and a bound bank card.
        /// </summary>
        private static string Member(out string userId)
        {
            string jwt = Api.NewMember(out userId);
            // bank_password holds the MD5 made by Security.Md5, the stored form the withdraw check
            // compares the given fund password against.
            Api.Sql("UPDATE users SET user_money = 100, bank_password = @p1, bank_name = '工商银行', bank_number = '6222020200112233' WHERE user_id = @p0",
                userId, Security.Md5("123456"));
            return jwt;
        }

        private static double Money(string userId)
        {
            return Convert.ToDouble(Api.Sql("SELECT user_money FROM users WHERE user_id = @p0", userId));
        }

        private static string OrderTable()
        {
            // Orders written by the services use the server's current time, so the month table is
            // named from it too.
            return ClsDatabase.CDBMoney_order.TableName(ClsDatabase.CDBServer.GetServerCurrentTime());
        }

        [Fact]
        public void BankWithdrawTakesTheMoneyAndRecordsAWithdrawOrder()
        {
            string userId;
            string jwt = Member(out userId);
            var body = Api.Post("system/bank-withdraw", new { flag = "withdraw", withdraw_amount = "30", withdraw_password = "123456" }, jwt);
            Assert.Equal(200, (int)body["status_code"]);
            Assert.Equal(70, Money(userId));
            // Order type 1 for the withdrawal, -30 as the amount and 70 as the balance left after
            // it, joined into one string with SQLite's || operator.
            Assert.Equal("1|-30.0|70.0", Api.Sql("SELECT order_type || '|' || order_money || '|' || user_money FROM " + OrderTable() + " WHERE user_id = @p0", userId));
        }

        [Fact]
        public void BankWithdrawRefusesBadFlagPasswordAmountFrozenMoneyAndNoCard()
        {
            string userId;
            string jwt = Member(out userId);
            Func<object, string> refused = model =>
            {
                var body = Api.Post("system/bank-withdraw", model, jwt);
                Assert.Equal(400, (int)body["status_code"]);
                return (string)body["error"]["message"];
            };
            // Each refusal is checked in turn on the same member: wrong flag, wrong fund password,
            // missing amount, non-numeric amount, and 100.01 against a balance of 100.
            Assert.Equal("操作不合法！", refused(new { flag = "deposit", withdraw_amount = "30", withdraw_password = "123456" }));
            Assert.Equal("提款密码错误！", refused(new { flag = "withdraw", withdraw_amount = "30", withdraw_password = "654321" }));
            Assert.Equal("请输入提款金额和提款密码！", refused(new { flag = "withdraw", withdraw_password = "123456" }));
            Assert.Equal("提款金额不正确！", refused(new { flag = "withdraw", withdraw_amount = "abc", withdraw_password = "123456" }));
            Assert.StartsWith("可用余额不足", refused(new { flag = "withdraw", withdraw_amount = "100.01", withdraw_password = "123456" }));
            // an unsettled bet of 50 freezes its money: only 50 of the 100 can be taken
            Api.Sql("INSERT INTO lottery_bet (order_id, user_id, lottery_type, expect_number, bet_money, date_time) VALUES (@p0, @p1, 1, '1', 50, datetime('now'))",
                "W" + userId, userId);
            Assert.StartsWith("可用余额不足", refused(new { flag = "withdraw", withdraw_amount = "60", withdraw_password = "123456" }));
            // Clearing the card number while amount and password are valid brings out the card
            // message.
            Api.Sql("UPDATE users SET bank_number = '' WHERE user_id = @p0", userId);
            Assert.Equal("请先绑定银行卡！", refused(new { flag = "withdraw", withdraw_amount = "10", withdraw_password = "123456" }));
            // No refusal moved money: the balance is still 100.
            Assert.Equal(100, Money(userId));
        }

        [Fact]
        public void PlatformBalanceItemsListTheThreeWallets()
        {
            string userId;
            var body = Api.Get("system/platform-balance-items", Api.NewMember(out userId));
            // Wallets are listed in this fixed order: the member's own balance first, then AG and
            // POKER.
            Assert.Equal(new[] { "LOCAL", "AG", "POKER" }, body["result"].Select(i => (string)i["platform_code"]));
        }

        [Fact]
        public void TransferPlatformItemsListTheFourTransfers()
        {
            string userId;
            var body = Api.Get("system/transfer-platform-items", Api.NewMember(out userId));
            // Transfers go both ways between the balance and each of the two wallets.
            Assert.Equal(new[] { "USERTOAG", "USERTOPOKER", "AGTOUSER", "POKERTOUSER" }, body["result"].Select(i => (string)i["transfer_code"]));
        }

        [Fact]
        public void PlatformBalanceReportsEachWalletAndRefusesAnUnknownCode()
        {
            string userId;
            string jwt = Member(out userId);
            JObject local = Api.Get("system/platform-balance?platform_code=LOCAL", jwt);
            // LOCAL reports user_money, while a fresh member's AG and POKER wallets hold 0.
            Assert.Equal(100, (double)local["result"]["money"]);
            Assert.Equal(0, (double)Api.Get("system/platform-balance?platform_code=AG", jwt)["result"]["money"]);
            Assert.Equal(0, (double)Api.Get("system/platform-balance?platform_code=POKER", jwt)["result"]["money"]);
            // an empty platform_code arrives as null
            Assert.Equal("平台代码不正确！", (string)Api.Get("system/platform-balance?platform_code=", jwt)["error"]["message"]);
        }

        /// <summary>
        /// transfer-money reads the client IP from HttpContext.Current, which the in-memory host
        /// has not: the service is called through SystemService.TransferMoney as the controller does.
        /// </summary>
        [Fact]
        public void TransferMoneyMovesBetweenBalanceAndAWalletWithinWhatTheSourceHolds()
        {
            string userId;
            string jwt = Member(out userId);
            Func<string, double, JObject> transfer = (code, money) =>
                JObject.FromObject(new SystemService(jwt).TransferMoney(new TransferMoneyViewModel() { transfer_code = code, transfer_money = money }, "127.0.0.1"));
            // Trace: 100 - 40 = 60 with 40 in AG; then 15 back gives 75 and leaves 25 in AG. Both
            // moves write type-9 orders with the balance after each.
            Assert.Equal(200, (int)transfer("USERTOAG", 40)["status_code"]);
            Assert.Equal(60, Money(userId));
            Assert.Equal(40, (double)Api.Get("system/platform-balance?platform_code=AG", jwt)["result"]["money"]);
            Assert.Equal(200, (int)transfer("AGTOUSER", 15)["status_code"]);
            Assert.Equal(75, Money(userId));
            Assert.Equal("9|-40.0|60.0 9|15.0|75.0", Api.Sql("SELECT group_concat(order_type || '|' || order_money || '|' || user_money, ' ') FROM " + OrderTable() + " WHERE user_id = @p0", userId));
            // 25.01 exceeds the 25 left in AG, 75.01 exceeds the balance of 75, and 0 moves
            // nothing; all three are refused and the balance stays 75.
            Assert.Equal(400, (int)transfer("AGTOUSER", 25.01)["status_code"]);
            Assert.Equal(400, (int)transfer("USERTOPOKER", 75.01)["status_code"]);
            Assert.Equal(400, (int)transfer("USERTOAG", 0)["status_code"]);
            Assert.Equal(75, Money(userId));
        }

        [Fact]
        public void RegistrationSendsTheWelcomeSmsWhenSendingIsOn()
        {
            // The MemoryAppender keeps every logged event, so the test reads the sent SMS back
            // from the log.
            var appender = new MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(appender);
            // Sending is turned on only for this test; finally turns it off again and resets
            // log4net so the appender does not stay attached.
            Api.Sql("UPDATE system_config SET value = '是' WHERE name = 'IS_SENDSMS'");
            try
            {
                string userId;
                Api.NewMember(out userId);
                // The logged message must carry the registration mobile and name the new member.
                Assert.Contains(appender.GetEvents(), e => e.RenderedMessage.Contains("13812345678") && e.RenderedMessage.Contains("尊敬的" + userId + "，"));
            }
            finally
            {
                Api.Sql("UPDATE system_config SET value = '否' WHERE name = 'IS_SENDSMS'");
                log4net.LogManager.ResetConfiguration();
            }
        }
    }
}
