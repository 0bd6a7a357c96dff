using ClsDatabase;
using mibelio.user;

namespace mibelio.services
{
    /// <summary>
    /// 会员服务: checks a session token and holds the member it belongs to.
    /// </summary>
    public class serverUser_sub
    {
        protected userClass user;

        /// <summary>
        /// True when the token is a live session; the member is then loaded for GetUser.
        /// </summary>
        public bool CheckLoginStatus(string token)
        {
            user = null;
            if (!string.IsNullOrEmpty(token))
            {
                var dr = new CDBUser().GetUserByToken(token);
                if (dr != null)
                {
                    user = new userClass(dr);
                }
            }
            return user != null;
        }

        public userClass GetUser()
        {
            return user;
        }
    }
}
