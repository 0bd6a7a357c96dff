/*
 * Builds a per-request session from a JWT: it extracts the token and user id, checks that token's
 * login status through a serverUser_sub, and caches its user object.
 */
using mibelio.services;
using mibelio.user;
using SSC.API.Models;
using SSC.API.Models.ViewModel;
using System.Web;

namespace SSC.API.Service
{
    public class LotteryService
    {
        private string token;
        private string userId;
        private mibelio.services.serverUser_sub myserverUser;
        private bool isLogin = false;
        private userClass user;

        public LotteryService(string jwtToken)
        {
            // Both token and userId come from the same jwtToken argument.
            token = JwtManager.GetToken(jwtToken);
            userId = JwtManager.GetUserId(jwtToken);
            myserverUser = new mibelio.services.serverUser_sub();
            isLogin = myserverUser.CheckLoginStatus(token);
            user = myserverUser.GetUser();
        }
    }
}
