// Stands in for Microsoft SQL Server Compact (System.Data.SqlServerCe), handing on to SQLite.
// SQL Server Compact allows several (parallel, not nested) transactions on one connection;
// SQLite has one per connection. A transaction here starts on SQLite only when a command first
// runs in it, so transactions begun and left without work cost nothing; two transactions that
// both do work at the same time are refused.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction : DbTransaction
    {
        private readonly SqlCeConnection _connection;
        private bool _completed;

        internal SqlCeTransaction(SqlCeConnection connection)
        {
            _connection = connection;
        }

        public new SqlCeConnection Connection => _connection;
        protected override DbConnection DbConnection => _connection;
        public override IsolationLevel IsolationLevel => IsolationLevel.ReadCommitted;

        private bool Started => _connection.ActiveTransaction == this;

        /// <summary>
        /// Takes the file's write lock at the start (BEGIN IMMEDIATE): set for System.Transactions
        /// work, so two such transactions never deadlock upgrading from reading to writing.
        /// </summary>
        internal bool Immediate;

        /// <summary>Starts the SQLite transaction before the first command that runs in this one.</summary>
        internal void Enlist()
        {
            if (_completed)
                throw new InvalidOperationException("This SqlCeTransaction has completed; it is no longer usable.");
            if (Started) return;
            if (_connection.ActiveTransaction != null)
                throw new InvalidOperationException("Another transaction on this connection has pending work; parallel transactions that both change data are not supported by this stand-in.");
            Run(Immediate ? "BEGIN IMMEDIATE" : "BEGIN");
            _connection.ActiveTransaction = this;
        }

        private void Run(string sql)
        {
            try
            {
                using (var cmd = new SqliteCommand(sql, _connection.Sqlite))
                    cmd.ExecuteNonQuery();
            }
            catch (SqliteException ex)
            {
                throw SqlCeException.From(ex);
            }
        }

        public override void Commit()
        {
            if (_completed)
                throw new InvalidOperationException("This SqlCeTransaction has completed; it is no longer usable.");
            _completed = true;
            if (!Started) return;
            _connection.ActiveTransaction = null;
            Run("COMMIT");
            _connection.MarkDirty();
        }

        public override void Rollback()
        {
            if (_completed)
                throw new InvalidOperationException("This SqlCeTransaction has completed; it is no longer usable.");
            _completed = true;
            if (!Started) return;
            _connection.ActiveTransaction = null;
            Run("ROLLBACK");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_completed && Started) Rollback();
            base.Dispose(disposing);
        }
    }
}
