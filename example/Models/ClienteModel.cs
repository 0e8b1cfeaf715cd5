/*
 * API-side shape of Cliente; AutoMapper copies its Nome, Email and Cpf to and from the entity.
 */
using FrameworkWebApi.Models;

namespace Exemplo.Models
{
    public class ClienteModel : Model
    {
        public string Nome { get; set; }
        public string Email { get; set; }
        public string Cpf { get; set; }
    }
}
