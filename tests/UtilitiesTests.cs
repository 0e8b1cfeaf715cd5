/*
 * Checks the shared helpers one group at a time: date conversions between dd/MM/yyyy text and
 * yyyyMMdd numbers, string and case-insensitive comparison helpers, turning claims into a dynamic
 * dictionary, the DataSet and file-name helpers, the exception that carries an HTTP error, and the
 * JSON date converters, which the Agenda class puts side by side.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Web.Http;
using FrameworkWebApi.Utilities;
using FrameworkWebApi.Utilities.NewtonsoftSerialization;
using Newtonsoft.Json;
using Xunit;
using File = FrameworkWebApi.Entities.File;

namespace FrameworkWebApi.Tests
{
    public class Agenda
    {
        [JsonConverter(typeof(IsoDateTimeConverterDdMmYyyyy))]
        public DateTime Dia { get; set; }

        [JsonConverter(typeof(IsoDateTimeConverterDdMmYyyyyHhMm))]
        public DateTime Inicio { get; set; }

        [JsonConverter(typeof(IsoDateTimeConverterHhMmSs))]
        public DateTime Hora { get; set; }

        [JsonConverter(typeof(IsoDateTimeConverterYyyy_Mm_Dd))]
        public DateTime Data { get; set; }
    }

    public class UtilitiesTests
    {
        [Fact]
        public void Dates_ConvertBetweenStringAndLong()
        {
            // The text 31/12/2026 becomes the number 20261231 and back again; ISO-ordered text and
            // the number 2026 both throw ArgumentException.
            Assert.Equal(20261231L, "31/12/2026".ToLongDate());
            Assert.Equal("31/12/2026", 20261231L.ToStringDate());
            Assert.Throws<ArgumentException>(() => "2026-12-31".ToLongDate());
            Assert.Throws<ArgumentException>(() => 2026L.ToStringDate());
        }

        [Fact]
        public void Strings_Helpers()
        {
            Assert.Equal("Maria", "Maria da Silva".FirstWord());
            Assert.Equal("Silva", "Maria da Silva".LastWord());
            Assert.Null(" ".FirstWord());
            Assert.Equal("A | B", new List<string> { "A", "B" }.JoinValues());
            // The default separator is " | ", passing true lowercases the values, and an empty
            // list gives null.
            Assert.Equal("a,b", new[] { "A", "B" }.JoinValues(",", true));
            Assert.Null(new List<string>().JoinValues());
            Assert.Equal("dataDeCriacao", "DataDeCriacao".ToCamelCase());
            // The round trip must keep the accented characters intact.
            Assert.Equal("Olá, ação", "Olá, ação".Base64Encode().Base64Decode());

            var comparer = new StringEqualityComparer();
            Assert.True(comparer.Equals("Maria", "MARIA"));
            // Hashes ignore case, so strings the comparer calls equal land together, and a null
            // string hashes to 0.
            Assert.Equal(comparer.GetHashCode("Maria"), comparer.GetHashCode("mAriA"));
            Assert.Equal(0, comparer.GetHashCode(null));
        }

        [Fact]
        public void ToDynamicObject_GathersTheRoleClaims()
        {
            var nameId = new Claim(ClaimTypes.NameIdentifier, "maria");
            // This claim property supplies the short key nameid in place of the full claim type
            // URI.
            nameId.Properties["http://schemas.xmlsoap.org/ws/2005/05/identity/claimproperties/ShortTypeName"] = "nameid";

            var claims = (IDictionary<string, object>)new[] { nameId, new Claim(ClaimTypes.Role, "admin"), new Claim(ClaimTypes.Role, "vendas"), new Claim(ClaimTypes.GivenName, "Maria"), new Claim("aud", "app") }.ToDynamicObject();

            // Keys follow first appearance, and both role claims merge into a single roles list.
            Assert.Equal(new[] { "nameid", "roles", "givenname", "aud" }, claims.Keys);
            Assert.Equal(new[] { "admin", "vendas" }, (List<string>)claims["roles"]);
            Assert.Equal("maria", claims["nameid"]);

            // Role claims separated by another claim still gather into one list.
            var split = (IDictionary<string, object>)new[] { new Claim(ClaimTypes.Role, "admin"), nameId, new Claim(ClaimTypes.Role, "vendas") }.ToDynamicObject();
            Assert.Equal(new[] { "admin", "vendas" }, (List<string>)split["roles"]);
        }

        [Fact]
        public void DataSetAndFile_Helpers()
        {
            var dataSet = new DataSet();
            dataSet.Tables.Add(new DataTable("CLIENTES"));

            Assert.Same(dataSet.Tables[0], dataSet.GetDataTable("CLIENTES"));
            // A missing table gives an empty DataTable, not null.
            Assert.Equal(0, dataSet.GetDataTable("PEDIDOS").Columns.Count);
            Assert.Equal("relatorio.pdf (2.5MB)", new File { Nome = "relatorio", Extensao = "pdf", Tamanho = 2.5m }.NomeCompletoComTamanho());
            // Without a Tamanho, the text still shows 0.01MB.
            Assert.Equal("vazio.txt (0.01MB)", new File { Nome = "vazio", Extensao = "txt" }.NomeCompletoComTamanho());
        }

        [Fact]
        public void TriggerHttpResponseException_CarriesTheMessage()
        {
            var exception = Assert.Throws<HttpResponseException>(() => UtilitiesMethods.TriggerHttpResponseException(HttpStatusCode.Forbidden, "Acesso negado."));

            Assert.Equal(HttpStatusCode.Forbidden, exception.Response.StatusCode);
            // The body is a JSON object with a Mensagem field; when no message is given, the
            // response has no content.
            Assert.Equal("{\"Mensagem\":\"Acesso negado.\"}", exception.Response.Content.ReadAsStringAsync().Result);
            Assert.Null(Assert.Throws<HttpResponseException>(() => UtilitiesMethods.TriggerHttpResponseException(HttpStatusCode.NotFound)).Response.Content);
        }

        [Fact]
        public void IsoDateTimeConverters_WriteAndReadTheirFormats()
        {
            var quando = new DateTime(2026, 12, 31, 14, 30, 15);
            var json = JsonConvert.SerializeObject(new Agenda { Dia = quando, Inicio = quando, Hora = quando, Data = quando });

            // Each property uses its own format, so the seconds appear only in Hora.
            Assert.Equal("{\"Dia\":\"31/12/2026\",\"Inicio\":\"31/12/2026 - 14:30\",\"Hora\":\"14:30:15\",\"Data\":\"2026-12-31\"}", json);
            // Inicio keeps only hours and minutes, so reading it back gives 14:30:00 instead of
            // 14:30:15.
            Assert.Equal(new DateTime(2026, 12, 31, 14, 30, 0), JsonConvert.DeserializeObject<Agenda>(json).Inicio);
        }
    }
}
