// Stand-in for Swashbuckle.Core's SwaggerResponseAttribute (the package is not served here):
// the attribute only, so the controllers' response documentation compiles.
using System;
using System.Net;

namespace Swashbuckle.Swagger.Annotations
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class SwaggerResponseAttribute : Attribute
    {
        public SwaggerResponseAttribute(HttpStatusCode statusCode, string description = null)
        {
            StatusCode = (int)statusCode;
            Description = description;
        }

        public int StatusCode { get; private set; }
        public string Description { get; set; }
    }
}
