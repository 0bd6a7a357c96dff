using System.Web.Http;

namespace SSC.API
{
    public static class WebApiConfig
    {
        /// <summary>
        /// Attribute routes, with JSON as the only formatter.
        /// </summary>
        public static void Register(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();
            config.Formatters.Remove(config.Formatters.XmlFormatter);
        }
    }
}
