// Stands in for Microsoft SQL Server Compact (System.Data.SqlServerCe), handing on to SQLite.
// Errors raised by SQLite come back as SqlCeException, as SQL Server Compact raises its own.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public class SqlCeException : DbException
    {
        private readonly int _nativeError;

        public SqlCeException(string message, int nativeError)
            : base(message)
        {
            _nativeError = nativeError;
        }

        public SqlCeException(string message, int nativeError, Exception inner)
            : base(message, inner)
        {
            _nativeError = nativeError;
        }

        public int NativeError => _nativeError;

        /// <summary>
        /// A SQLite error as SQL Server Compact reports it: a duplicate value in a unique index or
        /// primary key is native error 25016, a missing foreign key value 25025.
        /// </summary>
        internal static SqlCeException From(Mono.Data.Sqlite.SqliteException ex)
        {
            string m = ex.Message ?? string.Empty;
            int native = 0;
            if (m.IndexOf("UNIQUE", StringComparison.OrdinalIgnoreCase) >= 0 || m.IndexOf("PRIMARY KEY", StringComparison.OrdinalIgnoreCase) >= 0
                || m.IndexOf("not unique", StringComparison.OrdinalIgnoreCase) >= 0)
                native = 25016;
            else if (m.IndexOf("FOREIGN KEY", StringComparison.OrdinalIgnoreCase) >= 0)
                native = 25025;
            return new SqlCeException(m, native, ex);
        }
    }
}
