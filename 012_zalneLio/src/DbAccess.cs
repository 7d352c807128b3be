using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Diagnostics;
using System.Data.SqlServerCe;
using System.Reflection;
using Microsoft.Win32;
using System.Globalization;
using System.Threading;
namespace zalneLio
{
	/// <summary>
    /// Provides an interface for access to the database.
	/// </summary>
	class DbAccess
	{
        /// <summary>
        /// Single connection shared by every method. InitializeDb creates it, and each operation
        /// opens it and closes it again. It stays null until initialization gets far enough to
        /// create it, which is why every public entry point runs the InitializeDb check before
        /// touching it.
        /// </summary>
        private SqlCeConnection _sqlceConnectionObject = null;
        /// <summary>
        /// Set once InitializeDb has a usable database; every public entry point calls InitializeDb
        /// only while this is false. On the existing-file path it is set before the maintenance
        /// steps, so that the maintenance methods, which make the same check, do not call
        /// InitializeDb again.
        /// </summary>
        private bool _DatabaseInitialized = false;
        /// <summary>
        /// Password handed to DBUpgrade.UpgradeDB when an existing database file is opened.
        /// </summary>
        private const string DBpassword = "DB_PASSWORD_PLACEHOLDER;";
        /// <summary>
        /// Machine-wide registry key under HKEY_LOCAL_MACHINE. It supplies the database folder
        /// (DBFilePath), the cache limits (CacheRows and CacheHistory), LogLevel, and the
        /// suggestion switches ArrangeByRecipientOrder and IncludeSubjectForSuggestion.
        /// </summary>
        private const string EFSRegKey = @"Software\Jaldenex\WorkSite\8.0\ZalneLio";
        /// <summary>
        /// Clue types in the order GetLocationsBasedonEmailMetaDataSearch_2 tries them.
        /// FillQueryOrder fills it once, and GetQueryString reads it by loop position, so its
        /// length bounds the number of search steps.
        /// </summary>
        private ArrayList _QueryOrder = new ArrayList(4);
        /// <summary>
        /// Maps each clue type to a SQL template whose {0} is filled by GetQueryString. For
        /// Luggage_Tag, Conversation_Thread and Subject the placeholder sits inside quotes and
        /// takes an already escaped value; for Sender it takes a whole WHERE condition.
        /// </summary>
        private Hashtable _QueryStrings = new Hashtable(4);
        /// <summary>
        /// Static, so it is shared by every instance in the process. Once an age-based purge in
        /// InitializeDb deletes nothing, this flag turns off the purge for all later
        /// initializations in the same process.
        /// </summary>
        private static bool _TruncateHistory = true;
        /// <summary>
        /// Kinds of clue taken from an e-mail. The values serve as Hashtable keys, both for the
        /// parsed input and for the query templates. Only Luggage_Tag, Conversation_Thread, Subject
        /// and Sender can ever appear in _QueryOrder.
        /// </summary>
        private enum QueryContext
        {
            None=0,
            Luggage_Tag,
            Conversation_Thread,
            Sender,
            Subject,
            SentByCurrentUser,
            FolderName,
            Receiver
        }
        /// <summary>
        /// Created by CreateLogger in the constructor. Almost every method writes to it without a
        /// null check, so it must exist before any of them run.
        /// </summary>
        private DbAccessLog _dbAccessLog = null;
        /// <summary>
        /// Number format with '.' as the decimal separator. GetDBSchemaVersion uses it so that a
        /// stored version text such as "1.4" parses the same under any machine culture.
        /// </summary>
        private NumberFormatInfo _info;

		/// <summary>
		/// Reads the suggestion settings from the registry, stores the query templates and builds
		/// _QueryOrder; no database work happens until the first public call. The field
		/// initializers for IncludeSubjectForSuggestion, _UseExtendedSuggestionLogic and
		/// ArrangeByRecipientOrder have already run when this body starts, so each of them keeps
		/// its default when its registry value is absent.
		/// </summary>
		public DbAccess()
		{
            // Must run first, because FillQueryOrder at the end of the constructor writes to the
            // log.
            CreateLogger();
            _info = new NumberFormatInfo();
            _info.NumberDecimalSeparator = ".";
            
            //Retrieve the setting for UseEXtendedSuggestionLogic from the registry.
            RegistryKey oResKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
            if (oResKey != null)
            {
                // Per-user setting. The string default "False" makes a missing value parse to
                // false, so the ranked single-query search is used unless the setting is present
                // and true.
                _UseExtendedSuggestionLogic = Convert.ToBoolean(oResKey.GetValue("UseExtendedSuggestionLogic", bool.FalseString));
            }

            //Retrieve the setting for ArrangeByRecipientOrder & IncludeSubjectForSuggestion from the registry.
            RegistryKey oResKeyEFS = Registry.LocalMachine.OpenSubKey(EFSRegKey);
            if (oResKeyEFS != null)
            {
                // A missing value defaults to 1, so receiver results stay grouped by recipient
                // position; a stored DWORD counts as true when it is nonzero.
                ArrangeByRecipientOrder = Convert.ToBoolean(oResKeyEFS.GetValue("ArrangeByRecipientOrder", 1));
                // Defaults to 0, so the extended search skips the Subject clue unless this setting
                // is switched on.
                IncludeSubjectForSuggestion = Convert.ToBoolean(oResKeyEFS.GetValue("IncludeSubjectForSuggestion", 0));
            }

            // Each template yields one row per location and clue value. A row carries a Count of
            // matching e-mails, a constant Clue_Type naming the clue, and the location columns
            // that PopulateReturnParams later copies out.
            _QueryStrings.Add(QueryContext.Luggage_Tag,
                @"SELECT EMAIL_METADATA.Luggage_Tag AS Clue_Value, EMAIL_METADATA.WSLoc_ID, COUNT(EMAIL_METADATA.WSLoc_ID) AS Count, 'LuggageTag' AS Clue_Type, WS_LOCATION.LUTime, WS_LOCATION.FolderPath,WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker FROM EMAIL_METADATA INNER JOIN WS_LOCATION ON EMAIL_METADATA.WSLoc_ID = WS_LOCATION.WSLoc_ID WHERE (EMAIL_METADATA.Luggage_Tag = '{0}') GROUP BY EMAIL_METADATA.Luggage_Tag, EMAIL_METADATA.WSLoc_ID, WS_LOCATION.LUTime, WS_LOCATION.FolderPath,WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker"
                );
            _QueryStrings.Add(QueryContext.Conversation_Thread,
                @"SELECT EMAIL_METADATA.Conv_ID AS Clue_Value, EMAIL_METADATA.WSLoc_ID, COUNT(EMAIL_METADATA.WSLoc_ID) AS Count, 'ConvID' AS Clue_Type, WS_LOCATION.LUTime, WS_LOCATION.FolderPath,WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker FROM EMAIL_METADATA INNER JOIN WS_LOCATION ON EMAIL_METADATA.WSLoc_ID = WS_LOCATION.WSLoc_ID WHERE (EMAIL_METADATA.Conv_ID = '{0}') GROUP BY EMAIL_METADATA.Conv_ID, EMAIL_METADATA.WSLoc_ID, WS_LOCATION.LUTime,WS_LOCATION.FolderPath, WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker"
                );
            _QueryStrings.Add(QueryContext.Subject,
                @"SELECT EMAIL_METADATA.Subject AS Clue_Value, EMAIL_METADATA.WSLoc_ID, COUNT(EMAIL_METADATA.WSLoc_ID) AS Count, 'Subject' AS Clue_Type, WS_LOCATION.LUTime, WS_LOCATION.FolderPath,WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker FROM EMAIL_METADATA INNER JOIN WS_LOCATION ON EMAIL_METADATA.WSLoc_ID = WS_LOCATION.WSLoc_ID WHERE (EMAIL_METADATA.Subject = '{0}') GROUP BY EMAIL_METADATA.Subject, EMAIL_METADATA.WSLoc_ID, WS_LOCATION.LUTime, WS_LOCATION.FolderPath,WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker"
                );
            // Unlike the other three templates, the placeholder here is the whole WHERE condition,
            // which GetQueryString builds from LIKE tests on parameters.
            _QueryStrings.Add(QueryContext.Sender,
                @"SELECT EMAIL_METADATA.Sender AS Clue_Value, EMAIL_METADATA.WSLoc_ID, COUNT(EMAIL_METADATA.WSLoc_ID) AS Count, 'Sender' AS Clue_Type, WS_LOCATION.LUTime, WS_LOCATION.FolderPath,WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker FROM EMAIL_METADATA INNER JOIN WS_LOCATION ON EMAIL_METADATA.WSLoc_ID = WS_LOCATION.WSLoc_ID WHERE ({0}) GROUP BY EMAIL_METADATA.Sender, EMAIL_METADATA.WSLoc_ID, WS_LOCATION.LUTime, WS_LOCATION.FolderPath, WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker"
                );

            // Runs after the templates exist and touches only _QueryOrder. Its result is not
            // checked, so an exception while the weights are read leaves _QueryOrder empty and the
            // extended search then tries no clue at all.
            FillQueryOrder();
        }

