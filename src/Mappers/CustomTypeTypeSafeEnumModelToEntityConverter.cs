/*
 * Converts a type-safe enum model back to the enum instance that GetItem resolves from its Id. Any
 * passed destination is ignored.
 */
using AutoMapper;
using FrameworkWebApi.Models;
using FrameworkWebApi.Utilities.TypesSafe;

namespace FrameworkWebApi.Mappers
{
    public class CustomTypeTypeSafeEnumModelToEntityConverter<TModel, T> : ITypeConverter<TModel, T>
        where TModel : TypeSafeEnumModel
        where T : TypeSafeEnumGeneric<T>
    {
        public T Convert(TModel source, T destination, ResolutionContext context)
        {
            return TypeSafeEnumGeneric<T>.GetItem(source.Id);
        }
    }
}
