/*
 * Exposes Cliente over HTTP through the generic NHibernate entity controller, converting to
 * ClienteModel, with access gated by CustomAuthorize.
 */
using Exemplo.Entities;
using Exemplo.Models;
using Exemplo.Validators;
using FrameworkWebApi.Controllers;
using FrameworkWebApi.DataAccess.NH;
using FrameworkWebApi.Security;

namespace Exemplo.Controllers
{
    [CustomAuthorize]
    public class ClienteController : EntityNHController<Cliente, ClienteModel>
    {
        /// <summary>
        /// Web API builds a controller per request, so each request gets a fresh repository and
        /// validator.
        /// </summary>
        public ClienteController() : base(new EntityNHRepository<Cliente>(), new ClienteValidator())
        {
        }
    }
}
