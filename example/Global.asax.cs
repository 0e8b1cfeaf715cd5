/*
 * Runs once at application start: registers the Web API configuration, then the AutoMapper
 * profiles that convert between Cliente and ClienteModel.
 */
using System.Web;
using System.Web.Http;
using Exemplo.Mappers;
using FrameworkWebApi.Mappers;

namespace Exemplo
{
    public class Global : HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
            AutoMapperConfig.Initialize<ModelToEntityMappings, EntityToModelMappings>();
        }
    }
}
