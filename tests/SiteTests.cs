using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using Exemplo.Entities;
using Exemplo.Models;
using FrameworkWebApi.Controllers;
using FrameworkWebApi.DataAccess.NH;
using FrameworkWebApi.Models;
using FrameworkWebApi.Security;
using FrameworkWebApi.Utilities;
using FrameworkWebApi.Validations;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FrameworkWebApi.Tests
{
    /// <summary>
    /// The token roles are lower-case "admin", yet tests get 200 here, so role matching ignores
    /// case. A token with only "vendas" gets 401.
    /// </summary>
    [CustomAuthorize("Admin")]
    public class ContextoController : BaseController
    {
        public IHttpActionResult Get()
        {
            var context = Context.Current;
            // The cast throws unless the roles claim holds a List<string>.
            return Ok(new { context.Reference.Year, context.Data.UserName, context.Data.DisplayName, context.Data.ClientId, Roles = (List<string>)context.Data.Claims.roles });
        }
    }

    public class SiteTests
    {
        /// <summary>
        /// Other tests post this model too. Its Cpf must stay valid, or Post no longer returns 201.
        /// </summary>
        internal static readonly ClienteModel Jose = new ClienteModel { Nome = "José da Silva", Email = "jose@exemplo.com.br", Cpf = "529.982.247-25" };

        internal static int Post(ClienteModel model)
        {
            var response = TestSite.Send(HttpMethod.Post, "cliente", model);
            Assert.Equal(HttpStatusCode.Created, response.StatusCode);
            return response.Content.ReadAsAsync<int>().Result;
        }

        private static IList<CustomValidation> Validations(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            return response.Content.ReadAsAsync<IList<CustomValidation>>().Result;
        }

        [Fact]
        public void Cliente_CrudRoundTrip_FillsTheAuditColumns()
        {
            // One second of slack covers a stored creation time that loses its sub-second part.
            var antes = DateTime.Now.AddSeconds(-1);
            var id = Post(Jose);

            var criado = new EntityRepositoryBase<Cliente>().Get(id);
            // The audit user is the token's nameid.
            Assert.Equal("maria", criado.UsuarioDaUltimaAlteracao);
            Assert.InRange(criado.DataDeCriacao, antes, DateTime.Now);
            Assert.Contains(TestSite.Send(HttpMethod.Get, "cliente").Content.ReadAsAsync<List<ClienteModel>>().Result, c => c.Id == id);

            var put = TestSite.Send(HttpMethod.Put, "cliente", new ClienteModel { Id = id, Nome = "José Souza", Email = Jose.Email, Cpf = Jose.Cpf });
            Assert.Equal(HttpStatusCode.NoContent, put.StatusCode);
            var alterado = TestSite.Send(HttpMethod.Get, "cliente/" + id).Content.ReadAsAsync<ClienteModel>().Result;
            Assert.Equal("José Souza", alterado.Nome);
            Assert.Equal(Jose.Email, alterado.Email);
            // The comparison is >= because the update can fall within the same clock tick as the
            // creation.
            Assert.True(new EntityRepositoryBase<Cliente>().Get(id).DataDaUltimaAlteracao >= criado.DataDeCriacao);

            Assert.Equal(HttpStatusCode.NoContent, TestSite.Send(HttpMethod.Delete, "cliente/" + id).StatusCode);
            Assert.Null(new EntityRepositoryBase<Cliente>().Get(id));
        }

        [Fact]
        public void Post_InvalidCliente_Answers400WithTheValidations()
        {
            // The Cpf is valid, so only Nome and Email fail, in rule order.
            var validations = Validations(TestSite.Send(HttpMethod.Post, "cliente", new ClienteModel { Nome = "", Email = "jose@", Cpf = Jose.Cpf }));

            Assert.Equal(new[] { "nome:Campo obrigatório.", "email:Email inválido." }, validations.Select(v => v.Property + ":" + v.Message));
        }

        [Fact]
        public void PutAndDelete_UnknownId_Answer400()
        {
            // An unknown id is a GLOBAL validation answered with 400, not 404.
            var put = Validations(TestSite.Send(HttpMethod.Put, "cliente", new ClienteModel { Id = 999999, Nome = "X", Email = Jose.Email, Cpf = Jose.Cpf }));
            var delete = Validations(TestSite.Send(HttpMethod.Delete, "cliente/999999"));

            foreach (var validation in put.Concat(delete))
            {
                Assert.Equal("Registro não cadastrado.", validation.Message);
                Assert.Equal(ValidationType.GLOBAL, validation.Type);
            }
        }

        [Fact]
        public void Delete_ReferencedCliente_Answers400()
        {
            var id = Post(Jose);
            // A pedido now references the client, so the delete must be refused and the row kept.
            AdoTests.InsertPedido(id);

            var validation = Validations(TestSite.Send(HttpMethod.Delete, "cliente/" + id)).Single();

            Assert.Equal("Exclusão não permitida. Este registro está sendo referenciado.", validation.Message);
            Assert.NotNull(new EntityRepositoryBase<Cliente>().Get(id));
        }

        [Fact]
        public void Request_WithoutTokenOrRole_Answers401()
        {
            // roles: null sends no Authorization header at all.
            Assert.Equal(HttpStatusCode.Unauthorized, TestSite.Send(HttpMethod.Get, "cliente", roles: null).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, TestSite.Send(HttpMethod.Get, "contexto", roles: "[\"vendas\"]").StatusCode);
        }

        [Fact]
        public void Reference_ListsTheActiveYears_NewestFirst()
        {
            // The reference list is read without a token.
            var references = TestSite.Send(HttpMethod.Get, "reference", roles: null).Content.ReadAsAsync<List<ReferenceModel>>().Result;

            // The expected years depend on the reference rows already in the test database.
            Assert.Equal(new[] { 2026, 2025, 2024 }, references.Select(r => r.Year));
        }

        [Fact]
        public void Action_SeesTheReferenceYearAndTheSignedInUser()
        {
            var request = TestSite.Request(HttpMethod.Get, "contexto");
            request.Headers.Add("Reference-Year", "2025");
            dynamic context = TestSite.Client.SendAsync(request).Result.Content.ReadAsAsync<JObject>().Result;

            Assert.Equal(2025, (int)context.Year);
            Assert.Equal("maria", (string)context.UserName);
            Assert.Equal("Maria Silva", (string)context.DisplayName);
            // ClientId comes from the token's aud claim, while UserName comes from nameid.
            Assert.Equal("app-exemplo", (string)context.ClientId);
            Assert.Equal(new[] { "admin", "vendas" }, context.Roles.ToObject<string[]>());

            // When the given name equals the family name, the display name shows it once.
            var sameNames = TestSite.Client.SendAsync(TestSite.Request(HttpMethod.Get, "contexto", givenName: "Silva")).Result;
            Assert.Equal("Silva", (string)sameNames.Content.ReadAsAsync<JObject>().Result["DisplayName"]);

            var application = new HttpRequestMessage(HttpMethod.Get, "contexto");
            // A token with no given or family name still authenticates, and DisplayName comes back
            // null.
            application.Headers.Authorization = new AuthenticationHeaderValue("Bearer", "{\"nameid\":\"app-exemplo\",\"aud\":\"app-exemplo\",\"role\":[\"admin\"]}".Base64Encode());
            var semNomes = TestSite.Client.SendAsync(application).Result;
            Assert.Equal(HttpStatusCode.OK, semNomes.StatusCode);
            Assert.Null((string)semNomes.Content.ReadAsAsync<JObject>().Result["DisplayName"]);
        }
    }
}
