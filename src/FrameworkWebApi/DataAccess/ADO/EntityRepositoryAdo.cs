/*
 * Abstract base for ADO.NET repositories. Subclasses implement the CRUD operations and the helpers
 * that turn an entity into parameters and a DataRow into an entity.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Net;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Security;
using FrameworkWebApi.Utilities;

namespace FrameworkWebApi.DataAccess.ADO
{
    public abstract class EntityRepositoryAdo<T> : IEntityRepository<T> where T : Entity
    {
        public abstract int Save(T entity);
        public abstract void Update(T entity);
        public abstract void Delete(int id);
        public abstract IList<T> Get();
        public abstract T Get(int id);
        public abstract bool Exist(int id);

        protected abstract IList<DbParameter> GetBasicParameters(T entity);

        protected abstract T GetEntity(DataRow row);

        /// <summary>
        /// Where the controller's helper returns null for a missing user, this one passes
        /// Unauthorized to TriggerHttpResponseException.
        /// </summary>
        protected string GetUserFromContext()
        {
            if (Context.Current == null || Context.Current.Data == null || Context.Current.Data.UserName == null)
            {
                UtilitiesMethods.TriggerHttpResponseException(HttpStatusCode.Unauthorized, "Authorization has been denied for this request.");
            }

            return Context.Current.Data.UserName;
        }
    }
}
