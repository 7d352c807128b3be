using System;
using System.IO;
using Microsoft.Win32;

namespace MobileMode.Tests.OffSite
{
    /// <summary>
    /// Points the offsite repository (registry RepositoryLocation, read once per process by the
    /// repository classes) at a fresh folder under the temp folder, as SQL Server Compact files.
    /// Every test of this folder calls Use() before it touches the repository.
    /// </summary>
    internal static class TestRepository
    {
        private const string Key = @"HKEY_CURRENT_USER\Software\Jaldenex\WorkSite\OffSite";
        private static readonly object ms_locker = new object();
        private static string ms_dir;

        internal static string Use()
        {
            lock (ms_locker)
            {
                if (ms_dir == null)
                {
                    ms_dir = Path.Combine(Path.GetTempPath(), "mobilemode-tests-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(ms_dir);
                    Registry.SetValue(Key, "RepositoryLocation", ms_dir);
                    Registry.SetValue(Key, "DatabaseConnectionType", (int)Com.Jaldenex.MobileMode.OffSite.DBConnectionType.Compact);
                    Com.Jaldenex.MobileMode.OffSite.OffSiteRepository.init();
                }
                return ms_dir;
            }
        }
    }
}
