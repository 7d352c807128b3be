/*
 * Backs up and restores a password-protected SQL Server Compact database through a single
 * compressed file. Callers set the public flag and path fields and then call Process. Process
 * calls InitializeDb, which resolves DBFilePath and prepares _sqlceConnectionObject; both are
 * shared by every later step. A backup dumps four tables as delimited UTF-8 text into a temp file,
 * optionally encrypts it with Encrypt, and gzips the result to BackupPath. A restore reverses
 * that: gunzip, optional Decrypt, parse each line into INSERTs on freshly created tables, then
 * advance the WS_LOCATION identity, with a ".old" copy of the previous database kept for rollback.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Data.SqlServerCe;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO.Compression;

namespace pelvoTra
{
    /// <summary>
    /// Holds the mode flags, key-derivation settings and shared connection for one backup or
    /// restore run. The table and column arrays fix both the layout of the backup text and the
    /// column order the restore inserts expect.
    /// </summary>
    class EFSBkpRstr
    {
        /// <summary>
        /// Created by InitializeDb for whichever mode runs. DoBackup, the InsertInto methods,
        /// CreateDatabaseTables and PrepareWS_LOCATION_Identity all use it, so InitializeDb must
        /// succeed before any of them is called.
        /// </summary>
        private SqlCeConnection _sqlceConnectionObject;
        #region Passphrase
        /// <summary>
        /// The same passphrase, salt, hash name, iteration count, IV and key size are passed to
        /// both Encrypt and Decrypt. Changing any of them makes existing encrypted backups
        /// undecryptable.
        /// </summary>
        private const string _passPhrase = "<passphrase>";           // can be any string
        /// <summary>
        /// Turned into bytes with ASCII encoding before being handed to PasswordDeriveBytes.
        /// </summary>
        private const string _saltValue = "<salt>";        // can be any string
        /// <summary>
        /// Hash name passed to PasswordDeriveBytes for deriving the key bytes.
        /// </summary>
        private const string _hashAlgorithm = "SHA1";
        /// <summary>
        /// Iteration count passed to PasswordDeriveBytes along with the passphrase and salt.
        /// </summary>
        private const int _passwordIterations = 2;                  // can be any number
        /// <summary>
        /// Turned into bytes with ASCII encoding and used as the CBC initialization vector. Its
        /// byte length must equal the Rijndael block size, which defaults to 128 bits (16 bytes).
        /// </summary>
        private const string _initVector = "<init-vector-16>"; // must be 16 bytes
        /// <summary>
        /// Given in bits and divided by 8 when key bytes are requested, so 256 yields a 32-byte
        /// key.
        /// </summary>
        private const int _keySize = 256;                // can be 192 or 128
        #endregion
        /// <summary>
        /// Appended after "Password=" in every connection and engine string, and also passed to
        /// DBUpgrade.UpgradeDB.
        /// </summary>
        private const string DBpassword = "<db-password>;";
        /// <summary>
        /// Set by InitializeDb to either BackUpSourceSDFPath or a default location. Process also
        /// uses it to build the ".old" rollback copy path.
        /// </summary>
        private string DBFilePath = string.Empty;
        private EFSBkpRstrLog _appLog;
        /// <summary>
        /// Set to true in DoBackup's finally block, and in DoRestore after all lines and the
        /// identity step have been processed.
        /// </summary>
        public bool IsSuccess = false;
        /// <summary>
        /// Defaults to true. Restore decrypts only when this flag is set, so it has to match the
        /// setting used when the backup file was written.
        /// </summary>
        public bool IsEncrypted = true;
        /// <summary>
        /// On backup this is the gzip output path; on restore it is the gzip input path.
        /// </summary>
        public string BackupPath = string.Empty;
        /// <summary>
        /// Process checks IsBackup before IsRestore, so when both are set the backup branch is the
        /// one that runs in Process.
        /// </summary>
        public bool IsBackup = false;
        public bool IsRestore = false;
        public bool IsVerbose = false;
        public bool IsNoLog = false;
        /// <summary>
        /// When empty, InitializeDb falls back to a database under the user's roaming
        /// application-data folder.
        /// </summary>
        public string BackUpSourceSDFPath = string.Empty;
        /// <summary>
        /// Parsed from the WS_LOCATION header line during restore. PrepareWS_LOCATION_Identity runs
        /// one insert/delete cycle per unit of this value.
        /// </summary>
        int wsLocLastId = 0;

        /// <summary>
        /// The order here is the order of sections in the backup file. WS_LOCATION comes before
        /// EMAIL_METADATA, which has a foreign key to it, so restoring in file order inserts the
        /// parent rows first.
        /// </summary>
        string[] TableList = new string[] { "WS_LOCATION", "EMAIL_METADATA", "LOC_FREQUENCY", "DATABASE_VERSION" };
        /// <summary>
        /// Parallel to TableList by index. DoBackup selects with columnList[i], and each InsertInto
        /// method uses a fixed index, so the fields of a data line follow exactly this order.
        /// EMAIL_METADATA omits EMMetaData_ID, so restored rows receive new identity values.
        /// </summary>
        string[] columnList = {"WSLoc_ID, FolderName , WSName , Client, Matter, DBName, Moniker, Frequency, FUTime, LUTime, User_Hits",
                                 "Conv_ID, WSLoc_ID, Sender, Subject, Luggage_Tag, FiledTime", "WSLoc_ID, Frequency, WeightageFactor, LATime",
                                 "Version, VersionDate, ChangePackage"};

        #region Constructor
        /// <summary>
        /// Keeps the log writer; every step reports to it whether or not verbose console output is
        /// on.
        /// </summary>
        public EFSBkpRstr(EFSBkpRstrLog appLog)
        {
            this._appLog = appLog;
        }
        #endregion

        /// <summary>
        /// Prints the command-line usage text; also called by Process and DoRestore when the backup
        /// path is empty or missing.
        /// </summary>
        static public void PrintSyntax()
        {
            Console.WriteLine("\r\nUsage: \r\n\r\npelvoTra.exe backupfile /B [SDF File Path] | /R [SDF File Path] [/L]  [/V]  [/E]");
            Console.WriteLine("");
            Console.WriteLine("  backupfile\tPath to Backup or from Restore the data.");
            Console.WriteLine("  /B\t\tBacks up the data to the backupfile from SDF File.\r\n  /R\t\tRestores the data from the backupfile to the SDF File.");
            Console.WriteLine("  /L\t\tGenerates log file.");
            Console.WriteLine("  /V\t\tVerbose. ");
            Console.WriteLine("  /E\t\tEncrypt backup file. ");
            Console.WriteLine("");

        }

        #region Process
        /// <summary>
        /// Validates BackupPath and, for a restore, confirms the backup file exists. It then calls
        /// InitializeDb and runs DoBackup or DoRestore. After a restore it rolls back to or
        /// discards the ".old" copy.
        /// </summary>
        public void Process()
        {
            if (BackupPath.Trim().Length == 0)
            {
                PrintSyntax();
                Console.WriteLine("\r\nERROR: Backup path not found or is empty.");
                _appLog.WriteLog("Backup path not found or is empty.");
                return;
            }

            // This check must happen before InitializeDb, because InitializeDb in restore mode
            // moves the current database aside and creates an empty one.
            if (IsRestore)
            {
                if (!File.Exists(BackupPath))
                {
                    if (IsVerbose)
                    {
                        Console.WriteLine("ERROR: Backup file not found " + BackupPath);

                    }
                    _appLog.WriteLog("ERROR: Backup file not found " + BackupPath);
                    return;
                }
            }

            // InitializeDb returns true in backup mode only after the database is opened and
            // shrunk. In restore mode it returns true only when all four tables were created.
            if (InitializeDb())
            {
                DateTime now;
                if (IsBackup)
                {
                    if (IsVerbose)
                    {
                        now = DateTime.Now;
                        Console.WriteLine("Backup starts at " + now.Hour.ToString() + ":" + now.Minute.ToString() + ":" + now.Second.ToString() + ":" + now.Millisecond.ToString());
                    }
                    DoBackup();
                }
                else if (IsRestore)
                {
                    bool bRestored = DoRestore();
                    // The connection is closed so the .sdf file is released before it may be
                    // overwritten by the copy below.
                    _sqlceConnectionObject.Close();
                    // On a failed restore, the database saved by InitializeDb replaces the partly
                    // filled new one. If no database existed before the restore, there is no
                    // ".old" file and the new file stays.
                    if (!bRestored && File.Exists(DBFilePath + ".old"))
                    {
                        File.Copy(DBFilePath + ".old", DBFilePath, true);
                    }
                    // The ".old" copy is removed whether the restore succeeded or was rolled back.
                    if (File.Exists(DBFilePath + ".old"))
                    {
                        File.Delete(DBFilePath + ".old");
                    }
                }
            }
            else
            {
                _appLog.WriteLog("InitializeDb failed");
            }
        }
        #endregion

        #region DoBackup
        /// <summary>
        /// Writes each table as a header line "TABLE╫lastId" followed by one line per row, with
        /// values joined by '║'. lastId is filled only for WS_LOCATION. For example, a WS_LOCATION
        /// whose last row has id 42 gives "WS_LOCATION╫42", while other tables give headers such as
        /// "LOC_FREQUENCY╫". The text is then optionally encrypted and compressed to BackupPath.
        /// </summary>
        private void DoBackup()
        {
            if (IsVerbose)
            {
                Console.WriteLine("\r\nBackup started...");
            }
            _appLog.WriteLog("INFO: Backup started...");

            // DoRestore uses the same temp file name in the system temp folder, so a backup and a
            // restore running at the same time would collide.
            string orgTempFile = Path.GetTempPath();
            orgTempFile = Path.Combine(orgTempFile, "zalneLioBkp.tmp");
            // The old file is deleted first because the FileMode.CreateNew below throws if the
            // file already exists.
            if (File.Exists(orgTempFile))
            {
                File.Delete(orgTempFile);
            }

            if (IsVerbose)
            {
                Console.WriteLine("\r\nCreating the temp file");
            }

            _appLog.WriteLog("INFO: Creating the temp file");
            byte[] utf8EncodedWithBOM;
            BinaryWriter bw;
            try
            {
                // The file starts with the UTF-8 byte order mark. The StreamWriter below opens in
                // append mode, so the table text follows those three bytes.
                bw = new BinaryWriter(new FileStream(orgTempFile, FileMode.CreateNew));
                utf8EncodedWithBOM = new byte[3]
                {
                    0xEF,0xBB,0xBF
                };
                bw.Write(utf8EncodedWithBOM);
                bw.Flush();
                bw.Close();
            }
            catch
            {
                if (IsVerbose)
                {
                    Console.WriteLine("\r\nERROR: Temp file creation failed.");
                }

                _appLog.WriteLog("ERROR: Temp file creation failed.");
            }

            TextWriter objTextWriter = null;
            try
            {
                objTextWriter = new StreamWriter(orgTempFile, true);
                string str;
                int i = 0;
                foreach (string tableName in TableList)
                {
                    SqlCeCommand workspacesCommand = _sqlceConnectionObject.CreateCommand();
                    // Builds the SELECT from the column list at the same index, for example
                    // "Select Version, VersionDate, ChangePackage from DATABASE_VERSION" when i is
                    // 3.
                    workspacesCommand.CommandText = string.Format("Select {0} from {1}", columnList[i], tableName);
                    SqlCeDataAdapter workspacesAdapter = new SqlCeDataAdapter(workspacesCommand);
                    DataSet wsDataSet = new DataSet(tableName);
                    workspacesAdapter.Fill(wsDataSet);

                    str = tableName;
                    if (wsDataSet.Tables.Count > 0)
                    {
                        string lastId = string.Empty;
                        DataTable wsDataTable = wsDataSet.Tables[0];

                        // Only WS_LOCATION records a last id. It is the WSLoc_ID of the last row
                        // returned, or "0" when the table has no rows; DoRestore later parses it
                        // with Convert.ToInt32.
                        if (String.Compare(tableName, "WS_LOCATION") == 0)
                        {
                            lastId = "0";
                            if (wsDataTable.Rows.Count > 0)
                            {
                                lastId = wsDataTable.Rows[wsDataTable.Rows.Count - 1]["WSLoc_ID"].ToString();
                            }
                        }
                        str = str + "╫" + lastId;

                        if (IsVerbose)
                        {
                            Console.WriteLine("Started backing up the table " + tableName);
                        }
                        _appLog.WriteLog("Started backing up the table " + tableName);
                        objTextWriter.WriteLine(str);
                        foreach (DataRow dr in wsDataTable.Rows)
                        {
                            // Each column value is converted with ToString and followed by '║',
                            // and the trailing separator is then cut off. For example, values 7,
                            // "Inbox" and 3 give "7║Inbox║3". A DBNull value becomes an empty
                            // field.
                            str = string.Empty;
                            foreach (DataColumn dc in wsDataTable.Columns)
                            {
                                str = str + dr[dc].ToString() + "║";
                            }
                            str = str.Substring(0, str.Length - 1);
                            objTextWriter.WriteLine(str);
                        }
                        if (IsVerbose)
                        {
                            Console.WriteLine("Completed backing up the table " + tableName);
                        }
                        _appLog.WriteLog("Completed backing up the table " + tableName);
                    }
                    // The counter advances for every table, even one whose DataSet came back
                    // empty, so columnList stays aligned with TableList.
                    i++;
                }


            }
            catch (Exception ex)
            {
                if (IsVerbose)
                {
                    Console.WriteLine("ERROR: " + ex.Message);
                }
                _appLog.WriteLog("Exception occured");
                _appLog.WriteLog(ex.Message);
            }
            finally
            {
                // The finally block runs after the dump completes or fails. It closes the text,
                // then encrypts, compresses to BackupPath and deletes the temp files, in that
                // order.
                objTextWriter.Flush();
                objTextWriter.Close();
                IsSuccess = true;
                if (IsVerbose)
                {
                    DateTime now = DateTime.Now;
                    Console.WriteLine("Backup ends at " + now.Hour.ToString() + ":" + now.Minute.ToString() + ":" + now.Second.ToString() + ":" + now.Millisecond.ToString());
                }
                // When IsEncrypted is false, the plain temp file itself is compressed. When
                // encryption fails, EncryptFile returns an empty string and compression is
                // skipped.
                string encryptedFile = orgTempFile;
                //encrypt the backup file
                if (IsEncrypted)
                {
                    encryptedFile = EncryptFile(orgTempFile);
                }
                if (encryptedFile.Length > 0)
                {
                    CompressDatabaseFile(encryptedFile, BackupPath);
                }
                if (IsVerbose)
                {
                    Console.WriteLine("Deleting temp files...");
                }
                _appLog.WriteLog("Deleting temp files...");
                // When no encryption ran, encryptedFile is the same path as orgTempFile and has
                // already been deleted by this point. The existence checks keep the second delete
                // from failing, and File.Exists returns false for an empty path.
                if (File.Exists(orgTempFile))
                {
                    File.Delete(orgTempFile);
                }
                if (File.Exists(encryptedFile))
                {
                    File.Delete(encryptedFile);
                }
            }
        }

        #endregion
        #region DecryptFile
        /// <summary>
        /// Writes the decrypted text next to the source with the extension changed to "dec", for
        /// example zalneLioBkp.tmp becomes zalneLioBkp.dec. It returns that path, or an empty
        /// string if Decrypt threw; DoRestore treats the empty string as failure.
        /// </summary>
        private string DecryptFile(string srcFile)
        {
            string destFile = Path.ChangeExtension(srcFile, "dec");
            if (IsVerbose)
            {
                Console.WriteLine("Decrypting the file... ");
            }
            _appLog.WriteLog("Decrypting the file... ");
            try
            {
                EFSBkpRstr.Decrypt(srcFile, destFile, _passPhrase, _saltValue, _hashAlgorithm, _passwordIterations, _initVector, _keySize);
            }
            catch
            {
                destFile = String.Empty;
                if (IsVerbose)
                {
                    Console.WriteLine("ERROR: Decryption failed...");

                }
                _appLog.WriteLog("ERROR: Decryption failed...");
            }
            return destFile;
        }
        #endregion
        #region EncryptFile
        /// <summary>
        /// Counterpart of DecryptFile. The output goes to the same name with extension "enc", and
        /// an empty string is returned when Encrypt throws.
        /// </summary>
        private string EncryptFile(string srcFile)
        {
            string destFile = Path.ChangeExtension(srcFile, "enc");
            if (IsVerbose)
            {
                Console.WriteLine("Encrypting the file... ");
            }
            _appLog.WriteLog("Encrypting the file... ");
            try
            {
                EFSBkpRstr.Encrypt(srcFile, destFile, _passPhrase, _saltValue, _hashAlgorithm, _passwordIterations, _initVector, _keySize);
            }
            catch
            {
                destFile = String.Empty;
                if (IsVerbose)
                {
                    Console.WriteLine("ERROR: Encryption failed...");

                }
                _appLog.WriteLog("ERROR: Encryption failed...");
            }
            return destFile;
        }
        #endregion

        #region  DoRestore
        /// <summary>
        /// Gunzips BackupPath to the temp file, optionally decrypts it, and replays each line.
        /// Header lines switch the current table; data lines go to the matching InsertInto method.
        /// Returns false when decryption fails, a line is neither header nor data, or an exception
        /// escapes parsing. Temp files are deleted on every path after the text is opened.
        /// </summary>
        private bool DoRestore()
        {
            if (File.Exists(BackupPath))
            {
                string orgTempFile = Path.GetTempPath();
                orgTempFile = Path.Combine(orgTempFile, "zalneLioBkp.tmp");
                string dectryptedFile = orgTempFile;

                if (File.Exists(orgTempFile))
                {
                    File.Delete(orgTempFile);
                }
                // Decompression errors are logged inside DecompressDatabaseFile and not thrown. A
                // failure surfaces later, as a decryption failure or as a read exception on the
                // missing temp file.
                DecompressDatabaseFile(BackupPath, orgTempFile);

                if (IsEncrypted)
                {
                    //decrypt the backup file
                    dectryptedFile = DecryptFile(orgTempFile);
                }
                // An empty path here means DecryptFile failed. The decompressed file is removed
                // before reporting failure to Process, which then restores the ".old" copy.
                if (dectryptedFile.Length == 0)
                {
                    if (File.Exists(orgTempFile))
                    {
                        File.Delete(orgTempFile);
                    }
                    return false;
                }

                if (IsVerbose)
                {
                    DateTime now = DateTime.Now;
                    Console.WriteLine("Restore starts at " + now.Hour.ToString() + ":" + now.Minute.ToString() + ":" + now.Second.ToString() + ":" + now.Millisecond.ToString());
                }

                StreamReader objTextReader = null;
                string tableName = string.Empty;
                string strLine = string.Empty;
                try
                {
                    // StreamReader recognises the UTF-8 byte order mark written by DoBackup and
                    // does not return it as text.
                    objTextReader = new StreamReader(dectryptedFile);
                    int ctr = 0;
                    while ((strLine = objTextReader.ReadLine()) != null)
                    {
                        bool bRes = false;
                        // A line containing '║' is treated as a data row. Every table has at least
                        // three columns, so every row written by DoBackup contains the separator,
                        // even when all its values are empty.
                        if (strLine.IndexOf("║") >= 0)
                        {
                            // Rows are routed by the most recent header. Data lines that appear
                            // before any header leave tableName empty, match no branch and are
                            // skipped.
                            if (tableName.CompareTo("WS_LOCATION") == 0)
                            {
                                bRes = InsertInto_WS_LOCATION(strLine);
                            }
                            else if (tableName.CompareTo("EMAIL_METADATA") == 0)
                            {
                                bRes = InsertInto_EMAIL_METADATA(strLine);
                            }
                            else if (tableName.CompareTo("LOC_FREQUENCY") == 0)
                            {
                                bRes = InsertInto_LOC_FREQUENCY(strLine);
                            }
                            else if (tableName.CompareTo("DATABASE_VERSION") == 0)
                            {
                                bRes = InsertInto_DATABASE_VERSION(strLine);
                            }
                            // Only inserts that returned true are counted. A failed row has
                            // already been logged by its insert method and the loop moves on.
                            if (bRes)
                            {
                                ctr++;
                            }

                        }
                        else
                        {
                            // Reaching a new header ends the previous table, so that table's row
                            // count is reported and the counter reset.
                            if (tableName.Length > 0)
                            {
                                if (IsVerbose)
                                {
                                    Console.WriteLine("Restoring " + tableName + " completed " + ctr.ToString() + " rows restored");
                                }
                                _appLog.WriteLog("Restoring " + tableName + " completed " + ctr.ToString() + " rows restored");

                            }
                            ctr = 0;

                            // A header is split on '╫'. For WS_LOCATION the second part becomes
                            // wsLocLastId; an empty or non-numeric value there throws, which the
                            // catch below turns into a false return.
                            int i = strLine.IndexOf("╫");
                            if (i >= 0)
                            {
                                string[] parts = strLine.Split(new Char[] { '╫' });
                                if (String.Compare(parts[0].Trim(), "WS_LOCATION") == 0)
                                {
                                    wsLocLastId = Convert.ToInt32(parts[1].Trim());
                                }
                                tableName = parts[0].Trim();
                            }
                            else
                            {
                                // A line with neither separator, including a blank line, stops the
                                // restore. The return still runs the finally block, which deletes
                                // the temp files.
                                if (IsVerbose)
                                {
                                    Console.WriteLine("Unable to read the data...");
                                }
                                _appLog.WriteLog("Unable to read the data...");
                                return false;
                            }
                            if (IsVerbose)
                            {
                                Console.WriteLine("Restoring " + tableName + " started...");
                            }
                            _appLog.WriteLog("Restoring " + tableName + " started...");
                        }
                    }
                    // The last table has no following header, so its count is reported here after
                    // the loop.
                    if (IsVerbose)
                    {
                        Console.WriteLine("Restoring " + tableName + " completed " + ctr.ToString() + " rows restored");
                    }
                    _appLog.WriteLog("Restoring " + tableName + " completed " + ctr.ToString() + " rows restored");


                    // Update Identity
                    PrepareWS_LOCATION_Identity();
                    IsSuccess = true;
                }
                catch (Exception eob)
                {
                    _appLog.WriteLog("Exception occured");
                    _appLog.WriteLog(eob.Message);
                    // Returning false makes Process copy the ".old" database back over the partly
                    // restored one.
                    return false;
                }
                finally
                {
                    objTextReader.Close();
                    if (IsVerbose)
                    {
                        DateTime now = DateTime.Now;
                        Console.WriteLine("Restore ends at " + now.Hour.ToString() + ":" + now.Minute.ToString() + ":" + now.Second.ToString() + ":" + now.Millisecond.ToString());
                    }
                    if (IsVerbose)
                    {
                        Console.WriteLine("Deleting temp files...");
                    }
                    _appLog.WriteLog("Deleting the temp files...");
                    // File.Delete does not throw for a missing file. When no decryption ran, both
                    // variables name the same path.
                    File.Delete(orgTempFile);
                    File.Delete(dectryptedFile);
                }
            }
            else
            {
                // Reached only if the backup file disappeared after Process checked for it.
                PrintSyntax();
                Console.WriteLine("\r\nERROR: Backup path not found or is empty.");
                _appLog.WriteLog(string.Format("Unable to find the file {0}", BackupPath));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Inserts and immediately deletes a placeholder WS_LOCATION row, wsLocLastId times. Each
        /// insert draws the next identity value, so the table's identity counter moves forward even
        /// though no rows remain. For example, with wsLocLastId = 3 it makes three insert/delete
        /// pairs. Afterwards the database is shrunk twice through a separate SqlCeEngine.
        /// </summary>
        private void PrepareWS_LOCATION_Identity()
        {
            Console.WriteLine("Updating the database....");
            for (int i = 0; i < wsLocLastId; i++)
            {
                // An exception in one iteration is caught and the loop goes on to the next.
                try
                {
                    DbCommand sqlCmdInsert = (DbCommand)_sqlceConnectionObject.CreateCommand();
                    sqlCmdInsert.CommandText = ("INSERT INTO WS_LOCATION(FolderName , WSName , Client, Matter, DBName, Moniker, Frequency, FUTime, LUTime, User_Hits) " +
                        "VALUES ('pelvoTra', 'pelvoTra', 'pelvoTra', 'pelvoTra', 'pelvoTra', 'pelvoTra', 1, '1/1/1901 01:01:01 AM', '1/1/1901 01:01:01 AM', 1)");
                    // The connection may have been left closed by earlier steps, so it is reopened
                    // before the command runs.
                    if (_sqlceConnectionObject.State != ConnectionState.Open)
                        _sqlceConnectionObject.Open();
                    // The delete runs only when the insert affected exactly one row. Its WHERE
                    // clause matches every placeholder value so that restored rows are not
                    // removed.
                    if (sqlCmdInsert.ExecuteNonQuery() == 1)
                    {
                        DbCommand sqlCmdDelete = (DbCommand)_sqlceConnectionObject.CreateCommand();
                        sqlCmdDelete.CommandText = "DELETE FROM WS_LOCATION WHERE FolderName = 'pelvoTra' AND WSName = 'pelvoTra' AND Client = 'pelvoTra' AND Matter = 'pelvoTra' AND DBName = 'pelvoTra' AND  Moniker = 'pelvoTra' AND Frequency = 1 AND FUTime = '1/1/1901 01:01:01 AM' AND LUTime = '1/1/1901 01:01:01 AM' AND User_Hits = 1";
                        sqlCmdDelete.ExecuteNonQuery();
                    }

                }
                catch (Exception exception)
                {
                    string error = exception.Message;
                }


            }
            // Shrink reclaims unused pages in the restored file. The engine uses the same data
            // source, encryption mode and password as the connection.
            SqlCeEngine _sqlceEngine = new SqlCeEngine("Data Source=" + DBFilePath + ";encryption mode=platform default;Password=" + DBpassword);
            _sqlceEngine.Shrink();
            _sqlceEngine.Shrink();
        }
        /// <summary>
        /// Checks that the text parses as a floating-point number using the invariant culture, then
        /// returns the original text so it can be placed unquoted into the VALUES list. For
        /// example, "12" and "1.5e3" pass, while "" or "abc" throw FormatException, which each
        /// insert method catches and logs.
        /// </summary>
        private static string CheckNumber(string value)
        {
            double number;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException("Invalid numeric value: " + value);
            }
            return value;
        }
        /// <summary>
        /// Expects 11 '║'-separated fields in columnList[0] order; fewer fields cause an index
        /// exception that is caught and logged. Numeric fields are checked with CheckNumber. Text
        /// fields are wrapped in single quotes with embedded quotes doubled, for example O'Neil
        /// becomes 'O''Neil'. The row is inserted with its original WSLoc_ID inside a transaction.
        /// </summary>
        private bool InsertInto_WS_LOCATION(string strData)
        {
            bool bResult = false;
            string[] parts = strData.Split(new Char[] { '║' });
            SqlCeCommand sqlCmdInsert = _sqlceConnectionObject.CreateCommand();
            SqlCeTransaction transaction = null;
            try
            {
                if (_sqlceConnectionObject.State != ConnectionState.Open)
                    _sqlceConnectionObject.Open();
                transaction = _sqlceConnectionObject.BeginTransaction();
                sqlCmdInsert.Connection = _sqlceConnectionObject;
                sqlCmdInsert.Transaction = transaction;
                string strVars = string.Empty;
                strVars = CheckNumber(parts[0]) + ",";
                strVars = strVars + "'" + parts[1].Replace("'", "''") + "',";
                strVars = strVars + "'" + parts[2].Replace("'", "''") + "',";
                strVars = strVars + "'" + parts[3].Replace("'", "''") + "',";
                strVars = strVars + "'" + parts[4].Replace("'", "''") + "',";
                strVars = strVars + "'" + parts[5].Replace("'", "''") + "',";
                strVars = strVars + "'" + parts[6].Replace("'", "''") + "',";
                strVars = strVars + CheckNumber(parts[7]) + ",";
                strVars = strVars + "'" + parts[8].Replace("'", "''") + "',";
                strVars = strVars + "'" + parts[9].Replace("'", "''") + "',";
                strVars = strVars + CheckNumber(parts[10]);

                // IDENTITY_INSERT must be on to write an explicit WSLoc_ID. Keeping the original
                // ids is what makes the WSLoc_ID values in EMAIL_METADATA and LOC_FREQUENCY still
                // point at the right rows.
                sqlCmdInsert.CommandText = "SET IDENTITY_INSERT WS_LOCATION ON";
                sqlCmdInsert.ExecuteNonQuery();
                sqlCmdInsert.CommandText = string.Format("INSERT INTO WS_LOCATION({0}) VALUES ({1})", columnList[0], strVars);
                if (sqlCmdInsert.ExecuteNonQuery() == 1)
                {
                    sqlCmdInsert.CommandText = "SET IDENTITY_INSERT WS_LOCATION OFF";
                    sqlCmdInsert.ExecuteNonQuery();
                    transaction.Commit();
                    bResult = true;
                }
                else
                {
                    _appLog.WriteLog("Insert command failed : " + sqlCmdInsert.CommandText);
                }

            }
            catch (Exception e)
            {
                transaction.Rollback();
                _appLog.WriteLog("Exception occured in InsertInto_WS_LOCATION");
                _appLog.WriteLog(e.Message);
            }
            return bResult;
        }
        /// <summary>
        /// Expects 6 fields in columnList[1] order. Only WSLoc_ID is numeric; the rest, including
        /// FiledTime, are inserted as quoted text. EMMetaData_ID is not supplied, so the table's
        /// identity assigns it.
        /// </summary>
        private bool InsertInto_EMAIL_METADATA(string strData)
        {
            bool bResult = false;
            string[] parts = strData.Split(new Char[] { '║' });
            SqlCeCommand sqlCmdInsert = _sqlceConnectionObject.CreateCommand();
            SqlCeTransaction transaction = null;
            try
            {
                if (_sqlceConnectionObject.State != ConnectionState.Open)
                    _sqlceConnectionObject.Open();
                transaction = _sqlceConnectionObject.BeginTransaction();
                sqlCmdInsert.Connection = _sqlceConnectionObject;
                sqlCmdInsert.Transaction = transaction;
                string strVars = string.Empty;
                strVars = "'" + parts[0].Replace("'", "''") + "',";
                strVars = strVars + CheckNumber(parts[1]) + ",";
                strVars = strVars + "'" + parts[2].Replace("'", "''") + "',";
                strVars = strVars + "'" + parts[3].Replace("'", "''") + "',";
                strVars = strVars + "'" + parts[4].Replace("'", "''") + "',";
                strVars = strVars + "'" + parts[5].Replace("'", "''") + "'";

                // The WSLoc_ID must already exist in WS_LOCATION because of the foreign key. A
                // missing parent makes the insert throw, which rolls back and skips this row.
                sqlCmdInsert.CommandText = string.Format("INSERT INTO EMAIL_METADATA({0}) VALUES ({1})", columnList[1], strVars);
                if (sqlCmdInsert.ExecuteNonQuery() == 1)
                {
                    transaction.Commit();
                    bResult = true;
                }
                else
                {
                    _appLog.WriteLog("Insert command failed : " + sqlCmdInsert.CommandText);
                }

            }
            catch (Exception e)
            {
                transaction.Rollback();
                _appLog.WriteLog("Exception occured in InsertInto_EMAIL_METADATA");
                _appLog.WriteLog(e.Message);
            }
            return bResult;
        }
        /// <summary>
        /// Expects 4 fields in columnList[2] order. WSLoc_ID, Frequency and WeightageFactor pass
        /// through CheckNumber, and LATime is quoted text.
        /// </summary>
        private bool InsertInto_LOC_FREQUENCY(string strData)
        {
            bool bResult = false;
            string[] parts = strData.Split(new Char[] { '║' });
            SqlCeCommand sqlCmdInsert = _sqlceConnectionObject.CreateCommand();
            SqlCeTransaction transaction = null;
            try
            {
                if (_sqlceConnectionObject.State != ConnectionState.Open)
                    _sqlceConnectionObject.Open();
                transaction = _sqlceConnectionObject.BeginTransaction();
                sqlCmdInsert.Connection = _sqlceConnectionObject;
                sqlCmdInsert.Transaction = transaction;
                string strVars = string.Empty;
                strVars = CheckNumber(parts[0]) + ",";
                strVars = strVars + CheckNumber(parts[1]) + ",";
                strVars = strVars + CheckNumber(parts[2]) + ",";
                strVars = strVars + "'" + parts[3].Replace("'", "''") + "'";

                sqlCmdInsert.CommandText = string.Format("INSERT INTO LOC_FREQUENCY({0}) VALUES ({1})", columnList[2], strVars);
                if (sqlCmdInsert.ExecuteNonQuery() == 1)
                {
                    transaction.Commit();
                    bResult = true;
                }
                else
                {
                    _appLog.WriteLog("Insert command failed : " + sqlCmdInsert.CommandText);
                }

            }
            catch (Exception e)
            {
                transaction.Rollback();
                _appLog.WriteLog("Exception occured in InsertInto_LOC_FREQUENCY");
                _appLog.WriteLog(e.Message);
            }
            return bResult;
        }
        /// <summary>
        /// Expects 3 fields in columnList[3] order, all inserted as quoted text; the table has no
        /// key, so duplicates are accepted.
        /// </summary>
        private bool InsertInto_DATABASE_VERSION(string strData)
        {
            bool bResult = false;
            string[] parts = strData.Split(new Char[] { '║' });
            SqlCeCommand sqlCmdInsert = _sqlceConnectionObject.CreateCommand();
            SqlCeTransaction transaction = null;
            try
            {
                if (_sqlceConnectionObject.State != ConnectionState.Open)
                    _sqlceConnectionObject.Open();
                transaction = _sqlceConnectionObject.BeginTransaction();
                sqlCmdInsert.Connection = _sqlceConnectionObject;
                sqlCmdInsert.Transaction = transaction;
                string strVars = string.Empty;
                strVars = "'" + parts[0].Replace("'", "''") + "',";
                strVars = strVars + "'" + parts[1].Replace("'", "''") + "',";
                strVars = strVars + "'" + parts[2].Replace("'", "''") + "'";

                sqlCmdInsert.CommandText = string.Format("INSERT INTO DATABASE_VERSION({0}) VALUES ({1})", columnList[3], strVars);
                if (sqlCmdInsert.ExecuteNonQuery() == 1)
                {
                    transaction.Commit();
                    bResult = true;
                }
                else
                {
                    _appLog.WriteLog("Insert command failed : " + sqlCmdInsert.CommandText);
                }

            }
            catch (Exception e)
            {
                transaction.Rollback();
                _appLog.WriteLog("Exception occured in InsertInto_DATABASE_VERSION");
                _appLog.WriteLog(e.Message);
            }
            return bResult;
        }
        #endregion
        #region InitializeDb
        /// <summary>
        /// Sets DBFilePath, then prepares for the chosen mode. For a backup it requires an existing
        /// file, upgrades it, creates the connection and shrinks the file. For a restore it saves
        /// the current file as ".old", creates an empty database and its four tables. Returns true
        /// only when the mode's steps completed.
        /// </summary>
        private bool InitializeDb()
        {
            bool bRes = false;
            if (string.IsNullOrEmpty(BackUpSourceSDFPath))
            {
                // The default location is a two-level folder under the roaming application-data
                // folder, created if missing, with the database file zalneLioDB.sdf inside it.
                DBFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                DBFilePath = Path.Combine(DBFilePath, "Jaldenex");
                DBFilePath = Path.Combine(DBFilePath, "WorkSite");
                if (!Directory.Exists(DBFilePath))
                {
                    Directory.CreateDirectory(DBFilePath);
                }
                DBFilePath = Path.Combine(DBFilePath, "zalneLioDB.sdf");
            }
            else
            {
                DBFilePath = BackUpSourceSDFPath;
            }

            if (IsBackup)
            {
                if (File.Exists(DBFilePath))
                {
                    try
                    {
                        // DBUpgrade.UpgradeDB runs on the file before the connection is built. An
                        // exception from it, from the connection or from Shrink is printed and
                        // logged, and leaves bRes false.
                        DBUpgrade.UpgradeDB(DBFilePath, DBpassword);
                        // The connection is not opened here. SqlCeDataAdapter.Fill in DoBackup
                        // opens a closed connection for the query and closes it again.
                        _sqlceConnectionObject = new SqlCeConnection("Data Source=" + DBFilePath + ";encryption mode=platform default;Password=" + DBpassword);
                        SqlCeEngine eng = new SqlCeEngine("Data Source=" + DBFilePath + ";encryption mode=platform default;Password=" + DBpassword);
                        eng.Shrink();
                        bRes = true;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                        _appLog.WriteLog(e.Message + e.StackTrace);
                    }
                }
                else
                {
                    if (IsVerbose)
                    {
                        Console.WriteLine(string.Format("Unable to find the Database at {0}", DBFilePath));
                    }
                    _appLog.WriteLog(string.Format("Unable to find the Database at {0}", DBFilePath));
                }
            }

            if (IsRestore)
            {
                if (File.Exists(DBFilePath))
                {
                    _appLog.WriteLog(string.Format("Deleting the file {0}", DBFilePath));
                    // The current database is copied to ".old" before deletion, and Process copies
                    // it back if DoRestore fails.
                    File.Copy(DBFilePath, DBFilePath + ".old", true);
                    File.Delete(DBFilePath);
                }
                SqlCeEngine eng = new SqlCeEngine("Data Source=" + DBFilePath + ";encryption mode=platform default;Password=" + DBpassword);
                // CreateDatabase makes a new empty file with the same password and encryption mode
                // used by every later connection.
                eng.CreateDatabase();
                eng.Dispose();

                _sqlceConnectionObject = new SqlCeConnection("Data Source=" + DBFilePath + ";encryption mode=platform default;Password=" + DBpassword);

                // CreateDatabaseTables opens the connection itself. It is closed again here, and
                // the insert methods reopen it on demand.
                int count = CreateDatabaseTables();
                if (_sqlceConnectionObject.State == ConnectionState.Open)
                {
                    _sqlceConnectionObject.Close();
                }
                // All four CREATE TABLE statements have to be counted; otherwise Process logs a
                // failure and skips the restore.
                if (count == 4)
                {
                    bRes = true;
                }
            }

            return bRes;
        }
        #endregion

        #region CreateDatabaseTables
        /// <summary>
        /// Opens the connection and creates the four tables in a fixed order, counting each
        /// statement whose ExecuteNonQuery result is not zero. WS_LOCATION has to be created before
        /// EMAIL_METADATA because of the foreign key. An exception stops the sequence and the count
        /// so far is returned, so InitializeDb then sees fewer than four.
        /// </summary>
        private int CreateDatabaseTables()
        {
            _sqlceConnectionObject.Open();
            int _tableCount = 0;

            try
            {
                if (IsVerbose)
                {
                    Console.WriteLine("Creating the database...");
                }
                _appLog.WriteLog("Creating the database...");
                DbCommand sqlCmd;
                sqlCmd = (DbCommand)_sqlceConnectionObject.CreateCommand();

                //WS LOCATION
                sqlCmd.CommandText = "CREATE TABLE WS_LOCATION(WSLoc_ID bigint IDENTITY(1,1) PRIMARY KEY NOT NULL, FolderName nvarchar(256), WSName nvarchar(256), Client nvarchar(256), Matter nvarchar(256), DBName nvarchar(128), Moniker nvarchar(256), Frequency integer, FUTime datetime, LUTime datetime, User_Hits integer);";
                if (sqlCmd.ExecuteNonQuery() != 0)
                {
                    _tableCount++;
                    if (IsVerbose)
                    {
                        Console.WriteLine("Table WS_LOCATION created");
                    }
                    _appLog.WriteLog("Table WS_LOCATION created");
                }

                //LOC_FREQUENCY
                sqlCmd.CommandText = "CREATE TABLE LOC_FREQUENCY(WSLoc_ID bigint PRIMARY KEY NOT NULL, Frequency integer, WeightageFactor real, LATime datetime);";
                if (sqlCmd.ExecuteNonQuery() != 0)
                {
                    _tableCount++;
                    if (IsVerbose)
                    {
                        Console.WriteLine("Table LOC_FREQUENCY created");
                    }
                    _appLog.WriteLog("Table LOC_FREQUENCY created");
                }

                //EMAIL_METADATA
                sqlCmd.CommandText = "CREATE TABLE EMAIL_METADATA(EMMetaData_ID bigint IDENTITY(3,1) PRIMARY KEY NOT NULL, Conv_ID nvarchar(128), WSLoc_ID bigint, Sender nvarchar(128), Subject nvarchar(256), Luggage_Tag nvarchar(128), FiledTime datetime, FOREIGN KEY (WSLoc_ID) REFERENCES WS_LOCATION(WSLoc_ID) ON DELETE CASCADE);";
                if (sqlCmd.ExecuteNonQuery() != 0)
                {
                    _tableCount++;
                    if (IsVerbose)
                    {
                        Console.WriteLine("Table EMAIL_METADATA created");
                    }
                    _appLog.WriteLog("Table EMAIL_METADATA created");
                }

                //DATABASE_VERSION
                sqlCmd.CommandText = "CREATE TABLE DATABASE_VERSION(Version nvarchar(15), VersionDate datetime, ChangePackage nvarchar(100));";
                if (sqlCmd.ExecuteNonQuery() != 0)
                {
                    _tableCount++;
                    if (IsVerbose)
                    {
                        Console.WriteLine("Table DATABASE_VERSION created");
                    }
                    _appLog.WriteLog("Table DATABASE_VERSION created");

                    if (IsVerbose)
                    {
                        Console.WriteLine("Database creation completed.");
                    }
                    _appLog.WriteLog("Database creation completed.");
                }
            }
            catch (SqlCeException ex)
            {
                if (IsVerbose)
                {
                    Console.WriteLine("ERROR: " + ex.Message + " was encountered while creating the database.");
                }
                _appLog.WriteLog(ex.Message + " was encountered while creating the database.");
            }
            catch (Exception ex)
            {
                if (IsVerbose)
                {
                    Console.WriteLine("ERROR: " + ex.Message + " was encountered while creating the database.");
                }
                _appLog.WriteLog(ex.Message + " was encountered while creating the database.");
            }

            return _tableCount;
        }
        #endregion


        #region ZipDatabseFile
        /// <summary>
        /// Reads the whole source file into memory and writes it gzip-compressed to destPath,
        /// overwriting any existing file. The GZipStream is created with leaveOpen true, so it is
        /// closed before destinationFile; that lets its final block and trailer reach the file
        /// before the file itself is closed.
        /// </summary>
        private void CompressDatabaseFile(string srcPath, string destPath)
        {
            FileStream sourceFile = null;
            FileStream destinationFile = null;
            GZipStream compressionStream = null;
            try
            {
                if (IsVerbose)
                {
                    Console.WriteLine("Compressing the file... ");
                }
                _appLog.WriteLog("Compressing the file... ");
                sourceFile = new FileStream(srcPath, FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                // The buffer is sized to the whole file, so memory use grows with the size of the
                // backup.
                byte[] buff = new byte[sourceFile.Length];
                sourceFile.Read(buff, 0, buff.Length);

                destinationFile = new System.IO.FileStream(destPath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                compressionStream = new System.IO.Compression.GZipStream(destinationFile, System.IO.Compression.CompressionMode.Compress, true);

                //// do the compress and write to the stream
                compressionStream.Write(buff, 0, buff.Length);
            }
            catch (Exception expobj)
            {
                if (IsVerbose)
                {
                    Console.WriteLine("ERROR: " + expobj.Message);
                }
                _appLog.WriteLog("Exception occured in ZipDatabseFile");
                _appLog.WriteLog(expobj.Message);
            }
            finally
            {
                if (sourceFile != null)
                {
                    sourceFile.Close();
                    sourceFile = null;
                }
                // Closing the compression stream writes the remaining compressed data and the gzip
                // trailer into the still-open destination stream.
                if (compressionStream != null)
                {
                    compressionStream.Close();
                    compressionStream = null;
                }
                if (destinationFile != null)
                {
                    destinationFile.Close();
                    destinationFile = null;
                }
                if (IsVerbose)
                {
                    Console.WriteLine("Compression completed for the file " + srcPath);
                }
                _appLog.WriteLog("Compression completed for the file " + srcPath);
            }
        }
        #endregion

        #region DecompressDatabaseFile
        /// <summary>
        /// Gunzips srcPath into DestPath. The uncompressed size is taken from the last four bytes
        /// of the gzip file, where the format stores the original length. That size plus 100 spare
        /// bytes becomes the buffer, which is filled 100 bytes at a time. For example, a stored
        /// size of 5000 gives a 5100-byte buffer, filled in reads of up to 100 bytes.
        /// </summary>
        private void DecompressDatabaseFile(string srcPath, string DestPath)
        {
            FileStream objSourceFile = null;
            FileStream objDestinationFile = null;
            GZipStream objDeCompressionStream = null;
            try
            {
                if (IsVerbose)
                {
                    Console.WriteLine("Decompressing the file...");
                }
                _appLog.WriteLog("Decompressing the file... ");
                objSourceFile = new FileStream(srcPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                objDeCompressionStream = new GZipStream(objSourceFile, CompressionMode.Decompress, true);

                byte[] lenBuf = new byte[4];
                // The position is moved to the last four bytes to read the stored size, then reset
                // to 0 so decompression starts at the gzip header.
                objSourceFile.Position = (int)objSourceFile.Length - 4;
                objSourceFile.Read(lenBuf, 0, 4);
                objSourceFile.Position = 0;

                // The spare 100 bytes make sure each 100-byte Read request fits, even when the
                // last request starts near the end of the data.
                byte[] decompBuf = new byte[(BitConverter.ToInt32(lenBuf, 0)) + 100];
                int currPosition, currBytesRead, totalBytesRead;
                currPosition = 0;
                totalBytesRead = 0;

                while (true)
                {
                    currBytesRead = objDeCompressionStream.Read(decompBuf, currPosition, 100);
                    if (currBytesRead == 0)
                        break;
                    currPosition = currPosition + currBytesRead;
                    totalBytesRead = totalBytesRead + currBytesRead;
                }

                // The output file is created only after decompression finishes. If anything above
                // throws, no new temp file exists and DoRestore fails at its next step.
                objDestinationFile = new FileStream(DestPath, FileMode.Create);
                objDestinationFile.Write(decompBuf, 0, totalBytesRead);
            }
            catch (Exception expobj)
            {
                if (IsVerbose)
                {
                    Console.WriteLine("ERROR: " + expobj.Message);
                }
                _appLog.WriteLog("Exception occured in DecompressDatabaseFile");
                _appLog.WriteLog(expobj.Message);
            }
            finally
            {
                if (objSourceFile != null) objSourceFile.Close();
                if (objDeCompressionStream != null) objDeCompressionStream.Close();
                if (objDestinationFile != null) objDestinationFile.Close();
            }

        }
        #endregion

        #region Encrypt
        /// <summary>
        /// Reads srcPath as text, encodes it as UTF-8 and derives the key with PasswordDeriveBytes.
        /// It encrypts with Rijndael in CBC mode using the library's default padding, then writes
        /// the ciphertext as Base64 text to destPath and also returns it. The byte order mark at
        /// the start of the backup text is consumed by StreamReader and is not part of the
        /// encrypted bytes.
        /// </summary>
        public static string Encrypt(string srcPath, string destPath,
                                    string passPhrase, string saltValue,
                                    string hashAlgorithm, int passwordIterations,
                                    string initVector, int keySize)
        {
            // Convert strings into byte arrays.
            // Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8 
            // encoding.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            string plainText = string.Empty;

            StreamReader objStreamReader = new StreamReader(srcPath);
            plainText = objStreamReader.ReadToEnd();
            objStreamReader.Close();

            // Convert our plaintext into a byte array.
            // Let us assume that plaintext contains UTF8-encoded characters.
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // First, we must create a password, from which the key will be 
            // derived. This password will be generated from the specified 
            // passphrase and salt value. The password will be created using
            // the specified hash algorithm. Password creation can be done in
            // several iterations.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase,
                                                                    saltValueBytes,
                                                                    hashAlgorithm,
                                                                    passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] keyBytes = password.GetBytes(keySize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            symmetricKey.Mode = CipherMode.CBC;

            // Generate encryptor from the existing key bytes and initialization 
            // vector. Key size will be defined based on the number of the key 
            // bytes.
            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes,
                                                                initVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            MemoryStream memoryStream = new MemoryStream();

            // Define cryptographic stream (always use Write mode for encryption).
            CryptoStream cryptoStream = new CryptoStream(memoryStream,
                                                            encryptor,
                                                            CryptoStreamMode.Write);
            // Start encrypting.
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

            // Finish encrypting.
            cryptoStream.FlushFinalBlock();

            // Convert our encrypted data from a memory stream into a byte array.
            byte[] cipherTextBytes = memoryStream.ToArray();

            // Close both streams.
            memoryStream.Close();
            // memoryStream.ToArray was called before the streams were closed, so the ciphertext is
            // already captured.
            cryptoStream.Close();

            // Convert encrypted data into a base64-encoded string.
            string cipherText = Convert.ToBase64String(cipherTextBytes);

            // Return encrypted string.
            StreamWriter objStreamWriter = new StreamWriter(destPath);
            objStreamWriter.Write(cipherText);
            objStreamWriter.Flush();
            objStreamWriter.Close();

            // EncryptFile ignores this return value and uses only the file written at destPath.
            return cipherText;
        }
        #endregion

        #region Decrypt
        /// <summary>
        /// Mirror of Encrypt. It reads Base64 text from srcPath, derives the same key from the same
        /// parameters and decrypts in CBC mode, then writes the UTF-8 plaintext to destPath. A
        /// wrong key or corrupt input normally throws while removing padding, and DecryptFile
        /// catches that and returns an empty path.
        /// </summary>
        public static string Decrypt(string srcPath, string destPath,
                                    string passPhrase, string saltValue,
                                    string hashAlgorithm, int passwordIterations,
                                    string initVector, int keySize)
        {
            // Convert strings defining encryption key characteristics into byte
            // arrays. Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8
            // encoding.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            string result = string.Empty;

            StreamReader objStreamReader = new StreamReader(srcPath);
            string cipherText = objStreamReader.ReadToEnd();
            objStreamReader.Close();

            // Convert our ciphertext into a byte array.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            // First, we must create a password, from which the key will be
            // derived. This password will be generated from the specified
            // passphrase and salt value. The password will be created using
            // the specified hash algorithm. Password creation can be done in
            // several iterations.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase,
                                                                    saltValueBytes,
                                                                    hashAlgorithm,
                                                                    passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] keyBytes = password.GetBytes(keySize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            symmetricKey.Mode = CipherMode.CBC;

            // Generate decryptor from the existing key bytes and initialization
            // vector. Key size will be defined based on the number of the key
            // bytes.
            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes,
                                                                    initVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            MemoryStream memoryStream = new MemoryStream(cipherTextBytes);

            // Define cryptographic stream (always use Read mode for encryption).
            CryptoStream cryptoStream = new CryptoStream(memoryStream,
                                                        decryptor,
                                                        CryptoStreamMode.Read);

            // Since at this point we don't know what the size of decrypted data
            // will be, allocate the buffer long enough to hold ciphertext;
            // plaintext is never longer than ciphertext.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];

            // Start decrypting.
            int decryptedByteCount = cryptoStream.Read(plainTextBytes,
                                                        0,
                                                        plainTextBytes.Length);

            // Close both streams.
            memoryStream.Close();
            // Only decryptedByteCount bytes of the buffer are decoded below, so the unused tail of
            // the ciphertext-sized buffer is left out of the text.
            cryptoStream.Close();

            // Convert decrypted data into a string. 
            // Let us assume that the original plaintext string was UTF8-encoded.
            string plainText = Encoding.UTF8.GetString(plainTextBytes,
                                                    0,
                                                    decryptedByteCount);

            // Return decrypted string.   
            StreamWriter objStreamWriter = new StreamWriter(destPath);
            objStreamWriter.Write(plainText);
            objStreamWriter.Flush();
            objStreamWriter.Close();

            // DecryptFile ignores this return value; DoRestore reads the file written at destPath.
            return plainText;
        }
        #endregion

    }
}
