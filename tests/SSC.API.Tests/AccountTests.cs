/*
 * Drives the account routes through the in-memory Api: the captcha image from validate-code,
 * registering and signing in, and the refusals of create-account. Each test makes its own member
 * with Api.NewMember, so no test depends on an account another test made.
 */
using System.Net;
using System.Net.Http;
using Xunit;

namespace SSC.API.Tests
{
    public class AccountTests
    {
        [Fact]
        public void ValidateCodeIsAPngDataUriWithTimerHeaders()
        {
            var response = Api.Send(HttpMethod.Get, "account/validate-code");
            var body = Api.Read(response);
            Assert.Equal(200, (int)body["status_code"]);
            // The payload starts with the base64 form of the PNG file signature, so the route
            // returns actual PNG data and not just a PNG label.
            Assert.StartsWith("data:image/png;base64,iVBORw0KGgo", (string)body["result"]);
            Assert.True(response.Headers.Contains("X-Stopwatch"));
            Assert.Equal("SSC", string.Join("", response.Headers.GetValues("X-Title")));
        }

        [Fact]
        public void CreatedMemberSignsInWithItsPasswordOnly()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            Assert.Equal(userId, JwtManager.GetUserId(jwt));
            // This refusal is read from the HTTP status of the response itself, while the
            // create-account refusals below are read from status_code in the body.
            var wrong = Api.Send(HttpMethod.Post, "account/sign-in", new { user_id = userId, password = "wrong123", login_type = 0 });
            Assert.Equal(HttpStatusCode.Forbidden, wrong.StatusCode);
        }

        [Fact]
        public void CreateAccountRefusesATakenIdAnUnequalConfirmALongWechatAndAnEmptyBody()
        {
            string userId;
            Api.NewMember(out userId);
            var taken = Api.Post("account/create-account", new { user_id = userId, password = "abc12345", password_confirm = "abc12345", mobile = "13812345678" });
            Assert.Equal(403, (int)taken["status_code"]);
            // The "other" prefix keeps the id unused, so only the unequal confirmation can cause
            // the refusal.
            var unequal = Api.Post("account/create-account", new { user_id = "other" + userId, password = "abc12345", password_confirm = "abc12346", mobile = "13812345678" });
            Assert.Equal("两次密码不一致", (string)unequal["error"]["message"]);
            // The wechat value is 25 letters long, more than the 20 the message allows.
            var longWechat = Api.Post("account/create-account", new { user_id = "wx" + userId, password = "abc12345", password_confirm = "abc12345", mobile = "13812345678", wechat = "abcdefghijklmnopqrstuvwxy" });
            Assert.Equal("微信号码不正确，以字母开头，由6-20位字母，数字，减号，下划线组成", (string)longWechat["error"]["message"]);
            // The request has no content at all, not even an empty JSON object.
            var empty = Api.Read(Api.Send(HttpMethod.Post, "account/create-account"));
            Assert.Equal(403, (int)empty["status_code"]);
            Assert.Equal("条件不完整!", (string)empty["error"]["message"]);
        }
    }
}
