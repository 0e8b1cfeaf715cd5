/*
 * Builder that returns the first column of the first row of the configured command's result as an
 * object through ToObject.
 */
using System.Data.Common;
using FrameworkWebApi.DataAccess.ADO.Builders.BuildersBase;

namespace FrameworkWebApi.DataAccess.ADO.Builders
{
    public class Scalar : DataAccessFluentBuilder<Scalar, object>
    {
        public object ToObject()
        {
            return Result();
        }

        #region Implementation of abstract class

        protected override object PrepareResult(Scalar builder, DbCommand command, DbConnection connection)
        {
            // This is null when the result set is empty, while a database NULL arrives as DBNull.
            object result = command.ExecuteScalar();
            connection.Close();

            return result;
        }

        #endregion
    }
}
