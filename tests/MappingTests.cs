using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Exemplo.Entities;
using Exemplo.Models;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Mappers;
using FrameworkWebApi.Models;
using Xunit;
using File = FrameworkWebApi.Entities.File;

namespace FrameworkWebApi.Tests
{
    public class MappingTests
    {
        public MappingTests()
        {
            // The site's start-up runs AutoMapperConfig.Initialize, once a process.
            Assert.NotNull(TestSite.Client);
        }

        [Fact]
        public void FileModel_AndFile_MapBothWays()
        {
            // The Base64 Conteudo is decoded to bytes, and the slash is removed from the name.
            var file = Mapper.Map<File>(new FileModel { Id = 3, Nome = "relatório/2026", Extensao = "pdf", Tamanho = 1.5m, Conteudo = Convert.ToBase64String(new byte[] { 1, 2 }) });
            Assert.Equal(new byte[] { 1, 2 }, file.Conteudo);
            Assert.Equal("relatório2026", file.Nome);
            Assert.Equal(1.5m, file.Tamanho);

            // An empty or null Conteudo keeps the bytes already held, and an empty Nome keeps the
            // name, so an update without a new upload leaves the file intact.
            Mapper.Map(new FileModel { Nome = "", Extensao = "pdf", Conteudo = string.Empty }, file);
            Assert.Equal(new byte[] { 1, 2 }, file.Conteudo);
            Mapper.Map(new FileModel { Nome = "", Extensao = "pdf", Conteudo = null }, file);
            Assert.Equal(new byte[] { 1, 2 }, file.Conteudo);
            Assert.Equal("relatório2026", file.Nome);

            // Mapping back yields an empty Conteudo, not the Base64 of the bytes. NomeCompleto and
            // MimeType both follow the extension.
            var model = Mapper.Map<FileModel>(file);
            Assert.Equal(string.Empty, model.Conteudo);
            Assert.Equal("relatório2026.pdf", model.NomeCompleto);
            Assert.Equal("application/pdf", model.MimeType);
        }

        [Fact]
        public void ReferenceAndUser_Map()
        {
            var reference = Mapper.Map<Reference>(new ReferenceModel { Id = 1, Year = 2026, Status = Status.INACTIVE });
            Assert.Equal(Status.INACTIVE, reference.Status);
            Assert.Equal(2026, Mapper.Map<ReferenceModel>(reference).Year);

            var user = Mapper.Map<UserModel>(new UserBaseModel { UserName = "maria", Name = "Maria Silva", Roles = { "admin" } });
            Assert.Equal("Maria Silva", user.Name);
            Assert.Equal(new[] { "admin" }, user.Roles);
            Assert.Null(user.ClientId);
        }

        [Fact]
        public void HasManyConverter_AddsUpdatesAndRemoves()
        {
            var mantido = new Cliente { Id = 1, Nome = "Ana" };
            var destination = new List<Cliente> { mantido, new Cliente { Id = 2, Nome = "Bruno" } };
            var source = new List<ClienteModel> { new ClienteModel { Id = 1, Nome = "Ana Souza" }, new ClienteModel { Nome = "Carla" } };

            // Items are matched by Id. Matches are updated in place, items without an Id are
            // added, and destination items absent from the source are removed. The result follows
            // source order.
            var result = new CustomTypeHasManyConverter<ClienteModel, Cliente>().Convert(source, destination, null);

            Assert.Equal(new[] { "Ana Souza", "Carla" }, result.Select(c => c.Nome));
            // The matched entity is the same instance, not a copy.
            Assert.Same(mantido, result[0]);
            Assert.Equal(0, result[1].Id);
        }

        [Fact]
        public void TypeSafeEnums_ListAndFindTheirItems_AndConvertByTheirId()
        {
            Assert.Equal(new[] { "A", "F" }, Situacao.GetList());
            Assert.Same(Situacao.FECHADO, Situacao.GetItem("F"));
            // An unknown id gives null rather than throwing.
            Assert.Null(Situacao.GetItem("X"));

            // Both converters go through the Id alone: "F" one way, "A" the other.
            Assert.Equal("F", new CustomTypeTypeSafeEnumEntityToModelConverter<Situacao, TypeSafeEnumModel>().Convert(Situacao.FECHADO, null, null).Id);
            Assert.Same(Situacao.ABERTO, new CustomTypeTypeSafeEnumModelToEntityConverter<TypeSafeEnumModel, Situacao>().Convert(new TypeSafeEnumModel { Id = "A" }, null, null));
        }
    }
}
