/*
 * Repository that stamps audit fields inside the save and update transactions: the creation and
 * last-change times plus the acting user.
 */
using System;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Exceptions;
using FrameworkWebApi.Validations;
using NHibernate.Exceptions;
using NHibernate;

namespace FrameworkWebApi.DataAccess.NH
{
    public class EntityNHRepository<T> : EntityRepository<T> where T : EntityNH
    {
        protected override void ExecuteCustomSaveAction(T entity)
        {
            base.ExecuteCustomSaveAction(entity);

            // The two DateTime.Now calls can differ slightly, so the creation and last-change
            // times may not be equal.
            entity.DataDeCriacao = DateTime.Now;
            entity.DataDaUltimaAlteracao = DateTime.Now;
            // Runs inside the transaction before session.Save, taking the user from the context or
            // from GetUserFromCustom.
            entity.UsuarioDaUltimaAlteracao = GetUserFromContext(entity);
        }

        protected override void ExecuteCustomUpdateAction(T entity)
        {
            base.ExecuteCustomUpdateAction(entity);

            entity.DataDaUltimaAlteracao = DateTime.Now;
            entity.UsuarioDaUltimaAlteracao = GetUserFromContext(entity);
        }
    }
}
