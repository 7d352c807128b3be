using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using Xunit;

namespace pelvoTra.Tests
{
    // Runs pelvoTra's own Main in this process. The filing-history database is found in the
    // application-data folder, which each test points at a temp folder. One class, so the tests
    // (which share the console) run one after another.
    public class PelvoTraTests
    {
        private const string SeedText =
            "WS_LOCATION╫3\r\n" +
            "1║Contracts║Workspace One║C001║M001║DB1║!nrtdms:0:!database:DB1:!folder:ordinary,11:║5║01/02/2024 10:00:00║01/03/2024 11:30:00║2\r\n" +
            "3║Client's letters║Workspace Two║C002║M002║DB1║!nrtdms:0:!database:DB1:!folder:ordinary,12:║1║01/04/2024 09:00:00║01/05/2024 08:15:00║0\r\n" +
            "EMAIL_METADATA╫\r\n" +
            "conv-1║1║alice@example.com║Hello there║LT-1║01/02/2024 10:00:00\r\n" +
            "conv-2║3║bob@example.com║Re: Hello║LT-2║01/05/2024 08:15:00\r\n" +
            "LOC_FREQUENCY╫\r\n" +
            "1║5║0.5║01/03/2024 11:30:00\r\n" +
            "DATABASE_VERSION╫\r\n" +
            "1.5║01/01/2024 00:00:00║Schema created\r\n";

        // The backup writes its lines with the platform's line end.
        private static readonly string Expected = SeedText.Replace("\r\n", Environment.NewLine);

        private readonly string _dir;

        public PelvoTraTests()
        {
            _dir = Path.Combine(Path.GetTempPath(), "pelvoTra-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_dir, "appdata"));
        }

        private static string Run(params string[] args)
        {
            TextWriter old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            try
            {
                Assembly.Load("pelvoTra").EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(old);
            }
            return sw.ToString();
        }

        private static string ReadBackup(string path)
        {
            using (var gz = new GZipStream(File.OpenRead(path), CompressionMode.Decompress))
            using (var reader = new StreamReader(gz, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private string Seed()
        {
            string seed = Path.Combine(_dir, "seed.bkp");
            using (var gz = new GZipStream(File.Create(seed), CompressionMode.Compress))
            {
                byte[] bytes = new UTF8Encoding(true).GetPreamble();
                gz.Write(bytes, 0, bytes.Length);
                bytes = Encoding.UTF8.GetBytes(SeedText);
                gz.Write(bytes, 0, bytes.Length);
            }
            Assert.Contains("Operation completed succesfully", Run(seed, "/R"));
            return seed;
        }

        [Fact]
        public void BackupThenRestoreGivesBackTheSameRows()
        {
            Seed();
            string first = Path.Combine(_dir, "first.bkp");
            Assert.Contains("Operation completed succesfully", Run(first, "/B"));
            Assert.Contains("Operation completed succesfully", Run(first, "/R"));
            string second = Path.Combine(_dir, "second.bkp");
            Assert.Contains("Operation completed succesfully", Run(second, "/B"));

            Assert.Equal(Expected, ReadBackup(first));
            Assert.Equal(Expected, ReadBackup(second));
        }

        [Fact]
        public void EncryptedBackupRestoresOnlyWithE()
        {
            Seed();
            string enc = Path.Combine(_dir, "enc.bkp");
            Assert.Contains("Operation completed succesfully", Run(enc, "/B", "/E"));
            Assert.DoesNotContain("Hello there", ReadBackup(enc));

            Assert.Contains("Operation completed succesfully", Run(enc, "/R", "/E"));
            string plain = Path.Combine(_dir, "plain.bkp");
            Run(plain, "/B");
            Assert.Equal(Expected, ReadBackup(plain));

            Assert.Contains("Operation failed", Run(enc, "/R"));
            string after = Path.Combine(_dir, "after.bkp");
            Assert.Contains("Operation completed succesfully", Run(after, "/B"));
            Assert.Equal(Expected, ReadBackup(after));
        }

        [Fact]
        public void BackupOfTheDatabaseFileGivenAfterB()
        {
            Seed();
            // the database the restore made, named in full
            string sdf = Path.Combine(_dir, "appdata", "Jaldenex", "WorkSite", "zalneLioDB.sdf");
            string given = Path.Combine(_dir, "given.bkp");
            Assert.Contains("Operation completed succesfully", Run(given, "/B", sdf));
            Assert.Equal(Expected, ReadBackup(given));
        }

        [Fact]
        public void FolderArgumentGetsTheFixedBackupName()
        {
            Seed();
            string folder = Path.Combine(_dir, "backups");
            Assert.Contains("Operation completed succesfully", Run(folder, "/B"));
            Assert.True(File.Exists(Path.Combine(folder, "zalneLioDB.bkp")));
        }

        [Fact]
        public void ArgumentChecksPrintTheSyntaxAndDoNothing()
        {
            Assert.Contains("Usage:", Run());
            Assert.Contains("Usage:", Run("/?"));
            Assert.Contains("Invalid file path", Run("nodir.bkp", "/B"));
            Assert.Contains("Wrong parameter specified...", Run(Path.Combine(_dir, "x.bkp"), "/X"));

            string both = Run(Path.Combine(_dir, "x.bkp"), "/B", "/R");
            Assert.Contains("Usage:", both);
            Assert.DoesNotContain("Command started", both);
            Assert.False(File.Exists(Path.Combine(_dir, "x.bkp")));
        }

        [Fact]
        public void BackupWithoutADatabaseFails()
        {
            Assert.Contains("Operation failed", Run(Path.Combine(_dir, "none.bkp"), "/B"));
        }
    }
}
