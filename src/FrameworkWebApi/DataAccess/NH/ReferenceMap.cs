/*
 * Maps Year to column ano and Status to column status for reference entities.
 */
using FrameworkWebApi.Entities;

namespace FrameworkWebApi.DataAccess.NH
{
    public abstract class ReferenceMap<T> : EntityMap<T> where T : Reference
    {
        public ReferenceMap()
        {
            Map(x => x.Year).Column("ano");
            Map(x => x.Status).Column("status");
        }
    }
}
