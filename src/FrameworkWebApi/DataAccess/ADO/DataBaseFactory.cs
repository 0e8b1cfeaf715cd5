using System;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace FrameworkWebApi.DataAccess.ADO
{
    public static class DataBaseFactory
    {
        #region Atributos

        /// <summary>
        /// Settings are read once at type initialization. A missing "ConexaoPadrao" entry or a
        /// non-numeric CONNECTION_TIMEOUT makes the type unusable for the rest of the process.
        /// </summary>
        private static readonly ConnectionStringSettings _connectionStringSetting = ConfigurationManager.ConnectionStrings["ConexaoPadrao"];
        private static readonly int _connectionTimeout = int.Parse(ConfigurationManager.AppSettings["CONNECTION_TIMEOUT"]);

        /// <summary>
        /// Static initializers run in textual order; these two depend on the setting read above.
        /// </summary>
        private static readonly string _provider = _connectionStringSetting.ProviderName;
        private static readonly DbProviderFactory _factory = DbProviderFactories.GetFactory(_provider);

        #endregion

        /// <summary>
        /// Cria um connection para a base de dados
        /// </summary>
        /// <returns>Retorna a connection desejada</returns>
        public static DbConnection CreateConnection()
        {
            DbConnection connection = _factory.CreateConnection();
            connection.ConnectionString = _connectionStringSetting.ConnectionString;
            return connection;
        }

        /// <summary>
        /// Cria um DbParameter para o framework ADO
        /// </summary>
        /// <param name="parameterName">O nome do parametro</param>
        /// <param name="dbType">Tipo do parametro</param>
        /// <param name="value">Valor do parametro</param>
        /// <returns>Retorna o DbParameter desejado</returns>
        public static DbParameter CreateParameter(string parameterName, DbType dbType, object value)
        {
            DbParameter parameter = _factory.CreateParameter();
            parameter.ParameterName = parameterName;
            parameter.DbType = dbType;
            // ADO.NET providers treat a null Value as not supplied, so null is sent as
            // DBNull.Value.
            parameter.Value = value ?? DBNull.Value;
            return parameter;
        }

        /// <summary>
        /// Cria um DataAdapter
        /// </summary>
        /// <param name="command">Comando para adicionar no Data adapter</param>
        /// <returns>Retorna o DataAdapter desejado</returns>
        public static DbDataAdapter CreateDataAdapter(DbCommand command)
        {
            DbDataAdapter dataAdapter = _factory.CreateDataAdapter();
            dataAdapter.SelectCommand = command;
            // Despite its name, the value is a command timeout in seconds, and only commands run
            // through an adapter get it.
            dataAdapter.SelectCommand.CommandTimeout = _connectionTimeout;

            return dataAdapter;
        }
    }
}
