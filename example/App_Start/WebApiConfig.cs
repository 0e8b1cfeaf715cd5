/*
 * Configures Web API: one route whose id is optional, an exception filter on every controller, and
 * a handler in front of every request.
 */
using System.Web.Http;
using FrameworkWebApi.Filters;
using Stubs;

namespace Exemplo
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{id}", new { id = RouteParameter.Optional });

            config.Filters.Add(new CustomExceptionFilterAttribute());

            // Message handlers run before controllers and their filters, so the principal it sets
            // is in place when authorization attributes check it.
            config.MessageHandlers.Add(new BearerTokenHandler());
        }
    }
}