        /// <summary>
        /// Builds _QueryOrder from per-clue weights. The defaults are Luggage_Tag 32,
        /// Conversation_Thread 16, Sender 4 and Subject 1. A registry value replaces a default, and
        /// a value of zero or less becomes 0. Clues are then appended by weight in the fixed steps
        /// 32, 16, 4 and 1; within one step the order is Luggage_Tag, Conversation_Thread, Subject,
        /// Sender. A weight other than those four values leaves that clue out of the search.
        /// Returns false if any read or conversion throws.
        /// </summary>
        private bool FillQueryOrder()
        {
            bool bRes = false;
            try
            {
                // Worked example: with no Weightage key the order is Luggage_Tag,
                // Conversation_Thread, Sender, Subject. If the key sets Subject to 32 and has no
                // other values, the order becomes Luggage_Tag, Subject, Conversation_Thread,
                // Sender.
                int ranklugtag = 32;
                int rankconvid = 16;
                int ranksender = 4;
                int ranksubject = 1;

                // The Weightage subkey is optional. When it is absent, the four defaults above are
                // used unchanged.
                RegistryKey oResKeyEFS = Registry.LocalMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\ZalneLio\Weightage");
                if (oResKeyEFS != null)
                {
                    object tempObj = oResKeyEFS.GetValue("Luggage_Tag");
                    // A missing value falls back to the current default. A value stored as a
                    // string must be numeric, or Convert.ToInt32 throws and the method returns
                    // false before any clue is added.
                    int iW = Convert.ToInt32(tempObj == null ? (object)ranklugtag : tempObj);
                    if (0 < iW)
                    {
                        ranklugtag = iW;
                    }
                    else
                    {
                        // A weight of zero or below is stored as 0. That matches none of the steps
                        // below, so the clue is dropped from the order.
                        ranklugtag = 0;
                    }

                    tempObj = oResKeyEFS.GetValue("Conversation_Thread");
                    iW = Convert.ToInt32(tempObj == null ? (object)rankconvid : tempObj);
                    if (0 < iW)
                    {
                        rankconvid = iW;
                    }
                    else
                    {
                        rankconvid = 0;
                    }

                    tempObj = oResKeyEFS.GetValue("Subject");
                    iW = Convert.ToInt32(tempObj == null ? (object)ranksubject : tempObj);
                    if (0 < iW)
                    {
                        ranksubject = iW;
                    }
                    else
                    {
                        ranksubject = 0;
                    }

                    tempObj = oResKeyEFS.GetValue("Sender");
                    iW = Convert.ToInt32(tempObj == null ? (object)ranksender : tempObj);
                    if (0 < iW)
                    {
                        ranksender = iW;
                    }
                    else
                    {
                        ranksender = 0;
                    }
                }

                // The steps run from the highest weight to the lowest, so a clue's position
                // depends only on which of the four step values it holds, never on how its weight
                // compares with an arbitrary number.
                if (32 == ranklugtag)
                {
                    _QueryOrder.Add(QueryContext.Luggage_Tag);
                }

                if (32 == rankconvid)
                {
                    _QueryOrder.Add(QueryContext.Conversation_Thread);
                }

                if (32 == ranksubject)
                {
                    _QueryOrder.Add(QueryContext.Subject);
                }

                if (32 == ranksender)
                {
                    _QueryOrder.Add(QueryContext.Sender);
                }

                if (16 == ranklugtag)
                {
                    _QueryOrder.Add(QueryContext.Luggage_Tag);
                }

                if (16 == rankconvid)
                {
                    _QueryOrder.Add(QueryContext.Conversation_Thread);
                }

                if (16 == ranksubject)
                {
                    _QueryOrder.Add(QueryContext.Subject);
                }

                if (16 == ranksender)
                {
                    _QueryOrder.Add(QueryContext.Sender);
                }

                if (4 == ranklugtag)
                {
                    _QueryOrder.Add(QueryContext.Luggage_Tag);
                }

                if (4 == rankconvid)
                {
                    _QueryOrder.Add(QueryContext.Conversation_Thread);
                }

                if (4 == ranksubject)
                {
                    _QueryOrder.Add(QueryContext.Subject);
                }

                if (4 == ranksender)
                {
                    _QueryOrder.Add(QueryContext.Sender);
                }

                if (1 == ranklugtag)
                {
                    _QueryOrder.Add(QueryContext.Luggage_Tag);
                }

                if (1 == rankconvid)
                {
                    _QueryOrder.Add(QueryContext.Conversation_Thread);
                }

                if (1 == ranksubject)
                {
                    _QueryOrder.Add(QueryContext.Subject);
                }

                if (1 == ranksender)
                {
                    _QueryOrder.Add(QueryContext.Sender);
                }

                // The final weights are logged, including any 0 that excluded a clue, which
                // explains a short search order in the log.
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "w_lugtag: " + ranklugtag.ToString());
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "w_convid: " + rankconvid.ToString());
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "w_sender: " + ranksender.ToString());
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "w_subject: " + ranksubject.ToString());
                bRes = true;
            }
            catch
            {
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// This function creates the DbAccessLog object
        /// </summary>
        private void CreateLogger()
        {
            // Builds the logger only once. The log file lives in a fixed folder under the user's
            // application data, created if missing, and does not follow DBFilePath. LogLevel comes
            // from the machine key; a key without that value gives Convert.ToInt32(null), which is
            // 0, the same as having no key.
            if (_dbAccessLog == null)
            {
                string sFolderName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                sFolderName = Path.Combine(sFolderName, "Jaldenex");
                sFolderName = Path.Combine(sFolderName, "WorkSite");
                if (!Directory.Exists(sFolderName))
                {
                    Directory.CreateDirectory(sFolderName);
                }
                int iLogLevel = 0;
                RegistryKey oResKey = Registry.LocalMachine.OpenSubKey(EFSRegKey);
                if (oResKey != null)
                {
                    iLogLevel = Convert.ToInt32(oResKey.GetValue("LogLevel"));
                }
                _dbAccessLog = new DbAccessLog(Path.Combine(sFolderName, "zalneLioDB.log"), iLogLevel);
            }
        }

        /// <summary>
        /// This function is used to initialize the locations database. If the database does not exist,
        /// it creates the database.
        /// </summary>
        /// <returns>true - if successfully initialized, false - if failed</returns>
        private bool InitializeDb()
        {
            // The whole method runs inside one try. Any exception is logged with its stack trace
            // and inner message, and the method returns false.
            try
            {
                // The folder comes from DBFilePath when that value is a non-empty string;
                // otherwise the same application-data folder as the log is used. The file name
                // itself is fixed.
                string sFolderName = string.Empty;
                string sFileName = "zalneLioDB.sdf";
                RegistryKey oResKey = Registry.LocalMachine.OpenSubKey(EFSRegKey);
                if (oResKey != null)
                {
                    object temp = oResKey.GetValue("DBFilePath");//get the DB Location from the registry.
                    // DBFilePath must be stored as a string value, because the cast throws for any
                    // other type and initialization then fails.
                    if ((temp != null) && (string.Empty != (string)temp))
                    {
                        sFolderName = (string)temp;
                    }
                }
                if (string.Empty == sFolderName)
                {
                    //If the Path does not exist in the registry, fallback to the default path.
                    sFolderName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    sFolderName = Path.Combine(sFolderName, "Jaldenex");
                    sFolderName = Path.Combine(sFolderName, "WorkSite");
                }

                // The folder is created on demand, so a configured path that does not exist yet is
                // accepted.
                if (!Directory.Exists(sFolderName))
                    Directory.CreateDirectory(sFolderName);

                sFileName = Path.Combine(sFolderName, "zalneLioDB.sdf");

                // If database exists then verify the number of rows in the ws_location table.
                // If number of rows is more than the threshold, then delete the extra rows.
                if (File.Exists(sFileName))
                {
                    // Existing file: it is first handed to DBUpgrade.UpgradeDB together with the
                    // password. Only after that is the shared connection created, without opening
                    // it.
                    DBUpgrade.UpgradeDB(sFileName, DBpassword);
                    _sqlceConnectionObject = new SqlCeConnection("Data Source=" + sFileName + ";encryption mode=platform default;Password=DB_PASSWORD_PLACEHOLDER;");
                    // Set before the maintenance calls below. TruncateDatabaseOnSize and
                    // DeleteAllContentsBeforeDate call InitializeDb themselves while the flag is
                    // false, so setting it here keeps them from re-entering this method.
                    _DatabaseInitialized = true;
                    // Brings the schema up to version 1.5 before any data is pruned. An exception
                    // it raises is rethrown and ends up in the catch at the bottom of this method.
                    UpdateDBSchema();
                    oResKey = Registry.LocalMachine.OpenSubKey(EFSRegKey);
                    // Row limit per table for TruncateDatabaseOnSize. The value 12000 applies only
                    // when the key itself is absent. When the key exists but has no CacheRows
                    // value, Convert.ToInt32(null) gives 0 and the size check is skipped.
                    int iMaxRows = 12000;
                    if (oResKey != null)
                    {
                        iMaxRows = Convert.ToInt32(oResKey.GetValue("CacheRows"));
                    }

                    if (0 < iMaxRows)//check for 0 wouldbe condition.
                    {
                        TruncateDatabaseOnSize(iMaxRows);
                    }

                    // The age-based purge runs only while the static _TruncateHistory flag is
                    // still true for this process.
                    if (_TruncateHistory)
                    {
                        // Retrieve the CacheHistory value from the registry
                        oResKey = Registry.LocalMachine.OpenSubKey(EFSRegKey);
                        if (oResKey != null)
                        {
                            // CacheHistory is a number of days. For example, 30 sets the cutoff to
                            // the current time minus 30 days, and rows with older stored times are
                            // deleted. A value of zero, a negative value or a missing value skips
                            // the purge.
                            int iCacheHistory = Convert.ToInt32(oResKey.GetValue("CacheHistory"));
                            if (0 < iCacheHistory)
                            {
                                DateTime dtDateParam;
                                TimeSpan timeDiff = new TimeSpan(iCacheHistory, 0, 0, 0);
                                DateTime dtCurrDate = DateTime.Now;
                                dtDateParam = dtCurrDate.Subtract(timeDiff);
                                // When a purge reports nothing deleted, the static flag is
                                // cleared, so later initializations in this process do not run the
                                // purge again.
                                if (0 == DeleteAllContentsBeforeDate(dtDateParam))
                                {
                                    _TruncateHistory = false;
                                }
                            }
                        }
                    }
                    // Compacts the file after the deletions. A failure here is ignored, because
                    // the database is already usable at this point.
                    try
                    {
                        // shrink the datanbase after all operations.
                        SqlCeEngine oDbSpaceEngine = new SqlCeEngine("Data Source=" + sFileName + ";encryption mode=platform default;Password=DB_PASSWORD_PLACEHOLDER;");
                        oDbSpaceEngine.Shrink();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // If database does not exist then create the database
                    SqlCeEngine oContentEngine = null;
                    // New file: the engine is constructed with the encryption modes platform
                    // default, engine default and ppc2003 compatibility, in that order. Each mode
                    // is tried only if the previous constructor threw, and each failure is logged.
                    // If all three fail, the engine stays null and initialization returns false.
                    try
                    {
                        oContentEngine = new SqlCeEngine("Data Source=" + sFileName + ";encryption mode=platform default;Password=DB_PASSWORD_PLACEHOLDER;");
                    }
                    catch (Exception e1)
                    {
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "InitializeDb info - " + e1.Message);
                        try
                        {
                            oContentEngine = new SqlCeEngine("Data Source=" + sFileName + ";encryption mode=engine default;Password=DB_PASSWORD_PLACEHOLDER;");
                        }
                        catch (Exception e2)
                        {
                            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "InitializeDb info - " + e2.Message);
                            try
                            {
                                oContentEngine = new SqlCeEngine("Data Source=" + sFileName + ";encryption mode=ppc2003 compatibility;Password=DB_PASSWORD_PLACEHOLDER;");
                            }
                            catch (Exception e3)
                            {
                                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "InitializeDb info - " + e3.Message);
                            }
                        }
                    }
                    
                    if (null != oContentEngine)
                    {
                        // CreateDatabase writes the new, empty file. The engine is disposed right
                        // after, and from then on only the shared connection is used.
                        oContentEngine.CreateDatabase();
                        oContentEngine.Dispose();

                        _sqlceConnectionObject = new SqlCeConnection("Data Source=" + sFileName + ";encryption mode=platform default;Password=DB_PASSWORD_PLACEHOLDER;");

                        // CreateDatabaseTables opens the connection itself and returns how many of
                        // the four tables it created. The connection is closed either way, so
                        // later callers find it in the closed state they expect.
                        int iResult = CreateDatabaseTables();
                        if (ConnectionState.Open == _sqlceConnectionObject.State)
                        {
                            _sqlceConnectionObject.Close();
                        }

                        // A partial schema counts as failure and the flag stays false. The next
                        // public call then runs InitializeDb again, this time down the
                        // existing-file path, because the file now exists.
                        if (iResult != 4)
                        {
                            return false;
                        }
                        _DatabaseInitialized = true;
                    }
                    else
                    {
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "*** InitializeDb failed - Unable to create the database ***");
                        return false;
                    }
                }
            }
            catch (Exception excpObject)
            {
                if (null != _dbAccessLog)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "InitializeDb exception - " + excpObject.Message + excpObject.StackTrace + " Inner Exception: " + ((excpObject.InnerException != null) ? excpObject.InnerException.Message : ""));
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the schema steps that the stored version still needs, in order. A version that
        /// cannot be read comes back as 0, so every step runs. Examples: 1.2 runs the 1.3, 1.4 and
        /// 1.5 steps; 1.3 runs 1.4 and then 1.5; 1.4 runs only 1.5; 1.5 runs nothing. After the 1.4
        /// step, the 1.5 step runs only if 1.4 reported success. Exceptions are logged and rethrown
        /// to InitializeDb.
        /// </summary>
        private void UpdateDBSchema()
        {
            try
            {
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }

                double dVersionNo = GetDBSchemaVersion();
                // Closed again, because each step method opens the connection itself and closes it
                // in its finally block.
                _sqlceConnectionObject.Close();

                if (dVersionNo < 1.3)
                {
                    UpdateDBSchemaVer1Dot3();
                }

                if (dVersionNo < 1.4)
                {
                    if (UpdateDBSchemaVer1Dot4())
                    {
                        UpdateDBSchemaVer1Dot5();
                    }
                }
                else if (dVersionNo < 1.5)
                {
                    UpdateDBSchemaVer1Dot5();
                }
            }
            catch (Exception excpObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchema: Exception: " + excpObject.Message + excpObject.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Adds the FolderPath column to WS_LOCATION and then records version 1.4 inside a
        /// serializable transaction. The ALTER TABLE runs before the transaction begins, so the
        /// commit or rollback covers only the version update. Returns true only after the commit;
        /// the connection is closed on every exit path.
        /// </summary>
        private bool UpdateDBSchemaVer1Dot4()
        {
            bool bRes = false;
            SqlCeTransaction oTransaction = null;
            try
            {
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    // Open the connection.
                    _sqlceConnectionObject.Open();
                }

                SqlCeCommand UpdateTableCommand = _sqlceConnectionObject.CreateCommand();
                // The column size matches the FolderPath definition that CreateDatabaseTables uses
                // for new files.
                UpdateTableCommand.CommandText = "ALTER TABLE WS_LOCATION ADD FolderPath nvarchar(3000)";
                UpdateTableCommand.ExecuteNonQuery();

                // Begin transaction.
                oTransaction = _sqlceConnectionObject.BeginTransaction(System.Data.IsolationLevel.Serializable);

                UpdateTableCommand.CommandText = "UPDATE DATABASE_VERSION SET Version = '1.4', ChangePackage = 'Schema Updated from 1.3 to 1.4'";
                UpdateTableCommand.Connection = _sqlceConnectionObject;
                UpdateTableCommand.Transaction = oTransaction;
                UpdateTableCommand.ExecuteNonQuery();

                oTransaction.Commit();
                bRes = true;
            }
            catch (Exception e)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "An exception of type " + e.Message + " was encountered while updating the data.");
                // Attempt to roll back the transaction.
                try
                {
                    oTransaction.Rollback();
                }
                catch (SqlCeException ex2)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "An exception of type " + ex2.Message + " was encountered while attempting to roll back the transaction.");
                }
            }
            finally
            {
                _sqlceConnectionObject.Close();
            }
            return bRes;
        }

        /// <summary>
        /// Converts every stored time to UTC: EMAIL_METADATA.FILEDTIME, WS_LOCATION.FUTIME and
        /// LUTIME, and LOC_FREQUENCY.LATIME. It then sets the version to 1.5, all inside one
        /// serializable transaction. Each table is read with a data reader while a prepared UPDATE
        /// with reused parameters writes the converted value back by id. The shift is applied to
        /// whatever is stored, so it must run only once per database; the version row is written in
        /// the same transaction to ensure that. Any exception rolls everything back and returns
        /// false.
        /// </summary>
        private bool UpdateDBSchemaVer1Dot5()
        {
            bool bRes = false;
            SqlCeTransaction oTransaction = null;
            SqlCeCommand         MetadataSelectCmdObject = null;
            SqlCeCommand      MetadataUpdateCmdObject = null;
            SqlCeCommand            LocSelectCmdObject = null;
            SqlCeCommand         LocUpdateCmdObject = null;
            SqlCeCommand           FreqSelectCmdObject = null;
            SqlCeCommand        FreqUpdateCmdObject = null;
            SqlCeCommand        VersionUpdateCmdObject = null;

            try
            {
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    // Open the connection.
                    _sqlceConnectionObject.Open();
                }

                // Begin transaction.
                oTransaction = _sqlceConnectionObject.BeginTransaction(System.Data.IsolationLevel.Serializable);

                // Create the command.
                MetadataSelectCmdObject = _sqlceConnectionObject.CreateCommand();
                if (null == MetadataSelectCmdObject)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: MetadataSelectCmdObject is null");
                    return false;
                }
                // Only the id and the time are read; the id selects the row that the update
                // command rewrites.
                MetadataSelectCmdObject.CommandText = "SELECT EMMETADATA_ID, FILEDTIME FROM EMAIL_METADATA";
                // Enlist the command in a transaction.
                MetadataSelectCmdObject.Connection = _sqlceConnectionObject;
                MetadataSelectCmdObject.Transaction = oTransaction;

                MetadataUpdateCmdObject = _sqlceConnectionObject.CreateCommand();
                if (null == MetadataUpdateCmdObject)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: MetadataUpdateCmdObject is null");
                    return false;
                }
                MetadataUpdateCmdObject.CommandText = "UPDATE EMAIL_METADATA SET FILEDTIME = @new_filed_time WHERE EMMETADATA_ID = @emm_meta_data_id";
                // Enlist the command in a transaction.
                MetadataUpdateCmdObject.Connection = _sqlceConnectionObject;
                MetadataUpdateCmdObject.Transaction = oTransaction;

                // The parameters are created once, and only their values change for each row, so
                // the same prepared command runs once per row read.
                SqlCeParameter emm_meta_data_id_param = MetadataUpdateCmdObject.Parameters.Add("emm_meta_data_id", SqlDbType.BigInt);
                SqlCeParameter new_filed_time_param = MetadataUpdateCmdObject.Parameters.Add("new_filed_time", SqlDbType.DateTime);
                if ((null == emm_meta_data_id_param) || (null == new_filed_time_param))
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: emm_meta_data_id or new_filed_time is null");
                    return false;
                }

                SqlCeDataReader MetadataRdrObj = MetadataSelectCmdObject.ExecuteReader();
                if (null == MetadataRdrObj)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: MetadataRdrObj is null");
                    return false;
                }
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: Updating EMAIL_METADATA table");
                while (MetadataRdrObj.Read())
                {
                    // A FILEDTIME that cannot be used ends the whole migration through the catch
                    // below, which rolls back every change made so far.
                    if (null == MetadataRdrObj["FILEDTIME"])
                    {
                        throw new Exception("EMAIL_METADATA.FILEDTIME is null");
                    }
                    emm_meta_data_id_param.Value = Convert.ToInt32(MetadataRdrObj["EMMETADATA_ID"]);
                    // Values read back have no DateTime kind, so ToUniversalTime treats them as
                    // machine local time. For example, on a machine two hours ahead of UTC, a
                    // stored 10:00 becomes 08:00.
                    new_filed_time_param.Value = Convert.ToDateTime(MetadataRdrObj["FILEDTIME"]).ToUniversalTime();
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "EMMETADATA_ID: " + emm_meta_data_id_param.Value
                                        + ", FILEDTIME: " + new_filed_time_param.Value);
                    MetadataUpdateCmdObject.ExecuteNonQuery();
                }

                MetadataRdrObj.Close();
                MetadataRdrObj = null;

                // The same read-then-update pattern repeats for WS_LOCATION, where both the
                // first-use time and the last-use time are converted in one statement.
                LocSelectCmdObject = _sqlceConnectionObject.CreateCommand();
                if (null == LocSelectCmdObject)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: LocSelectCmdObject is null");
                    return false;
                }
                LocSelectCmdObject.CommandText = "SELECT WSLOC_ID, FUTIME, LUTIME FROM WS_LOCATION";
                LocSelectCmdObject.Connection = _sqlceConnectionObject;
                LocSelectCmdObject.Transaction = oTransaction;

                LocUpdateCmdObject = _sqlceConnectionObject.CreateCommand();
                if (null == LocUpdateCmdObject)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: LocUpdateCmdObject is null");
                    return false;
                }
                LocUpdateCmdObject.CommandText = "UPDATE WS_LOCATION SET FUTIME = @new_fu_time, LUTIME = @new_lu_time WHERE WSLOC_ID = @ws_loc_id";
                LocUpdateCmdObject.Connection = _sqlceConnectionObject;
                LocUpdateCmdObject.Transaction = oTransaction;

                SqlCeParameter ws_loc_id_param = LocUpdateCmdObject.Parameters.Add("ws_loc_id", SqlDbType.BigInt);
                SqlCeParameter new_fu_time_param = LocUpdateCmdObject.Parameters.Add("new_fu_time", SqlDbType.DateTime);
                SqlCeParameter new_lu_time_param = LocUpdateCmdObject.Parameters.Add("new_lu_time", SqlDbType.DateTime);
                if ((null == ws_loc_id_param) || (null == new_fu_time_param) || (null == new_lu_time_param))
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: ws_loc_id or new_fu_time or new_lu_time is null");
                    return false;
                }

                SqlCeDataReader LocRdrObj = LocSelectCmdObject.ExecuteReader();
                if (null == LocRdrObj)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: LocRdrObj is null");
                    return false;
                }
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: Updating WS_LOCATION table");
                while (LocRdrObj.Read())
                {
                    if ((null == LocRdrObj["WSLOC_ID"]) || (null == LocRdrObj["FUTIME"]) || (null == LocRdrObj["LUTIME"]))
                    {
                        throw new Exception("WSLOC_ID or FUTIME or LUTIME is empty");
                    }
                    ws_loc_id_param.Value = Convert.ToInt32(LocRdrObj["WSLOC_ID"]);
                    // FUTIME and LUTIME are converted with the same local-to-UTC rule as FILEDTIME
                    // above.
                    new_fu_time_param.Value = Convert.ToDateTime(LocRdrObj["FUTIME"]).ToUniversalTime();
                    new_lu_time_param.Value = Convert.ToDateTime(LocRdrObj["LUTIME"]).ToUniversalTime();
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "WSLOC_ID: " + ws_loc_id_param.Value
                                        + ", FUTIME: " + new_fu_time_param.Value
                                        + ", LUTIME: " + new_lu_time_param.Value);
                    LocUpdateCmdObject.ExecuteNonQuery();
                }

                LocRdrObj.Close();
                LocRdrObj = null;

                // The last pass converts LOC_FREQUENCY.LATIME, which ReadLocFrequencyTable later
                // uses to order its results.
                FreqSelectCmdObject = _sqlceConnectionObject.CreateCommand();
                if (null == FreqSelectCmdObject)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: FreqSelectCmdObject is null");
                    return false;
                }
                FreqSelectCmdObject.CommandText = "SELECT WSLOC_ID, LATIME FROM LOC_FREQUENCY";
                FreqSelectCmdObject.Connection = _sqlceConnectionObject;
                FreqSelectCmdObject.Transaction = oTransaction;

                FreqUpdateCmdObject = _sqlceConnectionObject.CreateCommand();
                if (null == FreqUpdateCmdObject)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: FreqUpdateCmdObject is null");
                    return false;
                }
                FreqUpdateCmdObject.CommandText = "UPDATE LOC_FREQUENCY SET LATIME = @new_la_time WHERE WSLoc_ID = @ws_loc_id_freq";
                FreqUpdateCmdObject.Connection = _sqlceConnectionObject;
                FreqUpdateCmdObject.Transaction = oTransaction;

                SqlCeParameter ws_loc_id_freq_param = FreqUpdateCmdObject.Parameters.Add("ws_loc_id_freq", SqlDbType.BigInt);
                SqlCeParameter new_la_time_param = FreqUpdateCmdObject.Parameters.Add("new_la_time", SqlDbType.DateTime);
                if ((null == ws_loc_id_freq_param) || (null == new_la_time_param))
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: ws_loc_id_freq or new_la_time is null");
                    return false;
                }

                SqlCeDataReader FreqRdrObj = FreqSelectCmdObject.ExecuteReader();
                if (null == FreqRdrObj)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: FreqRdrObj is null");
                    return false;
                }
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: Updating LOC_FREQUENCY table");
                while (FreqRdrObj.Read())
                {
                    if ((null == FreqRdrObj["WSLOC_ID"]) || (null == FreqRdrObj["LATIME"]))
                    {
                        throw new Exception("WSLOC_ID or LATIME is empty");
                    }
                    ws_loc_id_freq_param.Value = Convert.ToInt32(FreqRdrObj["WSLOC_ID"]);
                    new_la_time_param.Value = Convert.ToDateTime(FreqRdrObj["LATIME"]).ToUniversalTime();
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "WSLOC_ID: " + ws_loc_id_freq_param.Value
                                        + ", LATIME: " + new_la_time_param.Value);
                    FreqUpdateCmdObject.ExecuteNonQuery();
                }

                FreqRdrObj.Close();
                FreqRdrObj = null;

                VersionUpdateCmdObject = _sqlceConnectionObject.CreateCommand();
                if (null == VersionUpdateCmdObject)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: VersionUpdateCmdObject is null");
                    return false;
                }
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateDBSchemaVer1Dot5: Updating DATABASE_VERSION table");
                // The version update also stamps VersionDate with the current UTC time. It is
                // enlisted in the same transaction, so the new version and the converted times
                // commit together.
                VersionUpdateCmdObject.CommandText = "UPDATE DATABASE_VERSION SET Version = '1.5', VersionDate = @version_date, ChangePackage = 'Schema Updated from 1.4 to 1.5'";
                SqlCeParameter version_date_param = VersionUpdateCmdObject.Parameters.Add("version_date", SqlDbType.DateTime);
                if (null != version_date_param)
                {
                    version_date_param.Value = DateTime.Now.ToUniversalTime();
                }
                VersionUpdateCmdObject.Connection = _sqlceConnectionObject;
                VersionUpdateCmdObject.Transaction = oTransaction;
                VersionUpdateCmdObject.ExecuteNonQuery();

                // A single commit covers all three tables and the version row; nothing becomes
                // visible before this point.
                oTransaction.Commit();
                bRes = true;
            }
            catch (Exception e)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "An exception of type " + e.Message + " was encountered while updating the data.");
                // Attempt to roll back the transaction.
                try
                {
                    oTransaction.Rollback();
                }
                catch (SqlCeException ex2)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "An exception of type " + ex2.Message + " was encountered while attempting to roll back the transaction.");
                }
            }
            finally
            {
                _sqlceConnectionObject.Close();
            }
            return bRes;
        }

        /// <summary>
        /// Adds the User_Hits column to WS_LOCATION. Then, in one serializable transaction, it sets
        /// the column to 0 on every existing row and records version 1.3. UpdateUserHits adds 1 to
        /// the column, and in SQL adding to NULL yields NULL, so existing rows need this starting
        /// value.
        /// </summary>
        private void UpdateDBSchemaVer1Dot3()
        {
            SqlCeTransaction oTransaction = null;
            try
            {
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    // Open the connection.
                    _sqlceConnectionObject.Open();
                }

                SqlCeCommand UpdateTableCommand = _sqlceConnectionObject.CreateCommand();
                // The ALTER TABLE runs outside the transaction; the transaction covers only the
                // data update and the version update.
                UpdateTableCommand.CommandText = "ALTER TABLE WS_LOCATION ADD User_Hits integer";
                UpdateTableCommand.ExecuteNonQuery();

                // Begin transaction.
                oTransaction = _sqlceConnectionObject.BeginTransaction(System.Data.IsolationLevel.Serializable);

                UpdateTableCommand.CommandText = "UPDATE WS_LOCATION SET User_Hits = 0";
                UpdateTableCommand.Connection = _sqlceConnectionObject;
                UpdateTableCommand.Transaction = oTransaction;
                UpdateTableCommand.ExecuteNonQuery();

                UpdateTableCommand.CommandText = "UPDATE DATABASE_VERSION SET Version = '1.3', ChangePackage = 'Schema Updated from 1.2 to 1.3'";
                UpdateTableCommand.Connection = _sqlceConnectionObject;
                UpdateTableCommand.Transaction = oTransaction;
                UpdateTableCommand.ExecuteNonQuery();

                oTransaction.Commit();

            }
            catch (Exception e)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "An exception of type " + e.Message + " was encountered while updating the data.");
                // Attempt to roll back the transaction.
                try
                {
                    oTransaction.Rollback();
                }
                catch (SqlCeException ex2)
                {
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "An exception of type " + ex2.Message + " was encountered while attempting to roll back the transaction.");
                }
            }
            finally
            {
                _sqlceConnectionObject.Close();
            }
        }

        /// <summary>
        /// This method updates the User_Hits for the location whose moniker is passed
        /// to this function. The table in the database increments the User_Hits count
        /// for that record depending upon the number of times the collaborate sidebar
        /// is used to save the email into the file system.
        /// </summary>
        /// <param name="moniker">The moniker for the location whose hit count has to updated</param>
        /// <returns>int value which can has the following significance
        /// => -1 : means that the database was not initialized correctly
        /// =>  0 : indicates that there was some error with this method
        /// => any other value represents the count of number of rows affected
        /// </returns>
        public int UpdateUserHits(string moniker)
        {
            int rowsAffected = 0;
            //create a new mutex so that the Client-Plugin process may access the database at the
            //same time.
            Mutex database_mutex = new Mutex(false, "UpdateUserHits");
            // Named system mutex, so it is shared across processes. Only calls to this same method
            // wait on it, because each public method uses its own mutex name; the two search
            // variants are the exception and share one name.
            database_mutex.WaitOne();
            try
            {
                // Initialization runs inside the try, so the early return of -1 still passes
                // through the finally block, which closes the connection and releases the mutex.
                if (!_DatabaseInitialized &&
                    !InitializeDb())
                {
                    return -1;
                }

                // Open the connection if it is not already open.
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }

                // Create the command.
                DbCommand insertCommand = _sqlceConnectionObject.CreateCommand();

                // Set the update command text. Use a parameter to pass the moniker.
                insertCommand.CommandText = "UPDATE WS_LOCATION SET User_Hits = User_Hits + 1 WHERE Moniker=@MonikerParam";
                DbParameter monikerParam = insertCommand.CreateParameter();
                monikerParam.ParameterName = "MonikerParam";
                // A null moniker is sent as DBNull. In SQL an equality test with NULL is never
                // true, so no row changes and the method returns 0.
                monikerParam.Value = (null != moniker) ? (object)moniker : DBNull.Value;
                insertCommand.Parameters.Add(monikerParam);

                // The result is the number of rows whose hit count went up. It is greater than 1
                // only when several rows share the moniker.
                rowsAffected = insertCommand.ExecuteNonQuery();

            }
            catch (Exception e)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, e.Message + " was encountered while updating the data.");

            }
            finally
            {
                _sqlceConnectionObject.Close();
                //release the database mutex so that other processes might access the database
                database_mutex.ReleaseMutex();
                database_mutex.Close();
            }
            return rowsAffected;
        }

        private double GetDBSchemaVersion()
        {
            // Reads the single row of DATABASE_VERSION and parses its text with '.' as the decimal
            // separator; for example, "1.4" gives 1.4. Any exception is logged and the result
            // stays 0. An empty table counts as an exception here, because Rows[0] does not exist.
            // A result of 0 makes UpdateDBSchema apply every step.
            double iVersionNo = 0;
            try
            {
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }
                string sqlQuery = "SELECT Version FROM DATABASE_VERSION";

                // Select rows from a table.
                // Create the command.
                SqlCeCommand selectCommand = _sqlceConnectionObject.CreateCommand();

                DataSet oDS = null;
                selectCommand.CommandText = sqlQuery;
                SqlCeDataAdapter adapter = new SqlCeDataAdapter(selectCommand);
                oDS = new DataSet("DATABASE_VERSION");
                adapter.Fill(oDS);

                // Fill always creates a table for a select statement, so this check passes even
                // when the table has no rows.
                if (0 < oDS.Tables.Count)
                {
                    iVersionNo = Convert.ToDouble(oDS.Tables[0].Rows[0][0].ToString(), _info);
                }
                _sqlceConnectionObject.Close();
            }
            catch (Exception excpObject)
            {
                if (null != _dbAccessLog)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "GetDBSchemaVersion exception - " + excpObject.Message);
                }
            }

            return iVersionNo;
        }

        /// <summary>
        /// This function creates tables in the database.
        /// </summary>
        /// <returns>number of tables created</returns>
        private int CreateDatabaseTables()
        {
            // Creates WS_LOCATION, LOC_FREQUENCY, EMAIL_METADATA and DATABASE_VERSION in that
            // order, counting each statement whose ExecuteNonQuery result is not 0. The connection
            // is opened here and left open for InitializeDb to close. An exception stops the
            // sequence and returns the count so far, which InitializeDb treats as failure unless
            // it is 4.
            _sqlceConnectionObject.Open();
            int tableCount = 0;

            try
            {
                // Create table WS_LOCATION
                SqlCeCommand createTableCommand = _sqlceConnectionObject.CreateCommand();
                // The new schema already includes User_Hits and FolderPath, the columns that the
                // 1.3 and 1.4 steps add to older files.
                createTableCommand.CommandText = "CREATE TABLE WS_LOCATION(WSLoc_ID bigint IDENTITY(1,1) PRIMARY KEY NOT NULL, FolderName nvarchar(256), WSName nvarchar(256), Client nvarchar(256), Matter nvarchar(256), DBName nvarchar(128), Moniker nvarchar(256), Frequency integer, FUTime datetime, LUTime datetime, User_Hits integer,FolderPath nvarchar(3000));";
                if (0 != createTableCommand.ExecuteNonQuery())
                {
                    tableCount++;
                }

                // Create table LOC_FREQUENCY
                createTableCommand.CommandText = "CREATE TABLE LOC_FREQUENCY(WSLoc_ID bigint PRIMARY KEY NOT NULL, Frequency integer, WeightageFactor real, LATime datetime);";
                if (0 != createTableCommand.ExecuteNonQuery())
                {
                    tableCount++;
                }

                // Create table EMAIL_METADATA
                createTableCommand.CommandText = "CREATE TABLE EMAIL_METADATA(EMMetaData_ID bigint IDENTITY(1,1) PRIMARY KEY NOT NULL, Conv_ID nvarchar(128), WSLoc_ID bigint, Sender nvarchar(128), Subject nvarchar(256), Luggage_Tag nvarchar(128), FiledTime datetime, FOREIGN KEY (WSLoc_ID) REFERENCES WS_LOCATION(WSLoc_ID) ON DELETE CASCADE);";
                // EMAIL_METADATA must come after WS_LOCATION because of its foreign key. The key's
                // ON DELETE CASCADE removes an e-mail's metadata rows when their location row is
                // deleted.
                if (0 != createTableCommand.ExecuteNonQuery())
                {
                    tableCount++;
                }

                // Create table DatabaseVersion
                createTableCommand.CommandText = "CREATE TABLE DATABASE_VERSION(Version nvarchar(15), VersionDate datetime, ChangePackage nvarchar(100));";
                if (0 != createTableCommand.ExecuteNonQuery())
                {
                    tableCount++;
                    string sDllVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
                    string sChangePackage = string.Format("Schema created with the build script version {0}", sDllVersion);
                    // Assumes the Database is at version 1.5
                    createTableCommand.CommandText = string.Format("INSERT INTO DATABASE_VERSION(Version, VersionDate, ChangePackage) VALUES ('1.5', @VersionDateParams, '{0}')", sChangePackage);
                    SqlCeParameter version_date_param = createTableCommand.Parameters.Add("VersionDateParams", SqlDbType.DateTime);
                    version_date_param.Value = DateTime.Now.ToUniversalTime();
                    createTableCommand.ExecuteNonQuery();
                }
            }
            catch (Exception sqlceObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, sqlceObject.Message + " was encountered while creating the database.");
            }

            return tableCount;
        }

        /// <summary>
        /// This function deletes an existing location
        /// </summary>
        /// <param name="folderName">Foldername</param>
        /// <param name="workSpaceName">WorkSpaceName</param>
        /// <param name="databaseName">DatabaseName</param>
        /// <returns>0 if success 1 if fail</returns>
        public int DeleteLocation(string folderName, string workSpaceName, string databaseName)
        {
            // Returns 0 on success, 1 when any exception is caught, and -1 when the database
            // cannot be initialized. A null argument throws at the Replace calls below and so also
            // gives 1.
            int errorcode = 0;
            //create a new mutex
            Mutex deleteLocaMutex = new Mutex(false, "DeleteLoc");
            //let all other processes wait on this.
            deleteLocaMutex.WaitOne();
            try
            {
                string connInputString = string.Format("Calling DeleteLocation with Folder Name={0}, WorkSpace Name={1}, Database Name={2}",
                    folderName, workSpaceName, databaseName);
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, connInputString);

                if (!_DatabaseInitialized &&
                    !InitializeDb())
                {
                    return -1;
                }
                // Open the connection if it is not already open.
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }

                //Handle apostrophe in folder name, workspace name, dbname.
                folderName = folderName.Replace("'", "''");
                // Apostrophes are doubled because the values go straight into the SQL text inside
                // single quotes; for example, O'Brien becomes O''Brien.
                workSpaceName = workSpaceName.Replace("'", "''");
                databaseName = databaseName.Replace("'", "''");

                // Create the command.
                DbCommand deleteCommand = _sqlceConnectionObject.CreateCommand();

                // Set the delete command text..

                // delete matching folder name & workspace name, if exists
                deleteCommand.CommandText = string.Format("DELETE FROM WS_LOCATION WHERE FolderName = '{0}' AND WSName = '{1}'",
                    folderName, workSpaceName);
                // Rows are removed by folder plus workspace name and then by folder plus database
                // name, so a location matching either pair is deleted.
                deleteCommand.ExecuteNonQuery();

                // delete matching folder name & database name, if exists
                deleteCommand.CommandText = string.Format("DELETE FROM WS_LOCATION WHERE FolderName = '{0}' AND DBName = '{1}'",
                    folderName, databaseName);
                deleteCommand.ExecuteNonQuery();

                // delete the email_metadata entries which have no matching entries in the ws_location table
                deleteCommand.CommandText = "DELETE FROM EMAIL_METADATA WHERE WSLoc_ID NOT IN (SELECT WSLoc_ID FROM WS_LOCATION)";
                // Metadata and frequency rows are then removed for every location id that no
                // longer exists, including ids orphaned by earlier deletes.
                deleteCommand.ExecuteNonQuery();

                // delete the loc_frequency entries which have no matching entries in the ws_location table
                deleteCommand.CommandText = "DELETE FROM LOC_FREQUENCY WHERE WSLoc_ID NOT IN (SELECT WSLoc_ID FROM WS_LOCATION)";
                deleteCommand.ExecuteNonQuery();
            }
            catch (SqlCeException sqlceObject)
            {
                errorcode = 1;
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, sqlceObject.Message + " was encountered while attempting to delete location.");
            }
            catch (Exception excpObject)
            {
                errorcode = 1;
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, excpObject.Message + " was encountered while attempting to delete location.");
            }
            finally
            {
                _sqlceConnectionObject.Close();
                //the deleting process has been completed.
                //so release the mutex.
                deleteLocaMutex.ReleaseMutex();
                deleteLocaMutex.Close();
            }
            return errorcode;
        }

        /// <summary>
        /// This function deletes all entries in all tables.
        /// </summary>
        /// <returns>number of tables from which entries were deleted</returns>
        public int DeleteAllContentsFromAllTables()
        {
            // Empties the three data tables but keeps DATABASE_VERSION, so the schema version
            // survives. The result counts the tables that had at least one row removed, from 0 to
            // 3, or is -1 when initialization fails.
            Mutex deleteAllMutex = new Mutex(false, "DeleteAll");
            deleteAllMutex.WaitOne();
            int numOfTablesChanged = 0;
            try
            {
                if (!_DatabaseInitialized &&
                    !InitializeDb())
                {
                    return -1;
                }
                // Open the connection if it is not already open.
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }

                // Create the command.
                DbCommand deleteCommand = _sqlceConnectionObject.CreateCommand();

                // Set the delete command text..
                // delete the entries of all Tables in the Database.
                deleteCommand.CommandText = "DELETE FROM EMAIL_METADATA";
                // ExecuteNonQuery returns the number of deleted rows, so a table that was already
                // empty does not add to the count. EMAIL_METADATA is emptied before WS_LOCATION,
                // the table its foreign key points to.
                if (0 != deleteCommand.ExecuteNonQuery())
                {
                    numOfTablesChanged++;
                }
                deleteCommand.CommandText = "DELETE FROM WS_LOCATION";
                if (0 != deleteCommand.ExecuteNonQuery())
                {
                    numOfTablesChanged++;
                }
                deleteCommand.CommandText = "DELETE FROM LOC_FREQUENCY";
                if (0 != deleteCommand.ExecuteNonQuery())
                {
                    numOfTablesChanged++;
                }
            }
            catch (SqlCeException sqlceObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, sqlceObject.Message + " was encountered while attempting Delete All entries.");
            }
            catch (Exception excpObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, excpObject.Message + " was encountered while Delete All entries.");
            }
            finally
            {
                // The early return of -1 sits inside the try, so this block still runs and
                // releases the mutex.
                _sqlceConnectionObject.Close();
                //the deleting process has been completed.
                //so release the mutex.
                deleteAllMutex.ReleaseMutex();
                deleteAllMutex.Close();
            }
            return numOfTablesChanged;
        }

        /// <summary>
        /// This function truncated the database based on the number of finally entries
        /// which is passed as input parameter. It deletes the extra entries based on the
        /// oldest entry in the ws_table. It also deletes the email_metadata entries which
        /// have no matching entries in the ws_location table. It also deletes the ws_location
        /// table entries which have no matching entries in the email_metadata table. It also
        /// deletes the loc_frequency entries which have no matching entries in the ws_location table.
        /// </summary>
        /// <param name="rowCount">This parameter is used to specify the number of final entries needed in
        ///                        the email_metadata table.</param>
        /// <returns>the function returns the number of rows affected.</returns>
        private int TruncateDatabaseOnSize(int rowCount)
        {
            // Called only from InitializeDb, without a mutex of its own. For each of WS_LOCATION,
            // EMAIL_METADATA and LOC_FREQUENCY it counts the rows; when the count exceeds
            // rowCount, it loads the surplus rows from the start of an ordered select and deletes
            // them through a command builder. WS_LOCATION is ordered by LUTime and EMAIL_METADATA
            // by FiledTime, so their oldest rows go. Three orphan cleanups follow. The result is
            // the number of rows removed, cleanups included; exceptions are logged and the count
            // so far is returned.
            int rowsAffected = 0;
            try
            {
                if (!_DatabaseInitialized &&
                    !InitializeDb())
                {
                    return -1;
                }
                // Open the connection if it is not already open.
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }
                /*
                 * the query select all the columns in one table based on the date as the filter.
                 */
                // Table Select commands
                string[] sqlQuery = new string[]
                {   
                    "SELECT * FROM WS_LOCATION ORDER BY LUTime",                                // WS_LOCATION
                    "SELECT * FROM EMAIL_METADATA ORDER BY FiledTime",                          //EMAIL_METADATA
                    "SELECT * FROM LOC_FREQUENCY",                                              //LOC_FREQUENCY
                };

                // Table Count commands.
                string[] sqlCountQuery = new string[]
                {
                    "SELECT COUNT(WSLOC_ID) FROM WS_LOCATION",          // WS_LOCATION
                    "SELECT COUNT(WSLOC_ID) FROM EMAIL_METADATA",       //EMAIL_METADATA
                    "SELECT COUNT(WSLOC_ID) FROM LOC_FREQUENCY"         //LOC_FREQUENCY
                };

                // Table names for creation of dataset objects.
                string[] tableNames = new string[]
                {
                    "WS_LOCATION",                  // WS_LOCATION
                    "EMAIL_METADATA",               //EMAIL_METADATA
                    "LOC_FREQUENCY"                 //LOC_FREQUENCY
                };

                /*
                 * 1. First loop through all the tables in the first loop and delete all
                 *    the entries in the Tables, 
                 * 2 Then run the 3 queries to delete all the entries in the other tables
                 *   which have no corresponding entries in the primary tables.
                 */
                SqlCeCommand selectCommand;
                // Worked example with rowCount 12000: an EMAIL_METADATA count of 12500 gives a
                // surplus of 500, and the 500 rows with the earliest FiledTime are deleted. A
                // count of 11000 gives -1500, and that table is left alone.
                for (int iCount = 0; iCount < 3; iCount++)
                {
                    selectCommand = _sqlceConnectionObject.CreateCommand();
                    DataSet oDS = null;
                    selectCommand.CommandText = sqlCountQuery[iCount];
                    // The adapter keeps a reference to selectCommand, so changing its CommandText
                    // below makes the second Fill run the ordered select instead of the count.
                    SqlCeDataAdapter adapter = new SqlCeDataAdapter(selectCommand);
                    oDS = new DataSet(tableNames[iCount]);
                    adapter.Fill(oDS);
                    if (0 < oDS.Tables.Count)
                    {
                        // oDS.Tables[0] will be NULL if no data is available.
                        int iNumOfRowsToDel = 0;
                        DataTable oDT = oDS.Tables[0];
                        // The count query returns one row. If it ever returned none, the surplus
                        // would stay 0 and the table would be left untouched.
                        if ((null != oDT) && (0 < oDT.Rows.Count))
                        {
                            // Convert rows to string to integer and calculate the number of rows to be deleted.
                            iNumOfRowsToDel = Convert.ToInt32(oDT.Rows[0][0].ToString()) - rowCount;
                        }
                        if (0 < iNumOfRowsToDel)
                        {
                            selectCommand.CommandText = sqlQuery[iCount];
                            /****************************** Delete rows *********************/

                            // Create the Dataset object
                            oDS = new DataSet(tableNames[iCount]);
                            // Fill the dataset with the number of rows to be deleted.
                            adapter.Fill(oDS, 0, iNumOfRowsToDel, tableNames[iCount]);
                            // Fill with a start record of 0 and a maximum of iNumOfRowsToDel loads
                            // only the first rows of the ordered result. Those are exactly the
                            // rows marked for deletion.
                            oDT = oDS.Tables[0];
                            if (null != oDT)
                            {
                                // No of Rows which would be deleted.
                                rowsAffected = rowsAffected + oDT.Rows.Count;
                                // Delete rows
                                foreach (DataRow oDR in oDS.Tables[0].Rows)
                                {
                                    // delete all the rows.
                                    oDR.Delete();
                                }
                                // create an Command builder object in order to get a delete command.
                                SqlCeCommandBuilder oCommandBuilder = new SqlCeCommandBuilder(adapter);
                                // The command builder derives a DELETE statement from the
                                // adapter's select, which requires a primary key; each of the
                                // three tables has one. Update then sends one delete for every row
                                // marked deleted.
                                adapter.DeleteCommand = oCommandBuilder.GetDeleteCommand();

                                // update the main table with the modified dataset.
                                adapter.Update(oDS, oDS.Tables[0].TableName);
                            }

                            /***************** End of Delete rows **********************/
                        }
                    }
                }

                // Cleanup order matters. Metadata and frequency rows whose location was just
                // removed go first. Then locations that no longer have any metadata rows are
                // removed.
                string[] deleteQueries = new string[]
                    {
                        "DELETE FROM EMAIL_METADATA WHERE WSLoc_ID NOT IN (SELECT WSLoc_ID FROM WS_LOCATION)",
                        "DELETE FROM LOC_FREQUENCY WHERE WSLoc_ID NOT IN (SELECT WSLoc_ID FROM WS_LOCATION)",
                        "DELETE FROM WS_LOCATION WHERE WSLoc_ID NOT IN (SELECT WSLoc_ID FROM EMAIL_METADATA)",
                    };
                // delete the email_metadata entries which have no matching entries in the ws_location table
                // delete the loc_frequency entries which have no matching entries in the ws_location table
                // delete the ws_location table entries which have no matching entries in the email_metadata table
                selectCommand = _sqlceConnectionObject.CreateCommand();
                foreach (string deletequery in deleteQueries)
                {
                    selectCommand.CommandText = deletequery;
                    // The cleanup deletions are added to the same total as the size-based
                    // deletions.
                    rowsAffected = rowsAffected + selectCommand.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, e.Message + " was encountered on TruncateDatabaseOnSize.");
            }
            return rowsAffected;
        }
        /// <summary>
        /// This function truncates the database based on the dtDateParam.
        /// It deletes all the entries in the ws_location and the loc_frequency
        /// based on the LUTime & LATime.
        /// It also deletes entries in the email_metadata which has FILEDTIME less than the dtDateParam.
        /// It also deletes the email_metadata entries which have no matching entries in the ws_location 
        /// table. It also deletes the loc_frequency entries which have no matching entries in the ws_location table.
        /// </summary>
        /// <param name="dtDateParam">This parameter is used to specify the date based on which the contents of the
        ///                           other entries have to deleted.</param>
        /// <returns>This function returns an int which specifies the number of rows deleted.</returns>
        public int DeleteAllContentsBeforeDate(DateTime dtDateParam)
        {
            //create a new mutex
            Mutex deleteAllOnDate = new Mutex(false, "DeleteAllOnDate");
            //let all other processes wait on this.
            deleteAllOnDate.WaitOne();
            int numOfRowsDeleted = 0;
            try
            {
                if (!_DatabaseInitialized &&
                    !InitializeDb())
                {
                    return -1;
                }
                // Open the connection if it is not already open.
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }

                // One command serves all three deletes. Its @DateParam parameter is created once
                // and stays attached while the command text changes.
                SqlCeCommand deleteCommand = _sqlceConnectionObject.CreateCommand();
                SqlCeParameter dynamicDateParam = (SqlCeParameter)(deleteCommand.Parameters.Add("DateParam", SqlDbType.DateTime));
                // delete all location boxes updated on the "dtDate" date parameter
                deleteCommand.CommandText = "DELETE FROM WS_LOCATION WHERE LUTime  < @DateParam";
                dynamicDateParam.Value = dtDateParam;
                numOfRowsDeleted = numOfRowsDeleted + deleteCommand.ExecuteNonQuery();

                // delete all metadata entries saved on the "dtDate" date parameter.
                deleteCommand.CommandText = "DELETE FROM EMAIL_METADATA WHERE FiledTime < @DateParam OR WSLoc_ID NOT IN (SELECT WSLoc_ID FROM WS_LOCATION)";
                dynamicDateParam.Value = dtDateParam;
                numOfRowsDeleted = deleteCommand.ExecuteNonQuery();

                // delete the loc_frequency entries which have no matching entries in the ws_location table
                deleteCommand.CommandText = "DELETE FROM LOC_FREQUENCY WHERE WSLoc_ID NOT IN (SELECT WSLoc_ID FROM WS_LOCATION)";
                numOfRowsDeleted = numOfRowsDeleted + deleteCommand.ExecuteNonQuery();
            }
            catch (SqlCeException sqlceObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, sqlceObject.Message + " was encountered on DeleteAllContentsBeforeDate.");
            }
            catch (Exception excpObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, excpObject.Message + " was encountered on DeleteAllContentsBeforeDate.");
            }
            finally
            {
                _sqlceConnectionObject.Close();
                //the truncating process has been completed.
                //so release the mutex.
                deleteAllOnDate.ReleaseMutex();
                deleteAllOnDate.Close();
            }
            return numOfRowsDeleted;
        }

        /// <summary>
        /// This function inserts the clues for the email into the email_metadata table.
        /// </summary>
        /// <param name="htInputParams">stores the clues. This clues are sender, subject, conversation thread
        ///                             and the luggage tag.</param>
        /// <returns>This function returns an int value which has the following meaning
        ///           => -1 : indicates that the database could not be initialized properly.
        ///           =>  0 : specifies that there is some problem with this function
        ///           => any other value represents the number of rows affected.</returns>
        public int InsertIntoEmailMetadataTable(Hashtable htInputParams)
        {
            //create a new mutex
            Mutex insertEMMutex = new Mutex(false, "IEMData");
            insertEMMutex.WaitOne();
            // Builds one EMAIL_METADATA row from the Sender, Subject, ConversationThread and
            // LocationId entries of htInputParams. Sender and subject are lower-cased and trimmed.
            // Reply and forward prefixes are stripped from the subject, and a trailing bracketed
            // tag is split off into Luggage_Tag. Strings are then cut to their column sizes.
            // FiledTime is the current UTC time. Returns the number of inserted rows, 0 on any
            // caught exception, and -1 when the database is not ready.
            int returnvalue = 0;
            try
            {
                if (!_DatabaseInitialized &&
                    !InitializeDb())
                {
                    return -1;
                }

                // Open the connection if it is not already open.
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }

                // Create the command.
                SqlCeCommand insertCommand = _sqlceConnectionObject.CreateCommand();

                // Create a new record.
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "Start of InsertIntoEmailMetadataTable");

                #region SENDER NAME
                // Each input is read by key and may be missing. A missing entry is logged and
                // treated as an empty string, so the stored value is '' rather than NULL.
                object temp = htInputParams["Sender"];
                string Sender = "";
                if (null != temp)
                {
                    Sender = temp.ToString();
                }
                else
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "Sender Name came null.");
                }
                Sender = Sender.ToLower();
                Sender = Sender.Trim();
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "Sender Name : " + Sender);
                #endregion SENDER NAME

                #region SUBJECT
                temp = htInputParams["Subject"];
                string Subject = "";
                if (null != temp)
                {
                    Subject = temp.ToString();
                }
                else
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "Subject came null.");
                }
                Subject = Subject.ToLower();
                Subject = Subject.Trim();
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "Subject : " + Subject);

                // Prefix stripping is skipped for subjects of three characters or fewer.
                if (Subject.Length > 3)
                {
                    // The prefix list is a ';'-separated string taken from the per-user
                    // EmailPrefix value. It is lower-cased to match the already lower-cased
                    // subject.
                    string EMailPrefix = "re:;fw:";
                    RegistryKey oResKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
                    if (oResKey != null)
                    {
                        EMailPrefix = (oResKey.GetValue("EmailPrefix") == null) ? "re:;fw:" : (string)oResKey.GetValue("EmailPrefix");
                        oResKey.Close();
                    }
                    EMailPrefix = EMailPrefix.ToLower();
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "E-Mail Prefix: " + EMailPrefix);

                    string[] sPrefixLst = EMailPrefix.Split(";".ToCharArray());
                    if ((null != sPrefixLst) && (0 < sPrefixLst.Length))
                    {
                        // Check for the prefixes
                        // Check for sufficient length of the subject prior to comparision.
                        //keep going in the loop until
                        //prefix is found in the beginning of subject.
                        for (int iPrefixOffset = 0; iPrefixOffset < sPrefixLst.Length; iPrefixOffset += 2)
                        {
                            // Prefixes are taken in pairs. Each pass repeatedly strips the first
                            // prefix of the pair, or its partner, from the start of the subject.
                            // With "re:;fw:" and the subject "re: fw: budget", first "re:" and
                            // then "fw:" are removed, leaving "budget". An odd last entry is
                            // paired with itself.
                            string sPrefix = sPrefixLst[iPrefixOffset];
                            string sPrefix2 = (iPrefixOffset + 1 < sPrefixLst.Length) ? sPrefixLst[iPrefixOffset + 1] : sPrefix;
                            // Empty entries, such as the one produced by a trailing ';', are
                            // skipped, and so are prefixes longer than the subject.
                            if ((0 == sPrefix.Length) || (sPrefix.Length > Subject.Length))
                                continue;
                            string sTemp = Subject.Substring(0, sPrefix.Length);
                            // After each removal the subject is trimmed and checked again. The
                            // loop ends when the subject becomes shorter than the prefix.
                            while ((sTemp == sPrefix) || (sTemp == sPrefix2))
                            {
                                Subject = Subject.Substring(sPrefix.Length);
                                Subject = Subject.Trim();
                                if (sPrefix.Length > Subject.Length)
                                    break;
                                sTemp = Subject.Substring(0, sPrefix.Length);
                            }
                        }
                    }
                }
                #endregion SUBJECT

                #region LUggAGTAG
                int iSubjLen = Subject.Length;
                // Holds SQL text, not a value: either the keyword NULL or a quoted literal with
                // doubled apostrophes. It is concatenated into the INSERT exactly as it stands.
                string LuggageTag = "NULL";
                if (0 != iSubjLen)
                {
                    // A tag is taken only when the subject ends with ']'. It runs from the last
                    // '[' to the end and is removed from the stored subject. For example, "budget
                    // [ab.12]" gives the Subject "budget" and the literal '[ab.12]'.
                    if (Subject[iSubjLen - 1] == ']')
                    {
                        int iOpenBrace = Subject.LastIndexOf('[');
                        if (-1 != iOpenBrace)
                        {
                            LuggageTag = Subject.Substring(iOpenBrace, iSubjLen - iOpenBrace);
                            LuggageTag.Trim();
                            if (LuggageTag.Length > 0)
                            {
                                Subject = Subject.Substring(0, Subject.Length - LuggageTag.Length).Trim();
                            }
                            LuggageTag = string.Format("'{0}'", LuggageTag.Replace("'", "''"));

                            // So the contents of the SQL query (LuggageTag) is 'LUGGATAG'.
                            // If it has a dot (.) in it then it is not a valid LuggageTag.
                            int index = LuggageTag.IndexOf('.');
                            // By the two checks here, the literal survives only when it contains a
                            // '.' and no space. For example, '[ab.12]' is stored, while '[ab 12]'
                            // and '[ab12]' both become NULL.
                            if (-1 == index)
                            {
                                // There was no dot so SQL query is matched.
                                LuggageTag = "NULL";
                            }
                            // Also a whitespace means its not a valid LuggageTag.
                            index = LuggageTag.IndexOf(' ');
                            if (-1 != index)
                            {
                                LuggageTag = "NULL";
                            }
                        }
                    }
                }
                #endregion LUggAGTAG

                #region Conv_ID
                // The conversation id is stored as given and is not lower-cased, unlike the sender
                // and the subject.
                temp = htInputParams["ConversationThread"];
                string ConvId = "";
                if (null != temp)
                {
                    ConvId = temp.ToString();
                }
                else
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "ConversationThread came null.");
                }
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "Conversation Thread : " + ConvId);
                ConvId.Replace("<", "");
                ConvId.Replace(">", "");
                #endregion Conv_ID

                #region Loc_ID
                temp = htInputParams["LocationId"];
                string LocationID = "";
                if (null != temp)
                {
                    LocationID = temp.ToString();
                }
                else
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "LocationId came null.");
                }
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "Location Id : " + LocationID);
                #endregion Loc_ID

                // So everything is there, now trunkate the strings to specific lengths.
                if (128 < ConvId.Length)
                {
                    // Values are cut to the column sizes of the EMAIL_METADATA schema: 128
                    // characters for Conv_ID and Sender, 256 for Subject. This keeps an over-long
                    // value from making the insert fail.
                    ConvId = ConvId.Substring(0, 128);
                }
                if (128 < Sender.Length)
                {
                    Sender = Sender.Substring(0, 128);
                }
                if (256 < Subject.Length)
                {
                    Subject = Subject.Substring(0, 256);
                }

                // Set the command text.
                insertCommand.CommandText = "INSERT INTO EMAIL_METADATA(Conv_ID, WSLoc_ID, Sender, Subject, Luggage_Tag, FiledTime) VALUES ('" + ConvId.Replace("'", "''") + "',@WSLocIDParams,'" + Sender.Replace("'", "''") + "','" + Subject.Replace("'", "''") + "'," + LuggageTag + ",@FiledTimeParams)";
                SqlCeParameter ws_loc_id_param = (SqlCeParameter)(insertCommand.Parameters.Add("WSLocIDParams", SqlDbType.BigInt));
                // An empty or non-numeric LocationId makes Convert.ToInt64 throw. The catch below
                // logs it, and the method returns 0 without inserting anything.
                ws_loc_id_param.Value = Convert.ToInt64(LocationID);
                SqlCeParameter filed_time_param = (SqlCeParameter)(insertCommand.Parameters.Add("FiledTimeParams", SqlDbType.DateTime));
                // FiledTime is stored in UTC, like the times converted by the 1.5 step and written
                // by the other insert methods.
                filed_time_param.Value = DateTime.Now.ToUniversalTime();
                // insert the row in the email_metadata table.
                returnvalue = insertCommand.ExecuteNonQuery();
            }
            catch (SqlCeException sqlceObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, sqlceObject.Message + " was encountered on InsertIntoEmailMetadataTable.");
            }
            catch (Exception excpObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, excpObject.Message + " was encountered on InsertIntoEmailMetadataTable.");
            }
            finally
            {
                _sqlceConnectionObject.Close();
                //the inserting process has been completed.
                insertEMMutex.ReleaseMutex();
                insertEMMutex.Close();
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "End of InsertIntoEmailMetadataTable");
            }

            return returnvalue;
        }

        /// <summary>
        /// This function insert a location data into the ws_location table.
        /// </summary>
        /// <param name="htInputParams">stores the foldername, workspace name, moniker, database name, client name, matter anme.</param>
        /// <param name="errorcode">This parameter is used to return the error. The value returned has the following significance:
        ///                         =>  0 : no error.
        ///                         => any number > 0  the number of rows affected, basically number of rows inserted into ws_location table.
        /// </param>
        /// <returns>ThiS function returns the locationID as a string.</returns>
        public string InsertIntoLocationsTable(Hashtable htInputParams, ref int errorcode)
        {
            // Records one use of a location identified by its moniker. An existing WS_LOCATION row
            // gets its frequency raised by one and its names, client, matter, path and LUTime
            // refreshed; a new moniker gets a row with frequency 1. UpdateFrequencyTable then
            // writes the matching LOC_FREQUENCY row, and the transaction is committed. Returns the
            // location id as a string, or null when initialization fails or no row was written.
            // errorcode receives the WS_LOCATION rows plus the LOC_FREQUENCY rows written; for
            // example, 1 + 1 = 2.
            Mutex insertWSLocMutex = new Mutex(false, "InsertEMData");
            string LocationID = string.Empty;
            bool bTransaction = false;
            // Initialization runs before the mutex is taken, unlike in the other public methods.
            if (!_DatabaseInitialized &&
                !InitializeDb())
            {
                return null;
            }
            SqlCeCommand oSelCmd = _sqlceConnectionObject.CreateCommand();
            try
            {
                insertWSLocMutex.WaitOne();
                // Open the connection if it is not already open.
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }
                int frequency = 0;
                // For a new location the first-use time is now; for an existing one the stored
                // FUTime replaces it. UpdateFrequencyTable measures the elapsed time from this
                // value.
                DateTime FirstUsed = System.DateTime.Now.ToUniversalTime();

                // look for an existing location with the same moniker
                oSelCmd.CommandText = "SELECT WSLoc_ID, Frequency, FUTime FROM WS_LOCATION WHERE Moniker = '" + htInputParams["Moniker"].ToString().Replace("'", "''") + "'";
                SqlCeDataReader rdrObj = oSelCmd.ExecuteReader();
                // When several rows share the moniker, the last row read supplies the id, the
                // frequency and the first-use time. Convert.ToInt16 limits the frequency this path
                // can read to 32767.
                while (rdrObj.Read())
                {
                    LocationID = rdrObj["WSLoc_ID"].ToString();
                    frequency = Convert.ToInt16(rdrObj["Frequency"]);
                    FirstUsed = Convert.ToDateTime(rdrObj["FUTime"]);
                }
                // The frequency is raised before use: a new location starts at 0 + 1 = 1, and an
                // existing one with 4 uses becomes 5.
                frequency++;
                // An empty moniker aborts with NullMonikerException, which the general catch below
                // logs. A missing Moniker entry already throws at ToString() while the lookup
                // query is being built.
                if (0 == htInputParams["Moniker"].ToString().Length)
                {
                    throw new NullMonikerException("Folder moniker cannot be null or empty.");
                }

                // Client, Matter and FolderPath may be missing and then become empty strings.
                // FolderName, WorkspaceName and Database must be present for a new row, because
                // their ToString() calls throw otherwise.
                string sClient = htInputParams["Client"] == null ? string.Empty : htInputParams["Client"].ToString().Replace("'", "''");
                string sMatter = htInputParams["Matter"] == null ? string.Empty : htInputParams["Matter"].ToString().Replace("'", "''");
                string sFolderPath = htInputParams["FolderPath"] == null ? string.Empty : htInputParams["FolderPath"].ToString().Replace("'", "''");

                if (0 == LocationID.Length)
                {
                    // Create the command.
                    oSelCmd = _sqlceConnectionObject.CreateCommand();
                    oSelCmd.CommandText = "INSERT INTO WS_LOCATION(FolderName , WSName , Client, Matter, DBName, Moniker, Frequency, FUTime, LUTime, User_Hits,FolderPath) VALUES ('" + htInputParams["FolderName"].ToString().Replace("'", "''") + "','" + htInputParams["WorkspaceName"].ToString().Replace("'", "''") + "','" + sClient + "','" + sMatter + "','" + htInputParams["Database"].ToString().Replace("'", "''") + "','" + htInputParams["Moniker"].ToString().Replace("'", "''") + "'," + frequency.ToString() + ", @FUTimeParams, @LUTimeParams, 0, '" + sFolderPath + "')";
                    // Create a transaction.
                    oSelCmd.Transaction = _sqlceConnectionObject.BeginTransaction(System.Data.IsolationLevel.Serializable);
                    bTransaction = true;
                    SqlCeParameter FuTimeParam = (SqlCeParameter)(oSelCmd.Parameters.Add("FUTimeParams", SqlDbType.DateTime));
                    FuTimeParam.Value = System.DateTime.Now.ToUniversalTime();
                    SqlCeParameter LuTimeParam = (SqlCeParameter)(oSelCmd.Parameters.Add("LUTimeParams", SqlDbType.DateTime));
                    LuTimeParam.Value = System.DateTime.Now.ToUniversalTime();
                    // errorcode first holds the number of WS_LOCATION rows written. A value of
                    // zero ends the call with null.
                    errorcode = oSelCmd.ExecuteNonQuery();
                    if (0 == errorcode)
                    {
                        return null;
                    }
                    // The new id is read back as the largest WSLoc_ID. The identity column counts
                    // upward, and the mutex keeps other callers of this method, in any process,
                    // from inserting in between.
                    oSelCmd.CommandText = "SELECT MAX(WSLoc_ID) FROM WS_LOCATION";
                    LocationID = oSelCmd.ExecuteScalar().ToString();
                }
                else
                {
                    string sWSName = string.Empty; string sFolderName = string.Empty;
                    // On update, WorkspaceName and FolderName change only when they are supplied
                    // and non-empty. Client, Matter and FolderPath are always overwritten, with ''
                    // when missing.
                    if ((null != htInputParams["WorkspaceName"]) && (string.Empty != (string)htInputParams["WorkspaceName"]))
                    {
                        sWSName = ", WSName = '" + htInputParams["WorkspaceName"].ToString().Replace("'", "''") + "'";
                    }
                    if ((null != htInputParams["FolderName"]) && (string.Empty != (string)htInputParams["FolderName"]))
                    {
                        sFolderName = ", FolderName = '" + htInputParams["FolderName"].ToString().Replace("'", "''") + "'";
                    }
                    string sFolderPathInFrameWork = htInputParams["FolderPath"] == null ? string.Empty : htInputParams["FolderPath"].ToString().Replace("'", "''");
                    // Create the command.
                    oSelCmd = _sqlceConnectionObject.CreateCommand();
                    oSelCmd.CommandText = "UPDATE WS_LOCATION SET Frequency = @FreqParams, LUTime = @LUTimeParams" + sWSName + sFolderName + ", Client = '" + sClient + "', Matter = '" + sMatter + "', FolderPath = '" + sFolderPathInFrameWork + "' WHERE WSLoc_ID = '" + LocationID + "'";

                    // Create a transaction.
                    oSelCmd.Transaction = _sqlceConnectionObject.BeginTransaction(System.Data.IsolationLevel.Serializable);
                    bTransaction = true;
                    SqlCeParameter FreqParam = (SqlCeParameter)(oSelCmd.Parameters.Add("FreqParams", SqlDbType.Int));
                    FreqParam.Value = frequency;
                    SqlCeParameter LuTimeParam = (SqlCeParameter)(oSelCmd.Parameters.Add("LUTimeParams", SqlDbType.DateTime));
                    // LUTime is refreshed to the current UTC time. FUTime is left as stored, so
                    // the first-use time is preserved.
                    LuTimeParam.Value = System.DateTime.Now.ToUniversalTime();

                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "*********UPDATE SQL QUERY********");
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, oSelCmd.CommandText);
                    errorcode = oSelCmd.ExecuteNonQuery();
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "*********Done UPDATE SQL QUERY********");

                    if (0 == errorcode)
                    {
                        return null;
                    }
                }

                Hashtable results = new Hashtable();
                results.Add("LocationId", LocationID);
                results.Add("FirstUsedTime", FirstUsed);
                results.Add("Frequency", frequency);
                // UpdateFrequencyTable receives the id, the first-use time and the new frequency,
                // and its row count is added to errorcode. It catches its own exceptions, in which
                // case it adds 0.
                errorcode = errorcode + UpdateFrequencyTable(results);

                oSelCmd.Transaction.Commit();
            }
            catch (SqlCeException sqlceObject)
            {
                // Rollback the transaction.
                if (bTransaction)
                {
                    // The rollback runs only when a transaction was actually begun, which
                    // bTransaction records.
                    oSelCmd.Transaction.Rollback();
                }
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, sqlceObject.Message + " " + oSelCmd.CommandText + " occured on InsertIntoLocationTables.");
            }
            catch (Exception excpObject)
            {
                // Rollback the transaction.
                if (bTransaction)
                {
                    oSelCmd.Transaction.Rollback();
                }
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, excpObject.Message + " " + oSelCmd.CommandText + " occured on InsertIntoLocationTables.");
            }
            finally
            {
                //release the mutex so that other processes may access the ws_location table
                insertWSLocMutex.ReleaseMutex();
                insertWSLocMutex.Close();
            }

            // After a caught exception the method still returns LocationID, which is empty for a
            // new moniker and holds the found id for an existing one.
            return LocationID;
        }
        /// <summary>
        /// Inserts or updates the LOC_FREQUENCY row for one location. WeightageFactor is the number
        /// of minutes since first use divided by the frequency, and LATime is set to the current
        /// UTC time. It runs on the caller's open connection without a mutex of its own, relying on
        /// InsertIntoLocationsTable for locking. Returns the number of rows written, or 0 after a
        /// logged exception.
        /// </summary>
        private int UpdateFrequencyTable(Hashtable htInputParams)
        {
            SqlCeCommand insertCommand = null;
            int errorcode = 0;
            try
            {
                // Open the connection if it is not already open.
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }
                // The id is formatted into the SQL text without quotes. It comes from the WSLoc_ID
                // that the caller read or generated.
                string LocationID = htInputParams["LocationId"].ToString();
                DateTime FirstUsed = Convert.ToDateTime(htInputParams["FirstUsedTime"]);
                DateTime currenttime = System.DateTime.Now.ToUniversalTime();
                int frequency = Convert.ToInt32(htInputParams["Frequency"]);
                TimeSpan difTime = currenttime - FirstUsed;
                // Worked example: first used 2 days, 3 hours and 10 minutes ago with frequency 5
                // gives (10 + 2·24·60 + 3·60) / 5 = 3070 / 5 = 614. Seconds are dropped. The
                // caller always passes a frequency of at least 1, so the divisor is never zero.
                float factor = ((float)difTime.Minutes + (((float)difTime.Days * 24 * 60) + ((float)difTime.Hours * 60))) / (float)frequency;
                string sep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToString();
                // The factor goes into the SQL text as a literal, so the current culture's decimal
                // separator is swapped for '.'. Under a culture that uses ',', the text 614,5
                // becomes 614.5.
                string Weightage = factor.ToString().Replace(sep, ".");

                insertCommand = _sqlceConnectionObject.CreateCommand();
                insertCommand.CommandText = string.Format("SELECT WSLoc_ID FROM LOC_FREQUENCY WHERE WSLoc_ID = {0}", LocationID);
                // ExecuteScalar yields null when no row matches, which selects the insert branch
                // below.
                object oWSLoc_ID = insertCommand.ExecuteScalar();
                string sWSLoc_ID = string.Empty;
                if (null != oWSLoc_ID)
                {
                    sWSLoc_ID = oWSLoc_ID.ToString();
                    insertCommand.CommandText = string.Format("UPDATE LOC_FREQUENCY SET WSLoc_ID = {0}, Frequency = {1}, WeightageFactor = {2}, LATime = @LATimeParam WHERE WSLoc_ID = {3}",
                        LocationID, frequency, Weightage, sWSLoc_ID);
                    SqlCeParameter LATimeParam = (SqlCeParameter)(insertCommand.Parameters.Add("LATimeParam", SqlDbType.DateTime));
                    LATimeParam.Value = currenttime;
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, insertCommand.CommandText);
                    errorcode = errorcode + insertCommand.ExecuteNonQuery();
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "********* Done UpdateFrequencyTable ********");
                }
                else
                {
                    insertCommand.CommandText = "SELECT COUNT(WSLoc_ID) FROM LOC_FREQUENCY";
                    int rc = Convert.ToInt32(insertCommand.ExecuteScalar());
                    // Set the insert command text. Use a parameter to pass the access time.
                    insertCommand.CommandText = string.Format("INSERT INTO LOC_FREQUENCY (WSLoc_ID, Frequency, WeightageFactor, LATime) VALUES ({0},{1},{2},@LATimeParam)",
                                                                                            LocationID, frequency, Weightage);
                    SqlCeParameter LATimeParam = (SqlCeParameter)(insertCommand.Parameters.Add("LATimeParam", SqlDbType.DateTime));
                    LATimeParam.Value = currenttime;
                    // insert into the Loc_Frequency table.
                    errorcode = insertCommand.ExecuteNonQuery();
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "*********Done UpdateFrequencyTable ********");
                }
            }
            catch (Exception excpObject)
            {
                if (null != insertCommand)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, excpObject.Message + " " + insertCommand.CommandText + " occured on UpdateFreqencyTable.");
                }
                else
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, excpObject.Message + "  occured on UpdateFreqencyTable.");
                }
            }
            return errorcode;
        }

        /// <summary>
        /// This function shows the most recently accessed locations
        /// </summary>
        /// <param name="errorCode">not set by this function</param>
        /// <param name="iMaxRows">maxnum of rows the query returns</param>
        /// <returns>HashTable Array contains location data</returns>
        public Hashtable[] ReadLocFrequencyTable(ref int errorCode, int iMaxRows)
        {           
            //create a new mutex
            Mutex readLocFreqMutex = new Mutex(false, "ReadLocFrq");
            //let all other processes wait on this.
            readLocFreqMutex.WaitOne();
            // Returns up to iMaxRows locations that have a LOC_FREQUENCY row, most recently used
            // first by LATime. Each location is a Hashtable with FolderPath, FolderName,
            // WorkspaceName, Client, Matter, Database, Moniker and Frequency, all as strings.
            // Returns null when nothing matches, when initialization fails, or after a logged
            // exception. errorCode is left unchanged.
            string logMessage = "************** GetLastFrequentLocations Start **************";
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
            Hashtable[] AllLocations = null;
            try
            {
                if (!_DatabaseInitialized &&
                    !InitializeDb())
                {
                    return null;
                }
                // Open the connection if it is not already open.
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }

                // Select rows from a table.
                // Create the command.
                SqlCeCommand selectCommand = _sqlceConnectionObject.CreateCommand();

                //This Query joins two tables
                selectCommand.CommandText = String.Format("SELECT TOP ({0}) WS_LOCATION.FolderPath,WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.Matter, WS_LOCATION.DBName, WS_LOCATION.Moniker, LOC_FREQUENCY.Frequency, LOC_FREQUENCY.WeightageFactor FROM LOC_FREQUENCY, WS_LOCATION WHERE LOC_FREQUENCY.WSLoc_ID = WS_LOCATION.WSLoc_ID ORDER BY LATime DESC", iMaxRows);

                // Execute the command.
                SqlCeDataAdapter adapter = new SqlCeDataAdapter(selectCommand);
                DataSet oDS = new DataSet();               
                adapter.Fill(oDS);

                // Fill always yields one table for a select, so Tables[0] exists even with no
                // rows, and the row count alone decides between an array and null. The inner join
                // drops locations that have no frequency row.
                int numrows = oDS.Tables[0].Rows.Count;
                if (0 < numrows)
                {
                    AllLocations = new Hashtable[numrows];
                    for (int i = 0; i < numrows; i++)
                    {
                        if (null == AllLocations[i])
                        {
                            AllLocations[i] = new Hashtable();
                        }
                        // Every value goes through ToString(), so a NULL column comes back as an
                        // empty string.
                        AllLocations[i].Add("FolderPath", oDS.Tables[0].Rows[i]["FolderPath"].ToString());
                        AllLocations[i].Add("FolderName", oDS.Tables[0].Rows[i]["FolderName"].ToString());
                        AllLocations[i].Add("WorkspaceName", oDS.Tables[0].Rows[i]["WSName"].ToString());
                        AllLocations[i].Add("Client", oDS.Tables[0].Rows[i]["Client"].ToString());
                        AllLocations[i].Add("Matter", oDS.Tables[0].Rows[i]["Matter"].ToString());
                        AllLocations[i].Add("Database", oDS.Tables[0].Rows[i]["DBName"].ToString());
                        AllLocations[i].Add("Moniker", oDS.Tables[0].Rows[i]["Moniker"].ToString());
                        AllLocations[i].Add("Frequency", oDS.Tables[0].Rows[i]["Frequency"].ToString());
                        logMessage = "------- Return values -------";
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("FolderPath : :{0}", oDS.Tables[0].Rows[i]["FolderPath"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("FolderName : :{0}", oDS.Tables[0].Rows[i]["FolderName"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("WorkspaceName : :{0}", oDS.Tables[0].Rows[i]["WSName"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("Client : :{0}", oDS.Tables[0].Rows[i]["Client"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("Matter : :{0}", oDS.Tables[0].Rows[i]["Matter"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("Database : :{0}", oDS.Tables[0].Rows[i]["DBName"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("Moniker : :{0}", oDS.Tables[0].Rows[i]["Moniker"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("Frequency : :{0}", oDS.Tables[0].Rows[i]["Frequency"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                    }
                }
                else
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Warning, "GetLastFrequentLocations - No records found...");
                }
            }
            catch (SqlCeException sqlceObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, sqlceObject.Message + " was encountered on ReadLocFrequencyTable.");
            }
            catch (Exception excpObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, excpObject.Message + " was encountered on ReadLocFrequencyTable.");
            }
            finally
            {
                //release the mutex so that other processes might access the database
                readLocFreqMutex.ReleaseMutex();
                readLocFreqMutex.Close();
            }
            logMessage = "************** GetLastFrequentLocations End **************";
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
            return AllLocations;
        }

        /// <summary>
        /// This function is a helper function returns only those entries in the WS_LOCATION
        /// table where FolderPath field is NULL or empty.
        /// A normal case where FolderPath field will be blank is when
        /// an upgrade is being done from EWS installation
        /// </summary>
        /// <param name="errorCode">not set by this function</param>
        /// <returns>HashTable Array contains location data</returns>
        public Hashtable[] ReadLocationsTable(ref int errorCode)
        {
            // Same shape as ReadLocFrequencyTable, without a row limit. It returns only locations
            // whose FolderPath is NULL or empty, such as rows given a NULL FolderPath by the 1.4
            // step and rows inserted without a path.
            Mutex readLocationSMutex = new Mutex(false, "ReadLocationsTable");
            readLocationSMutex.WaitOne();
            string logMessage = "************** GetLocations Start **************";
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
            Hashtable[] AllLocations = null;
            try
            {
                if (!_DatabaseInitialized &&
                    !InitializeDb())
                {
                    return null;
                }
                // Open the connection if it is not already open.
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }

                // Select rows from a table.
                // Create the command.
                SqlCeCommand selectCommand = _sqlceConnectionObject.CreateCommand();

                //This Query joins two tables
                selectCommand.CommandText = "SELECT WS_LOCATION.FolderPath,WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.Matter, WS_LOCATION.DBName, WS_LOCATION.Moniker, LOC_FREQUENCY.Frequency, LOC_FREQUENCY.WeightageFactor FROM LOC_FREQUENCY, WS_LOCATION WHERE (WS_LOCATION.FolderPath IS NULL OR WS_LOCATION.FolderPath = '') AND LOC_FREQUENCY.WSLoc_ID = WS_LOCATION.WSLoc_ID ORDER BY LATime DESC";

                // Execute the command.
                SqlCeDataAdapter adapter = new SqlCeDataAdapter(selectCommand);
                DataSet oDS = new DataSet();
                adapter.Fill(oDS);
                // As in ReadLocFrequencyTable, Tables[0] always exists after Fill, and a row count
                // of zero leaves the result null.
                int numrows = oDS.Tables[0].Rows.Count;
                if (0 < numrows)
                {
                    AllLocations = new Hashtable[numrows];
                    for (int i = 0; i < numrows; i++)
                    {
                        if (null == AllLocations[i])
                        {
                            AllLocations[i] = new Hashtable();
                        }
                        AllLocations[i].Add("FolderPath", oDS.Tables[0].Rows[i]["FolderPath"].ToString());
                        AllLocations[i].Add("FolderName", oDS.Tables[0].Rows[i]["FolderName"].ToString());
                        AllLocations[i].Add("WorkspaceName", oDS.Tables[0].Rows[i]["WSName"].ToString());
                        AllLocations[i].Add("Client", oDS.Tables[0].Rows[i]["Client"].ToString());
                        AllLocations[i].Add("Matter", oDS.Tables[0].Rows[i]["Matter"].ToString());
                        AllLocations[i].Add("Database", oDS.Tables[0].Rows[i]["DBName"].ToString());
                        AllLocations[i].Add("Moniker", oDS.Tables[0].Rows[i]["Moniker"].ToString());
                        AllLocations[i].Add("Frequency", oDS.Tables[0].Rows[i]["Frequency"].ToString());
                        logMessage = "------- Return values -------";
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("FolderPath : :{0}", oDS.Tables[0].Rows[i]["FolderPath"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("FolderName : :{0}", oDS.Tables[0].Rows[i]["FolderName"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("WorkspaceName : :{0}", oDS.Tables[0].Rows[i]["WSName"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("Client : :{0}", oDS.Tables[0].Rows[i]["Client"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("Matter : :{0}", oDS.Tables[0].Rows[i]["Matter"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("Database : :{0}", oDS.Tables[0].Rows[i]["DBName"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("Moniker : :{0}", oDS.Tables[0].Rows[i]["Moniker"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                        logMessage = string.Format("Frequency : :{0}", oDS.Tables[0].Rows[i]["Frequency"].ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                    }
                }
                else
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Warning, "GetLocations - No records found...");
                }
            }
            catch (SqlCeException sqlceObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, sqlceObject.Message + " was encountered on ReadLocationsTable.");
            }
            catch (Exception excpObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, excpObject.Message + " was encountered on ReadLocationsTable.");
            }
            finally
            {
                //release the mutex so that other processes might access the database
                readLocationSMutex.ReleaseMutex();
                readLocationSMutex.Close();
            }
            logMessage = "************** GetLocations End **************";
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
            return AllLocations;
        }

        /// <summary>
        /// This function returns a bunch of locations based on email metadata.
        /// The function can be called by passing the following parameters:
        ///   1. ConversationThread
        ///   2. LuggageTag
        ///   3. Subject
        ///   4. Sender
        ///   5. FolderName
        /// </summary>
        /// <param name="htInputParams">A combination of the parameters as a Hashtable</param>
        /// <returns>A list of matched locations as Hashtable[]</returns>
        public Hashtable[] GetLocationsBasedonEmailMetaDataSearch(Hashtable htInputParams)
        {
            // Chooses the search by the per-user UseExtendedSuggestionLogic setting read in the
            // constructor: the clue-by-clue variant when it is true, the ranked single query
            // otherwise. No mutex is taken here, because each variant takes the same named one.
            if (_UseExtendedSuggestionLogic)
            {
                return GetLocationsBasedonEmailMetaDataSearch_2(htInputParams);
            }
            else
            {
                return GetLocationsBasedonEmailMetaDataSearch_1(htInputParams);
            }
        }

        /// <summary>
        /// When true, the extended search also tries the Subject clue. The constructor may
        /// overwrite this default from the machine key.
        /// </summary>
        bool IncludeSubjectForSuggestion = false;
        /// <summary>
        /// Picks the variant in GetLocationsBasedonEmailMetaDataSearch. It comes from the per-user
        /// key and stays false when that key is absent.
        /// </summary>
        bool _UseExtendedSuggestionLogic = false;
        /// <summary>
        /// When true, receiver results are sorted first by recipient position and then by last use.
        /// When false, every recipient gets the same position, so only last use orders them.
        /// </summary>
        bool ArrangeByRecipientOrder = true;

        /// <summary>
        /// Builds the SQL for one step of the extended search into QueryString, and its parameters
        /// into QueryParams; returns true only when a query was built. A string input is a receiver
        /// list and goes to PrepareQueryForReceivers. A Hashtable input is the parsed clue table
        /// and is read at the clue _QueryOrder[Index]. QueryParams is cleared first because the
        /// caller reuses one command's collection for every step.
        /// </summary>
        private bool GetQueryString(int Index, 
                                    ref object InputValues,
                                    bool SortByAccessTime,
                                    ref string QueryString,
                                    SqlCeParameterCollection QueryParams)
        {
            bool bRes = false;
            QueryString = String.Empty;
            QueryParams.Clear();
            try
            {
                if (null != InputValues)
                {
                    if (InputValues is string)
                    {
                        string sQueryValue = (InputValues as string);
                        if (!string.IsNullOrEmpty(sQueryValue))
                        {
                            QueryString = PrepareQueryForReceivers(sQueryValue);
                        }
                    }
                    else if (InputValues is Hashtable)
                    {
                        Hashtable htInputParams = (InputValues as Hashtable);

                        // A clue that is missing or empty yields no query, and the caller moves on
                        // to the next clue.
                        if ((null != htInputParams[_QueryOrder[Index]]) && (String.Empty != htInputParams[_QueryOrder[Index]].ToString()))
                        {
                            string sFragment = htInputParams[_QueryOrder[Index]].ToString();
                            if (QueryContext.Sender == (QueryContext)_QueryOrder[Index])
                            {
                                // The sender may hold several alternatives joined by '*'. For
                                // "smith*jones" the condition becomes EMAIL_METADATA.Sender LIKE
                                // @Sender0 OR EMAIL_METADATA.Sender LIKE @Sender1, with the values
                                // %smith% and %jones%.
                                string[] sCombinate = htInputParams[_QueryOrder[Index]].ToString().Split("*".ToCharArray());
                                // Each part of the sender is matched anywhere in the stored sender, as a parameter.
                                sFragment = String.Empty;
                                for (int i = 0; i < sCombinate.Length; i++)
                                {
                                    sFragment += string.Format("{0}EMAIL_METADATA.Sender LIKE @Sender{1}", (0 == i) ? String.Empty : " OR ", i);
                                    QueryParams.Add("Sender" + i, SqlDbType.NVarChar).Value = "%" + sCombinate[i] + "%";
                                }
                            }
                            // For the other clues, the parsed value, already apostrophe-doubled by
                            // ParseInputParams, is placed inside the template's quotes.
                            QueryString = String.Format(_QueryStrings[_QueryOrder[Index]].ToString(), sFragment);
                        }

                        // Sort by the last used time when requested
                        if ((String.Empty != QueryString) & SortByAccessTime)
                        {
                            // Sorts newest location first. Without sorting, rows come in whatever
                            // order the grouped query returns. Receiver queries never reach this
                            // line, because they carry their own ORDER BY.
                            QueryString = QueryString + " ORDER BY WS_LOCATION.LUTime DESC";
                        }
                    }
                    if (String.Empty != QueryString)
                    {
                        bRes = true;
                    }
                }
            }
            catch
            {
                // Any exception, such as an index beyond the end of _QueryOrder, just yields
                // false.
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Turns the caller's loose Hashtable into one keyed by QueryContext. Values are
        /// lower-cased and trimmed, and only non-empty values are added, so a missing key in the
        /// result means the clue is absent. Values that go into quoted SQL get doubled apostrophes.
        /// Sender and Receiver do not, because they reach SQL through parameters or through
        /// PrepareQueryForReceivers. Returns false only if ParsedInputs is null or something throws
        /// outside the individual reads.
        /// </summary>
        private bool ParseInputParams(ref Hashtable htInputParams, ref Hashtable ParsedInputs)
        {
            bool bRes = false;
            try
            {
                if (null != ParsedInputs)
                {
                    string ConvThread = String.Empty;
                    string Subject = String.Empty;
                    string Sender = String.Empty;
                    string LuggageTag = String.Empty;
                    string SendByCurUser = String.Empty;
                    string FolderName = String.Empty;
                    string Receiver = String.Empty;

                    // Each lookup has its own empty catch, so a value whose ToString() throws is
                    // treated as absent instead of ending the parse.
                    try
                    {
                        if (null != htInputParams["ConversationThread"])
                        {
                            ConvThread = htInputParams["ConversationThread"].ToString();
                        }
                    }
                    catch
                    {
                    }
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "ConversationThread : " + ConvThread);
                    if (String.Empty != ConvThread)
                    {
                        // The conversation id is not lower-cased, unlike the other clues, so it
                        // must match the stored Conv_ID exactly, case included.
                        ParsedInputs.Add(QueryContext.Conversation_Thread, ConvThread.Replace("'", "''"));
                    }

                    try
                    {
                        if (null != htInputParams["LuggageTag"])
                        {
                            LuggageTag = htInputParams["LuggageTag"].ToString().ToLower();
                        }
                    }
                    catch
                    {
                    }
                    LuggageTag.Trim();
                    if (!string.IsNullOrEmpty(LuggageTag))
                    {
                        ParsedInputs.Add(QueryContext.Luggage_Tag, LuggageTag.Replace("'", "''"));
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "LuggageTag : " + LuggageTag);
                    }

                    try
                    {
                        if (null != htInputParams["Subject"])
                        {
                            Subject = htInputParams["Subject"].ToString().ToLower();
                        }
                    }
                    catch
                    {
                    }
                    Subject = Subject.Trim();
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "Subject : " + Subject);
                    // Only "re:" and "fw:" are stripped here, as often as they repeat. Example:
                    // "re: fw: budget" becomes "budget".
                    if (Subject.Length > 3)
                    {
                        string sTmp = Subject.Substring(0, 3);
                        while ((sTmp == "re:") || (sTmp == "fw:"))
                        {
                            Subject = Subject.Substring(3);
                            Subject = Subject.Trim();
                            if (3 > Subject.Length)
                                break;
                            sTmp = Subject.Substring(0, 3);
                        }
                    }
                    if (String.Empty != Subject)
                    {
                        ParsedInputs.Add(QueryContext.Subject, Subject.Replace("'", "''"));
                    }

                    #region LuggageTag
                    // A tag is derived from the subject only when no LuggageTag entry was given.
                    // This also keeps the Hashtable.Add below from meeting a duplicate key.
                    if (string.IsNullOrEmpty(LuggageTag))
                    {
                        int iSubjLen = Subject.Length;
                        if (0 != iSubjLen)
                        {
                            if (Subject[iSubjLen - 1] == ']')
                            {
                                int iOpenBrace = Subject.LastIndexOf('[');
                                if (-1 != iOpenBrace)
                                {
                                    // As when storing, the bracketed text is kept only if it
                                    // contains a '.' and no space; "[ab.12]" is kept and then
                                    // compared with the stored Luggage_Tag.
                                    LuggageTag = Subject.Substring(iOpenBrace, iSubjLen - iOpenBrace);
                                    if (LuggageTag.Length > 0)
                                    {
                                        Subject = Subject.Substring(0, Subject.Length - LuggageTag.Length).Trim();
                                    }
                                    LuggageTag.Trim();
                                    // So the contents of the retrieved LuggageTag is 'LUGGATAG'.
                                    // If it has a dot (.) in it then it is not a valid LuggageTag.
                                    int index = LuggageTag.IndexOf('.');
                                    if (-1 == index)
                                    {
                                        // There was no dot so SQL query is matched.
                                        LuggageTag = string.Empty;
                                    }
                                    // Also a whitespace means its not a valid LuggageTag.
                                    index = LuggageTag.IndexOf(' ');
                                    if (-1 != index)
                                    {
                                        LuggageTag = string.Empty;
                                    }
                                }
                            }
                        }
                        if (String.Empty != LuggageTag)
                        {
                            ParsedInputs.Add(QueryContext.Luggage_Tag, LuggageTag.Replace("'", "''"));
                        }
                    }
                    #endregion

                    try
                    {
                        if (null != htInputParams["Sender"])
                        {
                            Sender = htInputParams["Sender"].ToString().ToLower();
                        }
                    }
                    catch
                    {
                    }
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "Sender : " + Sender);
                    Sender = Sender.Trim();
                    if (String.Empty != Sender)
                    {
                        // The sender is stored unescaped, because GetQueryString passes it only
                        // through LIKE parameters.
                        ParsedInputs.Add(QueryContext.Sender, Sender);
                    }
                    try
                    {
                        if (null != htInputParams["SentByCurrentUser"])
                        {
                            SendByCurUser = htInputParams["SentByCurrentUser"].ToString().ToLower();
                        }
                    }
                    catch
                    {
                    }
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "SentByCurrentUser : " + SendByCurUser);
                    SendByCurUser = SendByCurUser.Trim().ToUpper();
                    // The value is kept only when it reads true or false, in any case. The search
                    // treats anything other than TRUE as not sent by the current user.
                    if (("TRUE" == SendByCurUser) || ("FALSE" == SendByCurUser))
                    {
                        ParsedInputs.Add(QueryContext.SentByCurrentUser, SendByCurUser);
                    }

                    try
                    {
                        if (null != htInputParams["FolderName"])
                        {
                            FolderName = htInputParams["FolderName"].ToString().ToLower();
                        }
                    }
                    catch
                    {
                    }
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "FolderName : " + FolderName);
                    FolderName = FolderName.Trim();
                    if (String.Empty != FolderName)
                    {
                        ParsedInputs.Add(QueryContext.FolderName, FolderName.Replace("'", "''"));
                    }
                    try
                    {
                        if (null != htInputParams["Receiver"])
                        {
                            Receiver = htInputParams["Receiver"].ToString().ToLower();
                        }
                    }
                    catch
                    {
                    }
                    Receiver = Receiver.Trim();
                    if (String.Empty != Receiver)
                    {
                        // Only the first entry of a ';'-separated list is kept. A list that starts
                        // with ';' has index 0 and is kept whole.
                        int index = Receiver.IndexOf(';');
                        if (0 < index)//convert abc;xyz to abc
                        {
                            Receiver = Receiver.Substring(0, Receiver.IndexOf(';')).Trim();
                        }
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "Receiver : " + Receiver);
                        ParsedInputs.Add(QueryContext.Receiver, Receiver);
                    }
                    bRes = true;
                }
            }
            catch (Exception excpObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "dbAccess.ParseInputParams: EXCEPTION: " + excpObject.Message + excpObject.StackTrace);
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Builds one grouped Sender query per non-empty '|'-separated recipient, joins them with
        /// UNION, and tags each with a RECIPIENT_ORDER column. A recipient of the form a*b matches
        /// a sender containing either part; a single part matches a sender containing it. With
        /// ArrangeByRecipientOrder the tags are 1, 2, 3 and so on, and results sort by tag and then
        /// by newest LUTime. Otherwise every tag is 1 and only LUTime orders the results. Empty
        /// input returns an empty string.
        /// </summary>
        private string PrepareQueryForReceivers(string ReceiversList)
        {
            string rec_query = string.Empty;
            if (!string.IsNullOrEmpty(ReceiversList))
            {
                // Worked example: "ann*lee|bob" gives two selects. The first uses SENDER LIKE
                // '%ann%' OR SENDER LIKE '%lee%' with tag '1'; the second uses SENDER LIKE '%bob%'
                // with tag '2'.
                string[] RecipientList = ReceiversList.Split("|".ToCharArray());
                // Counts only recipients that produce a select. Skipped empty entries therefore
                // leave no gap in the tags, and UNION appears only between two selects.
                int recipient_index = 1;
                foreach (string strRecipient in RecipientList)
                {
                    string Recipient = strRecipient.Trim();
                    if (0 == Recipient.Length)
                    {
                        continue;
                    }
                    if (1 < recipient_index)
                    {
                        rec_query += " UNION ";
                    }
                    string strAdditionalLine = string.Empty;
                    string[] senders = Recipient.Split("*".ToCharArray());
                    if (2 == senders.Length && senders[0].Length != 0 && senders[1].Length != 0)
                    {
                        // Each part has its surrounding quotes removed by GetNormalizedString and
                        // its apostrophes doubled, because here the values go into the SQL text
                        // rather than into parameters.
                        strAdditionalLine = string.Format("SENDER LIKE '%{0}%' OR SENDER LIKE '%{1}%'",
                                                GetNormalizedString(senders[0]).Replace("'", "''"), GetNormalizedString(senders[1]).Replace("'", "''"));
                    }
                    else if (1 == senders.Length && senders[0].Length != 0)
                    {
                        strAdditionalLine = string.Format("SENDER LIKE '%{0}%'", GetNormalizedString(senders[0]).Replace("'", "''"));
                    }
                    int iRecipientOrderPosition = recipient_index;
                    if (ArrangeByRecipientOrder == false)
                        iRecipientOrderPosition = 1;
                    rec_query += string.Format("SELECT '{0}' AS RECIPIENT_ORDER, EMAIL_METADATA.Sender AS Clue_Value, EMAIL_METADATA.WSLoc_ID, COUNT(EMAIL_METADATA.WSLoc_ID) AS Count, 'Sender' AS Clue_Type, WS_LOCATION.LUTime, WS_LOCATION.FolderPath,WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker FROM EMAIL_METADATA INNER JOIN WS_LOCATION ON EMAIL_METADATA.WSLoc_ID = WS_LOCATION.WSLoc_ID WHERE {1} GROUP BY EMAIL_METADATA.Sender, EMAIL_METADATA.WSLoc_ID, WS_LOCATION.LUTime,WS_LOCATION.FolderPath, WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker", iRecipientOrderPosition, strAdditionalLine);
                    recipient_index++;
                }
                rec_query += " ORDER BY ";
                if (ArrangeByRecipientOrder)
                {
                    rec_query += "RECIPIENT_ORDER, ";
                }
                rec_query += "WS_LOCATION.LUTime DESC";
            }

            return rec_query;
        }

        /// <summary>
        /// Remove trailing and leading starting spaces, and remove 
        /// leading and trailing single quotes from the input string.
        /// </summary>
        /// <param name="sInput">The recipient name to normalize</param>
        /// <returns></returns>
        private string GetNormalizedString(string sInput)
        {
            // Trims the input and, when at least two characters remain, drops one leading and one
            // trailing single quote. Example: " 'ann' " gives "ann". A lone "'" is returned
            // unchanged because the length check fails.
            sInput = sInput.Trim();
            string sRes = sInput;
            if (2 <= sInput.Length)
            {
                if (sInput[0] == '\'')
                {
                    sInput = sInput.Substring(1);
                    sInput.Trim();
                }
                if (sInput[sInput.Length - 1] == '\'')
                {
                    sInput = sInput.Substring(0, sInput.Length - 1);
                    sInput.Trim();
                }
                sRes = sInput;
            }
            return sRes;
        }

        /// <summary>
        /// Parameter to GetLocationsBasedonEmailMetaDataSearch.
        /// The clues are queried one after the other in the configured order
        /// until one of them returns locations.
        /// </summary>
        /// <param name="htInputParams"></param>
        /// <returns>Hashtable array contains EMData location data</returns>
        public Hashtable[] GetLocationsBasedonEmailMetaDataSearch_2(Hashtable htInputParams)
        {
            // Extended search: parses the clues, then tries each clue in _QueryOrder and stops at
            // the first query that returns rows, without consulting later clues. Subject is
            // skipped unless IncludeSubjectForSuggestion is set. For an e-mail sent by the current
            // user, the Sender step searches stored senders for the receivers instead, and the
            // luggage-tag step is left unsorted. Returns locations deduplicated by moniker, or
            // null when nothing matched, when parsing or initialization failed, or after a logged
            // exception.
            Mutex readlocOnEMdataMutex = new Mutex(false, "GetLocOnEMData");
            readlocOnEMdataMutex.WaitOne();
            Hashtable[] foundLocations = null;

            string logMessage = "************** GetLocations Based on MetaData Start **************";
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Progress, logMessage);
            try
            {
                Hashtable htParsedInputParams = new Hashtable();
                // Parsing happens before initialization, so bad input returns null without
                // touching the database. The finally block still releases the mutex.
                if (!(ParseInputParams(ref htInputParams, ref htParsedInputParams)))
                {
                    return null;
                }
                #region DB Initialize
                if (!_DatabaseInitialized &&
                    !InitializeDb())
                {
                    return null;
                }
                // Open the connection if it is not already open.
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }
                #endregion DB Initialize

                // Select rows from a table.
                // Create the command.
                SqlCeCommand selectCommand = _sqlceConnectionObject.CreateCommand();

                // One adapter, one command and one parameter collection serve every step;
                // GetQueryString rewrites the text and the parameters each time.
                SqlCeDataAdapter adapter = new SqlCeDataAdapter(selectCommand);
                DataSet oDS = new DataSet();
                bool SentByCurrentUser = false;
                // Only the exact value "TRUE", as stored by ParseInputParams, switches to the
                // sent-item behaviour.
                if ((null != htParsedInputParams[QueryContext.SentByCurrentUser]) && ("TRUE" == htParsedInputParams[QueryContext.SentByCurrentUser].ToString()))
                {
                    SentByCurrentUser = true;
                }

                // The loop follows _QueryOrder, so a clue with a higher weight is always tried
                // before a lower one.
                for (int i = 0; i < _QueryOrder.Count; i++)
                {
                    bool SortResults = true;
                    string QueryString = string.Empty;
                    object InputParams = htParsedInputParams;
                    //Subject should get into selection only if include subject is selected in the registry
                    //IncludeSubjectForSuggestion
                    if ((QueryContext.Subject != (QueryContext)_QueryOrder[i])
                        || IncludeSubjectForSuggestion == true)
                    {
                        // The luggage-tag step is unsorted for sent items; every other step gets
                        // the ORDER BY on LUTime.
                        if (QueryContext.Luggage_Tag == (QueryContext)_QueryOrder[i])
                        {
                            if (SentByCurrentUser)
                            {
                                // do not sort - because of the required behaviour (different from the "old" GUI)
                                SortResults = false;
                            }
                            
                        }
                        if (QueryContext.Sender == (QueryContext)_QueryOrder[i])
                        {
                            // Receivers
                            if (SentByCurrentUser &&
                               (null != htParsedInputParams[QueryContext.Receiver]) &&
                               (String.Empty != htParsedInputParams[QueryContext.Receiver].ToString()))
                            {
                                // Passing the receiver string instead of the Hashtable is what
                                // makes GetQueryString build the receiver query.
                                InputParams = htParsedInputParams[QueryContext.Receiver];
                            }
                        }

                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "Query Item = " + ((QueryContext)_QueryOrder[i]).ToString());
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "SortResults = " + SortResults.ToString());
                        // A false result means the clue was absent or empty, and the loop moves on
                        // to the next clue.
                        if (GetQueryString(i, ref InputParams, SortResults, ref QueryString, selectCommand.Parameters))
                        {
                            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "sQueryString = " + QueryString);

                            selectCommand.CommandText = QueryString;
                            // Fill adds rows to the same DataSet at each step. A step is reached
                            // only when every earlier fill returned no rows, so Tables[0] holds
                            // just this step's results.
                            adapter.Fill(oDS);
                            if (0 != oDS.Tables[0].Rows.Count)
                            {
                                // The array is sized to the raw row count, but rows that share a
                                // moniker fill only one slot, so callers can find null entries at
                                // the end. For example, five rows over three monikers leave two
                                // trailing nulls.
                                foundLocations = new Hashtable[oDS.Tables[0].Rows.Count];
                                int iIndexPosition = 0;

                                foreach (DataRow selectedRow in oDS.Tables[0].Rows)
                                {
                                    PopulateReturnParamsEx(ref foundLocations, selectedRow);
                                    iIndexPosition++;
                                }
                                break;
                            }
                            else
                            {
                                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Progress, "No records found");
                            }
                        }
                        else
                        {
                            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Progress, "Could not prepare query string");
                        }
                    }
                }
            }
            catch (SqlCeException sqlceObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, sqlceObject.Message + " was encountered on GetLocationsBasedonEmailMetaDataSearch.");
            }
            catch (Exception excpObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, excpObject.Message + " was encountered on GetLocationsBasedonEmailMetaDataSearch.");
            }
            finally
            {
                readlocOnEMdataMutex.ReleaseMutex();
                readlocOnEMdataMutex.Close();
            }
            logMessage = "************** GetLocations Based on MetaData End **************";
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Progress, logMessage);

            return foundLocations;
        }

        /// <summary>
        /// Parameter to GetLocationsBasedonEmailMetaDataSearch
        /// All clues are matched exactly and the results are ranked
        /// by the configured weightage and the last used time.
        /// </summary>
        /// <param name="htInputParams"></param>
        /// <returns>Hashtable array contains EMData location data</returns>
        public Hashtable[] GetLocationsBasedonEmailMetaDataSearch_1(Hashtable htInputParams)
        {
            // Ranked search: builds one UNION query that matches the luggage tag, the conversation
            // id, the subject and the sender exactly, then ranks the locations found. A location's
            // rank is the sum of match count times clue weight over all its clues, plus the number
            // of days from a fixed base day to its LUTime, so recency raises the score. Locations
            // are returned highest rank first, one entry each. Returns an empty array when nothing
            // matches, and null on initialization failure or when an exception is logged before
            // the results are built.
            Mutex readlocOnEMdataMutex = new Mutex(false, "GetLocOnEMData");
            readlocOnEMdataMutex.WaitOne();
            Hashtable[] foundLocations = null;
            string logMessage = "************** GetLocations Based on MetaData Start **************";
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Progress, logMessage);
            try
            {
                string ConvThread = string.Empty;

                if (null != htInputParams["ConversationThread"])
                {
                    ConvThread = htInputParams["ConversationThread"].ToString();
                }
                logMessage = string.Format("ConversationThread : {0}", ConvThread);
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);

                string Subject = string.Empty;
                if (null != htInputParams["Subject"])
                {
                    Subject = htInputParams["Subject"].ToString().ToLower();
                }
                Subject = Subject.Trim();
                logMessage = string.Format("Subject : {0}", Subject);
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                // The same "re:" and "fw:" stripping as ParseInputParams, so the subject compares
                // against stored subjects stripped the same way.
                if (Subject.Length > 3)
                {
                    string sTmp = Subject.Substring(0, 3);
                    while ((sTmp == "re:") || (sTmp == "fw:"))
                    {
                        Subject = Subject.Substring(3);
                        Subject = Subject.Trim();
                        if (3 > Subject.Length)
                            break;
                        sTmp = Subject.Substring(0, 3);
                    }
                }
                #region LuggageTag
                int iSubjLen = Subject.Length;
                string LuggageTag = string.Empty;
                // The tag is split off with the same dot-and-no-space rule as
                // InsertIntoEmailMetadataTable, so the subject used in the query lacks the tag,
                // just as stored subjects do.
                if (0 != iSubjLen)
                {
                    if (Subject[iSubjLen - 1] == ']')
                    {
                        int iOpenBrace = Subject.LastIndexOf('[');
                        if (-1 != iOpenBrace)
                        {
                            LuggageTag = Subject.Substring(iOpenBrace, iSubjLen - iOpenBrace);
                            if (LuggageTag.Length > 0)
                            {
                                Subject = Subject.Substring(0, Subject.Length - LuggageTag.Length).Trim();
                            }
                            LuggageTag.Trim();
                            // So the contents of the retrieved LuggageTag is 'LUGGATAG'.
                            // If it has a dot (.) in it then it is not a valid LuggageTag.
                            int index = LuggageTag.IndexOf('.');
                            if (-1 == index)
                            {
                                // There was no dot so SQL query is matched.
                                LuggageTag = string.Empty;
                            }
                            // Also a whitespace means its not a valid LuggageTag.
                            index = LuggageTag.IndexOf(' ');
                            if (-1 != index)
                            {
                                LuggageTag = string.Empty;
                            }
                        }
                    }
                }
                #endregion

                // Here the sender is compared exactly, unlike the LIKE matching of the extended
                // search, and '*' alternatives are not split.
                string Sender = string.Empty;
                try
                {
                    if (null != htInputParams["Sender"])
                    {
                        Sender = htInputParams["Sender"].ToString().ToLower();
                    }
                }
                catch
                {
                }
                logMessage = string.Format("Sender : {0}", Sender);
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
                Sender = Sender.Trim();

                #region DB Initialize
                if (!_DatabaseInitialized &&
                    !InitializeDb())
                {
                    return null;
                }
                // Open the connection if it is not already open.
                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }
                #endregion DB Initialize

                // Select rows from a table.
                // Create the command.
                SqlCeCommand selectCommand = _sqlceConnectionObject.CreateCommand();

                // An empty clue still produces its select, comparing against '', so it can match
                // rows stored with an empty value. The final ORDER BY on WSLoc_ID puts all rows of
                // one location next to each other, which the ranking loop below depends on.
                selectCommand.CommandText = string.Format("SELECT EMAIL_METADATA.Luggage_Tag AS Clue_Value, EMAIL_METADATA.WSLoc_ID, COUNT(EMAIL_METADATA.WSLoc_ID) AS Count, 'LuggageTag' AS Clue_Type, WS_LOCATION.LUTime, WS_LOCATION.FolderPath, WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker FROM EMAIL_METADATA INNER JOIN WS_LOCATION ON EMAIL_METADATA.WSLoc_ID = WS_LOCATION.WSLoc_ID WHERE (EMAIL_METADATA.Luggage_Tag = '{0}') GROUP BY EMAIL_METADATA.Luggage_Tag, EMAIL_METADATA.WSLoc_ID, WS_LOCATION.LUTime, WS_LOCATION.FolderPath, WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker UNION SELECT EMAIL_METADATA_1.Conv_ID AS Clue_Value, EMAIL_METADATA_1.WSLoc_ID, COUNT(EMAIL_METADATA_1.WSLoc_ID) AS Count, 'ConvID' AS Clue_Type, WS_LOCATION_1.LUTime, WS_LOCATION_1.FolderPath, WS_LOCATION_1.FolderName, WS_LOCATION_1.WSName, WS_LOCATION_1.Client, WS_LOCATION_1.DBName, WS_LOCATION_1.Matter, WS_LOCATION_1.Moniker FROM EMAIL_METADATA AS EMAIL_METADATA_1 INNER JOIN WS_LOCATION AS WS_LOCATION_1 ON EMAIL_METADATA_1.WSLoc_ID = WS_LOCATION_1.WSLoc_ID WHERE (EMAIL_METADATA_1.Conv_ID = '{1}') GROUP BY EMAIL_METADATA_1.Conv_ID, EMAIL_METADATA_1.WSLoc_ID, WS_LOCATION_1.LUTime, WS_LOCATION_1.FolderPath, WS_LOCATION_1.FolderName, WS_LOCATION_1.WSName, WS_LOCATION_1.Client, WS_LOCATION_1.DBName, WS_LOCATION_1.Matter, WS_LOCATION_1.Moniker UNION SELECT EMAIL_METADATA_1.Subject AS Clue_Value, EMAIL_METADATA_1.WSLoc_ID, COUNT(EMAIL_METADATA_1.WSLoc_ID) AS Count, 'Subject' AS Clue_Type, WS_LOCATION_1.LUTime, WS_LOCATION_1.FolderPath, WS_LOCATION_1.FolderName, WS_LOCATION_1.WSName, WS_LOCATION_1.Client, WS_LOCATION_1.DBName, WS_LOCATION_1.Matter, WS_LOCATION_1.Moniker FROM EMAIL_METADATA AS EMAIL_METADATA_1 INNER JOIN WS_LOCATION AS WS_LOCATION_1 ON EMAIL_METADATA_1.WSLoc_ID = WS_LOCATION_1.WSLoc_ID WHERE (EMAIL_METADATA_1.Subject = '{2}') GROUP BY EMAIL_METADATA_1.Subject, EMAIL_METADATA_1.WSLoc_ID, WS_LOCATION_1.LUTime, WS_LOCATION_1.FolderPath, WS_LOCATION_1.FolderName, WS_LOCATION_1.WSName, WS_LOCATION_1.Client, WS_LOCATION_1.DBName, WS_LOCATION_1.Matter, WS_LOCATION_1.Moniker UNION SELECT EMAIL_METADATA_1.Sender AS Clue_Value, EMAIL_METADATA_1.WSLoc_ID, COUNT(EMAIL_METADATA_1.WSLoc_ID) AS Count, 'Sender' AS Clue_Type, WS_LOCATION_1.LUTime, WS_LOCATION_1.FolderPath, WS_LOCATION_1.FolderName, WS_LOCATION_1.WSName, WS_LOCATION_1.Client, WS_LOCATION_1.DBName, WS_LOCATION_1.Matter, WS_LOCATION_1.Moniker FROM EMAIL_METADATA AS EMAIL_METADATA_1 INNER JOIN WS_LOCATION AS WS_LOCATION_1 ON EMAIL_METADATA_1.WSLoc_ID = WS_LOCATION_1.WSLoc_ID WHERE (EMAIL_METADATA_1.Sender = '{3}') GROUP BY EMAIL_METADATA_1.Sender, EMAIL_METADATA_1.WSLoc_ID, WS_LOCATION_1.LUTime, WS_LOCATION_1.FolderPath, WS_LOCATION_1.FolderName, WS_LOCATION_1.WSName, WS_LOCATION_1.Client, WS_LOCATION_1.DBName, WS_LOCATION_1.Matter, WS_LOCATION_1.Moniker ORDER BY EMAIL_METADATA.WSLoc_ID", LuggageTag.Replace("'", "''"), ConvThread.Replace("'", "''"), Subject.Replace("'", "''"), Sender.Replace("'", "''"));

                // Execute the command.
                SqlCeDataAdapter adapter = new SqlCeDataAdapter(selectCommand);
                DataSet tDs = new DataSet();
                adapter.Fill(tDs);
                // Default weights for this variant: luggage tag 32, conversation 16, subject 4,
                // sender 1. A registry value replaces a default only when it is greater than 0; a
                // missing value reads as 0 and keeps the default. In FillQueryOrder the sender and
                // subject defaults are the other way round.
                int iPrefLT = 32;
                int iPrefCV = 16;
                int iPrefSS = 1;
                int iPrefSJ = 4;

                RegistryKey oResKeyEFS = Registry.LocalMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\ZalneLio\Weightage");
                if (oResKeyEFS != null)
                {
                    int iW = Convert.ToInt32(oResKeyEFS.GetValue("Luggage_Tag"));
                    if (0 < iW)
                    {
                        iPrefLT = iW;
                    }

                    iW = Convert.ToInt32(oResKeyEFS.GetValue("Conversation_Thread"));
                    if (0 < iW)
                    {
                        iPrefCV = iW;
                    }

                    iW = Convert.ToInt32(oResKeyEFS.GetValue("Subject"));
                    if (0 < iW)
                    {
                        iPrefSJ = iW;
                    }

                    iW = Convert.ToInt32(oResKeyEFS.GetValue("Sender"));
                    if (0 < iW)
                    {
                        iPrefSS = iW;
                    }
                }


                // Ranking algorithm
                DataTable Later_DT = new DataTable();

                DataColumn Later_DT_WS_LOC_ID = new DataColumn("WSLoc_ID", System.Type.GetType("System.String"));
                DataColumn Later_DT_RANK = new DataColumn("Rank", System.Type.GetType("System.Int64"));
                Later_DT.Columns.Add(Later_DT_WS_LOC_ID);
                Later_DT.Columns.Add(Later_DT_RANK);
                string WS_LOC_ID_Local = string.Empty;
                long RANK = 0;
                DataRow newRow = null;

                // Rows arrive grouped by location. A change of WSLoc_ID closes the previous
                // location's ranking row and starts a new one.
                foreach (DataRow selectedRow in tDs.Tables[0].Rows)
                {
                    string WS_LOC_ID = selectedRow["WSLoc_ID"].ToString();
                    int MatchCount = Convert.ToInt32(selectedRow["Count"].ToString());
                    int MatchWheightage = 0;
                    switch (selectedRow["Clue_Type"].ToString())
                    {
                        case "LuggageTag":
                            MatchWheightage = iPrefLT;
                            break;
                        case "ConvID":
                            MatchWheightage = iPrefCV;
                            break;
                        case "Subject":
                            MatchWheightage = iPrefSJ;
                            break;
                        case "Sender":
                            MatchWheightage = iPrefSS;
                            break;
                        default:
                            break;
                    }
                    // LUTime is parsed from its string form; it feeds the recency part of the
                    // rank.
                    DateTime time = Convert.ToDateTime(selectedRow["LUTime"].ToString());
                    if (WS_LOC_ID_Local != WS_LOC_ID)
                    {
                        if (null != newRow)
                        {
                            Later_DT.Rows.Add(newRow);
                            newRow = null;
                        }

                        // Calculate a fool proof DateTime assuming that 2000/1/1:00:00:00 was the starting point...
                        DateTime AppReadableDate = new DateTime(2000, 1, 1);
                        TimeSpan AppReadableDelta = time - AppReadableDate;

                        //Prefix age with its weightage and later with its priority
                        RANK = (long)(MatchCount * MatchWheightage) + AppReadableDelta.Days;

                        // Worked example: a location with 2 luggage-tag matches at weight 32 and 3
                        // sender matches at weight 1, last used 60 days after the base day, ranks
                        // 2·32 + 60 + 3·1 = 127. The day count is added only once, from the
                        // location's first row.
                        newRow = Later_DT.NewRow();
                        newRow["WSLoc_ID"] = WS_LOC_ID;
                        newRow["Rank"] = RANK;
                        WS_LOC_ID_Local = WS_LOC_ID;
                    }
                    else
                    {
                        // Further clue rows of the same location add only their count times
                        // weight.
                        RANK += (MatchCount * MatchWheightage);
                        if (null != newRow)
                        {
                            newRow["Rank"] = RANK;
                        }
                    }
                }

                // The last location is added after the loop, because no id change follows it.
                if (null != newRow)
                {
                    Later_DT.Rows.Add(newRow);
                }


                // Only ranks of zero or more are kept, sorted descending. A negative rank can
                // arise only when LUTime lies before the base day with few matches.
                DataRow[] foundrows = Later_DT.Select("Rank >= " + 0 + " ", "Rank DESC");
                foundLocations = new Hashtable[foundrows.Length];
                int iCounter = 0;

                if (0 != foundrows.Length)
                {
                    DataRow[] resultsRow1 = null;

                    foreach (DataRow selectedRow in foundrows)
                    {
                        string WS_LOC_ID = selectedRow["WSLoc_ID"].ToString();

                        // The first raw row of the location supplies the returned details. All
                        // rows of one location carry the same location columns because the query
                        // groups by them.
                        string sSelectString = string.Format("WSLoc_ID IN ({0})", WS_LOC_ID);
                        resultsRow1 = tDs.Tables[0].Select(sSelectString);

                        foundLocations[iCounter] = new Hashtable();
                        PopulateReturnParams(foundLocations[iCounter], resultsRow1[0]);
                        iCounter++;
                    }
                }
                else
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Warning, "GetLocationsBasedonEmailMetaDataSearch - No records found...");
                }
            }
            catch (SqlCeException sqlceObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, sqlceObject.Message + " was encountered on GetLocationsBasedonEmailMetaDataSearch.");
            }
            catch (Exception excpObject)
            {
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, excpObject.Message + " was encountered on GetLocationsBasedonEmailMetaDataSearch.");
            }
            finally
            {
                readlocOnEMdataMutex.ReleaseMutex();
                readlocOnEMdataMutex.Close();
            }
            logMessage = "************** GetLocations Based on MetaData End **************";
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Progress, logMessage);

            return foundLocations;
        }

        /// <summary>
        /// Adds the row's location to the first empty slot of AllLocations, unless an earlier slot
        /// already holds the same moniker, compared without regard to case. An entry whose stored
        /// moniker is empty never counts as a match. Slots fill from the front, so the first null
        /// slot ends the scan. The array needs a free slot whenever a new moniker arrives; the
        /// caller sizes it to the row count, which guarantees one.
        /// </summary>
        private void PopulateReturnParamsEx(ref Hashtable[] AllLocations, DataRow selectedRow)
        {
            String sMoniker = selectedRow["Moniker"].ToString();

            int nSize = AllLocations.Length;
            bool bFound = false;
            int i = 0;
            for (; i < nSize; i++)
            {
                Hashtable htLastFolder = AllLocations[i];
                if (null == htLastFolder)
                {
                    break;
                }
                string sLastMoniker = htLastFolder["Moniker"].ToString();
                if (
                    (!String.IsNullOrEmpty(sLastMoniker))
                    &&
                    (string.Compare(sLastMoniker, sMoniker, true) == 0))
                {
                    bFound = true;
                    break;
                }
            }

            if (!bFound)
            {
                AllLocations[i] = new Hashtable();
                PopulateReturnParams(AllLocations[i], selectedRow);
            }
        }

        /// <summary>
        /// Logs the location details, then copies seven columns into htLocationDetail under the
        /// keys that callers read. Hashtable.Add throws on an existing key, so the table passed in
        /// must be new; both callers create it just before the call.
        /// </summary>
        private void PopulateReturnParams(Hashtable htLocationDetail, DataRow selectedRow)
        {
            string logMessage = "------- Return values -------";
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
            logMessage = string.Format("FolderName : {0}", selectedRow["FolderName"].ToString());
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
            logMessage = string.Format("WorkspaceName : {0}", selectedRow["WSName"].ToString());
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
            logMessage = string.Format("Client : {0}", selectedRow["Client"].ToString());
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
            logMessage = string.Format("Matter : {0}", selectedRow["Matter"].ToString());
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
            logMessage = string.Format("Database : {0}", selectedRow["DBName"].ToString());
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
            logMessage = string.Format("Moniker : {0}", selectedRow["Moniker"].ToString());
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);
            logMessage = string.Format("FolderPath : {0}", selectedRow["FolderPath"].ToString());
            _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, logMessage);

            htLocationDetail.Add("FolderName", selectedRow["FolderName"].ToString());
            htLocationDetail.Add("WorkspaceName", selectedRow["WSName"].ToString());
            htLocationDetail.Add("Client", selectedRow["Client"].ToString());
            htLocationDetail.Add("Matter", selectedRow["Matter"].ToString());
            htLocationDetail.Add("Database", selectedRow["DBName"].ToString());
            htLocationDetail.Add("Moniker", selectedRow["Moniker"].ToString());
            htLocationDetail.Add("FolderPath", selectedRow["FolderPath"].ToString());
        }

        /// <summary>
        /// This function is used to remove the last suggestion from the
        /// local db. 
        /// </summary>
        /// <param name="htParams"></param>
        /// <returns>RowsAffected</returns>
        public int RemoveSuggestion(ref Hashtable htParams)
        {
            // Deletes the stored e-mail metadata for one folder and leaves its WS_LOCATION row in
            // place. Without a Moniker, only Database and FolderID are required. With a Moniker,
            // ConversationThread, Database, WorkspaceName, FolderName and FolderID must all be
            // non-empty. Returns -1 for invalid input, failed initialization or a general
            // exception, the SQL Server Compact native error number for a SqlCeException, and the
            // number of deleted rows otherwise.
            int iRowsAffected = -1;
            Mutex mRemSugMutex = null;

            try
            {
                mRemSugMutex = new Mutex(false, "DBAccess.RemoveSuggestion");
                mRemSugMutex.WaitOne();
                bool bMoniTested = false;

                string WSName = "";
                string FolderName = "";
                string ConvId = "";
                string dbName = "";
                string FolderId = "";

                // The (string) casts throw for values that are not strings. That lands in the
                // general catch and gives -1.
                string Moniker = (string)htParams[("Moniker")];
                if ((null == Moniker) || (string.Empty == Moniker))
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "RemoveSuggestion: Invalid input (Moniker)");

                    dbName = (string)htParams["Database"];
                    if ((null == dbName) || (string.Empty == dbName))
                    {
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "RemoveSuggestion: Invalid input (Database)");
                        // Hurried Exit
                        return iRowsAffected;
                    }
                    FolderId = (string)htParams[("FolderID")];
                    if ((null == FolderId) || (string.Empty == FolderId))
                    {
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "RemoveSuggestion: Invalid input (FolderID)");
                        // Hurried Exit
                        return iRowsAffected;
                    }
                    bMoniTested = true;
                }
                if (!bMoniTested)
                {
                    ConvId = (string)htParams[("ConversationThread")];
                    if ((null == ConvId) || (string.Empty == ConvId))
                    {
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "RemoveSuggestion: Invalid input (ConversationThread)");
                        return iRowsAffected;
                    }

                    dbName = (string)htParams["Database"];
                    if ((null == dbName) || (string.Empty == dbName))
                    {
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "RemoveSuggestion: Invalid input (Database)");
                        // Hurried Exit
                        return iRowsAffected;
                    }

                    WSName = (string)htParams[("WorkspaceName")];
                    if ((null == WSName) || (string.Empty == WSName))
                    {
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "RemoveSuggestion: Invalid input (WorkSpaceName)");
                        // Hurried Exit
                        return iRowsAffected;
                    }

                    FolderName = (string)htParams[("FolderName")];
                    if ((null == FolderName) || (string.Empty == FolderName))
                    {
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "RemoveSuggestion: Invalid input (FolderName)");
                        // Hurried Exit
                        return iRowsAffected;
                    }

                    FolderId = (string)htParams[("FolderID")];
                    if ((null == FolderId) || (string.Empty == FolderId))
                    {
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "RemoveSuggestion: Invalid input (FolderID)");
                        // Hurried Exit
                        return iRowsAffected;
                    }
                }

                if (!_DatabaseInitialized &&
                    !InitializeDb())
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "RemoveSuggestion: Failed to initialize db");
                    // Hurried Exit
                    return iRowsAffected;
                }

                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                    // The state is checked again after Open, and a connection that is still closed
                    // ends the call with -1.
                    if (ConnectionState.Closed == _sqlceConnectionObject.State)
                    {
                        _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "RemoveSuggestion: Failed to open SQL connection");
                        // Hurried Exit
                        return iRowsAffected;
                    }
                }

                /* Replace <> from the thread-index */
                ConvId = ConvId.Replace("<", "").Replace(">", "");

                /* Handle quotations inside WorkspaceName, FolderName */
                WSName = WSName.Replace("'", "''");
                FolderName = FolderName.Replace("'", "''");

                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "RemoveSuggestion: Moniker: " + Moniker);
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "RemoveSuggestion: ConversationThread: " + ConvId);
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "RemoveSuggestion: Database: " + dbName);
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "RemoveSuggestion: FolderID: " + FolderId);

                // Only Database and FolderID reach the query. It removes the metadata of every
                // location in that database whose moniker ends with a comma, the FolderID and a
                // colon; for example, FolderID 42 gives the pattern '%,42:'.
                SqlCeCommand deleteCommand = _sqlceConnectionObject.CreateCommand();
                /* Query to remove the metadata entries of the folder */
                deleteCommand.CommandText = string.Format("DELETE FROM " +
                        "EMAIL_METADATA " +
                        "WHERE (WSLoc_ID IN " +
                        "(SELECT WSLoc_ID FROM WS_LOCATION " +
                        "WHERE (DbName = '{0}') AND (Moniker LIKE '%,{1}:'))) ", dbName.Replace("'", "''"), FolderId.Replace("'", "''"));
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "RemoveSuggestion : Query :: " + deleteCommand.CommandText);
                iRowsAffected = deleteCommand.ExecuteNonQuery();
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "RemoveSuggestion: " + iRowsAffected + " rows affected");
            }
            catch (SqlCeException sqlceException)
            {
                iRowsAffected = sqlceException.NativeError;
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "SQLCeException at RemoveSuggestion: " + sqlceException.Message + sqlceException.StackTrace);
            }
            catch (Exception exception)
            {
                iRowsAffected = -1;
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "Exception at RemoveSuggestion: " + exception.Message + exception.StackTrace);
            }
            finally
            {
                // The connection can still be null here when initialization never created it,
                // hence the check before closing.
                if (null != _sqlceConnectionObject)
                {
                    _sqlceConnectionObject.Close();
                }
                if (null != mRemSugMutex)
                {
                    mRemSugMutex.ReleaseMutex();
                    mRemSugMutex.Close();
                    mRemSugMutex = null;
                }
            }
            return iRowsAffected;
        }

        /// <summary>
        /// This function updates a folder's workspace name, folder name, 
        /// matter and client in the zalnelio DB.
        /// </summary>
        /// <param name="htParams"></param>
        /// <returns></returns>
        public bool UpdateLocation(ref Hashtable htParams)
        {
            // Finds the location by moniker and overwrites its Client, Matter, WorkspaceName,
            // FolderName and FolderPath in a serializable transaction, leaving Frequency, the
            // times and User_Hits alone. All five keys must be present, because each is read with
            // ToString() and a missing one throws into the catch. Returns true only after the
            // commit. Returns false for a missing or unknown moniker, failed initialization, or a
            // logged exception.
            bool bSuccess = false;
            Mutex mUpdMutex = new Mutex(false, "UpdateLocation");
            SqlCeTransaction oTransaction = null;
            SqlCeCommand oSelCmd = null;
            try
            {
                mUpdMutex.WaitOne();
                if (!_DatabaseInitialized &&
                    !InitializeDb())
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "UpdateLocation: DB not initialized");
                    return bSuccess;
                }

                if (ConnectionState.Closed == _sqlceConnectionObject.State)
                {
                    _sqlceConnectionObject.Open();
                }
                if ((null == htParams["Moniker"]) || (htParams["Moniker"]).ToString().Length == 0)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "UpdateLocation: Moniker is null or empty.");
                    return bSuccess;
                }

                // Create the command.
                oSelCmd = _sqlceConnectionObject.CreateCommand();
                oSelCmd.CommandText = "SELECT WSLoc_ID, Frequency, FUTime FROM WS_LOCATION WHERE Moniker = '" + (htParams["Moniker"]).ToString().Replace("'", "''") + "'";
                SqlCeDataReader rdrObj = oSelCmd.ExecuteReader();
                string LocationID = string.Empty;
                // When several rows share the moniker, the id of the last row read is used.
                while (rdrObj.Read())
                {
                    LocationID = rdrObj["WSLoc_ID"].ToString();
                }
                if (0 == LocationID.Length)
                {
                    _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "UpdateLocation: No location for the moniker found for update.");
                    return bSuccess;
                }

                // Apostrophes are doubled because every value is concatenated into quoted SQL
                // text.
                string Client = (htParams["Client"]).ToString().Replace("'", "''");
                string Matter = (htParams["Matter"]).ToString().Replace("'", "''");
                string WorkSpaceName = (htParams["WorkspaceName"]).ToString().Replace("'", "''");
                string FolderName = (htParams["FolderName"]).ToString().Replace("'", "''");
                string FolderPath = (htParams["FolderPath"]).ToString().Replace("'", "''");
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "UpdateLocation: Updating with Client = " + Client + ", Matter = " + Matter + ", WorkSpaceName = " + WorkSpaceName + ", FolderName = " + FolderName);
                oSelCmd = _sqlceConnectionObject.CreateCommand();
                oSelCmd.CommandText = "UPDATE WS_LOCATION SET Client = '" + Client + "', Matter = '" + Matter + "', WSName = '" + WorkSpaceName + "', FolderName = '" + FolderName + "', FolderPath = '" + FolderPath + "' WHERE (WSLoc_ID = '" + LocationID + "')";

                // The transaction wraps only the single UPDATE; the lookup above runs outside it.
                oTransaction = _sqlceConnectionObject.BeginTransaction(System.Data.IsolationLevel.Serializable);
                oSelCmd.Transaction = oTransaction;
                int iRowsAffected = oSelCmd.ExecuteNonQuery();
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Logging, "UpdateLocation: ExecuteNonQuery returned " + iRowsAffected);

                oSelCmd.Transaction.Commit();
                bSuccess = true;
            }
            catch (SqlCeException sqlceObject)
            {
                // oTransaction is set only once BeginTransaction has run, so a failure during the
                // lookup skips the rollback.
                if (null != oTransaction)
                {
                    oSelCmd.Transaction.Rollback();
                }
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateLocation: " + sqlceObject.Message + " " + oSelCmd.CommandText);
                bSuccess = false;
            }
            catch (Exception excpObject)
            {
                if (null != oTransaction)
                {
                    oSelCmd.Transaction.Rollback();
                }
                _dbAccessLog.WriteLog(DbAccessLog.LogSeverityLevel.Error, "UpdateLocation: " + excpObject.Message + " " + oSelCmd.CommandText);
                bSuccess = false;
            }
            finally
            {
                // The early returns above sit inside the try, so the mutex is released on those
                // paths too.
                mUpdMutex.ReleaseMutex();
                mUpdMutex.Close();
            }
            return bSuccess;
        }
	}
}
