/*
 * Runs per-entity validation rules for create, update and delete and collects failures as
 * property-name/message pairs in a ValidationsContainer. A public Validate* entry point stores the
 * entity in _entity and runs the operation-specific hook, then the abstract CommonValidations,
 * then ValidationsContainer.Validate. Subclasses write their rules with the protected helpers
 * (required, length, email, URL, CPF, CNPJ, date), which read values from _entity through lambdas
 * and record a message on failure. The Portuguese constants are the default messages the helpers
 * record.
 */
using FrameworkWebApi.DataAccess;
using FrameworkWebApi.Utilities;
using FrameworkWebApi.Validations;
using System;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Globalization;

namespace FrameworkWebApi.Entities
{
    /// <summary>
    /// Base class for an entity's validator; subclasses implement CommonValidations and may
    /// override the Post/Put/Delete hooks.
    /// </summary>
    public abstract class EntityValidator<T> where T : Entity
    {
        /// <summary>
        /// Entity under validation, set by each Validate* entry point before any rule runs; the
        /// expression-based helpers all evaluate against it, so they must only be called after it
        /// is set.
        /// </summary>
        protected T _entity;

        public const string CAMPO_OBRIGATORIO = "Campo obrigatório.";
        public const string TAMANHO_MAXIMO = "Tamanho máximo permitido: {0} caracteres.";
        public const string TAMANHO_MINIMO_MAXIMO = "O campo deve ter entre {0} e {1} caracteres.";
        public const string EMAIL_INVALIDO = "Email inválido.";
        public const string CPF_INVALIDO = "CPF inválido.";
        public const string CNPJ_INVALIDO = "CNPJ inválido.";
        public const string URL_INVALIDA = "URL inválida.";
        public const string DATA_INVALIDA = "Data inválida.";

        /// <summary>
        /// Accumulates every failure recorded through AddValidation; this class only adds to the
        /// list, so entries remain for as long as the same validator instance is used.
        /// </summary>
        protected ValidationsContainer ValidationsContainer { get; set; } = new ValidationsContainer();

        /// <summary>
        /// Runs the create-specific rules first, then the shared rules, and only then evaluates
        /// everything collected in the container.
        /// </summary>
        public void ValidatePost(T entity, IEntityRepository<T> repository)
        {
            _entity = entity;

            PostValidations(repository);
            CommonValidations(repository);

            ValidationsContainer.Validate();
        }

        /// <summary>
        /// Same order as ValidatePost; the default PutValidations first records a global error when
        /// the entity is null.
        /// </summary>
        public void ValidatePut(T entity, IEntityRepository<T> repository)
        {
            _entity = entity;

            PutValidations(repository);
            CommonValidations(repository);

            ValidationsContainer.Validate();
        }

        /// <summary>
        /// Shared rules run on delete only when useCommonValidations is true, because field rules
        /// often do not matter when removing a record.
        /// </summary>
        public void ValidateDelete(T entity, IEntityRepository<T> repository, bool useCommonValidations = false)
        {
            _entity = entity;

            DeleteValidations(repository);
            if (useCommonValidations)
            {
                CommonValidations(repository);
            }

            ValidationsContainer.Validate();
        }

        /// <summary>
        /// Evaluates the container without running any rule set, for failures added directly
        /// through AddValidation.
        /// </summary>
        public void TriggerValidate()
        {
            ValidationsContainer.Validate();
        }

        protected abstract void CommonValidations(IEntityRepository<T> repository);

        /// <summary>
        /// The property name is converted with ToCamelCase before it is stored, so "Nome" taken
        /// from a lambda is recorded as "nome".
        /// </summary>
        public void AddValidation(string propName, string message, ValidationType type = ValidationType.FIELD)
        {
            ValidationsContainer.Validations.Add(new CustomValidation() { Property = propName.ToCamelCase(), Message = message, Type = type });
        }

        /// <summary>
        /// Shortcut that records the required-field message when the condition is false.
        /// </summary>
        protected bool PropertyIsValid<TProperty>(Expression<Func<T, TProperty>> property, Expression<Func<T, bool>> condition)
        {
            return PropertyIsValid<TProperty>(property, condition, CAMPO_OBRIGATORIO, ValidationType.FIELD);
        }

