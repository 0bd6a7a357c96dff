/*
 * Response envelope with a status code. Result and error are typed as object so any payload can be
 * placed in them. Error carries an id and a message, and SignIn carries a token and a user type.
 */
namespace SSC.Entity.Models
{
    public class ResultViewModel
    {
        public int status_code { get; set; }
        public object result { get; set; }
        public object error { get; set; }

    }

    public  class Error
    {
        public int error_id { get; set; }
        public string message { get; set; }
    }

    public  class SignIn
    {
        public string token { get; set; }
        public string user_type { get; set; }
    }
}
