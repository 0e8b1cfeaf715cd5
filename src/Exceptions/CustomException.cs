/*
 * Exception that carries a list of validation failures as its payload, exposed through a settable
 * property.
 */
using System;
using System.Collections.Generic;
using FrameworkWebApi.Validations;

namespace FrameworkWebApi.Exceptions
{
    public class CustomException : Exception
    {
        public CustomException(IList<CustomValidation> validations)
        {
            Validations = validations;
        }

        public IList<CustomValidation> Validations { get; set; }
    }
}
