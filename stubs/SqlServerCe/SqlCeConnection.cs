// Stands in for Microsoft SQL Server Compact (System.Data.SqlServerCe), handing on to SQLite
// through Mono.Data.Sqlite. A real DbConnection over the SQLite image of the .sdf file.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private string _connectionString = string.Empty;
        private SdfFile _file;
        private SqliteConnection _sqlite;

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                if (State != ConnectionState.Closed)
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                _connectionString = value ?? string.Empty;
            }
        }

        /// <summary>The "Data Source" of a connection string (the .sdf file).</summary>
        internal static string DataSourceOf(string connectionString)
        {
            var b = new DbConnectionStringBuilder { ConnectionString = connectionString ?? string.Empty };
            object v;
            if (b.TryGetValue("Data Source", out v) || b.TryGetValue("DataSource", out v))
                return Convert.ToString(v);
            return string.Empty;
        }

        public override string DataSource => DataSourceOf(_connectionString);
        public override string Database => DataSource;
        public override string ServerVersion => "4.0.8876.1";
        public override ConnectionState State => _sqlite == null ? ConnectionState.Closed : ConnectionState.Open;

        internal SqliteConnection Sqlite
        {
            get
            {
                if (_sqlite == null)
                    throw new InvalidOperationException("The connection is not open.");
                return _sqlite;
            }
        }

        /// <summary>The transaction that has started on SQLite (see SqlCeTransaction).</summary>
        internal SqlCeTransaction ActiveTransaction;

        internal void MarkDirty()
        {
            if (_file != null) _file.Dirty = true;
        }

        public override void Open()
        {
            if (_sqlite != null)
                throw new InvalidOperationException("The connection is already Open (state=Open).");
            SdfFile file = SdfFile.Acquire(DataSource);
            try
            {
                // Enlist=False: an ambient System.Transactions transaction is joined by EnlistTransaction below, not by SQLite itself.
                var conn = new SqliteConnection("Data Source=" + file.WorkPath + ";Version=3;Pooling=False;Enlist=False");
                conn.Open();
                using (var pragma = new SqliteCommand("PRAGMA foreign_keys = ON", conn))
                    pragma.ExecuteNonQuery();
                _sqlite = conn;
                _file = file;
            }
            catch (SqliteException ex)
            {
                file.Release();
                throw SqlCeException.From(ex);
            }
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (_sqlite == null) return;
            ActiveTransaction = null;
            _enlisted = null;
            try
            {
                _sqlite.Close();
                _sqlite.Dispose();
            }
            finally
            {
                _sqlite = null;
                SdfFile file = _file;
                _file = null;
                file.Release();
            }
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand { Connection = this };
        }

        protected override DbCommand CreateDbCommand() => CreateCommand();

        public new SqlCeTransaction BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.ReadCommitted);
        }

        public new SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            if (State != ConnectionState.Open)
                throw new InvalidOperationException("BeginTransaction requires an open and available Connection.");
            return new SqlCeTransaction(this);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => BeginTransaction(isolationLevel);

        private Transactions.Transaction _enlisted;

        /// <summary>
        /// Joins an ambient System.Transactions transaction (TransactionScope, as LINQ to SQL uses it):
        /// the work of this connection runs in one SQLite transaction that commits or rolls back with it.
        /// </summary>
        public override void EnlistTransaction(Transactions.Transaction transaction)
        {
            if (transaction == null || transaction.Equals(_enlisted))
                return;
            if (_enlisted != null)
                throw new InvalidOperationException("The connection is already enlisted in another transaction.");
            SqlCeTransaction local = BeginTransaction();
            local.Immediate = true;
            local.Enlist();
            _enlisted = transaction;
            transaction.EnlistVolatile(new Enlistment(this, local), Transactions.EnlistmentOptions.None);
        }

        private sealed class Enlistment : Transactions.IEnlistmentNotification
        {
            private readonly SqlCeConnection _owner;
            private readonly SqlCeTransaction _local;

            internal Enlistment(SqlCeConnection owner, SqlCeTransaction local)
            {
                _owner = owner;
                _local = local;
            }

            public void Prepare(Transactions.PreparingEnlistment preparingEnlistment)
            {
                preparingEnlistment.Prepared();
            }

            public void Commit(Transactions.Enlistment enlistment)
            {
                _owner._enlisted = null;
                if (_owner.State == ConnectionState.Open) _local.Commit();
                enlistment.Done();
            }

            public void Rollback(Transactions.Enlistment enlistment)
            {
                _owner._enlisted = null;
                if (_owner.State == ConnectionState.Open) _local.Rollback();
                enlistment.Done();
            }

            public void InDoubt(Transactions.Enlistment enlistment)
            {
                _owner._enlisted = null;
                enlistment.Done();
            }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new InvalidOperationException("SQL Server Compact does not support ChangeDatabase.");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }
}
