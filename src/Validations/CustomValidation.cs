/*
 * Holds one validation failure: the affected property, the message text and its type.
 */
namespace FrameworkWebApi.Validations
{
    public class CustomValidation
    {
        public string Property { get; set; }

        public string Message { get; set; }

        public ValidationType Type { get; set; }
    }
}
