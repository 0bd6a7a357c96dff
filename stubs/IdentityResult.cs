// Stand-in for Microsoft.AspNet.Identity's IdentityResult (the package is not served here):
// whether an operation succeeded, and its errors.
namespace Microsoft.AspNet.Identity
{
    public class IdentityResult
    {
        public IdentityResult(params string[] errors)
        {
            Errors = errors ?? new string[0];
            Succeeded = Errors.Length == 0;
        }

        public bool Succeeded { get; private set; }
        public string[] Errors { get; private set; }
    }
}
