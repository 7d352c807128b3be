// Stands in for Microsoft SQL Server Compact (System.Data.SqlServerCe), handing on to SQLite.
// Each execution translates the text (SqlCeSqlText) and runs it as a Mono.Data.Sqlite command.
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private SqlCeConnection _connection;
        private SqlCeTransaction _transaction;
        private readonly SqlCeParameterCollection _parameters = new SqlCeParameterCollection();

        public SqlCeCommand() { }

        public override string CommandText { get; set; } = string.Empty;
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.None;

        public new SqlCeConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { _connection = (SqlCeConnection)value; }
        }

        public new SqlCeTransaction Transaction
        {
            get { return _transaction; }
            set { _transaction = value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set { _transaction = (SqlCeTransaction)value; }
        }

        public new SqlCeParameterCollection Parameters => _parameters;
        protected override DbParameterCollection DbParameterCollection => _parameters;

        public new SqlCeParameter CreateParameter() => new SqlCeParameter();
        protected override DbParameter CreateDbParameter() => CreateParameter();

        public override void Cancel() { }
        public override void Prepare() { }

        private SqliteCommand Build(string sql)
        {
            if (_connection == null || _connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection. The connection's current state is Closed.");
            var cmd = new SqliteCommand(sql, _connection.Sqlite);
            if (_transaction != null)
                _transaction.Enlist();
            foreach (SqlCeParameter p in _parameters)
            {
                string name = p.ParameterName ?? string.Empty;
                if (name.Length == 0 || (name[0] != '@' && name[0] != ':' && name[0] != '$'))
                    name = "@" + name;
                cmd.Parameters.Add(new SqliteParameter(name, ToSqlite(p.Value)));
            }
            return cmd;
        }

        /// <summary>Dates are kept as sortable text, the form the callers' own SQL literals use.</summary>
        internal static object ToSqlite(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            return value;
        }

        public override int ExecuteNonQuery()
        {
            SqlCeSqlText text = SqlCeSqlText.Translate(CommandText);
            if (text.Kind == SqlCeStatementKind.NoOp)
            {
                if (_connection == null || _connection.State != ConnectionState.Open)
                    throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection. The connection's current state is Closed.");
                return -1;
            }
            try
            {
                int n;
                using (SqliteCommand cmd = Build(text.Sql))
                    n = cmd.ExecuteNonQuery();
                foreach (string after in text.After)
                    using (SqliteCommand cmd = Build(after))
                        cmd.ExecuteNonQuery();
                if (text.Kind != SqlCeStatementKind.Query)
                    _connection.MarkDirty();
                return text.Kind == SqlCeStatementKind.Dml ? n : -1;
            }
            catch (SqliteException ex)
            {
                throw SqlCeException.From(ex);
            }
        }

        public new SqlCeDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        public new SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqlCeSqlText text = SqlCeSqlText.Translate(CommandText);
            SqliteCommand cmd = Build(text.Kind == SqlCeStatementKind.NoOp ? "SELECT 1 WHERE 0" : text.Sql);
            try
            {
                var reader = new SqlCeDataReader(cmd, (SqliteDataReader)cmd.ExecuteReader(behavior & ~CommandBehavior.CloseConnection),
                    (behavior & CommandBehavior.CloseConnection) != 0 ? _connection : null);
                if (text.Kind != SqlCeStatementKind.Query && text.Kind != SqlCeStatementKind.NoOp)
                    _connection.MarkDirty();
                return reader;
            }
            catch (SqliteException ex)
            {
                cmd.Dispose();
                throw SqlCeException.From(ex);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);

        public override object ExecuteScalar()
        {
            using (SqlCeDataReader reader = ExecuteReader())
            {
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
            }
        }
    }
}
