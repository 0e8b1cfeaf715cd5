/*
 * A model with a single string Id.
 */
namespace FrameworkWebApi.Models
{
    public class TypeSafeEnumModel
    {
        public string Id { get; set; }
    }
}
