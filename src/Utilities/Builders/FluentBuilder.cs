/*
 * Static Build returns a new T on every access, which starts a fresh fluent chain.
 */
namespace FrameworkWebApi.Utilities.Builders
{
    public abstract class FluentBuilder<T> where T : class, new()
    {
        public static T Build
        {
            get
            {
                return new T();
            }
        }
    }
}
