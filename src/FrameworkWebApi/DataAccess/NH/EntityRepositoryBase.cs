/*
 * Repository that is itself an IQueryable<T> over NHibernate's LINQ provider, so LINQ operators
 * applied to it are translated against the session. Each IQueryable member creates a fresh
 * Session.Query<T>() and delegates to it. The parameterless constructor opens a session from the
 * factory for T's assembly, and Dispose ends it. The Get methods apply the SpecificFields
 * projection when one is given, and GetUserFromContext falls back to GetUserFromCustom when the
 * context has no user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Security;
using FrameworkWebApi.Utilities;
using NHibernate;
using NHibernate.Linq;

namespace FrameworkWebApi.DataAccess.NH
{
    public class EntityRepositoryBase<T> : IQueryable<T>, IEntityRepository<T>, IDisposable where T : Entity
    {
        /// <summary>
        /// Public field that EntityRepository passes to every transaction it runs.
        /// </summary>
        public ISession Session;

        public EntityRepositoryBase()
        {
            // The session factory is keyed by the assembly that declares T, so entities from
            // different assemblies use separate mappings.
            Session = NHibernateHelper.GetSession(typeof(T).Assembly);
        }

        public EntityRepositoryBase(ISession session)
        {
            Session = session;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Session.Query<T>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public System.Type ElementType
        {
            get { return Session.Query<T>().ElementType; }
        }

        public Expression Expression
        {
            get { return Session.Query<T>().Expression; }
        }

        public IQueryProvider Provider
        {
            get { return Session.Query<T>().Provider; }
        }

        public void Dispose()
        {
            NHibernateHelper.EndSession(Session);
        }

        public virtual IList<T> Get()
        {
            // A non-null projection lets subclasses load only selected fields while the result
            // stays typed as T.
            Expression<Func<T, T>> selectExpression = SpecificFields();
            if (selectExpression == null)
            {
                return this.ToList();
            }
            else
                return this.Select(SpecificFields()).ToList();
        }

        public virtual IList<T> Get(Expression<Func<T, bool>> condition)
        {
            Expression<Func<T, T>> selectExpression = SpecificFields();
            if (selectExpression == null)
            {
                return this.Where(condition).ToList();
            }
            else
                return this.Where(condition).Select(SpecificFields()).ToList();
        }

        public virtual T Get(int id)
        {
            Expression<Func<T, T>> selectExpression = SpecificFields();
            if (selectExpression == null)
            {
                // Returns null when no row has the id.
                return this.Where(x => x.Id == id).FirstOrDefault();
            }
            else
                return this.Where(x => x.Id == id).Select(SpecificFields()).FirstOrDefault();
        }

        protected virtual Expression<Func<T, T>> SpecificFields()
        {
            return null;
        }

        protected string GetUserFromContext(T entity)
        {
            // With no user on the context, a subclass may supply one; a null or empty result
            // passes Unauthorized to TriggerHttpResponseException.
            if (Context.Current == null || Context.Current.Data == null || Context.Current.Data.UserName == null)
            {
                var userName = GetUserFromCustom(entity);

                if (string.IsNullOrEmpty(userName))
                {
                    UtilitiesMethods.TriggerHttpResponseException(HttpStatusCode.Unauthorized, "Authorization has been denied for this request.");
                }

                return userName;
            }

            return Context.Current.Data.UserName;
        }

        protected virtual string GetUserFromCustom(T entity)
        {
            return null;
        }
    }
}
