/*
 * Extends the base entity map with audit columns for creation time, last change time and last
 * changing user; both dates use NHibernate's TimestampType.
 */
using FluentNHibernate.Mapping;
using FrameworkWebApi.Entities;
using NHibernate.Type;
using System.Linq.Expressions;

namespace FrameworkWebApi.DataAccess.NH
{
    public abstract class EntityNHMap<T> : EntityMap<T> where T : EntityNH
    {
        public EntityNHMap()
        {
            Map(x => x.DataDeCriacao).Column("data_de_criacao").CustomType<TimestampType>();
            Map(x => x.DataDaUltimaAlteracao).Column("data_ultima_alteracao").CustomType<TimestampType>();
            Map(x => x.UsuarioDaUltimaAlteracao).Column("usuario_ultima_alteracao");
        }
    }
}
