using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using FrameworkWebApi.Utilities.Builders;

namespace FrameworkWebApi.DataAccess.ADO.Builders.BuildersBase
{
    /// <summary>
    /// DataAccessFluentBuilder Class.
    /// 
    /// Descricao: 
    ///     Uma comum implementacao do abstract base builder para acesso a dados utilizando a
    /// estrutura de repositorios pessoal
    /// </summary>
    public abstract class DataAccessFluentBuilder<T, TResult> : FluentBuilder<T> where T : class, new()
    {
        #region Properties

        /// <summary>
        /// State gathered by the fluent calls; each stays null until set. T is the concrete
        /// builder, so every call returns it for chaining.
        /// </summary>
        protected string _commandText;
        /// <summary>
        /// Null keeps the command's default type, which is Text.
        /// </summary>
        protected CommandType? _commandType;
        protected ICollection<DbParameter> _parameters;

        #endregion

        #region Protected abstract method

        /// <summary>
        /// Must read everything it needs from the command before returning, because the connection
        /// and command are disposed right after.
        /// </summary>
        protected abstract TResult PrepareResult(T builder, DbCommand command, DbConnection connection);

        #endregion

        #region Fluent builders

        /// <summary>
        /// Incluir parametro SQL ao ADO.NET
        /// </summary>
        /// <param name="cmdText">Comando SQL a ser executado</param>
        /// <returns>
        /// Retorna o proprio objecto DataReader (implementando Fluent Interface)
        /// </returns>
        public T CommandText(string cmdText)
        {
            _commandText = cmdText;
            return this as T;
        }

        /// <summary>
        /// Incluir parametro filtro SQL ao ADO.NET
        /// </summary>
        /// <param name="cmdType">Filtro para o SQL executado.
        ///     CommandType.StoreProcedure/CommandType.Text</param>
        /// <returns>
        /// Retorna o proprio objecto DataReader (implementando Fluent Interface)
        /// </returns>
        public T CommandType(CommandType cmdType)
        {
            _commandType = cmdType;
            return this as T;
        }

        /// <summary>
        /// Incluir lista de parametros para execução do comando ao ADO.NET
        /// </summary>
        /// <param name="parameters">Lista de parametros do comando</param>
        /// <returns>
        /// Retorna o proprio DataReader implementando Fluent Interface
        /// </returns>
        public T DbParameters(ICollection<DbParameter> parameters)
        {
            _parameters = parameters;
            return this as T;
        }

        #endregion

        /// <summary>
        /// Realizacao da consulta, atribuindo a conexao, comando e transformador a serem utilizados
        /// </summary>
        /// <returns>Retorna a consula ao banco de dados</returns>
        public TResult Result()
        {
            // Opens the connection itself. Adapter-based builders use Result(false), since Fill
            // opens and closes a closed connection on its own.
            return Result(true);
        }

        protected TResult Result(bool explicitOpenConnection)
        {
            // A fresh connection per call; nothing is kept between Result calls.
            using (DbConnection connection = DataBaseFactory.CreateConnection())
            {
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = _commandText;

                    if (_commandType != null)
                        command.CommandType = _commandType.Value;
                    if (_parameters != null)
                        command.Parameters.AddRange(_parameters.Where(x => x != null).ToArray());
                    if (explicitOpenConnection)
                        connection.Open();

                    TResult result = PrepareResult(this as T, command, connection);
                    // Detaches the caller's parameter objects so the same collection can be reused
                    // on another command. Skipped when PrepareResult throws.
                    command.Parameters.Clear();

                    return result;
                }
            }
        }
    }
}
