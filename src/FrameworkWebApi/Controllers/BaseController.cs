/*
 * Applies ReferenceContextActionFilter to this abstract ApiController base for the controllers
 * built on it.
 */
using System.Net.Http;
using System.Web.Http;
using FrameworkWebApi.Filters;

namespace FrameworkWebApi.Controllers
{
    [ReferenceContextActionFilter]

    public abstract class BaseController : ApiController
    {
    }
}
