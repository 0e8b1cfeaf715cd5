/*
 * Converts a type-safe enum entity to its model by building a new model that carries only the Id.
 * The passed destination is ignored.
 */
using AutoMapper;
using FrameworkWebApi.Models;
using FrameworkWebApi.Utilities.TypesSafe;

namespace FrameworkWebApi.Mappers
{
    public class CustomTypeTypeSafeEnumEntityToModelConverter<T, TModel> : ITypeConverter<T, TModel>
        where T : TypeSafeEnumGeneric<T>
        where TModel : TypeSafeEnumModel, new()
    {
        public TModel Convert(T source, TModel destination, ResolutionContext context)
        {
            var newObject = new TModel();
            newObject.Id = source.Id;
            return newObject;
        }
    }
}
