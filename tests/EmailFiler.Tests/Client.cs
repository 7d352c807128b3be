using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace EmailFiler.Tests
{
    [CollectionDefinition("EmailFiler")]
    public class EmailFilerCollection : ICollectionFixture<EmailFilerCollection.Cleanup>
    {
        public sealed class Cleanup : IDisposable
        {
            public void Dispose()
            {
                try { Directory.Delete(Client.Root, true); } catch (IOException) { }
            }
        }
    }

    /// <summary>
    /// What the DMS client leaves for EmailFiler: its log level in the (Mono) registry (4: trace lines too), and the DMS
    /// stand-in's store in a folder of this run.
    /// </summary>
    internal static class Client
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "emailfiler-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);

        static Client()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(Root, "dms"));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\FileSite"))
                key.SetValue("LogLevel", 4);
        }

        public static void Ready()
        {
        }

        /// <summary>What EmailFiler has logged in this run (its newest log file).</summary>
        public static string Log()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FileSite_EM", "Logs");
            FileInfo newest = new DirectoryInfo(folder).GetFiles("EmailFiler*.log").OrderBy(f => f.LastWriteTimeUtc).Last();
            return File.ReadAllText(newest.FullName);
        }
    }
}
