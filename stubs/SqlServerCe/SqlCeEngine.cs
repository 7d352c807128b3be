// Stands in for Microsoft SQL Server Compact (System.Data.SqlServerCe), handing on to SQLite.
// CreateDatabase writes a new, empty .sdf file; Shrink compacts the SQLite image (VACUUM);
// Upgrade stamps the file as a 4.0 database.
namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string _connectionString;

        public SqlCeEngine(string connectionString)
        {
            _connectionString = connectionString;
        }

        private string DataSource => SqlCeConnection.DataSourceOf(_connectionString);

        public void CreateDatabase()
        {
            SdfFile.Create(DataSource);
        }

        public void Shrink()
        {
            using (var conn = new SqlCeConnection(_connectionString))
            {
                conn.Open();
                try
                {
                    using (var cmd = new Mono.Data.Sqlite.SqliteCommand("VACUUM", conn.Sqlite))
                        cmd.ExecuteNonQuery();
                }
                catch (Mono.Data.Sqlite.SqliteException ex)
                {
                    throw SqlCeException.From(ex);
                }
                conn.MarkDirty();
            }
        }

        public void Upgrade()
        {
            SdfFile.StampVersion40(DataSource);
        }

        public void Dispose() { }
    }
}
