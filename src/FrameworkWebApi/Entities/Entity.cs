/*
 * Gives entities identity-based equality. Equals and GetHashCode use only Id, so two Entity
 * objects with the same Id match even if they are different subclasses.
 */
using System;

namespace FrameworkWebApi.Entities
{
    public class Entity
    {
        public virtual int Id { get; set; }

        public override bool Equals(object obj)
        {
            var entity = obj as Entity;

            if (entity == null)
                return false;

            return this.Id.Equals(entity.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