        protected bool PropertyIsValid(string propertyName, Expression<Func<T, bool>> condition)
        {
            return PropertyIsValid(propertyName, condition, CAMPO_OBRIGATORIO, ValidationType.FIELD);
        }

        protected bool PropertyIsValid<TProperty>(Expression<Func<T, TProperty>> property, Expression<Func<T, bool>> condition, string message, ValidationType validationType = ValidationType.FIELD)
        {
            var name = GetPropertyName(property.Body);

            return PropertyIsValid(name, condition, message, validationType);
        }

        /// <summary>
        /// Compiles the condition on every call, runs it against _entity and records the message
        /// only when it returns false; the boolean is returned so callers can skip dependent
        /// checks.
        /// </summary>
        protected bool PropertyIsValid(string propertyName, Expression<Func<T, bool>> condition, string message, ValidationType validationType = ValidationType.FIELD)
        {
            var result = condition.Compile().Invoke(_entity);

            if (!result)
            {
                AddValidation(propertyName, message, validationType);
            }

            return result;
        }

        /// <summary>
        /// Passing int.MinValue as the minimum marks the check as having no lower bound.
        /// </summary>
        protected bool PropertyLengthIsValid(Expression<Func<T, string>> property, int maxLength, bool isRequired, ValidationType validationType = ValidationType.FIELD)
        {
            return PropertyLengthIsValid(property, int.MinValue, maxLength, isRequired, validationType);
        }

        /// <summary>
        /// Reads the string through the lambda and takes the property name from the lambda's member
        /// access.
        /// </summary>
        protected bool PropertyLengthIsValid(Expression<Func<T, string>> property, int minLength, int maxLength, bool isRequired, ValidationType validationType = ValidationType.FIELD)
        {
            var propertyValue = property.Compile().Invoke(_entity);
            var name = GetPropertyName(property.Body);

            return PropertyLengthIsValid(name, propertyValue, minLength, maxLength, isRequired, validationType);
        }

        protected bool PropertyLengthIsValid(string propertyName, string propertyValue, int maxLength, bool isRequired, ValidationType validationType = ValidationType.FIELD)
        {
            return PropertyLengthIsValid(propertyName, propertyValue, int.MinValue, maxLength, isRequired, validationType);
        }

        /// <summary>
        /// int.MinValue means no minimum. A blank value (null, empty or whitespace) fails only when
        /// required, and then records the required message; otherwise blank passes. For non-blank
        /// values the raw Length, spaces included, is compared. Example: min 3, max 10, value "ab"
        /// gives firstResult true and isValid false, so the message is "O campo deve ter entre 3 e
        /// 10 caracteres."; with no minimum and max 10, "abcdefghijk" (11 chars) records "Tamanho
        /// máximo permitido: 10 caracteres.".
        /// </summary>
        protected bool PropertyLengthIsValid(string propertyName, string propertyValue, int minLength, int maxLength, bool isRequired, ValidationType validationType = ValidationType.FIELD)
        {
            var defineMinLength = minLength != int.MinValue;
            // True unless the value is required and blank; used both as the result for blank
            // values and to choose between the required and length messages.
            var firstResult = isRequired && string.IsNullOrWhiteSpace(propertyValue) ? false : true;
            var isValid = defineMinLength
                                ? !string.IsNullOrWhiteSpace(propertyValue) ? propertyValue.Length >= minLength && !(propertyValue.Length > maxLength) : firstResult
                                : !string.IsNullOrWhiteSpace(propertyValue) ? propertyValue.Length <= maxLength : firstResult;

            if (!isValid)
            {
                AddValidation(propertyName, firstResult ? (defineMinLength ? string.Format(TAMANHO_MINIMO_MAXIMO, minLength, maxLength) : string.Format(TAMANHO_MAXIMO, maxLength)) : CAMPO_OBRIGATORIO, validationType);
            }

            return isValid;
        }

        protected bool EmailIsValid(Expression<Func<T, string>> property, ValidationType validationType = ValidationType.FIELD)
        {
            return EmailIsValid(property, EMAIL_INVALIDO, validationType);
        }

