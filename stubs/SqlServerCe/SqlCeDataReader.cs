// Stands in for Microsoft SQL Server Compact (System.Data.SqlServerCe), handing on to SQLite.
// Reads rows from a Mono.Data.Sqlite reader; columns declared datetime come back as DateTime
// whatever text form they were stored in (SQL Server Compact keeps them as real dates).
using System.Collections;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteCommand _command;
        private readonly SqliteDataReader _reader;
        private readonly SqlCeConnection _closeWith;
        private bool[] _isDate;

        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd",
            "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", "yyyy-MM-ddTHH:mm:ssK"
        };

        internal SqlCeDataReader(SqliteCommand command, SqliteDataReader reader, SqlCeConnection closeWith)
        {
            _command = command;
            _reader = reader;
            _closeWith = closeWith;
        }

        private bool IsDate(int i)
        {
            if (_isDate == null || _isDate.Length != _reader.FieldCount)
            {
                _isDate = new bool[_reader.FieldCount];
                for (int c = 0; c < _isDate.Length; c++)
                {
                    string t = (_reader.GetDataTypeName(c) ?? string.Empty).ToUpperInvariant();
                    _isDate[c] = t.StartsWith("DATETIME") || t == "DATE" || t == "SMALLDATETIME";
                }
            }
            return _isDate[i];
        }

        internal static object ParseDate(string text)
        {
            DateTime d;
            if (DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return d;
            return text;
        }

        public override object GetValue(int i)
        {
            if (_reader.IsDBNull(i)) return DBNull.Value;
            if (IsDate(i))
                return ParseDate(_reader.GetString(i));
            return _reader.GetValue(i);
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override Type GetFieldType(int i) => IsDate(i) ? typeof(DateTime) : _reader.GetFieldType(i);
        public override string GetDataTypeName(int i) => _reader.GetDataTypeName(i);
        public override string GetName(int i) => _reader.GetName(i);

        public override int GetOrdinal(string name)
        {
            for (int i = 0; i < FieldCount; i++)
                if (string.Equals(GetName(i), name, StringComparison.OrdinalIgnoreCase)) return i;
            throw new IndexOutOfRangeException(name);
        }

        public override int FieldCount => _reader.FieldCount;
        public override bool HasRows => _reader.HasRows;
        public override bool IsClosed => _reader.IsClosed;
        public override int RecordsAffected => _reader.RecordsAffected;
        public override int Depth => 0;
        public override object this[int i] => GetValue(i);
        public override object this[string name] => GetValue(GetOrdinal(name));

        public override bool Read() => _reader.Read();

        public override bool NextResult()
        {
            _isDate = null;
            return _reader.NextResult();
        }

        public override bool IsDBNull(int i) => _reader.IsDBNull(i);
        public override DataTable GetSchemaTable() => _reader.GetSchemaTable();
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        public override bool GetBoolean(int i) => Convert.ToBoolean(GetValue(i));
        public override byte GetByte(int i) => Convert.ToByte(GetValue(i));
        public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length) => _reader.GetBytes(i, fieldOffset, buffer, bufferOffset, length);
        public override char GetChar(int i) => Convert.ToChar(GetValue(i));
        public override long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length) => _reader.GetChars(i, fieldOffset, buffer, bufferOffset, length);
        public override DateTime GetDateTime(int i) => Convert.ToDateTime(GetValue(i), CultureInfo.InvariantCulture);
        public override decimal GetDecimal(int i) => Convert.ToDecimal(GetValue(i), CultureInfo.InvariantCulture);
        public override double GetDouble(int i) => Convert.ToDouble(GetValue(i), CultureInfo.InvariantCulture);
        public override float GetFloat(int i) => Convert.ToSingle(GetValue(i), CultureInfo.InvariantCulture);
        public override Guid GetGuid(int i) => _reader.GetGuid(i);
        public override short GetInt16(int i) => Convert.ToInt16(GetValue(i), CultureInfo.InvariantCulture);
        public override int GetInt32(int i) => Convert.ToInt32(GetValue(i), CultureInfo.InvariantCulture);
        public override long GetInt64(int i) => Convert.ToInt64(GetValue(i), CultureInfo.InvariantCulture);
        public override string GetString(int i) => Convert.ToString(GetValue(i), CultureInfo.InvariantCulture);

        public override void Close()
        {
            if (_reader.IsClosed) return;
            _reader.Close();
            _command.Dispose();
            if (_closeWith != null) _closeWith.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }
}
