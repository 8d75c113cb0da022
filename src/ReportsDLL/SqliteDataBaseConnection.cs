using Microsoft.Data.Sqlite;
using System.Data.Common;

namespace ReportsDLL
{
    /// <summary>
    /// Объект подключения к БД CORS I
    /// </summary>
    internal class SqliteDataBaseConnection : IDisposable
    {
        /// <summary>
        /// Объект подключения БД
        /// </summary>
        private SqliteConnection connection;
        /// <summary>
        /// AFileDB - файл БД
        /// </summary>
        public SqliteDataBaseConnection(string AFileDB)
        {
            // ReadOnly mode never creates the file, so opening a missing path throws instead of
            // producing an empty database.
            connection = new(string.Format("Data Source={0};Mode=ReadOnly", AFileDB));
            // The connection stays open from construction until Close or Dispose.
            connection.Open();
        }
        /// <summary>
        /// Возвращает объект типа SqliteDataBaseCommand
        /// </summary>
        public SqliteDataBaseCommand CreateSqliteDataBaseCommand(string commandText)
        {
            // Commands share this connection and are not disposed here.
            return new SqliteDataBaseCommand(new SqliteCommand(commandText, connection));
        }
        /// <summary>
        /// Закрывает объект подключения БД
        /// </summary>
        public void Close()
        {
            connection.Close();
        }
        /// <summary>
        /// Закрывает объект подключения БД и его запросы, когда выходим из блока using
        /// </summary>
        public void Dispose()
        {
            connection.Dispose();
        }
    }
    /// <summary>
    /// Объект запроса  по подключению к БД CORS I
    /// </summary>
    internal class SqliteDataBaseCommand
    {
        /// <summary>
        /// Объект запроса
        /// </summary>
        private SqliteCommand command;
        /// <summary>
        /// Создает обект типа SqliteDataBaseCommand
        /// </summary>
        public SqliteDataBaseCommand(SqliteCommand Acommand)
        {
            command = Acommand;
        }
        /// <summary>
        /// Возвращает объект DbDataReader
        /// </summary>
        public DbDataReader GetDataReader()
        {
            // The reader is usable only while the connection stays open.
            return command.ExecuteReader();
        }
        /// <summary>
        /// Устанавливает параметры для запроса к БД
        /// </summary>
        public SqliteDataBaseCommand SetParameter(string parameterName, object value)
        {
            // The value's runtime type sets the parameter type, and returning this allows
            // chaining.
            command.Parameters.AddWithValue(parameterName, value);
            return this;
        }
    }
}
