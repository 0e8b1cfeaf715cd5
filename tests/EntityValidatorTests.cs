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
        public virtual string Email { get; set; }
        public virtual string Cpf { get; set; }
        public virtual string Cnpj { get; set; }
        public virtual string Fundacao { get; set; }
    }

    public class EmpresaValidator : EntityValidator<Empresa>
    {
        protected override void CommonValidations(IEntityRepository<Empresa> repository)
        {
            PropertyLengthIsValid(x => x.Nome, 3, 10, true);
            EmailIsValid(x => x.Email);
            CpfIsValid(x => x.Cpf);
            CnpjIsValid(x => x.Cnpj);
            DataIsValid("Fundacao", _entity.Fundacao);
        }
    }

    public class EntityValidatorTests
    {
        private static Empresa Valida()
        {
            return new Empresa { Nome = "Acme", Email = "contato@acme.com.br", Cpf = "529.982.247-25", Cnpj = "11.222.333/0001-81", Fundacao = "31/12/1999" };
        }

        [Fact]
        public void ValidatePost_CollectsEveryFailure_AndPassesGoodValues()
        {
            new EmpresaValidator().ValidatePost(Valida(), null);

            var empresa = new Empresa { Nome = "Acme Comércio Ltda", Email = "contato@acme", Cpf = "529.982.247-26", Cnpj = "11.222.333/0001-80", Fundacao = "31/02/1999" };
            var exception = Assert.Throws<CustomException>(() => new EmpresaValidator().ValidatePost(empresa, null));

            Assert.Equal(new[] { "nome", "email", "cpf", "cnpj", "fundacao" }, exception.Validations.Select(v => v.Property));
            Assert.All(exception.Validations, v => Assert.Equal(ValidationType.FIELD, v.Type));
            Assert.Equal(new[] { "O campo deve ter entre 3 e 10 caracteres.", EmpresaValidator.EMAIL_INVALIDO, EmpresaValidator.CPF_INVALIDO, EmpresaValidator.CNPJ_INVALIDO, EmpresaValidator.DATA_INVALIDA },
                exception.Validations.Select(v => v.Message));
        }
    }
}
