/*
 * Builder that fills a single DataTable from the configured command through a data adapter. Its
 * implicit conversion calls Result(false), so the connection is not opened beforehand and Fill
 * opens and closes it itself.
 */
using System.Data;
using System.Data.Common;
using FrameworkWebApi.DataAccess.ADO.Builders.BuildersBase;

namespace FrameworkWebApi.DataAccess.ADO.Builders
{
    public class FillDataTable : DataAccessFluentBuilder<FillDataTable, DataTable>
    {
        #region Fluent builder

        public static implicit operator DataTable(FillDataTable fillDataTableBuilder)
        {
            return fillDataTableBuilder.Result(false);
        }
        #endregion

        #region Implementation of abstract class

        protected override DataTable PrepareResult(FillDataTable builder, DbCommand command, DbConnection connection)
        {
            DbDataAdapter dataAdapter = DataBaseFactory.CreateDataAdapter(command);

            var dataTable = new DataTable();
            dataAdapter.SelectCommand = command;
            dataAdapter.Fill(dataTable);

            return dataTable;
        }

        #endregion
    }
}
