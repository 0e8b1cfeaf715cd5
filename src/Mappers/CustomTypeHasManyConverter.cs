/*
 * AutoMapper converter that syncs an entity collection in place with a model list, matching items
 * by Id. It sorts source items into inserts and updates, then removes destination entities whose
 * Id is absent from the source. After that it maps each insert to a new entity and maps each
 * update onto its matching existing entity.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Models;

namespace FrameworkWebApi.Mappers
{
    public class CustomTypeHasManyConverter<TModel, T> : ITypeConverter<IList<TModel>, IList<T>>
        where TModel : Model
        where T : Entity
    {
        public IList<T> Convert(IList<TModel> source, IList<T> destination, ResolutionContext context)
        {
            List<TModel> insertedSourceItems = new List<TModel>();
            List<TModel> updatedSourceItems = new List<TModel>();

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
                // Id 0 marks a new item. A nonzero Id with no match in the destination is neither
                // inserted nor updated.
                if (sourceItem.Id == 0)
                {
                    insertedSourceItems.Add(sourceItem);
                }
                else if (destination.Any(d => d.Id == sourceItem.Id))
                {
                    updatedSourceItems.Add(sourceItem);
                }
            }

            // Walks backwards so RemoveAt does not shift indices that have not been visited yet.
            // Example: destination Ids 1,2,3 and source Ids 0,2,5 leave entity 2, updated, plus
            // one new entity.
            for (var i = destination.Count - 1; i >= 0; i--)
            {
                if (!source.Any(s => s.Id == destination[i].Id))
                {
                    destination.RemoveAt(i);
                }
            }

            foreach (var insertedSourceItem in insertedSourceItems)
            {
                var newItem = Mapper.Map<T>(insertedSourceItem);
                destination.Add(newItem);
            }

            foreach (var updatedSourceItem in updatedSourceItems)
            {
                var itemDestination = destination.FirstOrDefault(d => d.Id == updatedSourceItem.Id);
                Mapper.Map(updatedSourceItem, itemDestination);
            }

            return destination;
        }
    }
}
