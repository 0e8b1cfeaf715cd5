/*
 * An empty abstract root for models such as Model.
 */
namespace FrameworkWebApi.Models
{
    public abstract class BaseModel
    {
    }
}
