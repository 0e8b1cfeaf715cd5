/*
 * Maps DataTable rows onto model objects by reflection, guided by two attributes.
 * TransformerPropertyAttribute names the column for a primitive property, and
 * TransformerClassAttribute names a column whose equal values merge several rows into one object.
 * TransfomRow creates an instance and fills each property. It recurses through Transform for
 * collection properties and through TransfomRow for nested objects, passing down the parent's row
 * set each time. Errors when setting a value are rethrown as ArgumentException naming the property
 * and class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using FrameworkWebApi.Models;

namespace FrameworkWebApi.Utilities.TransformerFactory
{
    public class Transformer
    {
        /// <summary>
        /// Transform a DataTable to an object passed
        /// </summary>
        /// <typeparam name="T">BaseModel of the object passed by</typeparam>
        /// <param name="dataTable">Table to be transformed</param>
        /// <returns></returns>
        public static IList<T> Transform<T>(DataTable dataTable) where T : BaseModel
        {
            // A null table gives an empty list rather than null.
            if (dataTable != null)
            {
                var propertyData = Transform(typeof(T), dataTable.AsEnumerable());
                return propertyData.Cast<T>().ToList();
            }
            return new List<T>();
        }

        /// <summary>
        /// Transform an object to a DataTable
        /// </summary>
        /// <param name="type">BaseModel of the object passed</param>
        /// <param name="rows">Rows used to transform the object</param>
        /// <returns></returns>
        private static IEnumerable<object> Transform(Type type, IEnumerable<DataRow> rows)
        {
            List<object> objects = new List<object>();
            if (rows.Any())
            {
                var transformerClassAttr = type.GetCustomAttribute<TransformerClassAttribute>();

                string groupByColumn = null;
                if (transformerClassAttr != null)
                {
                    groupByColumn = transformerClassAttr.GroupByColumn;
                }

                // Without a group column, each row becomes its own object, and any collection
                // property of that object is built from all rows passed in, not from this row
                // alone.
                if (string.IsNullOrEmpty(groupByColumn))
                {
                    foreach (var row in rows)
                    {
                        var objetoTransferencia = TransfomRow(type, rows, row);
                        objects.Add(objetoTransferencia);
                    }
                }
                else
                {
                    // Example: with GroupByColumn "OrderId" and rows whose OrderId values are 1, 1
                    // and 2, this yields two objects. The first takes its scalar values from its
                    // first row and builds its collections from both of its rows.
                    var fieldsToGroupBy = rows.GroupBy(row => new {GroupBy = row[groupByColumn]});
                    foreach (var fieldsByClass in fieldsToGroupBy)
                    {
                        var objetoTransferencia = TransfomRow(type, fieldsByClass.ToList(), fieldsByClass.First());
                        objects.Add(objetoTransferencia);
                    }
                }
            }
            return objects;
        }

        private static object TransfomRow(Type type, IEnumerable<DataRow> rows, DataRow row)
        {
            // Requires a public parameterless constructor on the model and on every type reached
            // through the recursion.
            var transferObject = Activator.CreateInstance(type);
            var properties = transferObject.GetType().GetProperties();
            foreach (var property in properties)
            {
                var transformerPropertyAttr = property.GetCustomAttribute<TransformerPropertyAttribute>();
                // Primitive properties without the attribute keep their default value; every
                // non-primitive property is filled whether or not it carries an attribute.
                if (transformerPropertyAttr != null && property.PropertyType.IsPrimitiveType())
                {
                    SetValuePrimitive(row, transformerPropertyAttr, property, transferObject);
                }
                else if (!property.PropertyType.IsPrimitiveType())
                {
                    if (property.PropertyType.IsEnumerable())
                    {
                        // The first generic argument is taken as the element type; for example,
                        // IList<OrderLine> builds OrderLine items.
                        var genericType = property.PropertyType.GetGenericArguments()[0];
                        SetValueEnumerable(genericType, rows, property, transferObject);
                    }
                    else
                    {
                        // A nested object is built from the same row, so its attributed properties
                        // read columns of the parent's row.
                        SetValueObject(rows, row, property, transferObject);
                    }
                }
            }
            return transferObject;
        }

        private static void SetValuePrimitive<T>(DataRow row, TransformerPropertyAttribute transformerPropertyAttr,
            PropertyInfo property,
            T transferObject)
        {
            var dbColumn = transformerPropertyAttr.DbColumn;
            // The DataRow indexer throws when the table has no such column; DBNull becomes null
            // before assignment.
            var rawValue = row[dbColumn];
            var value = (rawValue is DBNull) ? null : rawValue;
            SetValue(property, transferObject, value);
        }

        private static void SetValueEnumerable(Type type, IEnumerable<DataRow> rows, PropertyInfo property,
            object transferObject)
        {
            var propertyData = Transform(type, rows);
            SetValue(property, type, transferObject, propertyData);
        }

        private static void SetValueObject<T>(IEnumerable<DataRow> rows, DataRow row, PropertyInfo property,
            T transferObject)
        {
            var objectTransfer = TransfomRow(property.PropertyType, rows, row);
            SetValue(property, transferObject, objectTransfer);
        }

        private static void SetValue<T>(PropertyInfo property, T transferObject, object value)
        {
            try
            {
                // Enum properties receive the raw value converted with Enum.ToObject; for example,
                // an integer 2 becomes the member whose underlying value is 2.
                property.SetValue(transferObject, property.PropertyType.IsEnum && value != null ? Enum.ToObject(property.PropertyType, value) : value,
                    null);
            }
            catch (Exception ex)
            {
                // The new exception keeps only the original message.
                ThrowSetValueException(property, transferObject, ex.Message);
            }
        }

        private static void SetValue<T>(PropertyInfo property, Type genericType, T transferObject,
            IEnumerable<object> value)
        {
            // A List of the element type is created and filled, so the property must accept a List
            // of that type; errors here are not wrapped.
            var typeGeneric = typeof(List<>).MakeGenericType(genericType);
            var propertyData = (IList) Activator.CreateInstance(typeGeneric);
            foreach (var item in value)
            {
                propertyData.Add(item);
            }

            property.SetValue(transferObject, propertyData, null);
        }

        private static void ThrowSetValueException<T>(PropertyInfo property, T transferObject,
            string exceptionMessage)
        {
            throw new ArgumentException("Could not set the value on the property '" + property.Name + "' at class '" +
                                        transferObject.GetType().Name + "'. " + Environment.NewLine +
                                        "Details: " + exceptionMessage);
        }
    }
}
