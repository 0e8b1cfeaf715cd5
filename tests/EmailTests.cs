using System.Configuration;
using System.Linq;
using System.Net.Configuration;
using FrameworkWebApi.Utilities.Builders;
using netDumbster.smtp;
using Xunit;

namespace FrameworkWebApi.Tests
{
    public class EmailTests
    {
        [Fact]
        public void Send_DeliversTheMessageToMailExample()
        {
            // The port is read from the mail settings in App.config, so the in-memory server
            // listens on the same port the sender connects to.
            var port = ((SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp")).Network.Port;

            using (var server = SimpleSmtpServer.Start(port))
            {
                Email.Build
                    .To("ana@exemplo.com.br", "bruno@exemplo.com.br")
                    .Cc("carla@exemplo.com.br")
                    .Bcc("diretoria@exemplo.com.br")
                    .From("sistema@exemplo.com.br", "Sistema Exemplo")
                    .Subject("Relatório mensal")
                    .Body("<p>Atenção: o relatório está disponível.</p>")
                    .Send();

                // Single fails on zero or on several messages, so one send must carry the To, Cc
                // and Bcc recipients together.
                var message = server.ReceivedEmail.Single();
                Assert.Equal(new[] { "ana@exemplo.com.br", "bruno@exemplo.com.br" }, message.ToAddresses.Select(a => a.ToString()));
                Assert.Equal("carla@exemplo.com.br", message.CcAddresses.Single().ToString());
                Assert.Equal("diretoria@exemplo.com.br", message.BccAddresses.Single().ToString());
                Assert.Equal("sistema@exemplo.com.br", message.FromAddress.ToString());
                Assert.Contains("Sistema Exemplo", message.Headers["From"]);
                Assert.Equal("Relatório mensal", message.Subject);
                // Trim ignores whitespace around the received body part, so only the HTML itself
                // is compared.
                Assert.Equal("<p>Atenção: o relatório está disponível.</p>", message.MessageParts[0].BodyData.Trim());
            }
        }
    }
}
