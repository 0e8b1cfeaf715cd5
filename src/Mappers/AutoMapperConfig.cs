/*
 * Builds the single static AutoMapper configuration. The two caller-supplied profiles are
 * registered first, and then maps between the reference, user and file models and their entities
 * are added inline. Initialize must run before any static Mapper.Map call that relies on these
 * maps.
 */
using AutoMapper;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Models;
using FrameworkWebApi.Utilities.Files;
using System;
using File = FrameworkWebApi.Entities.File;

namespace FrameworkWebApi.Mappers
{
    public static class AutoMapperConfig
    {
        public static void Initialize<TModelToEntityMappings, TEntityToModelMappings>()
            where TModelToEntityMappings : Profile, new()
            where TEntityToModelMappings : Profile, new()
        {
            Mapper.Initialize(config =>
            {
                config.AddProfile<TModelToEntityMappings>();
                config.AddProfile<TEntityToModelMappings>();

                config.CreateMap<ReferenceModel, Reference>();

                config.CreateMap<Reference, ReferenceModel>();

               // Only the properties shared with UserBaseModel are filled. ClientId, Status and
               // UserLastChange are ignored, so they keep whatever the destination already holds.
               config.CreateMap<UserBaseModel, UserModel>()
               .ForMember(d => d.ClientId, opt => opt.Ignore())
               .ForMember(d => d.Status, opt => opt.Ignore())
               .ForMember(d => d.UserLastChange, opt => opt.Ignore());

                config.CreateMap<FileModel, File>()
                .ForMember(d => d.Conteudo, opt =>
                {
                    // When the incoming Base64 text is null or empty, the condition skips the
                    // member, so the entity's existing byte content is left untouched instead of
                    // being cleared.
                    opt.Condition(s => !string.IsNullOrEmpty(s.Conteudo));

                    opt.MapFrom(s => Convert.FromBase64String(s.Conteudo));
                })
                .ForMember(d => d.Nome, opt =>
                {
                    opt.Condition(s => !string.IsNullOrEmpty(s.Nome));

                    opt.MapFrom(s => MimeTypeHelper.GetFileNameProcessed(s.Nome, string.Empty));
                })
                .ForMember(d => d.DataDeCriacao, opt => opt.Ignore())
                .ForMember(d => d.DataDaUltimaAlteracao, opt => opt.Ignore())
                .ForMember(d => d.UsuarioDaUltimaAlteracao, opt => opt.Ignore())
                ;

                // Going back to the model, Conteudo is always set to an empty string, so file
                // bytes are never carried into a FileModel by this map.
                config.CreateMap<File, FileModel>()
                .ForMember(d => d.Conteudo, opt => opt.MapFrom(s => string.Empty))
                .ForMember(d => d.NomeCompleto, opt => opt.Ignore())
                .ForMember(d => d.MimeType, opt => opt.Ignore())
                ;
            });
        }
    }
}
