// Stands in for Microsoft SQL Server Compact (System.Data.SqlServerCe), handing on to SQLite.
// The .sdf file written here is a 32-byte header (with SQL Server Compact 4.0's version number
// at offset 16, where the callers' upgrade checks read it) followed by a SQLite database image.
// While a file is open in this process its image lives in a working file in the temp folder;
// changes are written back when the last connection to it closes, an engine operation ends,
// or the process exits.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace System.Data.SqlServerCe
{
    internal sealed class SdfFile
    {
        internal const int HeaderSize = 32;
        internal const int Version40 = 4000000;
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("SQLCE-ON-SQLITE\0");

        private static readonly object Sync = new object();
        private static readonly Dictionary<string, SdfFile> Open = new Dictionary<string, SdfFile>(StringComparer.Ordinal);

        internal readonly string Path;
        internal readonly string WorkPath;
        private int _refCount;
        private bool _orphaned;
        internal bool Dirty;

        static SdfFile()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => FlushAll();
            AppDomain.CurrentDomain.DomainUnload += (s, e) => FlushAll();
        }

        private SdfFile(string path)
        {
            Path = path;
            WorkPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sqlce-" + Guid.NewGuid().ToString("N") + ".db");
        }

        internal static string FullPath(string dataSource)
        {
            if (string.IsNullOrEmpty(dataSource))
                throw new ArgumentException("The Data Source of the connection string is empty.");
            return System.IO.Path.GetFullPath(dataSource.Replace('\\', System.IO.Path.DirectorySeparatorChar));
        }

        /// <summary>Opens (or joins) the working image of an existing .sdf file.</summary>
        internal static SdfFile Acquire(string dataSource)
        {
            string path = FullPath(dataSource);
            lock (Sync)
            {
                SdfFile f;
                if (!File.Exists(path))
                {
                    if (Open.TryGetValue(path, out f)) { f._orphaned = true; Open.Remove(path); }
                    throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + dataSource + " ]", 25046);
                }
                if (!Open.TryGetValue(path, out f))
                {
                    byte[] all = File.ReadAllBytes(path);
                    CheckHeader(all, dataSource);
                    f = new SdfFile(path);
                    using (var ws = new FileStream(f.WorkPath, FileMode.CreateNew))
                        ws.Write(all, HeaderSize, all.Length - HeaderSize);
                    Open[path] = f;
                }
                f._refCount++;
                return f;
            }
        }

        internal void Release()
        {
            lock (Sync)
            {
                if (--_refCount > 0) return;
                if (!_orphaned) { Flush(); Open.Remove(Path); }
                TryDelete(WorkPath);
            }
        }

        private static void CheckHeader(byte[] all, string dataSource)
        {
            bool ok = all.Length >= HeaderSize;
            for (int i = 0; ok && i < Magic.Length; i++) ok = all[i] == Magic[i];
            if (!ok)
                throw new SqlCeException("The database file may be corrupted. Run the repair utility to check the database file. [ Database name = " + dataSource + " ]", 25017);
            if (BitConverter.ToInt32(all, 16) != Version40)
                throw new SqlCeException("The database file has been created by an earlier version of SQL Server Compact. Please upgrade using SqlCeEngine.Upgrade() method.", 25138);
        }

        private static byte[] Header(int version)
        {
            byte[] h = new byte[HeaderSize];
            Array.Copy(Magic, h, Magic.Length);
            Array.Copy(BitConverter.GetBytes(version), 0, h, 16, 4);
            return h;
        }

        /// <summary>Writes a new, empty database file (SqlCeEngine.CreateDatabase).</summary>
        internal static void Create(string dataSource)
        {
            string path = FullPath(dataSource);
            lock (Sync)
            {
                if (File.Exists(path))
                    throw new SqlCeException("File already exists. Try using a different database name. [ File name = " + dataSource + " ]", 25114);
                string dir = System.IO.Path.GetDirectoryName(path);
                if (!Directory.Exists(dir))
                    throw new SqlCeException("The path is not valid. Check the directory for the database. [ Path = " + dataSource + " ]", 25009);
                SdfFile stale;
                if (Open.TryGetValue(path, out stale)) { stale._orphaned = true; Open.Remove(path); }
                File.WriteAllBytes(path, Header(Version40));
            }
        }

        /// <summary>Rewrites the version number in the header as 4.0 (SqlCeEngine.Upgrade).</summary>
        internal static void StampVersion40(string dataSource)
        {
            string path = FullPath(dataSource);
            lock (Sync)
            {
                if (!File.Exists(path))
                    throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + dataSource + " ]", 25046);
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
                {
                    byte[] magic = new byte[Magic.Length];
                    if (fs.Read(magic, 0, magic.Length) != magic.Length || Encoding.ASCII.GetString(magic) != Encoding.ASCII.GetString(Magic))
                        throw new SqlCeException("The database file may be corrupted. Run the repair utility to check the database file. [ Database name = " + dataSource + " ]", 25017);
                    fs.Seek(16, SeekOrigin.Begin);
                    fs.Write(BitConverter.GetBytes(Version40), 0, 4);
                }
            }
        }

        private void Flush()
        {
            if (!Dirty || _orphaned || !File.Exists(WorkPath)) return;
            string tmp = Path + ".writing";
            using (var outFs = new FileStream(tmp, FileMode.Create))
            {
                byte[] h = Header(Version40);
                outFs.Write(h, 0, h.Length);
                using (var inFs = new FileStream(WorkPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    inFs.CopyTo(outFs);
            }
            File.Copy(tmp, Path, true);
            File.Delete(tmp);
            Dirty = false;
        }

        private static void FlushAll()
        {
            lock (Sync)
            {
                foreach (SdfFile f in Open.Values)
                {
                    try { f.Flush(); } catch { }
                    TryDelete(f.WorkPath);
                }
                Open.Clear();
            }
        }

        private static void TryDelete(string path)
        {
            try { if (File.Exists(path)) File.Delete(path); } catch { }
        }
    }
}
