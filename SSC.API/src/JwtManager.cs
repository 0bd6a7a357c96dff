using System;
using System.Configuration;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;

namespace SSC.API
{
    /// <summary>
    /// The JWT handed out at sign-in: it wraps the member's id, the session token and the user
    /// type, signed with the key in Web.config (appSettings JwtSecret, base64).
    /// </summary>
    public static class JwtManager
    {
        private static readonly string Secret = ConfigurationManager.AppSettings["JwtSecret"];
        private const string TokenClaim = "token";
        private const string UserTypeClaim = "user_type";

        private static SymmetricSecurityKey SigningKey()
        {
            return new SymmetricSecurityKey(Convert.FromBase64String(Secret));
        }

        /// <summary>
        /// A signed JWT valid for expireMinutes.
        /// </summary>
        public static string GenerateToken(string userId, string token, string userType, int expireMinutes = 20)
        {
            var descriptor = new SecurityTokenDescriptor
            {
                Subject = new ClaimsIdentity(new[]
                {
                    new Claim(ClaimTypes.NameIdentifier, userId),
                    new Claim(TokenClaim, token),
                    new Claim(UserTypeClaim, userType ?? "")
                }),
                Expires = DateTime.UtcNow.AddMinutes(expireMinutes),
                SigningCredentials = new SigningCredentials(SigningKey(), SecurityAlgorithms.HmacSha256Signature)
            };
            var handler = new JwtSecurityTokenHandler();
            return handler.WriteToken(handler.CreateToken(descriptor));
        }

        /// <summary>
        /// The principal of a JWT whose signature and lifetime are valid; null otherwise.
        /// </summary>
        public static ClaimsPrincipal GetPrincipal(string token)
        {
            try
            {
                var parameters = new TokenValidationParameters
                {
                    RequireExpirationTime = true,
                    ValidateIssuer = false,
                    ValidateAudience = false,
                    IssuerSigningKey = SigningKey()
                };
                SecurityToken securityToken;
                return new JwtSecurityTokenHandler().ValidateToken(token, parameters, out securityToken);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The session token inside a valid JWT, or null.
        /// </summary>
        public static string GetToken(string token)
        {
            return GetPrincipal(token)?.FindFirst(TokenClaim)?.Value;
        }

        /// <summary>
        /// The member id inside a valid JWT, or null.
        /// </summary>
        public static string GetUserId(string token)
        {
            return GetPrincipal(token)?.FindFirst(ClaimTypes.NameIdentifier)?.Value;
        }
    }
}
