using System.Linq;
using FrameworkWebApi.DataAccess;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Exceptions;
using FrameworkWebApi.Validations;
using Xunit;

namespace FrameworkWebApi.Tests
{
    public class Empresa : Entity
    {
        public virtual string Nome { get; set; }
        public virtual string Sigla { get; set; }
        public virtual string Email { get; set; }
        public virtual string Site { get; set; }
        public virtual string Cpf { get; set; }
        public virtual string Cnpj { get; set; }
        public virtual string Fundacao { get; set; }
    }

    /// <summary>
    /// Each rule adds its own failure instead of stopping, so a validation reports every failing
    /// property in the order the rules are listed here.
    /// </summary>
    public class EmpresaValidator : EntityValidator<Empresa>
    {
        protected override void CommonValidations(IEntityRepository<Empresa> repository)
        {
            // Nome is required and must have 3 to 10 characters. Sigla is optional and may have at
            // most 4.
            PropertyLengthIsValid(x => x.Nome, 3, 10, true);
            PropertyLengthIsValid(x => x.Sigla, 4, false);
            EmailIsValid(x => x.Email);
            UrlIsValid(x => x.Site);
            CpfIsValid(x => x.Cpf);
            CnpjIsValid(x => x.Cnpj);
            // The property name is passed as a string, yet failures report it camel-cased, e.g.
            // "fundacao".
            DataIsValid("Fundacao", _entity.Fundacao);
        }
    }

    public class EntityValidatorTests
    {
        private static Empresa Valida()
        {
            // The Cpf and Cnpj check digits are right here. Changing the last digit (-26, -80)
            // makes them fail.
            return new Empresa { Nome = "Acme", Email = "contato@acme.com.br", Site = "https://www.acme.com.br", Cpf = "529.982.247-25", Cnpj = "11.222.333/0001-81", Fundacao = "31/12/1999" };
        }

        private static string[] Falhas(Empresa empresa)
        {
            // The repository is null because none of EmpresaValidator's rules use it. Every
            // failure here is expected to be a FIELD validation.
            var exception = Assert.Throws<CustomException>(() => new EmpresaValidator().ValidatePost(empresa, null));
            Assert.All(exception.Validations, v => Assert.Equal(ValidationType.FIELD, v.Type));
            return exception.Validations.Select(v => v.Property + ": " + v.Message).ToArray();
        }

        [Fact]
        public void ValidatePost_CollectsEveryFailure_AndPassesGoodValues()
        {
            new EmpresaValidator().ValidatePost(Valida(), null);

            var empresa = new Empresa { Nome = "Acme Comércio Ltda", Sigla = "ACME", Email = "contato@acme", Site = "acme", Cpf = "529.982.247-26", Cnpj = "11.222.333/0001-80", Fundacao = "31/02/1999" };

            // Sigla "ACME" has exactly 4 characters and is absent from the list, so the maximum is
            // inclusive. 31/02 fails because no such day exists, even though the format is right.
            Assert.Equal(new[] { "nome: O campo deve ter entre 3 e 10 caracteres.", "email: Email inválido.", "site: URL inválida.", "cpf: CPF inválido.", "cnpj: CNPJ inválido.", "fundacao: Data inválida." }, Falhas(empresa));
        }

        [Fact]
        public void Rules_RequiredMaximumAndMalformedDocuments()
        {
            var empresa = Valida();
            // A single space counts as empty for a required field.
            empresa.Nome = " ";
            empresa.Sigla = "ACMEX";
            // A CPF made of one repeated digit is rejected.
            empresa.Cpf = "111.111.111-11";
            empresa.Cnpj = "11.222.333/0001";
            empresa.Fundacao = null;

            Assert.Equal(new[] { "nome: Campo obrigatório.", "sigla: Tamanho máximo permitido: 4 caracteres.", "cpf: CPF inválido.", "cnpj: CNPJ inválido.", "fundacao: Data inválida." }, Falhas(empresa));
        }

        [Fact]
        public void Rules_NullValuesAndDocumentsWithLetters()
        {
            // Null Email, Site and Cnpj each fail, so these rules treat a missing value as
            // invalid. A null Sigla raises nothing.
            var empresa = new Empresa { Nome = "Acme", Cpf = "52A.982.247-25", Fundacao = "31/12/1999" };
            Assert.Equal(new[] { "email: Email inválido.", "site: URL inválida.", "cpf: CPF inválido.", "cnpj: CNPJ inválido." }, Falhas(empresa));

            empresa = Valida();
            empresa.Cnpj = "11.2B2.333/0001-81";
            Assert.Equal(new[] { "cnpj: CNPJ inválido." }, Falhas(empresa));
        }

        [Fact]
        public void ValidateDelete_SkipsTheCommonRulesUnlessAsked()
        {
            // ValidateDelete skips the common rules by default and runs them only when the third
            // argument is true.
            var invalida = new Empresa { Nome = "", Email = "x", Site = "x", Cpf = "1", Cnpj = "1" };

            new EmpresaValidator().ValidateDelete(invalida, null);
            Assert.Throws<CustomException>(() => new EmpresaValidator().ValidateDelete(invalida, null, true));
        }
    }
}
