/*
 * Serves Referencia as ReferenceModel through the framework's generic reference controller and
 * adds nothing of its own.
 */
using Exemplo.Entities;
using FrameworkWebApi.Models;

namespace Exemplo.Controllers
{
    public class ReferenceController : FrameworkWebApi.Controllers.ReferenceController<Referencia, ReferenceModel>
    {
    }
}