        protected bool EmailIsValid(Expression<Func<T, string>> property, string message, ValidationType validationType = ValidationType.FIELD)
        {
            var email = property.Compile().Invoke(_entity);
            var propertyName = GetPropertyName(property.Body);

            return EmailIsValid(propertyName, email, message, validationType);
        }

        protected bool EmailIsValid(string propertyName, string email, ValidationType validationType = ValidationType.FIELD)
        {
            return EmailIsValid(propertyName, email, EMAIL_INVALIDO, validationType);
        }

        /// <summary>
        /// Null is treated as an empty string, which fails the pattern, so a missing email is
        /// always recorded as invalid.
        /// </summary>
        protected bool EmailIsValid(string propertyName, string email, string message, ValidationType validationType = ValidationType.FIELD)
        {
            // Local part is either dot-separated runs free of brackets, spaces, commas, @ and
            // quotes, or any text wrapped in single quotes; the domain is either a bracketed
            // dotted IPv4 or one or more labels followed by a top-level part of at least two
            // letters.
            var pattern = "^(([^<>()\\[\\]\\\\.,;:\\s@']+(\\.[^<>()\\[\\]\\\\.,;:\\s@']+)*)|('.+'))@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}])|(([a-zA-Z\\-0-9]+\\.)+[a-zA-Z]{2,}))$";
            var result = Regex.IsMatch(email ?? string.Empty, pattern, RegexOptions.IgnoreCase);

            if (!result)
            {
                AddValidation(propertyName, message, validationType);
            }

            return result;
        }

        protected bool UrlIsValid(Expression<Func<T, string>> property, ValidationType validationType = ValidationType.FIELD)
        {
            return UrlIsValid(property, URL_INVALIDA, validationType);
        }

        protected bool UrlIsValid(Expression<Func<T, string>> property, string message, ValidationType validationType = ValidationType.FIELD)
        {
            var url = property.Compile().Invoke(_entity);
            var propertyName = GetPropertyName(property.Body);

            return UrlIsValid(propertyName, url, message, validationType);
        }

        protected bool UrlIsValid(string propertyName, string url, ValidationType validationType = ValidationType.FIELD)
        {
            return UrlIsValid(propertyName, url, URL_INVALIDA, validationType);
        }

        /// <summary>
        /// Null becomes empty and fails; the pattern has no ^ or $ anchors, so a string only needs
        /// to contain an http or https address somewhere to pass.
        /// </summary>
        protected bool UrlIsValid(string propertyName, string url, string message, ValidationType validationType = ValidationType.FIELD)
        {
            var pattern = "https?:\\/\\/(www\\.)?[-a-zA-Z0-9@:%._\\+~#=]{2,256}\\.[a-z]{2,6}\\b([-a-zA-Z0-9@:%_\\+.~#?&//=]*)";
            var result = Regex.IsMatch(url ?? string.Empty, pattern, RegexOptions.IgnoreCase);

            if (!result)
            {
                AddValidation(propertyName, message, validationType);
            }

            return result;
        }

        protected bool CpfIsValid(Expression<Func<T, string>> property, ValidationType validationType = ValidationType.FIELD)
        {
            return CpfIsValid(property, CPF_INVALIDO, validationType);
        }

        protected bool CpfIsValid(Expression<Func<T, string>> property, string message, ValidationType validationType = ValidationType.FIELD)
        {
            var cpf = property.Compile().Invoke(_entity);
            var propertyName = GetPropertyName(property.Body);

            return CpfIsValid(propertyName, cpf, message, validationType);
        }

        protected bool CpfIsValid(string propertyName, string cpf, ValidationType validationType = ValidationType.FIELD)
        {
            return CpfIsValid(propertyName, cpf, CPF_INVALIDO, validationType);
        }

