using System;
using System.Data;
using System.Data.Common;
using FrameworkWebApi.DataAccess.ADO.Builders.BuildersBase;

namespace FrameworkWebApi.DataAccess.ADO.Builders
{
    public class DataReader<T> : DataAccessFluentBuilder<DataReader<T>, T>
    {
        #region Attributes

        /// <summary>
        /// Must be set before Result; it is the only place the reader is consumed.
        /// </summary>
        private Func<DbDataReader, T> _transformer;

        #endregion

        #region Fluent builder

        /// <summary>
        /// Incluir parametro ReaderTransformer ao ADO.NET
        /// </summary>
        /// <returns>
        /// Retorna o proprio objecto DataReader (implementando Fluent Interface)
        /// </returns>
        public DataReader<T> Transformer(Func<DbDataReader, T> readerTransformer)
        {
            _transformer = readerTransformer;
            return this;
        }

        #endregion

        /// <summary>
        /// Incluir operador implicito para realizar conversao automatica
        /// </summary>
        public static implicit operator T(DataReader<T> dataReaderBuilder)
        {
            // Each conversion runs the query again.
            return dataReaderBuilder.Result();
        }

        #region Implementation of abstract class

        protected override T PrepareResult(DataReader<T> builder, DbCommand command, DbConnection connection)
        {
            // CloseConnection ties closing the connection to the reader. The transformer must
            // finish reading before it returns, because the connection is disposed then.
            DbDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
            return builder._transformer(reader);
        }

        #endregion
    }
}
