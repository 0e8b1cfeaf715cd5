/*
 * Validates Cliente by length limits on all three fields; the Email and Cpf format checks run only
 * when their length check passes.
 */
using Exemplo.Entities;
using FrameworkWebApi.DataAccess;
using FrameworkWebApi.Entities;

namespace Exemplo.Validators
{
    public class ClienteValidator : EntityValidator<Cliente>
    {
        protected override void CommonValidations(IEntityRepository<Cliente> repository)
        {
            PropertyLengthIsValid(x => x.Nome, 100, true);

            if (PropertyLengthIsValid(x => x.Email, 100, true))
            {
                EmailIsValid(x => x.Email);
            }

            // A limit of 14 fits a CPF written with punctuation, as in 000.000.000-00 (11 digits
            // plus 3 separators).
            if (PropertyLengthIsValid(x => x.Cpf, 14, true))
            {
                CpfIsValid(x => x.Cpf);
            }
        }
    }
}