        /// <summary>
        /// Returns false for null or empty input without recording a message; otherwise strips the
        /// mask, checks for 11 digits and compares the last two with the two computed check digits.
        /// </summary>
        protected bool CpfIsValid(string propertyName, string cpf, string message, ValidationType validationType = ValidationType.FIELD)
        {
            if (string.IsNullOrEmpty(cpf))
            {
                return false;
            }
            else
            {
                int[] multiplicador1 = new int[9] { 10, 9, 8, 7, 6, 5, 4, 3, 2 };
                int[] multiplicador2 = new int[10] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 };
                string tempCpf;
                string caracter;
                int soma;
                int resto;
                // Sequences of one repeated digit would pass the checksum, so they are rejected
                // explicitly.
                string[] cpfErrados = { "00000000000", "11111111111", "22222222222", "33333333333", "44444444444", "55555555555", "66666666666", "77777777777", "88888888888", "99999999999" };

                cpf = cpf.Trim();
                // Removes punctuation such as dots, dashes and slashes so "111.444.777-35" becomes
                // "11144477735".
                cpf = RetirarMascara(cpf);

                if (cpf.Length != 11 || !Regex.IsMatch(cpf, "^[0-9]+$"))
                {
                    AddValidation(propertyName, message, validationType);

                    return false;
                }

                for (int i = 0; i < cpfErrados.Length; i++)
                {
                    if (cpfErrados[i].Equals(cpf))
                    {
                        AddValidation(propertyName, message, validationType);

                        return false;
                    }
                }

                // First check digit: the first nine digits weighted 10 down to 2. For 111444777
                // the sum is 162, 162 % 11 = 8, so the digit is 11 - 8 = 3.
                tempCpf = cpf.Substring(0, 9);
                soma = 0;

                for (int i = 0; i < 9; i++)
                {
                    soma += int.Parse(tempCpf[i].ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) * multiplicador1[i];
                }

                resto = soma % 11;
                // A remainder of 0 or 1 gives digit 0; any other remainder r gives 11 - r, which
                // is 1 to 9, so each check digit is a single character.
                if (resto < 2)
                {
                    resto = 0;
                }
                else
                {
                    resto = 11 - resto;
                }

                caracter = resto.ToString(CultureInfo.InvariantCulture);
                // Second check digit: the nine digits plus the first check digit weighted 11 down
                // to 2. For 1114447773 the sum is 204, 204 % 11 = 6, giving 5, so "35" must end
                // the CPF.
                tempCpf = tempCpf + caracter;
                soma = 0;
                for (int i = 0; i < 10; i++)
                {
                    soma += int.Parse(tempCpf[i].ToString()) * multiplicador2[i];
                }

                resto = soma % 11;
                if (resto < 2)
                {
                    resto = 0;
                }
                else
                {
                    resto = 11 - resto;
                }

                caracter = caracter + resto.ToString(CultureInfo.InvariantCulture);

                // EndsWith compares the two computed digits with the last two characters of the
                // unmasked value.
                var result = cpf.EndsWith(caracter);

                if (!result)
                {
                    AddValidation(propertyName, message, validationType);
                }

                return result;
            }
        }

        protected bool CnpjIsValid(Expression<Func<T, string>> property, ValidationType validationType = ValidationType.FIELD)
        {
            return CnpjIsValid(property, CNPJ_INVALIDO, validationType);
        }

        protected bool CnpjIsValid(Expression<Func<T, string>> property, string message, ValidationType validationType = ValidationType.FIELD)
        {
            var cnpj = property.Compile().Invoke(_entity);
            var propertyName = GetPropertyName(property.Body);

            return CnpjIsValid(propertyName, cnpj, message, validationType);
        }

        protected bool CnpjIsValid(string propertyName, string cnpj, ValidationType validationType = ValidationType.FIELD)
        {
            return CnpjIsValid(propertyName, cnpj, CNPJ_INVALIDO, validationType);
        }

        /// <summary>
        /// Null is treated as empty. Only dots, dashes and slashes are removed before requiring
        /// exactly 14 digits; repeated-digit values are not rejected here.
        /// </summary>
        protected bool CnpjIsValid(string propertyName, string cnpj, string message, ValidationType validationType = ValidationType.FIELD)
        {
            int[] multiplicador1 = new int[12] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            int[] multiplicador2 = new int[13] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };

            cnpj = (cnpj ?? string.Empty).Trim();
            cnpj = cnpj.Replace(".", string.Empty).Replace("-", string.Empty).Replace("/", string.Empty);

