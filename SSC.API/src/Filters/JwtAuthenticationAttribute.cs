/*
 * Reads a Bearer JWT from the Authorization header. When JwtManager yields an authenticated
 * principal with a user id, it replaces the request principal with a new one that holds only that
 * id. An empty Bearer parameter or an invalid token sets a 401 JSON error through
 * AuthenticationFailureResult. In the challenge step, the extension methods wrap the pipeline's
 * result in AddChallengeOnUnauthorizedResult. That result runs the inner result first and then
 * adds a Bearer challenge, with a realm when Realm is set, to any 401 response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Filters;

namespace SSC.API.Filters
{
    /// <summary>
    /// Sets the request principal from a valid JWT. A missing or non-Bearer header is ignored here,
    /// so anonymous requests pass through to the later filters.
    /// </summary>
    public class JwtAuthenticationAttribute : Attribute, IAuthenticationFilter
    {
        /// <summary>
        /// When null or empty, the challenge is sent as a bare "Bearer" with no realm parameter.
        /// </summary>
        public string Realm { get; set; }
        public bool AllowMultiple
        {
            // Only one instance of this filter runs per action.
            get { return false; }
        }

        public async Task AuthenticateAsync(HttpAuthenticationContext context, CancellationToken cancellationToken)
        {
            var request = context.Request;
            var authorization = request.Headers.Authorization;
            if (authorization == null || authorization.Scheme != "Bearer")
            {
                // Neither ErrorResult nor Principal is set, so the request keeps its current
                // principal.
                return;
            }
            if (string.IsNullOrEmpty(authorization.Parameter))
            {
                // The scheme is Bearer but no token follows, which counts as a failure and not as
                // an anonymous request.
                context.ErrorResult = new AuthenticationFailureResult(new { status_code = HttpStatusCode.Unauthorized, result = "请求失败，验证凭票丢失" }, request);
                return;
            }

            var token = authorization.Parameter;
            // Completes at once, because AuthenticateJwtToken always returns an already finished
            // task.
            var principal = await AuthenticateJwtToken(token);

            if (principal == null)
                context.ErrorResult = new AuthenticationFailureResult(new { status_code = HttpStatusCode.Unauthorized, result = "请求失败，验证凭票不合法" }, request);

            else
                context.Principal = principal;
        }


        private static bool ValidateToken(string token, out string userId)
        {
            userId = null;

            // A null principal from GetPrincipal makes identity null through the ?. operator, so
            // the token fails here.
            var simplePrincipal = JwtManager.GetPrincipal(token);
            var identity = simplePrincipal?.Identity as ClaimsIdentity;

            if (identity == null)
                return false;

            if (!identity.IsAuthenticated)
                return false;

            // A token is valid only if its principal is authenticated and carries a non-empty
            // NameIdentifier claim. That claim's value is copied into a new principal.
            var userIdClaim = identity.FindFirst(ClaimTypes.NameIdentifier);
            // userId stays null on every false return, and the caller reads it only after true.
            userId = userIdClaim?.Value;
            if (string.IsNullOrEmpty(userId))
                return false;



            return true;
        }

        /// <summary>
        /// Only the NameIdentifier value survives into the new principal, and any other claims in
        /// the token are dropped. The non-empty "Jwt" authentication type makes the new identity
        /// IsAuthenticated.
        /// </summary>
        protected Task<IPrincipal> AuthenticateJwtToken(string token)
        {
            string userId;
            if (ValidateToken(token, out userId))
            {
                var claims = new List<Claim> { new Claim(ClaimTypes.NameIdentifier, userId) };

                var identity = new ClaimsIdentity(claims, "Jwt");
                IPrincipal principal = new ClaimsPrincipal(identity);

                return Task.FromResult(principal);
            }

            return Task.FromResult<IPrincipal>(null);
        }

        /// <summary>
        /// The result is wrapped here whatever its status. The 401 test waits until the wrapper
        /// executes.
        /// </summary>
        public Task ChallengeAsync(HttpAuthenticationChallengeContext context, CancellationToken cancellationToken)
        {
            Challenge(context);
            return Task.FromResult(0);
        }

        private void Challenge(HttpAuthenticationChallengeContext context)
        {
            string parameter = null;
            // For example, Realm "api" yields the parameter realm="api".
            if (!string.IsNullOrEmpty(Realm))
                parameter = "realm=\"" + Realm + "\"";
            context.ChallengeWith("Bearer", parameter);
        }
    }

    public static class HttpAuthenticationChallengeContextExtensions
    {
        public static void ChallengeWith(
            this HttpAuthenticationChallengeContext context,
            string scheme)
        {
            // Adds a challenge with the scheme alone and no parameter.
            ChallengeWith(context, new AuthenticationHeaderValue(scheme));
        }

        public static void ChallengeWith(
            this HttpAuthenticationChallengeContext context,
            string scheme,
            string parameter)
        {
            ChallengeWith(context, new AuthenticationHeaderValue(scheme, parameter));
        }

        public static void ChallengeWith(
            this HttpAuthenticationChallengeContext context,
            AuthenticationHeaderValue challenge)
        {
            // A null context is rejected before context.Result is read.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Wraps the current result, so challenges added one after another nest, and each
            // checks the response in turn.
            context.Result = new AddChallengeOnUnauthorizedResult(challenge, context.Result);
        }
    }

    public class AddChallengeOnUnauthorizedResult : IHttpActionResult
    {
        public AddChallengeOnUnauthorizedResult(
            AuthenticationHeaderValue challenge,
            IHttpActionResult innerResult)
        {
            Challenge = challenge;
            InnerResult = innerResult;
        }

        public AuthenticationHeaderValue Challenge { get; }
        public IHttpActionResult InnerResult { get; }

        public async Task<HttpResponseMessage> ExecuteAsync(
            CancellationToken cancellationToken)
        {
            // The inner result runs first, so the challenge sees its final status code.
            var response = await InnerResult.ExecuteAsync(cancellationToken);

            // The challenge is added only to 401 responses, so the 400 answers from the login
            // filter carry no WWW-Authenticate header.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // Only add one challenge per authentication scheme.
                if (!response.Headers.WwwAuthenticate.Any((h) => h.Scheme == Challenge.Scheme))
                {
                    // A scheme that is already present is not added a second time.
                    response.Headers.WwwAuthenticate.Add(Challenge);
                }
            }

            return response;
        }
    }

    /// <summary>
    /// Returns 401 with the given object serialized as JSON.
    /// </summary>
    public class AuthenticationFailureResult : IHttpActionResult
    {
        public AuthenticationFailureResult(object jsonContent, HttpRequestMessage request)
        {
            JsonContent = jsonContent;
            Request = request;
        }

        /// <summary>
        /// Serialized with its runtime type, so every property of an anonymous object reaches the
        /// body.
        /// </summary>
        public object JsonContent { get; private set; }
        public HttpRequestMessage Request { get; }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(Execute());
        }

        private HttpResponseMessage Execute()
        {
            // JsonMediaTypeFormatter uses Json.NET, which by default writes the status_code enum
            // as the number 401.
            return new HttpResponseMessage(HttpStatusCode.Unauthorized)
            {
                RequestMessage = Request,
                Content = new ObjectContent(JsonContent.GetType(), JsonContent, new JsonMediaTypeFormatter())
            };
        }
    }
}
