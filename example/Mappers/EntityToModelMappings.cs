/*
 * AutoMapper profile for the entity-to-model direction; Cliente copies to ClienteModel by matching
 * property names (Nome, Email, Cpf).
 */
using AutoMapper;
using Exemplo.Entities;
using Exemplo.Models;

namespace Exemplo.Mappers
{
    public class EntityToModelMappings : Profile
    {
        public EntityToModelMappings()
        {
            CreateMap<Cliente, ClienteModel>();
        }
    }
}
