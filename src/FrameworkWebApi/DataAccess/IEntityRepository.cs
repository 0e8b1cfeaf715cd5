/*
 * Read side of a repository: all entities of T, or one by integer id.
 */
using System.Collections.Generic;
using FrameworkWebApi.Entities;

namespace FrameworkWebApi.DataAccess
{
    public interface IEntityRepository<T> where T : Entity
    {
        IList<T> Get();
        T Get(int id);
    }
}
