/*
 * AutoMapper profile for the reverse direction, ClienteModel to Cliente, again matching Nome,
 * Email and Cpf by name.
 */
using AutoMapper;
using Exemplo.Entities;
using Exemplo.Models;

namespace Exemplo.Mappers
{
    public class ModelToEntityMappings : Profile
    {
        public ModelToEntityMappings()
        {
            CreateMap<ClienteModel, Cliente>();
        }
    }
}
