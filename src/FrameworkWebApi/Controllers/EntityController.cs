/*
 * Declares the CRUD action contract for controllers serving a Model type: a list get, a single
 * get, a create that returns an HTTP response, an update and a delete by id.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using FrameworkWebApi.Models;

namespace FrameworkWebApi.Controllers
{
    public abstract class EntityController<TModel> : BaseController where TModel : Model
    {
        public abstract IEnumerable<TModel> Get();
        public abstract TModel Get(int id);
        public abstract HttpResponseMessage Post([FromBody] TModel entity);
        public abstract void Put([FromBody] TModel entity);
        public abstract void Delete(int id);
    }
}
