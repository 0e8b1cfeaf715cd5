/*
 * Maps Id to column id for derived maps, natively generated with SQ_Customer as parameter.
 */
using FrameworkWebApi.Entities;
using FluentNHibernate.Mapping;

namespace FrameworkWebApi.DataAccess.NH
{
    public abstract class EntityMap<T> : ClassMap<T> where T : Entity
    {
        public EntityMap()
        {
            Id(x => x.Id).Column("id").GeneratedBy.Native("SQ_Customer");
        }
    }
}
