/*
 * Plain data holder pairing an integer error id with a message string.
 */
namespace TALTANOR.API.Models.ViewModel
{
    public  class Error
    {
        public int ErrorId { get; set; }
        public string Message { get; set; }
    }
}
