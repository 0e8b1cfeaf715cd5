/*
 * AutoMapper converter for a many-to-many link list, matching model Ids against the entity
 * collection. It drops entities that are no longer listed. For newly listed Ids it attaches
 * entities looked up through a repository rather than mapped from the model, so linked entities
 * are not built from model data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using FrameworkWebApi.DataAccess.NH;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Models;

namespace FrameworkWebApi.Mappers
{
    public class CustomTypeHasManyToManyConverter<TModel, T> : ITypeConverter<IList<TModel>, IList<T>>
        where TModel : Model
        where T : Entity
    {
        public IList<T> Convert(IList<TModel> source, IList<T> destination, ResolutionContext context)
        {
            List<TModel> insertedSourceItems = new List<TModel>();

            if (source == null)
            {
                source = new List<TModel>();
            }

            if (destination == null)
            {
                destination = new List<T>();
            }

            foreach (var sourceItem in source)
            {
                // Kept entities are never mapped onto, so only membership changes. Example:
                // destination 1,2 and source 2,3 remove 1, leave 2 unchanged and look up 3.
                if (!destination.Any(d => d.Id == sourceItem.Id))
                {
                    insertedSourceItems.Add(sourceItem);
                }
            }

            for (var i = destination.Count - 1; i >= 0; i--)
            {
                if (!source.Any(s => s.Id == destination[i].Id))
                {
                    destination.RemoveAt(i);
                }
            }

            foreach (var insertedSourceItem in insertedSourceItems)
            {
                var repository = new EntityRepository<T>();

                var entidadeExistente = repository.FirstOrDefault(x => x.Id == insertedSourceItem.Id);

                destination.Add(entidadeExistente);
            }

            return destination;
        }
    }
}
