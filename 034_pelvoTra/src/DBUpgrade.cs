using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;

namespace pelvoTra
{
    static class DBUpgrade
    {
        /// <summary>
        /// The declared order matters: UpgradeDB compares these values with &lt; to decide what to
        /// do.
        /// </summary>
        enum SQLCEVersion : int
        {
            SQLCE20 = 0,
            SQLCE30,
            SQLCE35,
            SQLCE40
        }
        //get sql ce version number from the header of database file

        private static SQLCEVersion DetermineDBVersion(String filePath)
        {

            // The keys are the Int32 stored at byte offset 0x10 of the file header; a value not
            // listed here makes this method throw rather than guess a version.
            Dictionary<Int32, SQLCEVersion> dbVersions = new Dictionary<Int32, SQLCEVersion>()
                                        { 
                                            {0x73616261, SQLCEVersion.SQLCE20},                                            
                                            {0x002DD714, SQLCEVersion.SQLCE30},
                                            {0x00357B9D, SQLCEVersion.SQLCE35},
                                            {0x003D0900, SQLCEVersion.SQLCE40}
                                        };

            Int32 versionReadFromHeader = 0;
            
            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
                {

                    // The version field starts at offset 0x10, so the first 16 bytes are skipped
                    // before reading.
                    fileStream.Seek(0x10, SeekOrigin.Begin);
                    using (BinaryReader binaryReader = new BinaryReader(fileStream))
                    {
                        // BinaryReader reads little-endian, so the key compare must use the value
                        // as stored in that byte order. Disposing the reader also closes the
                        // stream.
                        versionReadFromHeader = binaryReader.ReadInt32();                        
                    }
                }

            }
            catch
            {
                throw;
            }

            if (dbVersions.ContainsKey(versionReadFromHeader))
            {
                //looks like this is one we know how to update
                return dbVersions[versionReadFromHeader];
            }
            else
            {
                // An unknown header is an ApplicationException, not an IOException, so UpgradeDB
                // does not catch it and the caller sees it.
                throw new ApplicationException("Unable to determine database file version");
            }
        }

        //upgrade database at filePath to SQLCEVersion
        internal static void UpgradeDB(String filePath, string password)
        {
            //assume the database is 4.0 unless it is determined to be older
            SQLCEVersion SQLCEInitialVersion = SQLCEVersion.SQLCE40;            

            try
            {
                // Only IOException is swallowed here, leaving the version at SQLCE40 so no upgrade
                // is attempted.
                SQLCEInitialVersion = DBUpgrade.DetermineDBVersion(filePath);
            }
            catch (System.IO.IOException ex)
            {
                //Faiure determining database version, either pass
                // through and assume it is correct version
                //passwordhashchange methods will fail if it is not
                
                System.Diagnostics.Debug.WriteLine("*** ERROR -  " +  ex.Message);                                                                
            }

            //do upgrades here as required
            if (SQLCEInitialVersion < SQLCEVersion.SQLCE35)
            {
                //cant upgrade anything earlier than 3.5 at the moment
                throw new ApplicationException("Unable to upgrade to 4.0");                
            }
            else if (SQLCEInitialVersion < SQLCEVersion.SQLCE40)
            {
                //upgrade to 4.0
                using (SqlCeEngine engine = new SqlCeEngine
                   ("Data Source=" + filePath + ";encryption mode=platform default;Password=" + password))
                {
                    // Upgrade rewrites the 3.5 file in place as 4.0, keeping the password given in
                    // the connection string.
                    engine.Upgrade();
                }
            }
        }
    }
}
