using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
        /// <summary>The watch folder BulkLoader writes its batches to and EmailFiler reads them from.</summary>
        public static readonly string WatchFolder = Path.Combine(Root, "watch") + Path.DirectorySeparatorChar;

        static Client()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(Root, "dms"));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\FileSite"))
                key.SetValue("LogLevel", 4);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\EmailFiler"))
            {
                key.SetValue("WatchFolder", WatchFolder);
                key.SetValue("TempDir", Path.Combine(Root, "temp") + Path.DirectorySeparatorChar);
            }
        }

        public static void Ready()
        {
        }

        /// <summary>
        /// What the end of an EmailFiler process does to what it keeps for its lifetime in static fields: the
        /// single-instance mutex is released and the Outlook it attached to let go, so the next run in this test
        /// process starts as a new instance.
        /// </summary>
        public static void EmailFilerEnded()
        {
            const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
            FieldInfo mutex = typeof(MainApp).GetField("s_mutex", statics);
            ((IDisposable)mutex.GetValue(null))?.Dispose();
            mutex.SetValue(null, null);
            typeof(OutlookHelper).GetField("OutlookApp", statics).SetValue(null, null);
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
