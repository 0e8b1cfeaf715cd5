/*
 * Defines enum-like SQL parameter descriptors that carry a name, value and DbType. Callers pass a
 * runtime value to get a provider DbParameter built by DataBaseFactory.
 */
using System.Data;
using System.Data.Common;
using FrameworkWebApi.DataAccess.ADO;
using FrameworkWebApi.Utilities.TypesSafe;

namespace FrameworkWebApi.DataAccess
{
    public abstract class TypeSafeSqlParameters : TypeSafeEnum
    {
        private readonly DbType _dbType;

        protected TypeSafeSqlParameters(int value, string name, DbType dbType) : base(value, name)
        {
            _dbType = dbType;
        }

        public DbType DbType
        {
            get
            {
                return _dbType;
            }
        }

        public DbParameter GetDbParameter(object parameterValue)
        {
            // The enum Name becomes the parameter name, so each descriptor maps to exactly one
            // named parameter.
            return DataBaseFactory.CreateParameter(Name, DbType, parameterValue);
        }
    }
}
