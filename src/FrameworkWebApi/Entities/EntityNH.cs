/*
 * Extends Entity with audit fields: creation time, last-change time and the user who last changed
 * it.
 */
using System;

namespace FrameworkWebApi.Entities
{
    public class EntityNH : Entity
    {
        public virtual DateTime DataDeCriacao { get; set; }

        public virtual DateTime DataDaUltimaAlteracao { get; set; }

        public virtual String UsuarioDaUltimaAlteracao { get; set; }
    }
}
