/*
 * Maps Cliente onto the cliente table, with one lower-case column for each of Nome, Email and Cpf.
 */
using Exemplo.Entities;
using FrameworkWebApi.DataAccess.NH;

namespace Exemplo.Maps
{
    public class ClienteMap : EntityNHMap<Cliente>
    {
        public ClienteMap()
        {
            Table("cliente");
            Map(x => x.Nome).Column("nome");
            Map(x => x.Email).Column("email");
            Map(x => x.Cpf).Column("cpf");
        }
    }
}
