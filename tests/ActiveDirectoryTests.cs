using System;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.Web.Http;
using FrameworkWebApi.Models;
using FrameworkWebApi.Utilities;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FrameworkWebApi.Tests
{
    /// <summary>
    /// Runs the proxies against the identity server's stand-in (stubs/IdentityServer), started at the ISSUER setting's port.
    /// </summary>
    public class ActiveDirectoryTests : IDisposable
    {
        private readonly Process _server;

        public ActiveDirectoryTests()
        {
            var port = new Uri(ConfigurationManager.AppSettings["ISSUER"]).Port.ToString();
            _server = Process.Start(new ProcessStartInfo("mono", "IdentityServer.exe " + port) { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.Equal("listening", _server.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            if (!_server.HasExited)
            {
                _server.Kill();
            }
        }

        private JObject Received(string route)
        {
            var line = _server.StandardOutput.ReadLine();
            Assert.StartsWith(route + " ", line);
            return JObject.Parse(line.Substring(route.Length + 1));
        }

        [Fact]
        public void ActiveDirectory_CreatesWithGeneratedPassword_ThenEdits()
        {
            var account = new ActiveDirectoryDataAccountModel { Name = "Maria Aparecida Silva", NameSufix = " (TI)", SamAccountName = "maria.silva", MailSufix = "@exemplo.com.br", GeneratePassword = true, PasswordLength = 12 };

            Assert.Equal(12, ActiveDirectoryProxy.CreateUser(account).Length);
            var sent = Received("POST /api/activedirectory/CreateUser");
            Assert.Equal("maria.silva@exemplo.com.br", (string)sent["UserPrincipalName"]);
            Assert.Equal("Maria Aparecida Silva (TI)", (string)sent["Name"]);
            Assert.Equal("Maria Silva", (string)sent["DisplayName"]);
            Assert.Equal("Maria", (string)sent["GivenName"]);
            Assert.Equal("Silva", (string)sent["Surname"]);

            account.Description = "Analista";
            Assert.Equal("maria.silva@exemplo.com.br", ActiveDirectoryProxy.EditUser(account));
            Assert.Equal("Analista", (string)Received("PUT /api/activedirectory/EditUser")["Description"]);
            Assert.Equal("maria.silva@exemplo.com.br", ActiveDirectoryProxy.EditUserInfo(account));
            Received("PUT /api/activedirectory/EditUserInfo");
        }

        [Fact]
        public void ActiveDirectory_ServerUnreachable_Answers500WithTheError()
        {
            _server.Kill();
            _server.WaitForExit();
            var account = new ActiveDirectoryDataAccountModel { Name = "Maria Silva", SamAccountName = "maria.silva", MailSufix = "@exemplo.com.br", Password = "Senha@123" };

            foreach (var call in new Func<ActiveDirectoryDataAccountModel, string>[] { ActiveDirectoryProxy.CreateUser, ActiveDirectoryProxy.EditUser, ActiveDirectoryProxy.EditUserInfo })
            {
                var exception = Assert.Throws<HttpResponseException>(() => call(account));
                Assert.Equal(HttpStatusCode.InternalServerError, exception.Response.StatusCode);
                Assert.Contains("Mensagem", exception.Response.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void Azure_CreatesAndEdits_AndAnUnknownAccountFails404()
        {
            var account = new AzureActiveDirectoryDataAccountModel { Name = "João Souza", MailNickname = "joao", MailSufix = "@exemplo.onmicrosoft.com", Password = "Senha@123" };

            Assert.Equal("Senha@123", AzureActiveDirectoryProxy.CreateUser(account));
            Assert.Equal("joao@exemplo.onmicrosoft.com", (string)Received("POST /api/azureactivedirectory/CreateUser")["UserPrincipalName"]);
            Assert.Equal("joao@exemplo.onmicrosoft.com", AzureActiveDirectoryProxy.EditUser(account));

            account.MailNickname = "joao.souza";
            var exception = Assert.Throws<HttpResponseException>(() => AzureActiveDirectoryProxy.EditUser(account));
            Assert.Equal(HttpStatusCode.NotFound, exception.Response.StatusCode);
        }
    }
}
