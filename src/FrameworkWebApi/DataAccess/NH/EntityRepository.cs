/*
 * NHibernate repository whose Save, Update and Delete each run a subclass hook and then the
 * session operation inside one transaction that commits on success. The shared wrapper turns ADO
 * errors whose inner message contains REFERENCE into a CustomException carrying a global
 * validation message, and rethrows other ADO errors. Hooks run before the session call, so changes
 * they make to the entity are written in the same commit.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Exceptions;
using FrameworkWebApi.Validations;
using NHibernate.Exceptions;

namespace FrameworkWebApi.DataAccess.NH
{
    public class EntityRepository<T> : EntityRepositoryBase<T> where T : Entity
    {
        /// <summary>
        /// Wraps an action in a transaction on the given session; when the action throws, the using
        /// block disposes the uncommitted transaction, which rolls it back.
        /// </summary>
        private Action<ISession, Action<ISession>> _dataBaseAccessAction =
            (session, action) =>
            {
                using (var transaction = session.BeginTransaction())
                {
                    try
                    {
                        action(session);
                        // Commit is reached only when the action finishes, so a hook or session
                        // call that throws leaves nothing written.
                        transaction.Commit();
                    }
                    catch (GenericADOException geEx)
                    {
                        Exception innerException = geEx.InnerException;

                        if (innerException != null)
                        {
                            // The case is chosen by a case-sensitive match on the database's inner
                            // message text, not by an error code.
                            if (innerException.Message.Contains("REFERENCE"))
                            {
                                throw new CustomException(new List<CustomValidation>()
                                    {
                                        new CustomValidation() 
                                        {
                                            Property = "entidade",
                                            Message = "Exclusão não permitida. Este registro está sendo referenciado.",
                                            Type = ValidationType.GLOBAL
                                        }
                                    });
                            }
                            else
                            {
                                throw geEx;
                            }
                        }
                        else
                        {
                            throw geEx;
                        }

                    }
                }
            };

        public EntityRepository()
        {

        }

        /// <summary>
        /// Lets callers share an existing session instead of opening a new one.
        /// </summary>
        public EntityRepository(ISession session)
            : base(session)
        {

        }

        public virtual void Save(T entity)
        {
            _dataBaseAccessAction(Session, session =>
                {
                    ExecuteCustomSaveAction(entity);

                    session.Save(entity);
                });
        }

        public virtual void Update(T entity)
        {
            _dataBaseAccessAction(Session, session =>
                {
                    ExecuteCustomUpdateAction(entity);

                    session.Update(entity);
                });
        }

        public virtual void Delete(T entity)
        {
            _dataBaseAccessAction(Session, session =>
                {
                    ExecuteCustomDeleteAction(entity);

                    session.Delete(entity);
                });
        }

        /// <summary>
        /// Empty hooks for subclasses; each runs inside the transaction just before its matching
        /// session call.
        /// </summary>
        protected virtual void ExecuteCustomSaveAction(T entity)
        {
            
        }

        protected virtual void ExecuteCustomUpdateAction(T entity)
        {
         
        }

        protected virtual void ExecuteCustomDeleteAction(T entity)
        {
            
        }


    }
}
