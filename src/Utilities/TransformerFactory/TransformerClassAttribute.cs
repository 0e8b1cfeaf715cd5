/*
 * Marks a model class with the column whose value groups rows into one object during
 * transformation.
 */
using System;

namespace FrameworkWebApi.Utilities.TransformerFactory
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TransformerClassAttribute : Attribute
    {
        public TransformerClassAttribute(string groupByColumn)
        {
            GroupByColumn = groupByColumn;
        }

        public string GroupByColumn { get; private set; }
    }
}
