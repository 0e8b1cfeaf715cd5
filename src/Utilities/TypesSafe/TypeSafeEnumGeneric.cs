/*
 * Base for enum-like classes whose values are public static fields of the derived type T, each
 * with a string Id; reflection finds them again on every call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace FrameworkWebApi.Utilities.TypesSafe
{
    public abstract class TypeSafeEnumGeneric<T> where T : TypeSafeEnumGeneric<T>
    {
        public string Id { get; protected set; }

        public static IList<string> GetList()
        {
            return GetAllFields().Select(x => x.Id).ToList();
        }

        public static T GetItem(string id)
        {
            // Matches Id with case-sensitive ordinal equality and returns null when no field
            // matches.
            return GetAllFields().FirstOrDefault(x => x.Id == id);
        }

        private static IEnumerable<T> GetAllFields()
        {
            var properties = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static);
            return properties.Select(x => x.GetValue(null) as T);
        }
    }
}
