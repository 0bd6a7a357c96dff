/*
 * Plain data holder carrying a token string and a user type string.
 */
namespace TALTANOR.API.Models.ViewModel
{
    public class SignIn
    {
        public string Token { get; set; }
        public string UserType { get; set; }


    }
}
