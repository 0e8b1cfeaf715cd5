/*
 * Abstract read-only controller that lists reference entities of type T with Status ACTIVE,
 * ordered by Year descending, and maps them to TModel. Each call builds a new repository and
 * therefore opens a new NHibernate session. It is excluded from the API description.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Description;
using AutoMapper;
using FrameworkWebApi.DataAccess.NH;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Models;

namespace FrameworkWebApi.Controllers
{
    [ApiExplorerSettings(IgnoreApi = true)]
    [RoutePrefix("api/reference")]
    public abstract class ReferenceController<T, TModel> : ApiController
        where TModel : ReferenceModel
        where T : Reference
    {
        public IList<TModel> Get()
        {
            var referenceRepository = new EntityRepositoryBase<T>();

            return Mapper.Map<IList<TModel>>(referenceRepository
                .Where(x => x.Status == Status.ACTIVE)
                .OrderByDescending(x => x.Year));
        }
    }
}
