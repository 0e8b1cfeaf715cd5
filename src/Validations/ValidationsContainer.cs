/*
 * Collects validation failures and raises them together. Validate throws a CustomException holding
 * the whole list when any are present, and otherwise returns without effect.
 */
using System.Linq;
using System.Collections.Generic;
using FrameworkWebApi.Exceptions;

namespace FrameworkWebApi.Validations
{
    public class ValidationsContainer
    {
        public ValidationsContainer()
        {
            Validations = new List<CustomValidation>();
        }

        public IList<CustomValidation> Validations { get; set; }

        public void Validate()
        {
            if (Validations.Any())
            {
                throw new CustomException(Validations);
            }
        }
    }
}
