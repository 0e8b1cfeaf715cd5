/*
 * Builder that runs the configured command through a data adapter and returns every result set in
 * a DataSet. The implicit conversion passes false to Result, so the connection is not opened first
 * and Fill opens and closes it itself.
 */
using System.Data;
using System.Data.Common;
using FrameworkWebApi.DataAccess.ADO.Builders.BuildersBase;

namespace FrameworkWebApi.DataAccess.ADO.Builders
{
    public class FillDataSet : DataAccessFluentBuilder<FillDataSet, DataSet>
    {
        #region Fluent builder

        public static implicit operator DataSet(FillDataSet fillDataSetBuilder)
        {
            return fillDataSetBuilder.Result(false);
        }

        #endregion

        #region Implementation of abstract class

        protected override DataSet PrepareResult(FillDataSet builder, DbCommand command, DbConnection connection)
        {
            DbDataAdapter dataAdapter = DataBaseFactory.CreateDataAdapter(command);

            var dataSet = new DataSet();
            dataAdapter.SelectCommand = command;
            dataAdapter.Fill(dataSet);

            foreach (DataTable dataTable in dataSet.Tables)
            {
                if (dataTable.Rows.Count > 0)
                {
                    // Each non-empty table is renamed from the TABLENAME column of its first row,
                    // upper-cased, so the query must return that column; empty tables keep their
                    // default names.
                    dataTable.TableName = dataTable.Rows[0]["TABLENAME"].ToString().ToUpper();
                }
            }

            return dataSet;
        }

        #endregion
    }
}
