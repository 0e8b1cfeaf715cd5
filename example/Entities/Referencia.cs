/*
 * Concrete Reference type with no members of its own, used by ReferenciaMap and
 * ReferenceController.
 */
using FrameworkWebApi.Entities;

namespace Exemplo.Entities
{
    public class Referencia : Reference
    {
    }
}
