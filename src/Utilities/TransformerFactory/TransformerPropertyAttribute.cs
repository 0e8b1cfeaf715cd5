/*
 * Marks a model property with the database column its value is read from; AdGroupsAllowed is an
 * optional string array set by name.
 */
using System;

namespace FrameworkWebApi.Utilities.TransformerFactory
{
    [AttributeUsage(AttributeTargets.Property)]
    public class TransformerPropertyAttribute : Attribute
    {
        public TransformerPropertyAttribute(string dbColumn)
        {
            DbColumn = dbColumn;
        }

        public string DbColumn { get; private set; }
        public string[] AdGroupsAllowed { get; set; }
    }
}
