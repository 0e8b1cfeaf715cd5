/*
 * Template for turning query result tables into an object of type T. Every Transform overload
 * funnels into the three-argument one. That overload calls the abstract ExecuteTransformation on
 * the tables, then calls the overridable ExecuteSpecificTransformation hook with the parameters
 * and extra values.
 */
using System.Collections.Generic;
using System.Data;
using FrameworkWebApi.DataAccess;

namespace FrameworkWebApi.Utilities.TransformerFactory
{
    public abstract class TransformBase<T>
    {
        protected abstract T ExecuteTransformation(IDictionary<string, DataTable> dataTables);

        public virtual T Transform(IDictionary<string, DataTable> dataTables)
        {
            return Transform(null, dataTables);
        }

        public virtual T Transform(IDictionary<TypeSafeSqlParameters, object> parameters)
        {
            // Passes null tables, so ExecuteTransformation must handle a null dictionary.
            return Transform(parameters, null);
        }

        public virtual T Transform(IDictionary<TypeSafeSqlParameters, object> parameters,
            IDictionary<string, DataTable> dataTables)
        {
            // The null literal binds as the params array itself, so the hook receives a null array
            // here rather than an empty one.
            return Transform(parameters, dataTables, null);
        }

        public virtual T Transform(IDictionary<string, DataTable> dataTables,
            params object[] adicionalValues)
        {
            return Transform(null, dataTables, adicionalValues);
        }

        public virtual T Transform(IDictionary<TypeSafeSqlParameters, object> parameters,
            IDictionary<string, DataTable> dataTables,
            params object[] adicionalValues)
        {
            //Process the data table to the real object
            var transferObject = ExecuteTransformation(dataTables);

            //Process specific operations to handle the object
            ExecuteSpecificTransformation(parameters, transferObject, adicionalValues);

            return transferObject;
        }

        /// <summary>
        /// Does nothing by default; override it to adjust the built object after
        /// ExecuteTransformation.
        /// </summary>
        protected virtual void ExecuteSpecificTransformation(IDictionary<TypeSafeSqlParameters, object> parameters,
            T transferObject, params object[] adicionalValues)
        {
        }
    }
}
