/*
 * Builder that executes the configured command without reading rows and yields the affected-row
 * count through its implicit int conversion.
 */
using System.Data.Common;
using FrameworkWebApi.DataAccess.ADO.Builders.BuildersBase;

namespace FrameworkWebApi.DataAccess.ADO.Builders
{
    public class NonQuery : DataAccessFluentBuilder<NonQuery, int>
    {
        #region Fluent builder

        public static implicit operator int(NonQuery nonQueryBuilder)
        {
            return nonQueryBuilder.Result();
        }
        #endregion

        #region Implementation of abstract class

        protected override int PrepareResult(NonQuery builder, DbCommand command, DbConnection connection)
        {
            int result = command.ExecuteNonQuery();
            // Closes the connection that Result(true) opened, right after execution.
            connection.Close();

            return result;
        }

        #endregion
    }
}
