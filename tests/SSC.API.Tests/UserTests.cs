/*
 * Covers the member profile routes: balances and frozen money, bank card binding and masking,
 * login and fund passwords, nickname, alert switches and address. It also covers messages, deposit
 * and referral links, logout and the login filters. Each test makes a fresh member and seeds what
 * it needs with direct SQL or the admin order class. It then checks the route answers and, where a
 * route writes, the stored row. Member also returns the member's user_number, which the deposit
 * and referral links carry.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace SSC.API.Tests
{
    public class UserTests
    {
        private static string Member(out string userId, out string number)
        {
            string jwt = Api.NewMember(out userId);
            number = (string)Api.Sql("SELECT user_number FROM users WHERE user_id = @p0", userId);
            return jwt;
        }

        private static void Bank(string userId)
        {
            // Binds a card straight in the users table; the masking tests rely on a
            // three-character holder name and a 19-digit card number.
            Api.Sql("UPDATE users SET bank_name = '工商银行', bank_user = '张三丰', bank_number = '6222021234567890123' WHERE user_id = @p0", userId);
        }

        private static void Bet(string userId, double money, string status = "否")
        {
            // The order id joins the user id, amount and status, so each call within a test uses a
            // different amount or status. Unlike OrderTests.Bet, this helper does not update
            // money_dongjie.
            Api.Sql("INSERT INTO lottery_bet (order_id, user_id, lottery_type, expect_number, bet_money, status, date_time) VALUES (@p0 || @p1 || @p2, @p0, 1, '1', @p1, @p2, datetime('now','localtime'))", userId, money, status);
        }

        private static void Deposit(string userId, double money)
        {
            // Records a type-6 order of the amount for the member through the admin order class;
            // user-recommend-url needs such a deposit this month.
            new ssc.myadmin.money.orderClass().add("否", "D" + userId, "6", userId, money, money, "充值", "", "", "是");
        }

        [Fact]
        public void UserShowsFrozenAndAvailableMoneyAndMaskedBank()
        {
            string userId, number;
            string jwt = Member(out userId, out number);
            Api.Sql("UPDATE users SET user_money = 100 WHERE user_id = @p0", userId);
            Bet(userId, 30);
            Bank(userId);
            var user = Api.Get("user/user", jwt)["result"];
            // freeze_point is the 30 unsettled bet and available_point is 100 - 30 = 70.
            // money_dongjie is never set here, so this frozen sum comes from the bets.
            Assert.Equal(new[] { 100.0, 30.0, 70.0 }, new[] { (double)user["user_money"], (double)user["freeze_point"], (double)user["available_point"] });
            // The holder name keeps its first character, and the card number only its last four
            // digits after 15 stars.
            Assert.Equal("张**", (string)user["bank_user_name"]);
            Assert.Equal("***************0123", (string)user["bank_number"]);
            Assert.Equal("ICBC", (string)user["user_payment_type"]);
            Assert.NotEqual(userId, (string)user["encryt_user_id"]);
            // The deposit link carries the member number and the session token JwtManager.GetToken
            // takes from the jwt.
            Assert.Equal("http://127.0.0.1:8080/deposit?id=" + number + "&token=" + JwtManager.GetToken(jwt), (string)user["system_deposit_url"]);
        }

        [Fact]
        public void UserMoneyIsTheBalanceAndTheStoredFrozenSum()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            // With no bets at all, user-money still returns 20 as bet_money, so it reads the
            // stored money_dongjie rather than summing bets.
            Api.Sql("UPDATE users SET user_money = 50, money_dongjie = 20 WHERE user_id = @p0", userId);
            var money = Api.Get("user/user-money", jwt)["result"];
            Assert.Equal(50.0, (double)money["user_money"]);
            Assert.Equal(20.0, (double)money["bet_money"]);
        }

        [Fact]
        public void UserBankListsTheBanksUntilACardIsBound()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            // 13 bank names are offered to an unbound member; once a card is stored, the route
            // answers 400.
            Assert.Equal(13, Api.Get("user/user-bank", jwt)["result"]["bank_names"].Count());
            Bank(userId);
            Assert.Equal(400, (int)Api.Get("user/user-bank", jwt)["status_code"]);
        }

        [Fact]
        public void UserBindBankBindsOnceAndRefusesAnUnequalConfirm()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            var card = new { bank_name = "招商银行", bank_user = "李四", bank_number = "6225881234567890", confirm_bank_number = "6225881234567891" };
            // Card numbers that differ in the last digit are refused with 403.
            var unequal = Api.Post("user/user-bind-bank", card, jwt);
            Assert.Equal(403, (int)unequal["status_code"]);
            Assert.Equal("两次输入银行卡号不相同", (string)unequal["error"]["message"]);
            var bound = Api.Post("user/user-bind-bank", new { card.bank_name, card.bank_user, card.bank_number, confirm_bank_number = card.bank_number }, jwt);
            Assert.Equal(200, (int)bound["status_code"]);
            // A second bind, even with a matching confirm, is refused, and the first card stays
            // stored.
            Assert.Equal(400, (int)Api.Post("user/user-bind-bank", new { card.bank_name, card.bank_user, bank_number = "6225880000000000", confirm_bank_number = "6225880000000000" }, jwt)["status_code"]);
            Assert.Equal("6225881234567890", (string)Api.Sql("SELECT bank_number FROM users WHERE user_id = @p0", userId));
        }

        [Fact]
        public void UserBankInformationMasksTheCardOrAsksToBindFirst()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            Assert.Equal("您尚未绑定银行卡，请先进行卡号绑定！", (string)Api.Get("user/user-bank-information", jwt)["error"]["message"]);
            Bank(userId);
            var info = Api.Get("user/user-bank-information", jwt)["result"];
            // This view masks differently from user/user. The card keeps its first three and last
            // three digits around 13 stars, and the name keeps its first and last characters
            // around three stars.
            Assert.Equal("622*************123", (string)info["account_number"]);
            Assert.Equal("张***丰", (string)info["account_name"]);
            Assert.Equal("工商银行", (string)info["payment_type_name"]);
        }

        [Fact]
        public void UserPasswordChangesTheLoginPasswordWhenTheOldOneIsRight()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            // A wrong old password is refused and the right one changes it; signing in with the
            // old password then answers 403 Forbidden.
            Assert.Equal(400, (int)Api.Post("user/user-password", new { old_password = "wrong123", new_password = "new12345", confirm_new_password = "new12345" }, jwt)["status_code"]);
            Assert.Equal(200, (int)Api.Post("user/user-password", new { old_password = "abc12345", new_password = "new12345", confirm_new_password = "new12345" }, jwt)["status_code"]);
            Assert.Equal(HttpStatusCode.Forbidden, Api.Send(HttpMethod.Post, "account/sign-in", new { user_id = userId, password = "abc12345", login_type = 0 }).StatusCode);
            Api.SignIn(userId, "new12345");
        }

        [Fact]
        public void UserBankPasswordIsFirstSetWithTheLoginPasswordThenWithItself()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            // The first fund password is accepted with the login password as old_password. After
            // that the login password no longer works, and the fund password itself must be given.
            Assert.Equal(200, (int)Api.Post("user/user-bank-password", new { old_password = "abc12345", new_password = "fund1234", confirm_new_password = "fund1234" }, jwt)["status_code"]);
            Assert.Equal(400, (int)Api.Post("user/user-bank-password", new { old_password = "abc12345", new_password = "fund5678", confirm_new_password = "fund5678" }, jwt)["status_code"]);
            Assert.Equal(200, (int)Api.Post("user/user-bank-password", new { old_password = "fund1234", new_password = "fund5678", confirm_new_password = "fund5678" }, jwt)["status_code"]);
            // Stored as the MD5 of the new fund password.
            Assert.Equal(Common.Security.Md5("fund5678"), (string)Api.Sql("SELECT bank_password FROM users WHERE user_id = @p0", userId));
        }

        [Fact]
        public void UserNameSetsTheNickname()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            // The nickname is URL-escaped in the query and stored in user_name as given.
            Assert.Equal(200, (int)Api.Get("user/user-name?nick_name=" + System.Uri.EscapeDataString("小明"), jwt)["status_code"]);
            Assert.Equal("小明", (string)Api.Sql("SELECT user_name FROM users WHERE user_id = @p0", userId));
        }

        [Fact]
        public void UserAlertSettingSetsBothSwitchesAndRefusesAnUnknownType()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            // Both switches are set to 0 and read back through user/user; any other type is
            // refused with 400.
            Assert.Equal(200, (int)Api.Get("user/user-alert-setting?type=bet_alert&setting=0", jwt)["status_code"]);
            Assert.Equal(200, (int)Api.Get("user/user-alert-setting?type=show_bet_confirm&setting=0", jwt)["status_code"]);
            var user = Api.Get("user/user", jwt)["result"];
            Assert.Equal("0", (string)user["is_bet_alert"]);
            Assert.Equal("0", (string)user["is_show_bet_confirm"]);
            Assert.Equal(400, (int)Api.Get("user/user-alert-setting?type=sound&setting=0", jwt)["status_code"]);
        }

        [Fact]
        public void UserAddressIsKeptShownMaskedAndRefusesStars()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            // A member with no address yet gets an empty phone.
            Assert.Equal("", (string)Api.Get("user/user-address", jwt)["result"]["phone"]);
            var posted = Api.Post("user/user-address", new { name = "王五", phone = "13812345678", address = "广东省深圳市南山区科技园" }, jwt);
            Assert.Equal(200, (int)posted["status_code"]);
            var shown = Api.Get("user/user-address", jwt)["result"];
            // The shown phone keeps its first three and last four digits; the address keeps its
            // first six characters followed by six stars.
            Assert.Equal("138****5678", (string)shown["phone"]);
            Assert.Equal("广东省深圳市******", (string)shown["address"]);
            // Posting a value that contains stars, as a shown masked value would, is refused: 403
            // for the phone and 400 for the address. The stored address stays the full text.
            Assert.Equal(403, (int)Api.Post("user/user-address", new { name = "王五", phone = "138****5678", address = "广东省深圳市南山区科技园" }, jwt)["status_code"]);
            Assert.Equal(400, (int)Api.Post("user/user-address", new { name = "王五", phone = "13812345678", address = "广东省深圳*****" }, jwt)["status_code"]);
            Assert.Equal("广东省深圳市南山区科技园", (string)Api.Sql("SELECT address FROM register_record WHERE user_id = @p0", userId));
        }

        private static string MemberWithMessages(out string userId)
        {
            string jwt = Api.NewMember(out userId);
            // Sixteen messages titled t1 to t16; t1 and t2 are read and the other 14 unread.
            for (int i = 1; i <= 16; i++)
                Api.Sql("INSERT INTO message (user_id, message_title, message_content, is_read, date_time) VALUES (@p0, @p1, 'x', @p2, datetime('now','localtime'))", userId, "t" + i, i <= 2 ? "是" : "否");
            return jwt;
        }

        [Fact]
        public void UnreadMessagesCountsTheUnreadOnes()
        {
            string userId;
            Assert.Equal(14, (int)Api.Get("user/unread-messages", MemberWithMessages(out userId))["result"]);
        }

        [Fact]
        public void UserMessageGivesFifteenAPageNewestFirst()
        {
            string userId;
            string jwt = MemberWithMessages(out userId);
            var page1 = Api.Get("user/user-message?current_page=1", jwt)["result"]["messages"];
            // 15 per page, newest first: t16 leads page 1 and t1 is alone on page 2.
            Assert.Equal(15, page1.Count());
            Assert.Equal("t16", (string)page1[0]["message_title"]);
            var page2 = Api.Get("user/user-message?current_page=2", jwt)["result"]["messages"];
            Assert.Equal("t1", (string)page2.Single()["message_title"]);
        }

        [Fact]
        public void DepositUrlCarriesTheMemberNumberAndSession()
        {
            string userId, number;
            string jwt = Member(out userId, out number);
            // The same link as user/user's system_deposit_url.
            Assert.Equal("http://127.0.0.1:8080/deposit?id=" + number + "&token=" + JwtManager.GetToken(jwt), (string)Api.Get("user/depositurl", jwt)["result"]);
        }

        [Fact]
        public void UserRecommendUrlNeedsADepositThisMonthAndListsTheReferred()
        {
            string userId, number, referredId;
            string jwt = Member(out userId, out number);
            Api.NewMember(out referredId);
            // Makes the second member a referral by storing this member's number as its invite
            // code.
            Api.Sql("UPDATE users SET invite_code = @p1 WHERE user_id = @p0", referredId, number);
            // Without a deposit this month the link is empty and a tip explains why.
            var none = Api.Get("user/user-recommend-url", jwt)["result"];
            Assert.Equal("", (string)none["referral_url"]);
            Assert.Equal("温馨提示：您当月没有充值记录，不能参与该活动。", (string)none["tip_message"]);

            Deposit(userId, 100);
            Deposit(referredId, 200);
            // The 50 bet is unsettled; the 40 bet has status 是 with no open number, the cancelled
            // form, and is left out of bet_money.
            Bet(referredId, 50);
            Bet(referredId, 40, "是");
            var url = Api.Get("user/user-recommend-url", jwt)["result"];
            Assert.Equal("http://127.0.0.1:8080/register.aspx?reid=" + number, (string)url["referral_url"]);
            var referred = url["referral_by"].Single();
            // The referral row reports one deposit of 200 and 50 in bets.
            Assert.Equal(new[] { referredId, "1", "200", "50" }, new[] { (string)referred["referral_user_id"], (string)referred["deposit_count"], (string)referred["deposit_money"], (string)referred["bet_money"] });

            // A seeded agent account gets an error message instead of a link.
            var agent = Api.Get("user/user-recommend-url", Api.SignIn("demo01", "demo1234"));
            Assert.Equal("温馨提示：您是代理账号，不能参与该活动。", (string)agent["error"]["message"]);
        }

        [Fact]
        public void LogoutEndsTheSession()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            Assert.Equal(200, (int)Api.Get("user/logout", jwt)["status_code"]);
            // After logout the same token is refused: user-money answers 400 with the login
            // message.
            var after = Api.Send(HttpMethod.Get, "user/user-money", null, jwt);
            Assert.Equal(HttpStatusCode.BadRequest, after.StatusCode);
            Assert.Equal("請先登入!!", (string)Api.Read(after)["error"]["message"]);
        }

        [Fact]
        public void LoginFiltersRefuseNoHeaderAndABadSignature()
        {
            // A request sent without a token gets 400 with the login message.
            var none = Api.Send(HttpMethod.Get, "user/user");
            Assert.Equal(HttpStatusCode.BadRequest, none.StatusCode);
            var body = Api.Read(none);
            Assert.Equal(400, (int)body["status_code"]);
            Assert.Equal("請先登入!!", (string)body["error"]["message"]);

            string userId;
            string jwt = Api.NewMember(out userId);
            // Replaces the first four characters after the last dot, the token's signature part,
            // with AAAA. A token whose signature no longer matches gets 401 rather than 400.
            string forged = jwt.Substring(0, jwt.LastIndexOf('.') + 1) + "AAAA" + jwt.Substring(jwt.LastIndexOf('.') + 5);
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Send(HttpMethod.Get, "user/user", null, forged).StatusCode);
        }
    }
}
