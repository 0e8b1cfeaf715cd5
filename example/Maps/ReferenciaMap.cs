/*
 * Sets only the table name, referencia; this class maps no columns itself.
 */
using Exemplo.Entities;
using FrameworkWebApi.DataAccess.NH;

namespace Exemplo.Maps
{
    public class ReferenciaMap : ReferenceMap<Referencia>
    {
        public ReferenciaMap()
        {
            Table("referencia");
        }
    }
}
