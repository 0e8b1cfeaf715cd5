/*
 * Cliente entity stored through NHibernate; properties are virtual so NHibernate can build
 * lazy-loading proxies.
 */
using FrameworkWebApi.Entities;

namespace Exemplo.Entities
{
    public class Cliente : EntityNH
    {
        public virtual string Nome { get; set; }
        public virtual string Email { get; set; }
        public virtual string Cpf { get; set; }
    }
}
