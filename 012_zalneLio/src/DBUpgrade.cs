/*
 * Upgrades a SQL Server Compact database file in place when its header shows version 3.5.
 * UpgradeDB asks DetermineDBVersion, which reads a header integer and maps it through a fixed
 * table. Older versions and unknown values throw, and 4.0 files are left untouched.
 */
namespace zalneLio
{
    using System;
    using System.Data.SqlServerCe;
    using System.IO;

    /// <summary>
    /// Located in the App layer - responsible for upgrading the DB file to the latest version.
    /// </summary>
    internal static class DBUpgrade
    {
        internal static void UpgradeDB(string filePath, string password)
        {
            // Stays 4.0 when reading fails with an IOException, so a missing or unreadable file
            // skips the upgrade.
            var dbver = SQLCEVersion.SQLCE40;
            try
            {
                dbver = DetermineDBVersion(filePath);
            }
            catch (IOException)
            {
            }

            if (dbver < SQLCEVersion.SQLCE35)
            {
                throw new ApplicationException("Unable to upgrade to 4.0");
            }

            // Only 3.5 reaches the upgrade, since older versions threw above.
            if (dbver < SQLCEVersion.SQLCE40)
            {
                using (var engine = new SqlCeEngine("Data Source=" + filePath + ";encryption mode=platform default;Password=" + password))
                {
                    engine.Upgrade();
                }
            }
        }

        /// <summary>
        /// The comparisons in UpgradeDB rely on this declaration order, oldest first.
        /// </summary>
        private enum SQLCEVersion
        {
            SQLCE20,
            SQLCE30,
            SQLCE35,
            SQLCE40
        };

        private static SQLCEVersion DetermineDBVersion(string filePath)
        {
            var dictVersions = new System.Collections.Generic.Dictionary<int, SQLCEVersion>
            {
                [1935762017] = SQLCEVersion.SQLCE20,
                [3004180] = SQLCEVersion.SQLCE30,
                [3505053] = SQLCEVersion.SQLCE35,
                [4000000] = SQLCEVersion.SQLCE40
            };

            var ver = 0;

            try
            {
                using (var fs = new FileStream(filePath, FileMode.Open))
                {
                    // The version is a little-endian 32-bit integer at byte offset 16. A file
                    // under 20 bytes throws EndOfStreamException, which is an IOException, so
                    // UpgradeDB treats it as 4.0.
                    fs.Seek(16, SeekOrigin.Begin);
                    using (var br = new BinaryReader(fs))
                    {
                        ver = br.ReadInt32();
                    }
                }
            }
            catch
            {
                throw;
            }

            if (dictVersions.ContainsKey(ver))
            {
                return dictVersions[ver];
            }
            else
            {
                throw new ApplicationException("Unable to determine database file version");
            }
        }
    }
}
