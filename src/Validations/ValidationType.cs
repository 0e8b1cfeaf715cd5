/*
 * Two kinds of validation, FIELD and GLOBAL; an unset value is FIELD, the enum's 0.
 */
namespace FrameworkWebApi.Validations
{
    public enum ValidationType
    {
        FIELD,
        GLOBAL
    }
}
