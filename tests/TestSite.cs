/*
 * Hosts the example Web API in memory for the tests: the static constructor registers its routes
 * and AutoMapper mappings once, then wraps an HttpServer in one shared client, so requests are
 * handled without a network. Request builds a message with an optional Bearer header and JSON
 * body, and Send pushes it through that client and blocks for the reply. Parallel test runs are
 * turned off for the assembly, so tests take turns on this shared state.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using Exemplo;
using Exemplo.Mappers;
using FrameworkWebApi.Mappers;
using FrameworkWebApi.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FrameworkWebApi.Tests
{
    /// <summary>
    /// The example site in memory, started as its Application_Start starts it.
    /// </summary>
    public static class TestSite
    {
        public static readonly HttpClient Client;

        static TestSite()
        {
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            AutoMapperConfig.Initialize<ModelToEntityMappings, EntityToModelMappings>();

            Client = new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost/api/") };
        }

        public static HttpResponseMessage Send(HttpMethod method, string uri, object body = null, string roles = "[\"admin\",\"vendas\"]")
        {
            return Client.SendAsync(Request(method, uri, body, roles)).Result;
        }

        public static HttpRequestMessage Request(HttpMethod method, string uri, object body = null, string roles = "[\"admin\",\"vendas\"]", string givenName = "Maria")
        {
            var request = new HttpRequestMessage(method, uri);

            if (roles != null)
            {
                // The token is unsigned JSON in Base64, and roles goes in as raw JSON, so it must
                // be a valid array literal.
                var token = "{\"nameid\":\"maria\",\"given_name\":\"" + givenName + "\",\"family_name\":\"Silva\",\"aud\":\"app-exemplo\",\"role\":" + roles + "}";
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.Base64Encode());
            }

            if (body != null)
            {
                request.Content = new ObjectContent(body.GetType(), body, new System.Net.Http.Formatting.JsonMediaTypeFormatter());
            }

            return request;
        }
    }
}
