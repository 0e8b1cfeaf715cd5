using FrameworkWebApi.Models;
using Xunit;

namespace FrameworkWebApi.Tests
{
    public class AccountModelTests
    {
        [Fact]
        public void Names_DeriveFromTheNameAndItsSufix()
        {
            var account = new ActiveDirectoryDataAccountModel { Name = "Maria Aparecida Silva", NameSufix = " - TI", SamAccountName = "maria", MailSufix = "@exemplo.com.br" };

            Assert.Equal("Maria Aparecida Silva - TI", account.Name);
            Assert.Equal("Maria", account.GivenName);
            Assert.Equal("Silva", account.Surname);
            Assert.Equal("Maria Silva", account.DisplayName);
            Assert.Equal("maria@exemplo.com.br", account.UserPrincipalName);
            Assert.Equal(string.Empty, new AzureActiveDirectoryDataAccountModel { Name = "Maria" }.Surname);
        }

        [Fact]
        public void DisplayName_IsFullOrItsFirstAndLastWord()
        {
            var account = new AzureActiveDirectoryDataAccountModel { Name = "Maria Silva", DisplayName = "Maria Aparecida da Silva" };

            Assert.Equal("Maria Silva", account.DisplayName);
            account.FullDisplayName = true;
            Assert.Equal("Maria Aparecida da Silva", account.DisplayName);
        }
    }
}
