/*
 * NHibernate user type that persists TypeSafeEnumGeneric items in a single string column. Reading
 * passes the column value to GetItem, and writing stores the item's Id in the command parameter.
 * Values are treated as immutable, so the copy, cache and merge operations return the value
 * unchanged.
 */
using System;
using System.Data;
using System.Data.Common;

using FrameworkWebApi.Utilities.TypesSafe;

using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.Type;
using NHibernate.UserTypes;

namespace FrameworkWebApi.DataAccess.NH.FluentCustomTypes 
{
    /// <summary>
    /// Classe que precisa ser publica e concreta para persistir corretamente no banco
    /// </summary>
    public class TypeSafeEnumCustomType<T> : NHibernate.UserTypes.IUserType where T : TypeSafeEnumGeneric<T>
    {
        #region IUserType Members

        public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            // names[0] is the only column because SqlTypes declares a single string type.
            Object val = NHibernateUtil.String.NullSafeGet(rs, names[0], session);

            if (val == null)
            {
                // A database NULL maps to a null property without a lookup.
                return null;
            }

            var enumName = (string)val;
            T t = TypeSafeEnumGeneric<T>.GetItem(enumName);

            return t;
        }

        public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            if (value == null)
            {
                cmd.Parameters[index].Value = DBNull.Value;
            }
            else
            {
                cmd.Parameters[index].Value = ((T)value).Id;
            }
        }

        #endregion

        #region Implementation of IUserType

        public bool IsMutable
        {
            // Returning false lets NHibernate skip deep copies, which fits DeepCopy returning the
            // same instance.
            get { return false; }
        }

        public Type ReturnedType
        {
            get { return typeof(T); }
        }

        public SqlType[] SqlTypes
        {
            get { return new SqlType[] { NHibernateUtil.String.SqlType }; }
        }

        public object Assemble(object cached, object owner)
        {
            return cached;
        }

        public object DeepCopy(object value)
        {
            return value;
        }

        public object Disassemble(object value)
        {
            return value;
        }

        public object Replace(object original, object target, object owner)
        {
            return original;
        }

        public new bool Equals(object x, object y)
        {
            // The reference check covers two nulls and the same instance; otherwise the first
            // item's own Equals decides.
            if (x == y)
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            return x.Equals(y);
        }

        public int GetHashCode(object x)
        {
            // A null value gets a fixed hash instead of throwing.
            return x == null ? typeof(bool).GetHashCode() + 473 : x.GetHashCode();
        }

        #endregion
    }
}