            if (cnpj.Length != 14 || !Regex.IsMatch(cnpj, "^[0-9]+$"))
            {
                AddValidation(propertyName, message, validationType);

                return false;
            }

            int soma;
            int resto;
            string digito;
            // First check digit uses the first twelve digits with weights 5,4,3,2,9,8,7,6,5,4,3,2.
            // For 112223330001 the sum is 102, 102 % 11 = 3, giving 8.
            string tempCnpj = cnpj.Substring(0, 12);

            soma = 0;

            for (int i = 0; i < 12; i++)
            {
                soma += int.Parse(tempCnpj[i].ToString()) * multiplicador1[i];
            }

            resto = (soma % 11);

            if (resto < 2)
            {
                resto = 0;
            }
            else
            {
                resto = 11 - resto;
            }

            digito = resto.ToString();
            // Second check digit weights the thirteen digits 6 down to 2 then 9 down to 2. For
            // 1122233300018 the sum is 120, 120 % 11 = 10, giving 1, so the CNPJ must end in "81".
            tempCnpj = tempCnpj + digito;
            soma = 0;
            for (int i = 0; i < 13; i++)
            {
                soma += int.Parse(tempCnpj[i].ToString()) * multiplicador2[i];
            }

            resto = (soma % 11);

            if (resto < 2)
            {
                resto = 0;
            }
            else
            {
                resto = 11 - resto;
            }

            digito = digito + resto;

            var result = cnpj.EndsWith(digito);

            if (!result)
            {
                AddValidation(propertyName, message, validationType);
            }

            return result;
        }

        protected bool DataIsValid(string propertyName, string data, ValidationType validationType = ValidationType.FIELD)
        {
            return DataIsValid(propertyName, data, DATA_INVALIDA, validationType);
        }

        /// <summary>
        /// Accepts only the exact form dd/MM/yyyy with the invariant culture: "05/03/2021" passes,
        /// while "5/3/2021" and "31/02/2021" fail. The parsed date is discarded.
        /// </summary>
        protected bool DataIsValid(string propertyName, string data, string message, ValidationType validationType = ValidationType.FIELD)
        {
            DateTime result;
            bool valid = false;
            if (!string.IsNullOrEmpty(data))
            {
                valid = DateTime.TryParseExact(data, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
            }

            if (!valid)
            {
                AddValidation(propertyName, message, validationType);
            }

            return valid;
        }

        /// <summary>
        /// No create-specific rules by default; subclasses override to add them.
        /// </summary>
        protected virtual void PostValidations(IEntityRepository<T> repository) { }

        /// <summary>
        /// Default update rule: the entity must exist.
        /// </summary>
        protected virtual void PutValidations(IEntityRepository<T> repository)
        {
            ValidateEntityExist();
        }

        protected virtual void DeleteValidations(IEntityRepository<T> repository)
        {
            ValidateEntityExist();
        }

        /// <summary>
        /// Expects a lambda body that is a plain member access such as e =&gt; e.Nome and returns
        /// "Nome"; other body shapes are not handled.
        /// </summary>
        private string GetPropertyName(Expression expressionBody)
        {
            var lambdaExpression = expressionBody as MemberExpression;
            var member = lambdaExpression.Member;

            return member.Name;
        }

        /// <summary>
        /// Records a global error keyed "id" and evaluates the container immediately, before the
        /// shared rules run.
        /// </summary>
        private void ValidateEntityExist()
        {
            if (_entity == null)
            {
                AddValidation("id", "Registro não cadastrado.", ValidationType.GLOBAL);
                this.ValidationsContainer.Validate();
            }
        }

        /// <summary>
        /// Strips dots, commas, dashes, slashes, parentheses, underscores and backslashes; used
        /// only by the CPF check.
        /// </summary>
        private string RetirarMascara(string texto)
        {
            return texto.Replace(".", string.Empty)
                        .Replace(",", string.Empty)
                        .Replace("-", string.Empty)
                        .Replace("/", string.Empty)
                        .Replace("(", string.Empty)
                        .Replace(")", string.Empty)
                        .Replace("_", string.Empty)
                        .Replace(@"\", string.Empty);
        }
    }
}
