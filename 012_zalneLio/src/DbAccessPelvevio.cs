/*
 * Keeps a password-protected SQL Server Compact file that records which locations items were filed
 * to, together with their luggage tags, conversation ids and actor addresses, and suggests earlier
 * locations for a new item. The first public call that needs data runs InitializeDb, which either
 * creates the file and its tables or opens an existing file, upgrades it, trims it by age and
 * shrinks it. InsertIntoLocationsTable writes a location and its links.
 * GetLocationsBasedonEmailMetaDataSearch tries the lookups in the order FillQueryOrder built from
 * registry weights and keeps the first that returns rows. Public calls that touch rows hold a
 * named mutex and open the one shared connection, closing it in finally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;
using System.Threading;
using Microsoft.Win32;

namespace zalneLio
{
    /// <summary>
    /// Only _TruncateHistory is static. Everything else, including the connection and the search
    /// order, belongs to the instance, so separate instances share only that flag, the database
    /// file and the mutex names. No setup call is needed: each public method that reads or writes
    /// rows initializes the database itself while _DatabaseInitialized is false.
    /// </summary>
    class DbAccessPelvevio
    {
        /// <summary>
        /// The single connection behind every query in the class. InitializeDb creates it, so it is
        /// null until initialization has reached that point. Methods open it when they find it
        /// closed and close it again before they return, so it is normally closed between public
        /// calls.
        /// </summary>
        private SqlCeConnection _sqlceConnectionObject;

        // Check Flag if the Database has been opened or not
        private bool _DatabaseInitialized;

        // Databse Password
        private const string DBpassword = "PLACEHOLDER_PASSWORD;";

        // Eff Registry key
        private const string EFSRegKey = "Software\\Jaldenex\\WorkSite\\8.0\\ZalneLio";

        // Define Query Contexts
        private enum QueryContext
        {
            /// <summary>
            /// Zero value. FillQueryOrder never adds it to the search order, so no query ever runs
            /// for it.
            /// </summary>
            None = 0,
            /// <summary>
            /// Each member keys the normalized input values that ParseInputParams stores.
            /// Luggage_Tag, Conversation_Thread and Sender also key the SQL templates in
            /// _QueryStrings.
            /// </summary>
            Luggage_Tag = 1,
            Conversation_Thread = 2,
            Sender = 3,
            /// <summary>
            /// Subject can be placed in the search order by FillQueryOrder, but it has no template
            /// in _QueryStrings, and the search skips it unless IncludeSubjectForSuggestion is set.
            /// </summary>
            Subject = 4,
            /// <summary>
            /// Stored only when the input reads true or false in any letter case. It does not run a
            /// query of its own; it changes how the luggage and sender lookups behave.
            /// </summary>
            SentByCurrentUser = 5,
            /// <summary>
            /// ParseInputParams fills this entry, but FillQueryOrder places only the luggage,
            /// conversation, subject and sender contexts in the search order.
            /// </summary>
            FolderName = 6,
            /// <summary>
            /// Holds the same lowercased actor string as Sender. When the item was sent by the
            /// current user, the sender lookup uses this entry instead.
            /// </summary>
            Receiver = 7
        }

        /// <summary>
        /// The contexts in the order the search tries them, built once in the constructor by
        /// FillQueryOrder. Entries are boxed QueryContext values. Each context appears at most
        /// once, and there are fewer than four entries when a weight is disabled.
        /// </summary>
        private ArrayList _QueryOrder = new ArrayList(4);
        /// <summary>
        /// SQL templates keyed by QueryContext. Their {0} and {1} placeholders are filled with
        /// string.Format in GetQueryString and PrepareQueryForReceiversEx. Values are inserted as
        /// text, so callers pass them with single quotes already doubled.
        /// </summary>
        private Hashtable _QueryStrings = new Hashtable(4);

        // dbAccessLog Object - for creating all files logs
        private DbAccessLog _dbAccessLog;

        // Number Format
        private NumberFormatInfo _info;

        // Flag if the query needs to be formed as per the Extended Suggestion Logic.
        private bool _UseExtendedSuggestionLogic;

        /// <summary>
        /// Only PrepareQueryForReceivers reads this flag. When it is true, each receiver's rows
        /// carry that receiver's position, and the final ORDER BY sorts on that position first.
        /// </summary>
        private bool ArrangeByRecipientOrder = true;
        /// <summary>
        /// When false, GetLocationsBasedonEmailMetaDataSearch_2 skips the Subject context even if
        /// FillQueryOrder placed it in _QueryOrder.
        /// </summary>
        private bool IncludeSubjectForSuggestion;

        /// <summary>
        /// Static, so once one instance finds nothing left to remove by age, no instance in the
        /// process runs the age-based delete during initialization again.
        /// </summary>
        private static Boolean _TruncateHistory = true;

        /// <summary>
        /// Counts the rows passed to PopulateReturnParams in the current search, so that only the
        /// first few rows are written to the log. It is reset to 1 at the start of each search.
        /// </summary>
        private int m_nResultCount = 1;

        /// <summary>
        /// Constructor for DbAccessPelvevio
        /// </summary>
        public DbAccessPelvevio()
        {
            // Create the logger
            CreateLogger();

            // Create number nformat info
            _info = new NumberFormatInfo();
            // The schema version is stored as text such as 1.4. A fixed '.' separator lets
            // GetDBSchemaVersion parse it the same way under any current culture; a culture that
            // uses ',' would otherwise fail to read 1.4.
            _info.NumberDecimalSeparator = ".";

            // Check if extended suggestion logic is to be used
            RegistryKey keyEfs = Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\EMM\\Config");
            // The per-user configuration key is optional. When it is missing, the flag keeps its
            // default of false.
            if (null != keyEfs)
            {
                // The fallback is the text False. Convert.ToBoolean accepts either a stored string
                // such as True or a number, where any non-zero value counts as true.
                _UseExtendedSuggestionLogic = Convert.ToBoolean(keyEfs.GetValue("UseExtendedSuggestionLogic", bool.FalseString));
            }

            // The two suggestion switches come from the machine-wide EFSRegKey instead of the
            // per-user key, so they apply to every user of the computer.
            keyEfs = Registry.LocalMachine.OpenSubKey(EFSRegKey);
            if (null != keyEfs)
            {
                // A missing value falls back to 1, which converts to true. A stored 0 turns
                // ordering by recipient position off.
                ArrangeByRecipientOrder = Convert.ToBoolean(keyEfs.GetValue("ArrangeByRecipientOrder", 1));
                // A missing value falls back to 0, so the Subject context stays disabled unless
                // the key holds a non-zero value.
                IncludeSubjectForSuggestion = Convert.ToBoolean(keyEfs.GetValue("IncludeSubjectForSuggestion", 0));
            }

            // Set up the query strings
            string strLuggageQueryString =
                "SELECT Locations.Luggage AS Clue_Value, Locations.SID AS LocationId, 1 AS Count, 'LuggageTag' AS Clue_Type, Locations.FiledTime, Locations.FolderPath,LOCATIONS.FolderName, LOCATIONS.WSName, LOCATIONS.Client, LOCATIONS.DBName, LOCATIONS.Matter, LOCATIONS.Moniker FROM LOCATIONS WHERE (LOCATIONS.Luggage = '{0}') ";
            // Each template returns the location columns PopulateReturnParams reads. The luggage
            // template above matches LOCATIONS rows by their Luggage value. This conversation
            // template joins CONVERSATIONS to LOCATIONS through the link table and matches the
            // conversation id given as {0}.
            string strConvQueryString =
                "SELECT distinct Conversations.Conversation AS Clue_Value, Conversations_locations.LocationId, 1 AS Count, 'ConvID' AS Clue_Type, LOCATIONS.FiledTime, LOCATIONS.FolderPath,LOCATIONS.FolderName, LOCATIONS.WSName, LOCATIONS.Client, LOCATIONS.DBName, LOCATIONS.Matter, LOCATIONS.Moniker FROM LOCATIONS, Conversations, Conversations_locations where conversations.SID = conversations_locations.ConversationId and conversations_locations.LocationId = locations.sid and (CONVERSATIONS.Conversation = '{0}')";
            // The sender template takes two arguments: {0} becomes the constant 1 reported as
            // RECIPIENT_ORDER, and {1} becomes an ACTORS.Address condition built by GetQueryString
            // or PrepareQueryForReceiversEx. Only this template selects Address, which
            // PopulateReturnParams stores under the key Actor.
            string strSenderQueryString =
                "SELECT distinct '{0}' AS RECIPIENT_ORDER, Actors.Address, actors_Locations.locationId, 1 AS Count, LOCATIONS.FiledTime, LOCATIONS.FolderPath,LOCATIONS.FolderName, LOCATIONS.WSName, LOCATIONS.Client, LOCATIONS.DBName, LOCATIONS.Matter, LOCATIONS.Moniker FROM Actors, Actors_locations, Locations where Actors.sid = actors_locations.actorId and locations.sid = actors_locations.locationId and ({1})";

            // Only three contexts get a template. Subject, SentByCurrentUser, FolderName and
            // Receiver have none, and a lookup for them returns null.
            _QueryStrings.Add(QueryContext.Luggage_Tag, strLuggageQueryString);
            _QueryStrings.Add(QueryContext.Conversation_Thread, strConvQueryString);
            _QueryStrings.Add(QueryContext.Sender, strSenderQueryString);
            // Must run after CreateLogger. FillQueryOrder writes the chosen weights to
            // _dbAccessLog, and without a logger that write would throw, and the method's catch
            // would return false after the order was already built.
            FillQueryOrder();

        }

        /// <summary>
        /// Turns four registry weights into the search order. The defaults are 32 for luggage tag,
        /// 16 for conversation, 4 for sender and 1 for subject, which gives that order. Only the
        /// exact values 32, 16, 4 and 1 place a context. Zero, a negative number or any other value
        /// leaves the context out. Example: Sender=32 and Luggage_Tag=8, with the others unset,
        /// gives Sender, Conversation_Thread, Subject.
        /// </summary>
        private bool FillQueryOrder()
        {
            bool bRetVal = false;

            try
            {
                int w_lugtag = 32;
                int w_convid = 16;
                int w_sender = 4;
                int w_subject = 1;
                // The weights sit in a Weightage subkey below the machine-wide EFSRegKey path.
                // Without that subkey, all four defaults stand.
                RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\ZalneLio\\Weightage");
                if (key != null)
                {
                    object tmpV = key.GetValue("Luggage_Tag");
                    // A missing value keeps the default. A present value replaces it, and anything
                    // not above zero becomes 0, which matches none of the levels below. A value
                    // that cannot convert to an integer throws before anything is added, leaving
                    // _QueryOrder empty, so every search then returns null.
                    int tmp = Convert.ToInt32(tmpV == null ? w_lugtag : tmpV);
                    if (0 < tmp)
                    {
                        w_lugtag = tmp;
                    }
                    else
                    {
                        w_lugtag = 0;
                    }
                    tmpV = key.GetValue("Conversation_Thread");
                    tmp = Convert.ToInt32(tmpV == null ? w_convid : tmpV);
                    if (0 < tmp)
                    {
                        w_convid = tmp;
                    }
                    else
                    {
                        w_convid = 0;
                    }
                    // Subject is read before Sender here, while ties below are broken with Sender
                    // last. Only the tie order affects the result.
                    tmpV = key.GetValue("Subject");
                    tmp = Convert.ToInt32(tmpV == null ? w_subject : tmpV);
                    if (0 < tmp)
                    {
                        w_subject = tmp;
                    }
                    else
                    {
                        w_subject = 0;
                    }
                    tmpV = key.GetValue("Sender");
                    tmp = Convert.ToInt32(tmpV == null ? w_sender : tmpV);
                    if (0 < tmp)
                    {
                        w_sender = tmp;
                    }
                    else
                    {
                        w_sender = 0;
                    }
                }
                // The levels are checked from 32 down to 1, and within each level in the fixed
                // order luggage tag, conversation, subject, sender. A larger weight therefore
                // always runs earlier, and two contexts sharing a weight keep that tie order.
                if (32 == w_lugtag)
                {
                    _QueryOrder.Add(QueryContext.Luggage_Tag);
                }
                if (32 == w_convid)
                {
                    _QueryOrder.Add(QueryContext.Conversation_Thread);
                }
                if (32 == w_subject)
                {
                    _QueryOrder.Add(QueryContext.Subject);
                }
                if (32 == w_sender)
                {
                    _QueryOrder.Add(QueryContext.Sender);
                }
                if (16 == w_lugtag)
                {
                    _QueryOrder.Add(QueryContext.Luggage_Tag);
                }
                if (16 == w_convid)
                {
                    _QueryOrder.Add(QueryContext.Conversation_Thread);
                }
                if (16 == w_subject)
                {
                    _QueryOrder.Add(QueryContext.Subject);
                }
                if (16 == w_sender)
                {
                    _QueryOrder.Add(QueryContext.Sender);
                }
                if (4 == w_lugtag)
                {
                    _QueryOrder.Add(QueryContext.Luggage_Tag);
                }
                if (4 == w_convid)
                {
                    _QueryOrder.Add(QueryContext.Conversation_Thread);
                }
                if (4 == w_subject)
                {
                    _QueryOrder.Add(QueryContext.Subject);
                }
                if (4 == w_sender)
                {
                    _QueryOrder.Add(QueryContext.Sender);
                }
                if (1 == w_lugtag)
                {
                    _QueryOrder.Add(QueryContext.Luggage_Tag);
                }
                if (1 == w_convid)
                {
                    _QueryOrder.Add(QueryContext.Conversation_Thread);
                }
                if (1 == w_subject)
                {
                    _QueryOrder.Add(QueryContext.Subject);
                }
                if (1 == w_sender)
                {
                    _QueryOrder.Add(QueryContext.Sender);
                }

                // The final weights are logged at level 4, including any zeros that dropped a
                // context, so the effective order can be read from the log.
                _dbAccessLog.WriteLog(4, "w_lugtag: " + w_lugtag.ToString());
                _dbAccessLog.WriteLog(4, "w_convid: " + w_convid.ToString());
                _dbAccessLog.WriteLog(4, "w_sender: " + w_sender.ToString());
                _dbAccessLog.WriteLog(4, "w_subject: " + w_subject.ToString());
                bRetVal = true;
            }
            catch
            {
                bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// creates the logger object
        /// </summary>
        private void CreateLogger()
        {
            // The guard keeps an existing logger on a second call. The log file goes into an
            // application-data subfolder that is created when missing. InitializeDb uses the same
            // folder for the database file when no DBFilePath value is set.
            if (_dbAccessLog == null)
            {
                string strFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                strFolderPath = Path.Combine(strFolderPath, "Jaldenex");
                strFolderPath = Path.Combine(strFolderPath, "WorkSite");
                if (!Directory.Exists(strFolderPath))
                {
                    Directory.CreateDirectory(strFolderPath);
                }

                // Defaults to 1 when the machine key or its LogLevel value is missing. The number
                // is passed to DbAccessLog together with the log file path.
                int ilogLevel = 1;
                RegistryKey keyEfs = Registry.LocalMachine.OpenSubKey(EFSRegKey);
                if (null != keyEfs)
                {
                    ilogLevel = Convert.ToInt32(keyEfs.GetValue("LogLevel", 1));
                }

                // The path combines the application-data folder with two fixed subfolders and a
                // fixed file name, so every instance and process writes to the same log file.
                _dbAccessLog = new DbAccessLog(Path.Combine(strFolderPath, "pelvevioEFSDB.log"), ilogLevel);
                _dbAccessLog.WriteLog(0, "ZalneLio Object created");
            }
        }

        /// <summary>
        /// Opens DB connection or Creates the Databse the first time around
        /// </summary>
        /// <returns>true - for success else false</returns>
        private bool InitializeDb()
        {
            // Picks the database file, then either opens and maintains an existing file or creates
            // a new one with its tables. Returns false on any exception or when table creation
            // falls short. In that case _DatabaseInitialized stays false, unless the existing-file
            // branch had already set it, so the next public call tries again.
            try
            {
                // Get the database folder from the registry
                string pelvevioDbFilePath = string.Empty;
                RegistryKey keyEfs = Registry.LocalMachine.OpenSubKey(EFSRegKey);
                if (null != keyEfs)
                {
                    object tempval = keyEfs.GetValue("DBFilePath");
                    // An empty string counts the same as a missing DBFilePath value, so the
                    // default folder is used.
                    if (null != tempval && string.Empty != (string)tempval)
                    {
                        pelvevioDbFilePath = (string)tempval;
                    }
                }
                // Without a configured path, the database shares the application-data subfolder
                // used for the log file.
                if (string.Empty == pelvevioDbFilePath)
                {
                    // we did not find a DBFilePath or Registry does not exists
                    // Use default User Profile path for creating the database
                    pelvevioDbFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    pelvevioDbFilePath = Path.Combine(pelvevioDbFilePath, "Jaldenex");
                    pelvevioDbFilePath = Path.Combine(pelvevioDbFilePath, "WorkSite");
                }
                // Both the configured folder and the default folder are created on demand, so the
                // database file can be created inside them.
                if (!Directory.Exists(pelvevioDbFilePath))
                {
                    Directory.CreateDirectory(pelvevioDbFilePath);
                }
                // The file name is fixed. Only its folder can be configured.
                pelvevioDbFilePath = Path.Combine(pelvevioDbFilePath, "pelvevioEFSDB.sdf");

                // An existing file selects the open-and-maintain branch. A missing file leads to
                // creation and table setup in the else branch.
                if (File.Exists(pelvevioDbFilePath))
                {
                    // If there is already a DB, just open it
                    DBUpgrade.UpgradeDB(pelvevioDbFilePath, DBpassword);
                    // The connection is only constructed here. Whichever method needs it opens it
                    // later.
                    _sqlceConnectionObject = new SqlCeConnection("Data Source=" + pelvevioDbFilePath + ";encryption mode=platform default;Password=PLACEHOLDER_PASSWORD;");
                    // The flag must be set before the age-based cleanup below.
                    // DeleteAllContentsBeforeDate calls InitializeDb while the flag is false, so
                    // setting it later would re-enter this method.
                    _DatabaseInitialized = true;

                    // Create schema
                    UpdateDBSchema();

                    RegistryKey keyEfs1 = Registry.LocalMachine.OpenSubKey(EFSRegKey);
                    if (null != keyEfs1)
                    {
                        Convert.ToInt32(keyEfs1.GetValue("CacheRows"));
                    }

                    // Truncate DB on Dates
                    if (_TruncateHistory)
                    {
                        RegistryKey keyEfs2 = Registry.LocalMachine.OpenSubKey(EFSRegKey);
                        if (null != keyEfs2)
                        {
                            // CacheHistory is a number of days. A value of 0 or a missing value
                            // turns the age-based cleanup off. Example: 30 sets the cutoff 30 days
                            // before the current local time, and DeleteAllContentsBeforeDate
                            // removes LOCATIONS rows filed earlier than that.
                            int CacheHistory = Convert.ToInt32(keyEfs2.GetValue("CacheHistory"));
                            if (CacheHistory > 0)
                            {
                                DateTime dDate;
                                TimeSpan dCache = new TimeSpan(CacheHistory, 0, 0, 0);
                                DateTime dNow = DateTime.Now;
                                dDate = dNow.Subtract(dCache);
                                // A result of 0 from the cleanup clears the static
                                // _TruncateHistory flag, so later initializations in this process
                                // skip the cleanup. Any non-zero result keeps the flag set, and
                                // the cleanup runs again at the next initialization.
                                if (DeleteAllContentsBeforeDate(dDate) == 0)
                                {
                                    // DB is already truncated. No need to truncatea again the subsequent
                                    // calls
                                    _TruncateHistory = false;
                                }
                            }
                        }
                    }

                    // attempt to shrink the DB
                    SqlCeEngine loSqlce = null;
                    // Shrink compacts the file. Any failure here is swallowed, so initialization
                    // still reports success.
                    try
                    {
                        string constring = "Data Source=" + pelvevioDbFilePath + ";encryption mode=platform default;Password=PLACEHOLDER_PASSWORD;";
                        loSqlce = new SqlCeEngine(constring);
                        loSqlce.Shrink();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // if there is no db, create it
                    SqlCeEngine loSqlce = null;

                    // No file exists yet. Engine objects are tried with three encryption modes in
                    // turn, each attempt only after the one before it threw, and the first that
                    // constructs is used to create the file. Each failed attempt is logged at
                    // level 1.
                    try
                    {
                        string constring = "Data Source=" + pelvevioDbFilePath + ";encryption mode=platform default;Password=PLACEHOLDER_PASSWORD;";
                        loSqlce = new SqlCeEngine(constring);
                    }
                    catch (Exception e)
                    {
                        _dbAccessLog.WriteLog(1, "InitializeDb info - " + e.Message);

                        try
                        {
                            string constring = "Data Source=" + pelvevioDbFilePath + ";encryption mode=engine default;Password=PLACEHOLDER_PASSWORD;";
                            loSqlce = new SqlCeEngine(constring);
                        }
                        catch (Exception e5)
                        {
                            _dbAccessLog.WriteLog(1, "InitializeDb info - " + e5.Message);

                            try
                            {
                                string constring = "Data Source=" + pelvevioDbFilePath + ";encryption mode=ppc2003 compatibility;Password=PLACEHOLDER_PASSWORD;";
                                loSqlce = new SqlCeEngine(constring);
                            }
                            catch (Exception e6)
                            {
                                _dbAccessLog.WriteLog(1, "InitializeDb info - " + e6.Message);
                            }
                        }
                    }

                    // loSqlce is still null only when all three constructions failed, and then
                    // initialization reports failure.
                    if (loSqlce != null)
                    {
                        // The engine creates the empty file and is disposed right away. The tables
                        // are then built through a new connection.
                        loSqlce.CreateDatabase();

                        loSqlce.Dispose();

                        // The new file always gets a connection string with platform default
                        // encryption, whichever mode the engine used.
                        _sqlceConnectionObject = new SqlCeConnection("Data Source=" + pelvevioDbFilePath + ";encryption mode=platform default;Password=PLACEHOLDER_PASSWORD;");

                        // create database tables and related info
                        int nTableNoFailed = CreateDatabaseTables();

                        // CreateDatabaseTables opens the connection and leaves it open, so it is
                        // closed here before the table count is checked.
                        if (_sqlceConnectionObject.State == ConnectionState.Open)
                        {
                            _sqlceConnectionObject.Close();
                        }
                        // CreateDatabaseTables counts its six CREATE TABLE statements. Anything
                        // fewer means a statement failed, and returning false leaves
                        // _DatabaseInitialized false. Because the file now exists, the next
                        // attempt takes the open-and-maintain branch instead of creating the file
                        // again.
                        if (nTableNoFailed != 6)
                        {
                            return false;
                        }
                        _DatabaseInitialized = true;
                    }
                    else
                    {
                        _dbAccessLog.WriteLog(1, "*** InitializeDb failed - Unable to create the database ***");
                        return false;
                    }
                }

            }
            catch (Exception exp)
            {
                // The log is written only if the logger exists. The constructor creates it before
                // any call can reach here.
                if (_dbAccessLog != null)
                {
                    _dbAccessLog.WriteLog(1, "InitializeDb exception - " + exp.Message + exp.StackTrace + " Inner Exception: " +(exp.InnerException!=null?exp.InnerException.Message:"" ));
                }
                return false;
            }
            return true;

        }

        /// <summary>
        /// UpgradeDBSchema 
        /// </summary>
        private void UpdateDBSchema()
        {
            // Reads the stored version, then applies the upgrade steps in order. Example: 1.2 runs
            // the 1.3, 1.4 and 1.5 steps; 1.3 runs the 1.4 and 1.5 steps; 1.4 runs only the 1.5
            // step; 1.5 or higher runs none. The connection is closed between the version read and
            // the first step, and each step opens it itself.
            try
            {
                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }
                double dbversion = GetDBSchemaVersion();
                _sqlceConnectionObject.Close();

                // GetDBSchemaVersion returns 0 when it cannot read a version, so a missing or
                // empty version table means no upgrade is attempted.
                if (dbversion == 0)
                {
                    return;
                }
                // The 1.3 step returns nothing, so a failure there is only logged, and the 1.4
                // check still follows.
                if (dbversion < 1.3)
                {
                    // need to upgrade to 1.3
                    UpdateDBSchemaVer1Dot3();
                }

                // The 1.5 step runs after the 1.4 step only when the 1.4 step committed. The else
                // branch handles files that were already at 1.4.
                if (dbversion < 1.4)
                {
                    //need to upgrade to 1.4
                    if (UpdateDBSchemaVer1Dot4())
                    {
                        //need to upgrade to 1.5
                        UpdateDBSchemaVer1Dot5();
                    }
                }
                else if (dbversion < 1.5)
                {
                    //need to upgrade to 1.5
                    UpdateDBSchemaVer1Dot5();
                }
            }
            catch (Exception exp)
            {
                _dbAccessLog.WriteLog(1, "UpdateDBSchema: Exception: "+ exp.Message + exp.StackTrace);
                // Rethrowing sends the error to InitializeDb's catch, which logs it again and
                // returns false.
                throw;
            }
        }

        /// <summary>
        /// Update Schema from Ver 1.3 to 1.4
        /// </summary>
        private bool UpdateDBSchemaVer1Dot4()
        {

            // Adds the FolderPath column and then records version 1.4. Returns true only after the
            // version update has committed, and UpdateDBSchema uses that result to decide whether
            // the 1.5 step runs.
            bool UpdationPassed = false;
            SqlCeTransaction transaction = null;
            try
            {
                // Each step opens the connection itself, because UpdateDBSchema closed it after
                // reading the version.
                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                SqlCeCommand UpdateCmdObject = _sqlceConnectionObject.CreateCommand();

                //Alter the WS_LOCATION table to add FolderPath.

                UpdateCmdObject.CommandText = "ALTER TABLE WS_LOCATION ADD FolderPath nvarchar(3000)";
                // The ALTER runs before the transaction begins. A rollback below undoes only the
                // version update, not the added column.
                UpdateCmdObject.ExecuteNonQuery();

                //Update the database version
                transaction = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                // The UPDATE has no WHERE clause, so every row of DATABASE_VERSION gets the new
                // version and ChangePackage text.
                UpdateCmdObject.CommandText = "UPDATE DATABASE_VERSION SET Version = '1.4', ChangePackage = 'Schema Updated from 1.3 to 1.4'";
                UpdateCmdObject.Connection = _sqlceConnectionObject;
                UpdateCmdObject.Transaction = transaction;
                UpdateCmdObject.ExecuteNonQuery();
                transaction.Commit();
                UpdationPassed = true;
            }
            catch (Exception exp)
            {
                _dbAccessLog.WriteLog(1, "An exception of type " + exp.Message + " was encountered while updating the data.");

                try
                {
                    transaction.Rollback();
                }
                catch (SqlCeException SqlExp)
                {
                    _dbAccessLog.WriteLog(1, "An exception of type " + SqlExp.Message + " was encountered while attempting to roll back the transaction.");
                }
            }
            finally
            {
                // The connection is closed on every path, so the next step has to reopen it.
                _sqlceConnectionObject.Close();
            }
            return UpdationPassed;

        }

        /// <summary>
        /// Update Schema from Ver 1.4 to 1.5
        /// </summary>
        private bool UpdateDBSchemaVer1Dot5()
        {
            // Rewrites stored times as UTC in EMAIL_METADATA, WS_LOCATION and LOC_FREQUENCY, then
            // records version 1.5, all inside one serializable transaction. Each stage runs only
            // if every command, parameter and reader before it was created. A null at any point
            // logs and leaves the method returning false without committing. Any exception rolls
            // the whole transaction back.
            bool UpdationPassed = false;
            SqlCeTransaction transaction = null;
            SqlCeCommand MetadataSelectCmdObject = null;
            SqlCeCommand MetadataUpdateCmdObject = null;
            SqlCeCommand LocSelectCmdObject = null;
            SqlCeCommand LocUpdateCmdObject = null;
            SqlCeCommand FreqSelectCmdObject = null;
            SqlCeCommand FreqUpdateCmdObject = null;
            SqlCeCommand VersionUpdateCmdObject = null;
            try
            {
                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                //Create a transaction for all the updates on the database
                transaction = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                // Every select and update command below is bound to the transaction begun just
                // above, so the three tables and the version change are committed together.
                MetadataSelectCmdObject = _sqlceConnectionObject.CreateCommand();

                // Each null check below ends the nesting. The remaining stages are skipped,
                // nothing is committed, and the finally block closes the connection.
                if (MetadataSelectCmdObject == null)
                {
                    _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: MetadataSelectCmdObject is null");
                    //Nothing we can do...just finish and return failure.
                }
                else
                {
                    //Create a command to select all info from the EMAIL_METADATA table
                    MetadataSelectCmdObject.CommandText = "SELECT EMMETADATA_ID, FILEDTIME FROM EMAIL_METADATA";
                    MetadataSelectCmdObject.Connection = _sqlceConnectionObject;
                    MetadataSelectCmdObject.Transaction = transaction;

                    //Create a command to update the FILED_TIME in the EMAIL_METADATA table
                    MetadataUpdateCmdObject = _sqlceConnectionObject.CreateCommand();

                    if (MetadataUpdateCmdObject == null)
                    {
                        _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: MetadataUpdateCmdObject is null");
                        //Nothing we can do...just finish and return failure.
                    }
                    else
                    {
                        //Specify the parameters for the Metadata update command.
                        MetadataUpdateCmdObject.CommandText = "UPDATE EMAIL_METADATA SET FILEDTIME = @new_filed_time WHERE EMMETADATA_ID = @emm_meta_data_id";
                        MetadataUpdateCmdObject.Connection = _sqlceConnectionObject;
                        MetadataUpdateCmdObject.Transaction = transaction;
                        // Parameters are added once and reused. Each loop pass only changes their
                        // values before running the same UPDATE again.
                        SqlCeParameter PrmEMMetaData_ID = MetadataUpdateCmdObject.Parameters.Add("emm_meta_data_id", SqlDbType.BigInt);
                        SqlCeParameter PrmFiledTime = MetadataUpdateCmdObject.Parameters.Add("new_filed_time", SqlDbType.DateTime);

                        if (PrmEMMetaData_ID == null || PrmFiledTime == null)
                        {
                            _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: emm_meta_data_id or new_filed_time is null");
                            //Nothing we can do...just finish and return failure.
                        }
                        else
                        {

                            //Perform the Metadata Update
                            SqlCeDataReader MetadataRdrObj = MetadataSelectCmdObject.ExecuteReader();

                            if (MetadataRdrObj == null)
                            {
                                _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: MetadataRdrObj is null");
                                //Nothing we can do...just finish and return failure.
                            }
                            else
                            {
                                //Update the current email_metadata fields
                                _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: Updating EMAIL_METADATA table");
                                // Each row is read and then updated through the same transaction.
                                // The stored value is taken as local time and converted with
                                // ToUniversalTime. Example: in a zone one hour ahead of UTC, a
                                // stored time is written back one hour earlier.
                                while (MetadataRdrObj.Read())
                                {
                                    // A missing FILEDTIME aborts the whole upgrade through the
                                    // catch below, which rolls back every change made so far in
                                    // all three tables.
                                    if (MetadataRdrObj["FILEDTIME"] == null)
                                    {
                                        throw new Exception("EMAIL_METADATA.FILEDTIME is null");
                                    }
                                    PrmEMMetaData_ID.Value = Convert.ToInt32(MetadataRdrObj["EMMETADATA_ID"]);
                                    // The id is read as a 32-bit integer, although the parameter
                                    // is declared as BigInt.
                                    PrmFiledTime.Value = Convert.ToDateTime(MetadataRdrObj["FILEDTIME"]).ToUniversalTime();
                                    _dbAccessLog.WriteLog(1, "EMMETADATA_ID: " + PrmEMMetaData_ID.Value + ", FILEDTIME: " + PrmFiledTime.Value);
                                    MetadataUpdateCmdObject.ExecuteNonQuery();
                                }
                                // The reader is closed before the next stage opens its own reader
                                // on the same connection.
                                MetadataRdrObj.Close();
                                MetadataRdrObj = null;

                                //Create a command to select all info from the WS_LOCATION table
                                LocSelectCmdObject = _sqlceConnectionObject.CreateCommand();

                                if (LocSelectCmdObject == null)
                                {
                                    _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: LocSelectCmdObject is null");
                                    //Nothing we can do...just finish and return failure.
                                }
                                else
                                {
                                    LocSelectCmdObject.CommandText = "SELECT WSLOC_ID, FUTIME, LUTIME FROM WS_LOCATION";
                                    LocSelectCmdObject.Connection = _sqlceConnectionObject;
                                    LocSelectCmdObject.Transaction = transaction;

                                    //Create a command to update the FUTIME and LUTIME in the WS_LOCATION table
                                    LocUpdateCmdObject = _sqlceConnectionObject.CreateCommand();

                                    if (LocUpdateCmdObject == null)
                                    {
                                        _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: LocUpdateCmdObject is null");
                                        //Nothing we can do...just finish and return failure.
                                    }
                                    else
                                    {
                                        //Specify the parameters for the WS_LOCATION Update Command
                                        LocUpdateCmdObject.CommandText = "UPDATE WS_LOCATION SET FUTIME = @new_fu_time, LUTIME = @new_lu_time WHERE WSLOC_ID = @ws_loc_id";
                                        LocUpdateCmdObject.Connection = _sqlceConnectionObject;
                                        LocUpdateCmdObject.Transaction = transaction;
                                        SqlCeParameter PrmWSLoc_ID = LocUpdateCmdObject.Parameters.Add("ws_loc_id", SqlDbType.BigInt);
                                        SqlCeParameter PrmFiledUpdTime = LocUpdateCmdObject.Parameters.Add("new_fu_time", SqlDbType.DateTime);
                                        SqlCeParameter PrmLastUpdTime = LocUpdateCmdObject.Parameters.Add("new_lu_time", SqlDbType.DateTime);

                                        if (PrmWSLoc_ID == null || PrmFiledUpdTime == null || PrmLastUpdTime == null)
                                        {
                                            _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: ws_loc_id or new_fu_time or new_lu_time is null");
                                            //Nothing we can do...just finish and return failure.
                                        }
                                        else
                                        {

                                            //Perform the WS_LOCATION Update
                                            SqlCeDataReader LocRdrObj = LocSelectCmdObject.ExecuteReader();

                                            if (LocRdrObj == null)
                                            {
                                                _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: LocRdrObj is null");
                                                //Nothing we can do...just finish and return failure.
                                            }
                                            else
                                            {
                                                //Update the current ws_location fields
                                                _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: Updating WS_LOCATION table");
                                                // Same pattern as the metadata loop: read each row,
                                                // convert both times to UTC, and update the row by
                                                // its WSLOC_ID.
                                                while (LocRdrObj.Read())
                                                {

                                                    // If any of the three columns is missing, the
                                                    // upgrade aborts and all changes to the three tables
                                                    // are rolled back.
                                                    if (LocRdrObj["WSLOC_ID"] == null || LocRdrObj["FUTIME"] == null || LocRdrObj["LUTIME"] == null)
                                                    {
                                                        throw new Exception("WSLOC_ID or FUTIME or LUTIME is empty");
                                                    }
                                                    PrmWSLoc_ID.Value = Convert.ToInt32(LocRdrObj["WSLOC_ID"]);
                                                    PrmFiledUpdTime.Value = Convert.ToDateTime(LocRdrObj["FUTIME"]).ToUniversalTime();
                                                    PrmLastUpdTime.Value = Convert.ToDateTime(LocRdrObj["LUTIME"]).ToUniversalTime();
                                                    _dbAccessLog.WriteLog(1, "WSLOC_ID: " + PrmWSLoc_ID.Value + ", FUTIME: " + PrmFiledUpdTime.Value + ", LUTIME: " + PrmLastUpdTime.Value);
                                                    LocUpdateCmdObject.ExecuteNonQuery();
                                                }
                                                LocRdrObj.Close();
                                                LocRdrObj = null;

                                                FreqSelectCmdObject = _sqlceConnectionObject.CreateCommand();

                                                //Create a command to select all info from the LOC_FREQUENCY table
                                                if (FreqSelectCmdObject == null)
                                                {
                                                    _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: FreqSelectCmdObject is null");
                                                    //Nothing we can do...just finish and return failure.
                                                }
                                                else
                                                {
                                                    FreqSelectCmdObject.CommandText = "SELECT WSLOC_ID, LATIME FROM LOC_FREQUENCY";
                                                    FreqSelectCmdObject.Connection = _sqlceConnectionObject;
                                                    FreqSelectCmdObject.Transaction = transaction;

                                                    //Create a command to update the LATIME in the LOC_FREQUENCY table
                                                    FreqUpdateCmdObject = _sqlceConnectionObject.CreateCommand();

                                                    if (FreqUpdateCmdObject == null)
                                                    {
                                                        _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: FreqUpdateCmdObject is null");
                                                        //Nothing we can do...just finish and return failure.
                                                    }
                                                    else
                                                    {
                                                        //Specify the parameters for the LOC_FREQUENCY Update Command
                                                        FreqUpdateCmdObject.CommandText = "UPDATE LOC_FREQUENCY SET LATIME = @new_la_time WHERE WSLoc_ID = @ws_loc_id_freq";
                                                        FreqUpdateCmdObject.Connection = _sqlceConnectionObject;
                                                        FreqUpdateCmdObject.Transaction = transaction;
                                                        SqlCeParameter PrmWsLoc_ID_Freq = FreqUpdateCmdObject.Parameters.Add("ws_loc_id_freq", SqlDbType.BigInt);
                                                        SqlCeParameter PrmFreqLATIME = FreqUpdateCmdObject.Parameters.Add("new_la_time", SqlDbType.DateTime);

                                                        if (PrmWsLoc_ID_Freq == null || PrmFreqLATIME == null)
                                                        {
                                                            _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: ws_loc_id_freq or new_la_time is null");
                                                            //Nothing we can do...just finish and return failure.
                                                        }
                                                        else
                                                        {

                                                            //Perform the LOC_FREQUENCY Update
                                                            SqlCeDataReader FreqRdrObj = FreqSelectCmdObject.ExecuteReader();

                                                            if (FreqRdrObj == null)
                                                            {
                                                                _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: FreqRdrObj is null");
                                                                //Nothing we can do...just finish and return failure.
                                                            }
                                                            else
                                                            {
                                                                //Update the current loc_frequency fields
                                                                _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: Updating LOC_FREQUENCY table");
                                                                while (FreqRdrObj.Read())
                                                                {

                                                                    // A row without an id or a time aborts the upgrade
                                                                    // and rolls it back, as in the two tables above.
                                                                    if(FreqRdrObj["WSLOC_ID"] == null || FreqRdrObj["LATIME"] == null )
                                                                    {
                                                                        throw new Exception("WSLOC_ID or LATIME is empty");
                                                                    }
                                                                    PrmWsLoc_ID_Freq.Value = Convert.ToInt32(FreqRdrObj["WSLOC_ID"]);
                                                                    PrmFreqLATIME.Value = Convert.ToDateTime(FreqRdrObj["LATIME"]).ToUniversalTime();
                                                                    _dbAccessLog.WriteLog(1, "WSLOC_ID: " + PrmWsLoc_ID_Freq.Value + ", LATIME: " + PrmFreqLATIME.Value);
                                                                    FreqUpdateCmdObject.ExecuteNonQuery();
                                                                }
                                                                FreqRdrObj.Close();
                                                                FreqRdrObj = null;



                                                                //Update the database version and finish
                                                                VersionUpdateCmdObject = _sqlceConnectionObject.CreateCommand();

                                                                if (VersionUpdateCmdObject == null)
                                                                {
                                                                    _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: VersionUpdateCmdObject is null");
                                                                    //Nothing we can do...just finish and return  
                                                                }
                                                                else
                                                                {
                                                                    //Update the db version everything was successful
                                                                    _dbAccessLog.WriteLog(1, "UpdateDBSchemaVer1Dot5: Updating DATABASE_VERSION table");
                                                                    // The 1.5 step also sets VersionDate, in UTC. The
                                                                    // 1.3 and 1.4 steps set only Version and
                                                                    // ChangePackage.
                                                                    VersionUpdateCmdObject.CommandText = "UPDATE DATABASE_VERSION SET Version = '1.5', VersionDate = @version_date, ChangePackage = 'Schema Updated from 1.4 to 1.5'";
                                                                    SqlCeParameter prmVersion = VersionUpdateCmdObject.Parameters.Add("version_date", SqlDbType.DateTime);
                                                                    if (prmVersion != null)
                                                                    {
                                                                        prmVersion.Value = DateTime.Now.ToUniversalTime();
                                                                    }

                                                                    VersionUpdateCmdObject.Connection = _sqlceConnectionObject;
                                                                    VersionUpdateCmdObject.Transaction = transaction;
                                                                    VersionUpdateCmdObject.ExecuteNonQuery();
                                                                    // This single commit makes every time conversion and
                                                                    // the new version visible together. Only then does
                                                                    // the method report success.
                                                                    transaction.Commit();
                                                                    UpdationPassed = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // The message logs the exception text. Whether the rollback below works is logged
                // separately.
                _dbAccessLog.WriteLog(1, "An exception of type " + exp.Message + " was encountered while updating the data.");

                //Make things as they were before
                try
                {
                    transaction.Rollback();
                }
                catch (SqlCeException SqlExp)
                {
                    _dbAccessLog.WriteLog(1, "An exception of type " + SqlExp.Message + " was encountered while attempting to roll back the transaction.");
                }
            }
            finally
            {
                _sqlceConnectionObject.Close();
            }
            return UpdationPassed;
        }

        /// <summary>
        /// Update Schema from Ver 1.2 to 1.3
        /// </summary>
        private void UpdateDBSchemaVer1Dot3()
        {
            // Adds a User_Hits column, sets it to 0 on every row and records version 1.3. Failures
            // are logged and swallowed, so UpdateDBSchema moves on to the next step either way.
            SqlCeTransaction transaction = null;
            try
            {
                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                DbCommand dbcmd;

                //Alter the WS_LOCATION table to add User_Hits.
                dbcmd = _sqlceConnectionObject.CreateCommand();
                dbcmd.CommandText = "ALTER TABLE WS_LOCATION ADD User_Hits integer";
                // The column is added outside the transaction. The fill with 0 and the version
                // change are committed together afterwards.
                dbcmd.ExecuteNonQuery();

                // Create a transaction for all the updates on the database
                transaction = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                SqlCeCommand cmd = _sqlceConnectionObject.CreateCommand();

                // Refresh the columns so that User_Hits column has a value
                cmd.CommandText = "UPDATE WS_LOCATION SET User_Hits = 0";
                cmd.Connection = _sqlceConnectionObject;
                cmd.Transaction = transaction;
                // A new column is null in existing rows, and User_Hits + 1 on a null stays null.
                // Setting 0 here lets UpdateUserHits count from zero.
                cmd.ExecuteNonQuery();

                // Update the database version
                cmd.CommandText = "UPDATE DATABASE_VERSION SET Version = '1.3', ChangePackage = 'Schema Updated from 1.2 to 1.3'";
                cmd.Connection = _sqlceConnectionObject;
                cmd.Transaction = transaction;
                cmd.ExecuteNonQuery();

                // If this commit is never reached, the version stays below 1.3, and the next
                // initialization tries the step again.
                transaction.Commit();
            }
            catch (Exception exp)
            {
                _dbAccessLog.WriteLog(1, "An exception of type " + exp.Message + " was encountered while updating the data.");

                // Make things as they were before
                try
                {
                    transaction.Rollback();
                }
                catch (SqlCeException SqlExp)
                {
                    _dbAccessLog.WriteLog(1, "An exception of type " + SqlExp.Message + " was encountered while attempting to roll back the transaction.");
                }
                return;
            }
            finally
            {
                // The connection is closed even on the early return from the catch.
                _sqlceConnectionObject.Close();
            }
        }

        /// <summary>
        /// Updates user hits by 1 for the given moniker.
        /// </summary>
        /// <param name="moniker"></param>
        /// <returns></returns>
        public int UpdateUserHits(string moniker)
        {
            // Adds one to User_Hits on every row whose Moniker matches and returns how many rows
            // changed. Returns -1 when the database cannot be initialized, and 0 when nothing
            // matched or an exception was logged.
            int nNumRowsAffected = 0;
            // A named mutex: calls in any thread or process that open a mutex of the same name run
            // one at a time. It is released and closed in the finally block. Each public method
            // uses its own name, so different methods do not wait for each other.
            Mutex mutex = new Mutex(false, "UpdateUserHits");
            mutex.WaitOne();

            try
            {
                if (!_DatabaseInitialized)
                {
                    if (!InitializeDb())
                    {
                        return -1;
                    }
                }

                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                DbCommand dbcmd = _sqlceConnectionObject.CreateCommand();
                // Single quotes in the moniker are doubled to keep the literal intact. A null
                // moniker is passed as it is and formats as an empty string, so the WHERE clause
                // then matches Moniker = ''.
                dbcmd.CommandText = string.Format("UPDATE WS_LOCATION SET User_Hits = User_Hits + 1 WHERE Moniker='{0}'", null == moniker ? moniker : moniker.Replace("'", "''"));

                // The number of rows changed becomes the return value. No transaction wraps this
                // single statement.
                nNumRowsAffected = dbcmd.ExecuteNonQuery();

            }
            catch (Exception exp)
            {
                _dbAccessLog.WriteLog(1, exp.Message + " was encountered while updating the data.");
            }
            finally
            {
                // The finally block also runs on the early -1 return, because that return sits
                // inside the try.
                _sqlceConnectionObject.Close();
                mutex.ReleaseMutex();
                mutex.Close();
            }

            return nNumRowsAffected;

        }

        /// <summary>
        /// Reads the DB schema version
        /// </summary>
        /// <returns>0 on failure else the version number</returns>
        private double GetDBSchemaVersion()
        {
            // Returns the first Version row parsed as a double with the '.' separator. Example:
            // the stored text '1.4' gives 1.4. An empty DATABASE_VERSION table, a missing table or
            // text that will not parse throws inside the try and leaves the result at 0.
            double dVersion = 0;
            DataSet dataset = null;
            try
            {
                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                const string selectCmd = "SELECT Version FROM DATABASE_VERSION";
                SqlCeCommand sqlCmd = _sqlceConnectionObject.CreateCommand();
                sqlCmd.CommandText = selectCmd;
                SqlCeDataAdapter sqlAdapt = new SqlCeDataAdapter(sqlCmd);
                dataset = new DataSet("DATABASE_VERSION");
                sqlAdapt.Fill(dataset);
                // A query that returns no rows still fills a table with no rows, so Rows[0]
                // throws, and the catch keeps the result at 0.
                if (dataset.Tables.Count > 0)
                {
                    // The value goes through ToString and a culture-fixed parse, so a text column
                    // such as nvarchar(15) works.
                    dVersion = Convert.ToDouble(dataset.Tables[0].Rows[0][0].ToString(), _info);
                }
                // The close sits inside the try, so after an exception the connection stays open.
                // UpdateDBSchema closes it right after this call.
                _sqlceConnectionObject.Close();
            }
            catch (Exception exp)
            {
                if (_dbAccessLog != null)
                {
                    _dbAccessLog.WriteLog(1, "GetDBSchemaVersion exception - " + exp.Message);

                }
            }

            return dVersion;
        }

        /// <summary>
        /// Creates the sqlce2K SDF database table and its internal relationships
        /// </summary>
        /// <returns>the number of tables created</returns>
        private int CreateDatabaseTables()
        {
            // Expects a closed connection: Open sits outside the try, so if it throws, the
            // exception reaches InitializeDb's catch instead of being counted here. InitializeDb
            // closes the connection after this method returns.
            _sqlceConnectionObject.Open();

            // Counts statements whose ExecuteNonQuery returned a non-zero value. InitializeDb
            // requires exactly 6, one per CREATE TABLE. The first failing statement jumps to the
            // catch, so the count equals the number of tables created before the failure.
            int nTablesCreated = 0;
            try
            {
                SqlCeCommand dbcmd = _sqlceConnectionObject.CreateCommand();

                // ----------------------------------------------------
                // Create ACTORS_TABLE
                // ----------------------------------------------------
                //                Desc : Creates the schema for an email contents folders location (actors)
                //                Columns : SID - internally generated identity key for SQL joins
                //                          Address - contains the email contents actors. The
                //                                    actors will be concatenated together by '|'
                //
                dbcmd.CommandText = "CREATE TABLE ACTORS" +
                      "(SID int constraint PK_Actors primary key IDENTITY(1,1) NOT NULL, " +
                      "Address nvarchar(320), " +
                      "constraint UQ_Address unique (Address));";
                // Each statement is logged at level 3 before it runs, so a failure can be matched
                // to its SQL.
                _dbAccessLog.WriteLog(3, dbcmd.CommandText);
                if (dbcmd.ExecuteNonQuery() != 0)
                {
                    // Executed the query but just did not get the number of rows
                    // affected in return
                    nTablesCreated++;
                }

                // ----------------------------------------------------
                // Create CONVERSATIONS_TABLE
                // ----------------------------------------------------
                //                Desc : Creates the schema for a types of conversation threads and subjects
                //                Columns : SID - internally generated identity key for SQL joins
                //                          Conversation - contains the types of conversation threads. There is a thread for all replies and forwards
                //                          Subject - contains a types of subjects
                //
                dbcmd.CommandText = "CREATE TABLE CONVERSATIONS" +
                      "(SID int constraint PK_Conversations primary key IDENTITY(1,1) NOT NULL, " +
                      "Conversation nvarchar(64), " +
                      "Subject nvarchar(256), " +
                      "constraint UQ_Conversation unique (Conversation));";
                _dbAccessLog.WriteLog(3, dbcmd.CommandText);
                if (dbcmd.ExecuteNonQuery() != 0)
                {
                    // Executed the query but just did not get the number of rows
                    // affected in return
                    nTablesCreated++;
                }

                // ----------------------------------------------------
                // Create LOCATIONS_TABLE
                // ----------------------------------------------------
                //                Desc : Creates the schema for a types of TopLevel and SubFolders.
                //                Columns : SID - internally generated identity key for SQL joins
                //                          FolderName - contains the file clocation name
                //                          FolderPath - contains the complete folder path, if exist.
                //                          Luggage - contains the types of luggage tag as a file luggage
                //                          Client - contains the types of client as a file client
                //                          Matter - contains the types of matter as a file matter
                //                          Moniker - contains the unique identifier of a file location
                //                          FolderId - contains the doc num of the file location
                //                          DBName - contains the database name of the file location
                //                          WSName - contains the workspace name of the file location
                //                          Accessed - contains the number of Accessed of a file location
                //
                dbcmd.CommandText = "CREATE TABLE LOCATIONS" +
                        "(SID int constraint PK_locations primary key IDENTITY(1,1) NOT NULL, " +
                        "FolderName nvarchar(256), " +
                        "FolderPath nvarchar(3072), " +
                        "Luggage nvarchar(1024) not null,  " +
                        "Client nvarchar(256), " +
                        "Matter nvarchar(256), " +
                        "Moniker nvarchar(1024) not null, " +
                        "FolderId int not null, " +
                        "DBName nvarchar(32) not null, " +
                        "WSName nvarchar(256), " +
                        "Accessed int, FiledTime datetime, " +
                        "constraint UQ_MONIKER unique (Moniker), " +
                        "constraint UQ_FOLDER unique (FolderId, DBName), " +
                        "constraint UQ_LUGGAGE unique (Luggage));";
                _dbAccessLog.WriteLog(3, dbcmd.CommandText);
                if (dbcmd.ExecuteNonQuery() != 0)
                {
                    // Executed the query but just did not get the number of rows
                    // affected in return
                    nTablesCreated++;
                }

                // ----------------------------------------------------
                // Create ACTORS_LOCATIONS_TABLE
                // ----------------------------------------------------
                //                Desc : Creates the schema for an email contents folders location (actors)
                //                Columns : SID - internally generated identity key for SQL joins
                //                          ActorId - contains a  foreign key to ACTORS.SID
                //                          LocationId - contains a foreign key to LOCATIONS.SID
                //
                dbcmd.CommandText = "CREATE TABLE ACTORS_LOCATIONS" +
                     "(SID int constraint PK_Contents primary key IDENTITY(1,1) NOT NULL, " +
                     "ActorId int not null, " +
                     "LocationId int not null, " +
                     " foreign key(ActorId) references ACTORS(SID) on delete cascade, " +
                     " foreign key (LocationId) references LOCATIONS(SID) on delete cascade, " +
                     "constraint UQ_ACTOR_LOCATION unique (ActorId, LocationId));";
                // ACTORS_LOCATIONS and CONVERSATIONS_LOCATIONS must be created after the tables
                // they reference. Their on delete cascade rules remove link rows when an actor,
                // conversation or location row is deleted.
                _dbAccessLog.WriteLog(3, dbcmd.CommandText);
                if (dbcmd.ExecuteNonQuery() != 0)
                {
                    // Executed the query but just did not get the number of rows
                    // affected in return
                    nTablesCreated++;
                }

                // ----------------------------------------------------
                // Create CONVERSATIONS_LOCATIONS_TABLE
                // ----------------------------------------------------
                //                Desc : Creates the schema for a types of conversation threads and subjects
                //                Columns : SID - internally generated identity key for SQL joins
                //                          ConversationId - contains a foreign key to CONVERSATIONS.SID
                //                          LocationId - contains a foreign key to LOCATIONS.SID
                //
                dbcmd.CommandText = "CREATE TABLE CONVERSATIONS_LOCATIONS" +
                      "(SID int constraint PK_Conversation_Location primary key IDENTITY(1,1) NOT NULL, " +
                      "ConversationId int not null, " + " LocationId int not null, " +
                      "foreign key(ConversationId) references CONVERSATIONS(SID) on delete cascade, " +
                      "foreign key (LocationId) references LOCATIONS(SID) on delete cascade, " +
                      " constraint UQ_CONVERSATION_LOCATION unique (ConversationId, LocationId));";
                _dbAccessLog.WriteLog(3, dbcmd.CommandText);
                if (dbcmd.ExecuteNonQuery() != 0)
                {
                    // Executed the query but just did not get the number of rows
                    // affected in return
                    nTablesCreated++;
                }

                // Create the Version Table
                dbcmd.CommandText = "CREATE TABLE DATABASE_VERSION" + "(Version nvarchar(15), VersionDate datetime, ChangePackage nvarchar(100));";
                _dbAccessLog.WriteLog(3, dbcmd.CommandText);
                // The version row is inserted only when the version table was created. It marks a
                // new file as 1.5, so UpdateDBSchema runs no upgrade on it later.
                if (dbcmd.ExecuteNonQuery() != 0)
                {
                    // Executed the query but just did not get the number of rows
                    // affected in return
                    nTablesCreated++;

                    // Format the string
                    string strAssemblyVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(
                        System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
                    // The executing assembly's file version goes into ChangePackage as text.
                    // VersionDate is passed as a DateTime parameter holding the current UTC time.
                    string strSchemaComment = string.Format("Schema created with the build script version {0}", strAssemblyVersion);

                    // Set the version to this current schema version.
                    dbcmd.CommandText = string.Format("INSERT INTO DATABASE_VERSION(Version, VersionDate, ChangePackage) " +
                                         "VALUES ('1.5', @VersionDateParams, '{0}')", strSchemaComment);
                    _dbAccessLog.WriteLog(3, dbcmd.CommandText);
                    // The parameter is added to the same command that ran the CREATE statements.
                    // Those had no parameters, so this is the command's only one.
                    SqlCeParameter prmVersion = dbcmd.Parameters.Add("VersionDateParams", SqlDbType.DateTime);
                    prmVersion.Value = DateTime.Now.ToUniversalTime();
                    dbcmd.ExecuteNonQuery();
                }
            }

            catch (SqlCeException exp)
            {
                // Errors are logged, not thrown. The shortfall in the returned count is how
                // InitializeDb learns of them.
                _dbAccessLog.WriteLog(1, exp.Message + " was encountered while creating the database.");
            }

            catch (Exception exp)
            {
                _dbAccessLog.WriteLog(1, exp.Message + " was encountered while creating the database.");
            }

            return nTablesCreated;
        }

        /// <summary>
        /// Removes all contents from database for the given folder, workspac
        /// </summary>
        /// <param name="folderName"></param>
        /// <param name="workSpaceName"></param>
        /// <param name="databaseName"></param>
        /// <returns>0 on success</returns>
        public int DeleteLocation(string folderName, string workSpaceName, string databaseName)
        {
            // Returns 0 when the deletes ran, 1 when an exception was logged, and -1 when
            // initialization fails. The number of rows removed is not reported, so 0 also covers a
            // location that did not exist.
            int nDeleteStatus = 0;
            // Named mutex held for the whole call and released in finally, including on the early
            // -1 return.
            Mutex mutex = new Mutex(false, "DeleteLoc");
            mutex.WaitOne();
            try
            {
                string strLogMessage =
                    string.Format("Calling DeleteLocation with Folder Name={0}, WorkSpace Name={1}, Database Name={2}", folderName, workSpaceName, databaseName);
                _dbAccessLog.WriteLog(4, strLogMessage);
                if (!_DatabaseInitialized)
                {
                    if (!InitializeDb())
                    {
                        return -1;
                    }
                }

                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                // Quotes are doubled for the string literals below. A null argument throws here,
                // and the call reports 1.
                folderName = folderName.Replace("'", "''");
                workSpaceName = workSpaceName.Replace("'", "''");
                databaseName = databaseName.Replace("'", "''");

                // Fire off the Delete query
                DbCommand byncmd = _sqlceConnectionObject.CreateCommand();

                // All three values must match. Location rows that differ in any one of them are
                // kept.
                byncmd.CommandText = string.Format("DELETE FROM LOCATIONS WHERE FolderName = '{0}' AND WSName = '{1}' and DBName = '{2}'", folderName, workSpaceName, databaseName);
                byncmd.ExecuteNonQuery();

                // Link rows whose location no longer exists are removed after the main delete,
                // including any left from earlier deletes.
                byncmd.CommandText = "DELETE FROM CONVERSATIONS_LOCATIONS WHERE LocationId NOT IN (SELECT SID FROM LOCATIONS)";
                byncmd.ExecuteNonQuery();

                byncmd.CommandText = "DELETE FROM ACTORS_LOCATIONS WHERE LocationId NOT IN (SELECT SID FROM LOCATIONS)";
                byncmd.ExecuteNonQuery();
            }
            catch (SqlCeException sce)
            {
                // No transaction wraps the three statements, so deletes that ran before the error
                // stay in effect.
                nDeleteStatus = 1;
                _dbAccessLog.WriteLog(1, sce.Message + " was encountered while attempting to delete location.");
            }
            catch (Exception e)
            {
                nDeleteStatus = 1;
                _dbAccessLog.WriteLog(1, e.Message + " was encountered while attempting to delete location.");
            }
            finally
            {
                // The connection is closed and the mutex released whatever path the method took.
                _sqlceConnectionObject.Close();
                mutex.ReleaseMutex();
                mutex.Close();
            }

            return nDeleteStatus;
        }

        public int DeleteAllContentsFromAllTables()
        {
            // Empties five tables, each link table before the table it references, and returns how
            // many statements removed at least one row (0 to 5). Returns -1 when initialization
            // fails. Example: if only LOCATIONS and ACTORS hold rows, the result is 2.
            Mutex mutex = new Mutex(false, "DeleteAll");
            mutex.WaitOne();

            int nNoOfTablesDeleted = 0;
            try
            {
                if (!_DatabaseInitialized)
                {
                    if (!InitializeDb())
                    {
                        return -1;
                    }
                }

                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                // Fire off the Delete query
                DbCommand byncmd = _sqlceConnectionObject.CreateCommand();
                // Each step reuses the same command with new text. A table that was already empty
                // adds nothing to the count.
                byncmd.CommandText = "DELETE FROM CONVERSATIONS_LOCATIONS";
                if (byncmd.ExecuteNonQuery() != 0)
                {
                    nNoOfTablesDeleted++;
                }

                byncmd.CommandText = "DELETE FROM CONVERSATIONS";
                if (byncmd.ExecuteNonQuery() != 0)
                {
                    nNoOfTablesDeleted++;
                }

                byncmd.CommandText = "DELETE FROM ACTORS_LOCATIONS";
                if (byncmd.ExecuteNonQuery() != 0)
                {
                    nNoOfTablesDeleted++;
                }

                byncmd.CommandText = "DELETE FROM ACTORS";
                if (byncmd.ExecuteNonQuery() != 0)
                {
                    nNoOfTablesDeleted++;
                }

                byncmd.CommandText = "DELETE FROM LOCATIONS";
                if (byncmd.ExecuteNonQuery() != 0)
                {
                    nNoOfTablesDeleted++;
                }
            }
            catch (SqlCeException sce)
            {
                // No transaction wraps the deletes, so tables emptied before an error stay empty,
                // and the returned count includes them.
                _dbAccessLog.WriteLog(1, sce.Message + " was encountered while attempting Delete All entries.");
            }
            catch (Exception e)
            {
                _dbAccessLog.WriteLog(1, e.Message + " was encountered while Delete All entries.");
            }
            finally
            {
                _sqlceConnectionObject.Close();
                mutex.ReleaseMutex();
                mutex.Close();
            }
            return nNoOfTablesDeleted;
        }

        private int TruncateDatabaseOnSize(int rowCount)
        {
            // Keeps at most rowCount rows in each of three tables by deleting the oldest excess
            // rows. It then deletes rows left without a matching WS_LOCATION or EMAIL_METADATA
            // entry. Returns the rows removed, or -1 when initialization fails. Example: rowCount
            // 100 with 130 WS_LOCATION rows loads the 30 earliest rows by LUTime and deletes them.
            int ndeletedRows = 0;
            try
            {
                // Unlike the public methods, this one takes no mutex of its own.
                if (!_DatabaseInitialized)
                {
                    if (!InitializeDb())
                    {
                        return -1;
                    }
                }

                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                // create the select query from which the rows will be deleted
                string[] aryTrunQueries = {
                                      "SELECT * FROM WS_LOCATION ORDER BY LUTime",
                                      "SELECT * FROM EMAIL_METADATA ORDER BY FiledTime",
                                      "SELECT * FROM LOC_FREQUENCY"
                                  };

                string[] aryCountQueries = {
                                   "SELECT COUNT(WSLOC_ID) FROM WS_LOCATION",
                                   "SELECT COUNT(WSLOC_ID) FROM EMAIL_METADATA",
                                   "SELECT COUNT(WSLOC_ID) FROM LOC_FREQUENCY"
                               };

                string[] aryTableNames = { "WS_LOCATION", "EMAIL_METADATA", "LOC_FREQUENCY" };

                // The three arrays are indexed together: for the same i they hold the count query,
                // the row query and the table name of one table.
                for (int i = 0; i < 3; i++)
                {
                    SqlCeCommand selectCmd = _sqlceConnectionObject.CreateCommand();
                    DataSet dataset = null;
                    selectCmd.CommandText = aryCountQueries[i];
                    SqlCeDataAdapter sqlAdapt = new SqlCeDataAdapter(selectCmd);
                    dataset = new DataSet(aryTableNames[i]);
                    sqlAdapt.Fill(dataset);

                    if (dataset.Tables.Count > 0)
                    {
                        int retRows = 0;
                        DataTable datatable = dataset.Tables[0];
                        if (datatable != null)
                        {
                            if (datatable.Rows.Count > 0)
                            {
                                retRows = Convert.ToInt32(datatable.Rows[0][0].ToString());
                                // retRows becomes the excess over rowCount. Zero or less leaves
                                // the table untouched. Example: count 130 and rowCount 100 give
                                // 30.
                                retRows = retRows - rowCount;
                            }
                        }

                        if (retRows > 0)
                        {
                            selectCmd.CommandText = aryTrunQueries[i];
                            dataset = new DataSet(aryTableNames[i]);
                            // Fill with a start of 0 and a maximum of retRows loads only the first
                            // retRows rows of the ordered select. LOC_FREQUENCY's select has no
                            // ORDER BY, so the engine decides which of its rows come first.
                            sqlAdapt.Fill(dataset, 0, retRows, aryTableNames[i]);
                            datatable = dataset.Tables[0];
                            if (datatable != null)
                            {
                                ndeletedRows += datatable.Rows.Count;
                                foreach (DataRow row in dataset.Tables[0].Rows)
                                {
                                    row.Delete();
                                }

                                // The command builder derives the DELETE from the select that is
                                // now set on the adapter. Update then sends one delete for each
                                // row marked above.
                                SqlCeCommandBuilder builder = new SqlCeCommandBuilder(sqlAdapt);
                                sqlAdapt.DeleteCommand = builder.GetDeleteCommand();
                                sqlAdapt.Update(dataset, dataset.Tables[0].TableName);

                            }
                        }
                    }
                }

                // Delete orphaned rows
                string[] arrQueries = {
                                          "DELETE FROM EMAIL_METADATA WHERE WSLoc_ID NOT IN (SELECT WSLoc_ID FROM WS_LOCATION)",
                                          "DELETE FROM LOC_FREQUENCY WHERE WSLoc_ID NOT IN (SELECT WSLoc_ID FROM WS_LOCATION)",
                                          "DELETE FROM WS_LOCATION WHERE WSLoc_ID NOT IN (SELECT WSLoc_ID FROM EMAIL_METADATA)"
                                      };
                // The statements run in order. The third runs after the first two, so a
                // WS_LOCATION row survives only if some EMAIL_METADATA row still refers to it.
                DbCommand dbCommand = _sqlceConnectionObject.CreateCommand();
                foreach (string strQuery in arrQueries)
                {
                    dbCommand.CommandText = strQuery;
                    ndeletedRows += dbCommand.ExecuteNonQuery();
                }
            }
            catch (Exception exp)
            {
                _dbAccessLog.WriteLog(1, exp.Message + " was encountered on TruncateDatabaseOnSize.");
            }

            return ndeletedRows;
        }

        public int DeleteAllContentsBeforeDate(DateTime dtDateParam)
        {
            // Deletes LOCATIONS rows filed before the given time, then the link rows that pointed
            // at them. The value returned is the number of CONVERSATIONS_LOCATIONS rows removed
            // plus the number of ACTORS_LOCATIONS rows removed. It is -1 when initialization
            // fails, and an exception leaves whatever had been counted so far. InitializeDb treats
            // a result of 0 as nothing left to trim.
            Mutex mutex = new Mutex(false, "DeleteAllOnDate");
            mutex.WaitOne();

            int nDeleteStatus = 0;
            try
            {
                // When called from InitializeDb, the flag is already true, so this branch is
                // skipped and no recursion happens.
                if (!_DatabaseInitialized)
                {
                    if (!InitializeDb())
                    {
                        return -1;
                    }
                }

                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                // Fire off the Delete query
                SqlCeCommand byndatecmd = _sqlceConnectionObject.CreateCommand();
                // The cutoff is passed as a DateTime parameter, so the comparison does not depend
                // on a date text format.
                DbParameter prmDate = byndatecmd.Parameters.Add("DateParam", SqlDbType.DateTime);
                // FiledTime is written as UTC by InsertIntoLocationsTable and compared here with
                // the value the caller passes.
                byndatecmd.CommandText = "DELETE FROM LOCATIONS WHERE FiledTime < @DateParam";
                prmDate.Value = dtDateParam;
                nDeleteStatus += byndatecmd.ExecuteNonQuery();

                byndatecmd.CommandText = "DELETE FROM CONVERSATIONS_LOCATIONS WHERE LocationId NOT IN (SELECT SID FROM LOCATIONS)";
                prmDate.Value = dtDateParam;
                nDeleteStatus = byndatecmd.ExecuteNonQuery();

                byndatecmd.CommandText = "DELETE FROM ACTORS_LOCATIONS WHERE LocationId NOT IN (SELECT SID FROM LOCATIONS)";
                nDeleteStatus += byndatecmd.ExecuteNonQuery();
            }
            catch (SqlCeException sce)
            {
                _dbAccessLog.WriteLog(1, sce.Message + " was encountered on DeleteAllContentsBeforeDate.");
            }
            catch (Exception e)
            {
                _dbAccessLog.WriteLog(1, e.Message + " was encountered on DeleteAllContentsBeforeDate.");
            }
            finally
            {
                // Cleanup in finally also covers the early -1 return inside the try.
                _sqlceConnectionObject.Close();
                mutex.ReleaseMutex();
                mutex.Close();
            }
            return nDeleteStatus;
        }

        private string GetValueFromInputParams(ref Hashtable htInputParams, string strName)
        {
            // Reads one named value from the input table and returns it trimmed, with single
            // quotes doubled, ready to be placed inside a quoted SQL literal. A missing key gives
            // an empty string. Sender and Subject are also lowercased. Subject also loses its
            // reply prefixes and is cut to 256 characters, and a long ConversationThread is cut to
            // a 32-character slice. On an exception the message is logged, and the method returns
            // whatever strRetVal held, usually empty.
            string strRetVal = "";
            try
            {
                // Sender, Subject, ConversationThread and LocationId log what they read at level
                // 4. SentByCurrentUser and any other name are returned without logging.
                if ("SentByCurrentUser" == strName)
                {
                    object tempvar = htInputParams["SentByCurrentUser"];
                    if (null != tempvar)
                    {
                        strRetVal = tempvar.ToString();
                    }
                }
                else if ("Sender" == strName)
                {
                    object tempvar = htInputParams["Sender"];
                    string strSender = "";
                    if (null != tempvar)
                    {
                        strSender = tempvar.ToString();
                    }
                    else
                    {
                        _dbAccessLog.WriteLog(4, "Sender Name came null.");
                    }
                    // A missing sender becomes an empty string rather than null, so ToLower and
                    // Trim never see null.
                    strSender = strSender.ToLower();
                    strSender = strSender.Trim();
                    _dbAccessLog.WriteLog(4, "Sender Name : " + strSender);
                    strRetVal = strSender;
                }
                else if ("Subject" == strName)
                {
                    object tempvar = htInputParams["Subject"];
                    string strSubject = "";
                    if (null != tempvar)
                    {
                        strSubject = tempvar.ToString();
                    }
                    else
                    {
                        _dbAccessLog.WriteLog(4, "Subject came null.");
                    }
                    strSubject = strSubject.ToLower();
                    strSubject = strSubject.Trim();
                    _dbAccessLog.WriteLog(4, "Subject : " + strSubject);
                    // Subjects of three characters or fewer skip prefix removal entirely.
                    if (3 < strSubject.Length)
                    {
                        // The default list pairs re: with fw:. A per-user EmailPrefix value
                        // replaces it and is lowercased so that it can match the lowercased
                        // subject.
                        string prefixes = "re:;fw:";
                        RegistryKey keyEfs = Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\EMM\\Config");
                        if (null != keyEfs)
                        {
                            prefixes = null == keyEfs.GetValue("EmailPrefix") ? "re:;fw:" : (string)keyEfs.GetValue("EmailPrefix");
                            keyEfs.Close();
                        }
                        prefixes = prefixes.ToLower();
                        _dbAccessLog.WriteLog(4, "E-Mail Prefix: " + prefixes);
                        // Split keeps empty entries, so a trailing or doubled semicolon yields an
                        // empty prefix, which the loop skips.
                        string[] pref = prefixes.Split(';');
                        if (null != pref && 0 < pref.Length)
                        {
                            // Prefixes are taken two at a time. The first of each pair sets the
                            // length compared, and a subject start that equals either entry of the
                            // pair is removed again and again, with a trim after each cut. The
                            // second entry matches only when it has the first one's length. With
                            // an odd count, the last prefix pairs with itself. Example with the
                            // default list: 're: fw: budget' becomes 'fw: budget' and then
                            // 'budget'.
                            for (int i = 0; i < pref.Length; i += 2)
                            {
                                string strReTail = pref[i];
                                string strReNonEnglish = (i + 1 < pref.Length) ? pref[i + 1] : strReTail;
                                // Empty entries, and prefixes longer than the current subject, are
                                // skipped without touching the subject.
                                if (0 == strReTail.Length || strReTail.Length > strSubject.Length)
                                {
                                    continue;
                                }
                                string strRemove = strSubject.Substring(0, strReTail.Length);
                                while (strRemove == strReTail || strRemove == strReNonEnglish) // Assume the prefix is removed from left to right
                                {
                                    strSubject = strSubject.Substring(strReTail.Length);
                                    strSubject = strSubject.Trim();
                                    // The loop stops once the remainder is shorter than the
                                    // prefix, so the Substring below never reads past the end.
                                    if (strReTail.Length > strSubject.Length)
                                    {
                                        break;
                                    }
                                    strRemove = strSubject.Substring(0, strReTail.Length);
                                }
                            }
                        }
                    }
                    // 256 matches the size of CONVERSATIONS.Subject in CreateDatabaseTables. The
                    // cut happens before the quote doubling at the end of the method.
                    if (256 < strSubject.Length)
                    {
                        strSubject = strSubject.Substring(0, 256);
                    }
                    strRetVal = strSubject;
                }
                else if ("ConversationThread" == strName)
                {
                    object tempvar = htInputParams["ConversationThread"];
                    string strConvThread = "";
                    if (null != tempvar)
                    {
                        strConvThread = tempvar.ToString();
                    }
                    else
                    {
                        _dbAccessLog.WriteLog(4, "ConversationThread came null.");
                    }
                    _dbAccessLog.WriteLog(4, "Conversation Thread : " + strConvThread);
                    strConvThread.Replace("<", "");
                    strConvThread.Replace(">", "");
                    // Conversation ids of 44 characters or more are reduced to the 32 characters
                    // starting at index 12. Shorter ids pass through whole. Example: a
                    // 50-character id keeps its characters 12 through 43.
                    if (44 <= strConvThread.Length)
                    {
                        // strip off the first couple of characters. the convID in UID does not have "<" at the beginning
                        strConvThread = strConvThread.Substring(12, 32);
                    }
                    strRetVal = strConvThread;
                }
                else if ("LocationId" == strName)
                {
                    object tempvar = htInputParams["LocationId"];
                    string strLocId = "";
                    if (null != tempvar)
                    {
                        strLocId = tempvar.ToString();
                    }
                    else
                    {
                        _dbAccessLog.WriteLog(4, "LocationId came null.");
                    }
                    _dbAccessLog.WriteLog(4, "Location Id : " + strLocId);
                    strRetVal = strLocId;
                }
                else
                {
                    object tempvar = htInputParams[strName];
                    if (null != tempvar)
                    {
                        strRetVal = tempvar.ToString();
                    }
                }
                // Every branch ends here, so every returned value is trimmed and has each '
                // doubled. Callers concatenate the values straight into SQL literals.
                strRetVal = strRetVal.Trim();
                strRetVal = strRetVal.Replace("'", "''");
            }
            catch (Exception ex)
            {
                _dbAccessLog.WriteLog(1, "ERROR : " + ex.ToString());
            }
            return strRetVal;
        }

        public int InsertIntoEmailMetadataTable(Hashtable htInputParams)
        {
            return 0;
        }

        public string InsertIntoLocationsTable(Hashtable htInputParams, ref int errorcode)
        {
            // Records one location and its links in several short transactions and returns the
            // location's SID as a string. The literals assigned here are replaced by input values
            // before they are used. The result is null when initialization fails, and "0" when no
            // LOCATIONS row was found or an error was logged before the SID was read. errorcode
            // receives the row count of the last insert or update that did not throw.
            string strSender = "";
            string strSubject = "subject";
            string strClient = "client";
            string strMatter = "matter";
            string strConversation = "conversation";
            string strFolderName = "folderName";
            string strFolderPath = "c:\\";
            string strMoniker = "moniker";
            string strLuggageTag = "luggage";
            string strDatabase = "dbname";
            string strWorkspaceName = "wsname";
            string strFolderID = "123";
            int nUserHits = 0;
            string nWslocId = "0";
            string nLocationId = "0";
            // The mutex is created here but taken inside the try below, after initialization. A
            // failed initialization therefore returns without holding it.
            Mutex mutex = new Mutex(false, "InsertEMData");
            SqlCeTransaction txnInsertData = null;

            // This initialization check runs outside the try, so an exception escaping
            // InitializeDb would reach the caller. InitializeDb catches its own errors and returns
            // false.
            if (!_DatabaseInitialized)
            {
                if (!InitializeDb())
                {
                    return null;
                }
            }

            // Create the command object here
            SqlCeCommand orCmd = _sqlceConnectionObject.CreateCommand();
            try
            {
                // Get the values for all the fields from the Hashtables.
                mutex.WaitOne();

                // Each value comes back trimmed and quote-doubled. Keys without a special branch,
                // such as LuggageTag and Actors, keep their case.
                strLuggageTag = GetValueFromInputParams(ref htInputParams, "LuggageTag");
                strConversation = GetValueFromInputParams(ref htInputParams, "ConversationThread");
                strFolderName = GetValueFromInputParams(ref htInputParams, "FolderName");
                strFolderPath = GetValueFromInputParams(ref htInputParams, "FolderPath");
                strWorkspaceName = GetValueFromInputParams(ref htInputParams, "WorkspaceName");
                strClient = GetValueFromInputParams(ref htInputParams, "Client");
                strMatter = GetValueFromInputParams(ref htInputParams, "Matter");
                strDatabase = GetValueFromInputParams(ref htInputParams, "Database");
                strMoniker = GetValueFromInputParams(ref htInputParams, "Moniker");
                strFolderID = GetValueFromInputParams(ref htInputParams, "FolderID");
                strSubject = GetValueFromInputParams(ref htInputParams, "Subject");
                GetValueFromInputParams(ref htInputParams, "Sender");
                // The actor list comes from the Actors input. It is split further down into
                // individual addresses.
                strSender = GetValueFromInputParams(ref htInputParams, "Actors");
                if (string.IsNullOrEmpty(strSender))
                {
                    _dbAccessLog.WriteLog(4, "ACTORS - NOT PASSED...");
                }

                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                // The text NULL and an empty value both mean no luggage tag. The later UPDATE then
                // leaves Luggage as it was inserted.
                if (strLuggageTag == "NULL" || string.IsNullOrEmpty(strLuggageTag))
                {
                    strLuggageTag = "";
                }
                // fidx and FIDX are shortened to fid and FID, so stored tags take the form
                // ParseInputParams searches with.
                strLuggageTag = strLuggageTag.Replace("fidx", "fid");
                strLuggageTag = strLuggageTag.Replace("FIDX", "FID");
                
                // BEGIN TRANSACTION
                txnInsertData = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                orCmd.Connection = _sqlceConnectionObject;
                orCmd.Transaction = txnInsertData;
                // BEGIN TRANSACTION

                DateTime utc = DateTime.Now.ToUniversalTime();
                // FiledTime is written as UTC text in the pattern yyyy-MM-dd HH:mm:ss.fff with
                // zero padding, so the stored value does not depend on culture settings. The same
                // string is reused by the UPDATE below.
                string utcString = string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}",
                    utc.Year, utc.Month, utc.Day, utc.Hour, utc.Minute, utc.Second, utc.Millisecond);

                // Accessed starts at 0 and the UPDATE below raises it to 1. A new location
                // therefore ends with 1, and each repeat call for an existing location adds one
                // more.
                orCmd.CommandText = "INSERT INTO LOCATIONS(FolderName , FolderPath, WSName , Client, Matter, " +
                                    "DBName, Moniker, Accessed, Luggage, FolderId, FiledTime) " +
                                    "VALUES ('" + strFolderName + "','" + strFolderPath + "','" + strWorkspaceName +
                                    "','" + strClient + "','" + strMatter + "','" + strDatabase + "','" + strMoniker + "'," +
                                    nUserHits.ToString() + ", '" + strLuggageTag + "', '" + strFolderID + "', '" + utcString + "') ";

                try
                {
                    // When a location already exists, this insert fails on one of the LOCATIONS
                    // unique constraints, and the handler below lets the existing row be reused.
                    errorcode = orCmd.ExecuteNonQuery();
                    _dbAccessLog.WriteLog(3, orCmd.CommandText);
                }
                catch (SqlCeException sqlexp)
                {
                    // If it failed because of a duplicate key, ignore it...
                    // continue to try to add the other things
                    if (sqlexp.NativeError != 25016)
                    {
                        throw;
                    }

                }

                // Get the location ID of the newly inserted row of data
                orCmd.CommandText = orCmd.CommandText = "SELECT SID FROM LOCATIONS   with (nolock) WHERE DBName = '" + 
                                    strDatabase + "' and FolderId = '" + strFolderID + "'";
                
                // The SID is looked up by DBName and FolderId, the pair covered by UQ_FOLDER, so
                // it is found whether the row was just inserted or already existed.
                SqlCeDataReader RdrObj = orCmd.ExecuteReader();

                // When no row matches, nWslocId keeps its starting value of "0", and the later
                // statements use that value.
                while (RdrObj.Read())
                {
                    nWslocId = RdrObj["SID"].ToString();
                }

                RdrObj.Close();

                // END TRANSACTION
                txnInsertData.Commit();
                // END TRANSACTION

                // Now open another transaction since the update depends on WSLoc_ID of the
                // newly inserted LOCATIONS table
                orCmd = _sqlceConnectionObject.CreateCommand();

                // BEGIN TRANSACTION
                txnInsertData = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                orCmd.Connection = _sqlceConnectionObject;
                orCmd.Transaction = txnInsertData;
                // BEGIN TRANSACTION

                //update Accessed field.
                //update luggage tag only if we have a valid luggage tag
                //update filed time to now.
                if (strLuggageTag.Length > 0)
                {
                    // When a tag was given, the row also takes the new tag. FiledTime is refreshed
                    // in both cases, so ReadLocFrequencyTable lists this location first.
                    orCmd.CommandText = "UPDATE LOCATIONS set Accessed = Accessed+1, Luggage = '" + strLuggageTag + "', FILEDTIME = '" + utcString + "' where SID = '" + nWslocId + "'";
                }
                else
                {
                    orCmd.CommandText = "UPDATE LOCATIONS set Accessed = Accessed+1, FILEDTIME = '" + utcString + "' where SID = '" + nWslocId + "'";
                }
                _dbAccessLog.WriteLog(3, orCmd.CommandText);

                // The number of updated rows overwrites errorcode. It is 0 when the SID was not
                // found.
                errorcode = orCmd.ExecuteNonQuery();

                // Set up Transaction at 2 points as since this table update depends on the
                // LOC_ID value of the newly inserted row of the LOCATIONS table
                // END TRANSACTION
                txnInsertData.Commit();
                // END TRANSACTION

                // BEGIN TRANSACTION
                orCmd = _sqlceConnectionObject.CreateCommand();

                // BEGIN TRANSACTION
                txnInsertData = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                orCmd.Connection = _sqlceConnectionObject;
                orCmd.Transaction = txnInsertData;
                // BEGIN TRANSACTION


                // Do the rest of the actual database table population and then commit the
                // transaction at the end
                orCmd.CommandText = "INSERT INTO CONVERSATIONS(Conversation, Subject) VALUES ('" + strConversation + "', '" + strSubject + "')";

                try
                {
                    errorcode = orCmd.ExecuteNonQuery();

                    _dbAccessLog.WriteLog(3, orCmd.CommandText);
                }
                catch (SqlCeException sqlcec)
                {
                    // If it failed because of a duplicate key, ignore it...
                    // continue to try to add the other things
                    if (sqlcec.NativeError != 25016)
                    {
                        throw;
                    }

                }

                // nLocationId receives the conversation's SID. It becomes ConversationId in the
                // link insert below.
                orCmd.CommandText = "SELECT SID FROM CONVERSATIONS  with (nolock) WHERE Conversation = '" + strConversation + "'";
                RdrObj = orCmd.ExecuteReader();
                while (RdrObj.Read())
                {
                    nLocationId = RdrObj["SID"].ToString();
                }

                RdrObj.Close();

                // TRANSACTION 1
                txnInsertData.Commit();
                // END TRANSACTION

                char[] chSeparator = new char[] { '|', ';', ' ' };
                // Actors may be separated by '|', ';' or spaces, and empty pieces are dropped. An
                // empty Actors value gives no loop passes and no actor links.
                string[] values = strSender.Split(chSeparator, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < values.Length; i++)
                {
                    string temp = values[i];
                    temp.Trim();
                    if (string.IsNullOrEmpty(temp))
                    {
                        continue;
                    }
                    orCmd = _sqlceConnectionObject.CreateCommand();

                    // BEGIN TRANSACTION
                    // TRANSACTION 2
                    txnInsertData = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                    orCmd.Connection = _sqlceConnectionObject;
                    orCmd.Transaction = txnInsertData;
                    // END TRANSACTION

                    orCmd.CommandText = "INSERT INTO ACTORS(Address) VALUES ('" + temp + "'); ";
                    try
                    {
                        errorcode = orCmd.ExecuteNonQuery();
                        _dbAccessLog.WriteLog(3, orCmd.CommandText);
                    }
                    catch (SqlCeException sqlcea)
                    {
                        // If it failed because of a duplicate key, ignore it...
                        // continue to try to add the other things
                        if (sqlcea.NativeError != 25016)
                        {
                            throw;
                        }

                    }

                    orCmd.CommandText = "SELECT SID FROM ACTORS  with (nolock) WHERE Address = '" + temp + "'";
                    RdrObj = orCmd.ExecuteReader();
                    while (RdrObj.Read())
                    {
                        // The address in values[i] is replaced by the actor's SID, so the later
                        // loop inserts ids rather than addresses.
                        values[i] = RdrObj["SID"].ToString();
                    }

                    RdrObj.Close();
                    // TRANSACTION 2
                    txnInsertData.Commit();
                    // END TRANSACTION
                }

                // BEGIN TRANSACTION
                txnInsertData = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                orCmd = _sqlceConnectionObject.CreateCommand();
                orCmd.Connection = _sqlceConnectionObject;
                orCmd.Transaction = txnInsertData;
                // END TRANSACTION                

                orCmd.CommandText = "INSERT INTO conversations_locations(ConversationId, LocationId) " +
                                      "VALUES (" + nLocationId + ", " + nWslocId + ")";

                // A duplicate link is ignored like the inserts above, so filing the same
                // conversation to the same location twice keeps one link row, as
                // UQ_CONVERSATION_LOCATION requires.
                try
                {
                    _dbAccessLog.WriteLog(3, orCmd.CommandText);
                    errorcode = orCmd.ExecuteNonQuery();
                }
                catch (SqlCeException sqlce)
                {
                    // If it failed because of a duplicate key, ignore it...
                    // continue to try to add the other things
                    if (sqlce.NativeError != 25016)
                    {
                        throw;
                    }

                }

                // Each link insert commits on its own. A failure in the actor loop below cannot
                // undo this one.
                txnInsertData.Commit();
                // END TRANSACTION
                
                foreach (string strtemp in values)
                {
                    orCmd = _sqlceConnectionObject.CreateCommand();
                    txnInsertData = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                    orCmd.Connection = _sqlceConnectionObject;
                    orCmd.Transaction = txnInsertData;
                    // LocationId and ActorId are written as unquoted numbers taken from the ids
                    // read back above.
                    orCmd.CommandText = "INSERT INTO ACTORS_LOCATIONS (LocationId, ActorId) " +
                                          "VALUES (" + nWslocId + ", " + strtemp + ")";

                    try
                    {
                        errorcode = orCmd.ExecuteNonQuery();
                        _dbAccessLog.WriteLog(3, orCmd.CommandText);
                    }
                    catch (SqlCeException sqlcea)
                    {
                        // If it failed because of a duplicate key, ignore it...
                        // continue to try to add the other things
                        if (sqlcea.NativeError != 25016)
                        {
                            throw;
                        }
                    }

                    // TRANSACTION 3
                    txnInsertData.Commit();
                    // END TRANSACTION
                }

            }
            catch (SqlCeException SqlExp)
            {
                // Only the transaction open at the time of the error is rolled back. Steps already
                // committed stay, so a failure can leave a location without some of its links.
                if (txnInsertData != null)
                {
                    txnInsertData.Rollback();
                }
                _dbAccessLog.WriteLog(1, SqlExp.Message + " " + orCmd.CommandText + " occured on InsertIntoLocationTables.");
            }
            catch (Exception exp)
            {
                // Make things as they were before
                if (txnInsertData != null)
                {
                    txnInsertData.Rollback();
                }
                _dbAccessLog.WriteLog(1, exp.Message + " " + orCmd.CommandText + " occured on InsertIntoLocationTables.");
            }
            finally
            {
                // The connection is closed and the mutex released on every path through the try,
                // including a rethrow from a duplicate-key handler.
                _sqlceConnectionObject.Close();
                mutex.ReleaseMutex();
                mutex.Close();
            }
            return nWslocId;
        }

        private int UpdateFrequencyTable(Hashtable htInputParams)
        {
            // Inserts or updates one LOC_FREQUENCY row for the LocationId input, storing
            // Frequency, a weightage factor and the current UTC time as LATime. Returns the rows
            // affected, or 0 after a logged exception. It does not check _DatabaseInitialized; it
            // only opens the connection.
            SqlCeCommand byncmd = null;
            int Errorcode = 0;
            try
            {
                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                string strWsLocId = string.Empty;
                if (null != htInputParams["LocationId"])
                {
                    // A missing LocationId leaves an empty id, which the queries below then match
                    // or insert as ''.
                    strWsLocId = htInputParams["LocationId"].ToString().Replace("'", "''");
                }

                // datetime is in local time format in the hashtable. 
                DateTime dtFirstUsedTime = Convert.ToDateTime(htInputParams["FirstUsedTime"]);

                DateTime dtCurrDate = DateTime.Now.ToUniversalTime();
    
                int nFrequency = Convert.ToInt32(htInputParams["Frequency"]);

                //Determine the weightage factor is nFrequency/nTimePeriod
                //Need to get the time difference
                TimeSpan timeSpan = (dtCurrDate - dtFirstUsedTime);

                // The factor is elapsed whole minutes divided by Frequency. Example: first used 2
                // days, 3 hours and 10 minutes ago with Frequency 5 gives (10 + 2880 + 180) / 5 =
                // 614; seconds are ignored. Because the division is done in float, a Frequency of
                // 0 gives an infinite or NaN value instead of throwing.
                float nWeightageFactor = ((float)timeSpan.Minutes + timeSpan.Days * 24 * 60 + timeSpan.Hours * 60) / nFrequency;

                // Take care of "." and "," when writing to the DB:
                // read the decimal separator of the current culture
                // and convert to the invariant format
                string strNDS = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToString();
                // The float is formatted in the current culture, and its decimal separator is
                // replaced by '.', so the number can sit unquoted in the SQL. Example: 614,5 in a
                // culture that uses commas becomes 614.5.
                string strWeightageFactor = nWeightageFactor.ToString().Replace(strNDS, ".");

                byncmd = _sqlceConnectionObject.CreateCommand();

                // Check if the data to be inserted already exists... if yes then just update values
                byncmd.CommandText = string.Format("SELECT WSLoc_ID FROM LOC_FREQUENCY WHERE WSLoc_ID = '{0}'", strWsLocId);
                // ExecuteScalar returns null when no row matches, which selects the insert branch.
                // Otherwise the existing row is updated.
                object strretval = byncmd.ExecuteScalar();
                string strWSLocIdInTable = string.Empty;
                
                if (null != strretval)
                {
                    strWSLocIdInTable = strretval.ToString();

                    byncmd.CommandText = string.Format(
                                         "UPDATE LOC_FREQUENCY SET WSLoc_ID = '{0}', Frequency = {1}, WeightageFactor = {2}, LATime = @LATimeParam WHERE WSLoc_ID = {3}", 
                                         strWsLocId, nFrequency, strWeightageFactor, strWSLocIdInTable);

                    // LATime goes in as a DateTime parameter. The id, frequency and factor are
                    // written into the command text.
                    DbParameter prmLATime = byncmd.Parameters.Add("LATimeParam", SqlDbType.DateTime);
                    prmLATime.Value = dtCurrDate;  // serialize as DateTime
                    _dbAccessLog.WriteLog(3, byncmd.CommandText);
                    Errorcode += byncmd.ExecuteNonQuery();
                    _dbAccessLog.WriteLog(4, "********* Done UpdateFrequencyTable ********");
                }
                else
                {

                    // Additional SQL - Get the number of frequency rows present so far.
                    byncmd.CommandText = "SELECT COUNT(WSLoc_ID) FROM LOC_FREQUENCY";
                    int nFrID = Convert.ToInt32(byncmd.ExecuteScalar());
                    byncmd.CommandText = string.Format(
                            "INSERT INTO LOC_FREQUENCY (WSLoc_ID, Frequency, WeightageFactor, LATime) " +
                            "VALUES ('{0}',{1},{2},@LATimeParam)",
                            strWsLocId, nFrequency, strWeightageFactor);

                    // The insert follows the same pattern: three values in the text and LATime as
                    // a parameter.
                    DbParameter prmLATime = byncmd.Parameters.Add("LATimeParam", SqlDbType.DateTime);
                    prmLATime.Value = dtCurrDate;
                    Errorcode = byncmd.ExecuteNonQuery();
                    _dbAccessLog.WriteLog(4, "*********Done UpdateFrequencyTable ********");
                }
            }
            catch (Exception e)
            {
                if (null != byncmd)
                {
                    _dbAccessLog.WriteLog(1, e.Message + " " + byncmd.CommandText + " occured on UpdateFreqencyTable.");
                }
                else
                {
                    _dbAccessLog.WriteLog(1, e.Message + "  occured on UpdateFreqencyTable.");
                }
            }

            return Errorcode;
        }

        public Hashtable[] ReadLocFrequencyTable(ref int errorCode, int iMaxRows)
        {
            // Returns up to iMaxRows locations, most recently filed first, each as a Hashtable
            // with FolderPath, FolderName, WorkspaceName, Client, Matter, Database, Moniker and
            // Frequency. Frequency is LOCATIONS.Accessed as text. The result is null when there
            // are no rows, after a logged error, or when initialization fails.
            Mutex mutex = new Mutex(false, "ReadLocFrq");
            mutex.WaitOne();

            string dumstr = "************** GetLastFrequentLocations Start **************";
            _dbAccessLog.WriteLog(4, dumstr);
            Hashtable[] Locations = null;
            try
            {
                if (!_DatabaseInitialized)
                {
                    if (!InitializeDb())
                    {
                        return null;
                    }
                }

                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                SqlCeCommand selectCmd = _sqlceConnectionObject.CreateCommand();
                // iMaxRows is written into TOP as an integer literal. Ordering by FILEDTIME makes
                // recently filed locations come first, since every InsertIntoLocationsTable call
                // refreshes that column.
                selectCmd.CommandText = string.Format(
                    "SELECT TOP ({0}) LOCATIONS.FolderPath,LOCATIONS.FolderName, LOCATIONS.WSName, LOCATIONS.Client, LOCATIONS.Matter, LOCATIONS.DBName, LOCATIONS.Moniker, LOCATIONS.ACCESSED as Frequency FROM LOCATIONS ORDER BY FILEDTIME DESC", iMaxRows);


                SqlCeDataAdapter sqlAdapt = new SqlCeDataAdapter(selectCmd);
                DataSet ds = new DataSet();
                sqlAdapt.Fill(ds);
                // Fill adds a single table for this query, and its row count sizes the returned
                // array.
                int nNoOfRows = ds.Tables[0].Rows.Count;
                if (nNoOfRows > 0)
                {
                    Locations = new Hashtable[nNoOfRows];
                    for (int i = 0; i < nNoOfRows; i++)
                    {
                        if (Locations[i] == null)
                        {
                            Locations[i] = new Hashtable();
                        }

                        // The column WSName is exposed as WorkspaceName and DBName as Database.
                        // These are the same keys InsertIntoLocationsTable reads from its input.
                        Locations[i].Add("FolderPath", ds.Tables[0].Rows[i]["FolderPath"].ToString());
                        Locations[i].Add("FolderName", ds.Tables[0].Rows[i]["FolderName"].ToString());
                        Locations[i].Add("WorkspaceName", ds.Tables[0].Rows[i]["WSName"].ToString());
                        Locations[i].Add("Client", ds.Tables[0].Rows[i]["Client"].ToString());
                        Locations[i].Add("Matter", ds.Tables[0].Rows[i]["Matter"].ToString());
                        Locations[i].Add("Database", ds.Tables[0].Rows[i]["DBName"].ToString());
                        Locations[i].Add("Moniker", ds.Tables[0].Rows[i]["Moniker"].ToString());
                        Locations[i].Add("Frequency", ds.Tables[0].Rows[i]["Frequency"].ToString());

                        // Write logs
                        dumstr = "------- Return values -------";
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("FolderPath : :{0}", ds.Tables[0].Rows[i]["FolderPath"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("FolderName : :{0}", ds.Tables[0].Rows[i]["FolderName"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("WorkspaceName : :{0}", ds.Tables[0].Rows[i]["WSName"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("Client : :{0}", ds.Tables[0].Rows[i]["Client"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("Matter : :{0}", ds.Tables[0].Rows[i]["Matter"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("Database : :{0}", ds.Tables[0].Rows[i]["DBName"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("Moniker : :{0}", ds.Tables[0].Rows[i]["Moniker"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("Frequency : :{0}", ds.Tables[0].Rows[i]["Frequency"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                    }
                }
                else
                {
                    // The empty case is logged at level 2 and leaves the result null.
                    _dbAccessLog.WriteLog(2, "GetLastFrequentLocations - No records found...");
                }

            }
            catch (SqlCeException e)
            {
                _dbAccessLog.WriteLog(1, e.Message + " was encountered on ReadLocFrequencyTable.");
            }
            catch (Exception e)
            {
                _dbAccessLog.WriteLog(1, e.Message + " was encountered on ReadLocFrequencyTable.");
            }
            finally
            {
                _sqlceConnectionObject.Close();
                mutex.ReleaseMutex();
                mutex.Close();
            }

            dumstr = "************** GetLastFrequentLocations End **************";
            _dbAccessLog.WriteLog(4, dumstr);
            return Locations;
        }

        public Hashtable[] ReadLocationsTable(ref int errorCode)
        {
            // Works like ReadLocFrequencyTable, but without a row limit and only for locations
            // whose FolderPath is null or empty, newest FiledTime first. Returns null when none
            // are found, after a logged error, or when initialization fails.
            Mutex mutex = new Mutex(false, "ReadLocationsTable");
            mutex.WaitOne();
            string dumstr = "************** GetLocations Start **************";
            _dbAccessLog.WriteLog(4, dumstr);

            Hashtable[] Locations = null;
            try
            {
                if (!_DatabaseInitialized)
                {
                    if (!InitializeDb())
                    {
                        return null;
                    }
                }

                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                SqlCeCommand selectCmd = _sqlceConnectionObject.CreateCommand();
                // The FolderPath test picks top-level locations that were stored without a path.
                selectCmd.CommandText = "SELECT LOCATIONS.FolderPath,LOCATIONS.FolderName, LOCATIONS.WSName, LOCATIONS.Client, LOCATIONS.Matter, LOCATIONS.DBName, LOCATIONS.Moniker, LOCATIONS.ACCESSED as Frequency FROM LOCATIONS WHERE (LOCATIONS.FolderPath IS NULL OR LOCATIONS.FolderPath = '') ORDER BY FILEDTIME DESC";
                SqlCeDataAdapter sqlAdapt = new SqlCeDataAdapter(selectCmd);
                DataSet ds = new DataSet();
                sqlAdapt.Fill(ds);
                int nNoOfRows = ds.Tables[0].Rows.Count;
                if (nNoOfRows > 0)
                {
                    Locations = new Hashtable[nNoOfRows];
                    for (int i = 0; i < nNoOfRows; i++)
                    {
                        if (Locations[i] == null)
                        {
                            Locations[i] = new Hashtable();
                        }
                        Locations[i].Add("FolderPath", ds.Tables[0].Rows[i]["FolderPath"].ToString());
                        Locations[i].Add("FolderName", ds.Tables[0].Rows[i]["FolderName"].ToString());
                        Locations[i].Add("WorkspaceName", ds.Tables[0].Rows[i]["WSName"].ToString());
                        Locations[i].Add("Client", ds.Tables[0].Rows[i]["Client"].ToString());
                        Locations[i].Add("Matter", ds.Tables[0].Rows[i]["Matter"].ToString());
                        Locations[i].Add("Database", ds.Tables[0].Rows[i]["DBName"].ToString());
                        Locations[i].Add("Moniker", ds.Tables[0].Rows[i]["Moniker"].ToString());
                        Locations[i].Add("Frequency", ds.Tables[0].Rows[i]["Frequency"].ToString());

                        // Write logs
                        dumstr = "------- Return values -------";
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("FolderPath : :{0}", ds.Tables[0].Rows[i]["FolderPath"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("FolderName : :{0}", ds.Tables[0].Rows[i]["FolderName"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("WorkspaceName : :{0}", ds.Tables[0].Rows[i]["WSName"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("Client : :{0}", ds.Tables[0].Rows[i]["Client"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("Matter : :{0}", ds.Tables[0].Rows[i]["Matter"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("Database : :{0}", ds.Tables[0].Rows[i]["DBName"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("Moniker : :{0}", ds.Tables[0].Rows[i]["Moniker"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                        dumstr = string.Format("Frequency : :{0}", ds.Tables[0].Rows[i]["Frequency"].ToString());
                        _dbAccessLog.WriteLog(4, dumstr);
                    }
                }
                else
                {
                    _dbAccessLog.WriteLog(2, "GetLocations - No records found...");
                }

            }
            catch (SqlCeException e)
            {
                _dbAccessLog.WriteLog(1, e.Message + " was encountered on ReadLocationsTable.");
            }
            catch (Exception e)
            {
                _dbAccessLog.WriteLog(1, e.Message + " was encountered on ReadLocationsTable.");
            }
            finally
            {
                _sqlceConnectionObject.Close();
                mutex.ReleaseMutex();
                mutex.Close();
            }

            dumstr = "************** GetLocations End **************";
            _dbAccessLog.WriteLog(4, dumstr);
            return Locations;
        }

        public Hashtable[] GetLocationsBasedonEmailMetaDataSearch(Hashtable htInputParams)
        {
            // Runs the search in GetLocationsBasedonEmailMetaDataSearch_2. When Actors was given
            // and at least two locations came back, it reorders them with MyComparer, using the
            // actors' input order, and drops repeated LocationId entries by setting them to null.
            Hashtable[] Locations = null;

            Locations = GetLocationsBasedonEmailMetaDataSearch_2(htInputParams);

            // Enough results are available or no search string (Actors) is present
            object tempvar = htInputParams["Actors"];
            // With no Actors input, no result, or a single result, the array is returned exactly
            // as the search produced it.
            if (null == tempvar || null == Locations || 2 > Locations.Length)
            {
                return Locations;
            }

            string strSearchString = tempvar.ToString();

            // Sort the results as per the search string got
            // Convert the string into an array and may be use a comparision mechanism
            char[] chSeparator = new char[] { '|', ';', ',', ' ' };
            // Commas also separate actors here, while the sender queries split only on '|', ';'
            // and spaces.
            string[] values = strSearchString.Split(chSeparator, StringSplitOptions.RemoveEmptyEntries);

            Dictionary<string, int> order = new Dictionary<string, int>();
            for (int index = 0; index < values.Length; ++index)
            {
                try
                {
                    // Each address maps to its first position, lowercased. A repeated address
                    // makes Add throw, which is swallowed, so the first index is kept. Example:
                    // 'a;b;a' gives a→0 and b→1.
                    order.Add(values[index].ToLower(), index);
                }
                catch (Exception)
                {
                }
            }

            // now sort the Locations 
            Array.Sort(Locations, new MyComparer("Actor", "FiledTime", order));

            // remove possibe duplicates
            HashSet<string> moniker = new HashSet<string>();
            // After the first sort, the first occurrence of each LocationId is kept and later ones
            // become null. The second sort then receives the same comparer arguments.
            for (int index = 0; index < Locations.Length; ++index)
            {
                if (null != Locations[index])
                {
                    // The set holds LocationId values, so two rows for the same location are
                    // merged even when they came from different actors.
                    if (moniker.Contains(Locations[index]["LocationId"].ToString()))
                    {
                        Locations[index] = null;
                    }
                    else
                    {
                        moniker.Add(Locations[index]["LocationId"].ToString());
                    }
                }
            }

            // now sort the Locations again after killing all possible entries in Locations[]
            Array.Sort(Locations, new MyComparer("Actor", "FiledTime", order));

            return Locations;
        }

        private bool GetQueryString(int Index, ref object InputValues, bool SortByAccessTime, ref string QueryString)
        {
            // Builds the SQL for the context at _QueryOrder[Index] and returns true when a
            // non-empty query was produced. InputValues is either the parsed-input Hashtable or,
            // when the item was sent by the current user, a receiver string that goes straight to
            // PrepareQueryForReceiversEx. A missing or empty input for the context, or any
            // exception, gives false.
            bool bRetVal = false;
            QueryString = string.Empty;

            try
            {
                if (null != InputValues)
                {
                    // Type tests decide the path. Any other type of input gives an empty query and
                    // false.
                    if (InputValues is string)
                    {
                        string in_receiver = InputValues as string;
                        if (!string.IsNullOrEmpty(in_receiver))
                        {
                            // The string path never gets the ORDER BY added below, so receiver
                            // results are not sorted by FiledTime.
                            QueryString = PrepareQueryForReceiversEx(in_receiver);
                        }
                    }
                    else if (InputValues is Hashtable)
                    {
                        Hashtable QueryValues = InputValues as Hashtable;

                        // The boxed QueryContext from _QueryOrder works as the key, because
                        // ParsedInputs was filled with the same enum values.
                        if (null != QueryValues[_QueryOrder[Index]] && string.Empty != QueryValues[_QueryOrder[Index]].ToString())
                        {
                            string value4query = QueryValues[_QueryOrder[Index]].ToString();

                            // special handling of sender is needed. Actors separated by ; or | are handled as OR operation
                            if (QueryContext.Sender == (QueryContext)_QueryOrder[Index])
                            {
                                string strActors = QueryValues[_QueryOrder[Index]].ToString();
                                char[] chSeparator = new char[] { '|', ';', ' ' };
                                string[] values = strActors.Split(chSeparator, StringSplitOptions.RemoveEmptyEntries);
                                // A single address uses the whole string in an equality test.
                                // Several addresses become an IN list. Example: 'a@x;b@y' gives
                                // ACTORS.Address IN ('a@x','b@y').
                                if (1 == values.Length)
                                {
                                    value4query = string.Format("ACTORS.Address = '{0}'", strActors);
                                }
                                else
                                {
                                    string str = "";
                                    int i = 0;
                                    foreach (string v in values)
                                    {
                                        if (0 < i)
                                        {
                                            str += ",";
                                        }
                                        str += "'" + v + "'";
                                        i++;
                                    }
                                    value4query = string.Format("ACTORS.Address IN ({0})", str);
                                }
                                // For Sender, {0} receives 1 as RECIPIENT_ORDER and {1} receives
                                // the address condition.
                                QueryString = string.Format((string)_QueryStrings[_QueryOrder[Index]], 1, value4query);
                            }
                            else if (QueryContext.Luggage_Tag == (QueryContext)_QueryOrder[Index])
                            {
                                // Luggage and conversation templates take one argument, the value
                                // itself, inside their quoted WHERE literal.
                                QueryString = string.Format((string)_QueryStrings[_QueryOrder[Index]], value4query);
                            }
                            else if (QueryContext.Conversation_Thread == (QueryContext)_QueryOrder[Index])
                            {
                                QueryString = string.Format((string)_QueryStrings[_QueryOrder[Index]], value4query);
                            }
                            else    // n.b. subject query should not come here
                            {
                                // Subject has no template in _QueryStrings, so reaching this
                                // branch with Subject passes a null format to string.Format, which
                                // throws. The catch below turns that into false, and the search
                                // moves on to the next context.
                                QueryString = string.Format((string)_QueryStrings[_QueryOrder[Index]], 1, value4query);
                            }
                        }
                        // Only Hashtable input gets ORDER BY LOCATIONS.FiledTime DESC, and only
                        // when the caller asks for it. The search asks for it except for the
                        // luggage lookup of items sent by the current user.
                        if (string.Empty != QueryString & SortByAccessTime)
                        {
                            QueryString = QueryString + " ORDER BY LOCATIONS.FiledTime DESC";
                        }
                    }
                    if (string.Empty != QueryString)
                    {
                        bRetVal = true;
                    }
                } // if null != InputValues
            }
            catch
            {
                bRetVal = false;
            }
            return bRetVal;
        }

        private bool ParseInputParams(ref Hashtable htInputParams, ref Hashtable ParsedInputs)
        {
            // Normalizes the raw inputs into ParsedInputs keyed by QueryContext, adding only
            // non-empty values, with single quotes doubled. Strings are lowercased, except the
            // conversation id. ParsedInputs must be empty on entry, since Add throws on a key
            // already present. Returns false when ParsedInputs is null or an exception escapes.
            bool bRetVal = false;
            try
            {
                // A null ParsedInputs skips all parsing and returns false, which makes the search
                // return null.
                if (null != ParsedInputs)
                {

                    string strConvId = string.Empty; // CONVERSATIONS.CONVERSATION = 'conversation_thread'
                    string strSubject = string.Empty; // CONVERSATIONS.SUBJECT = 'email_subject'
                    string strActors = string.Empty;  // ACTORS.ADDRESS = any of the KeyWords
                    string strLuggageTag = string.Empty; ; // LOCATIONS.LUGGAGE = 'luggage_tag'
                    string strSentByCurrentUser = string.Empty;
                    string strFolderName = string.Empty;

                    // Conversation Thread
                    try
                    {
                        // Each read sits in its own try, so a failing ToString leaves that value
                        // empty instead of stopping the parse.
                        if (null != htInputParams["ConversationThread"])
                        {
                            strConvId = htInputParams["ConversationThread"].ToString();
                        }
                    }
                    catch
                    {
                    }

                    _dbAccessLog.WriteLog(4, "ConversationThread : " + strConvId);

                    if (string.Empty != strConvId)
                    {
                        // This is the same 12-and-32 slice that GetValueFromInputParams applies,
                        // so searches use the same id form as stored rows.
                        if (44 <= strConvId.Length)
                        {
                            // strip off the first couple of characters. the convID in UID does not have "<" at the beginning
                            strConvId = strConvId.Substring(12, 32);
                        }
                        // The conversation id keeps its case and only has its quotes doubled.
                        ParsedInputs.Add(QueryContext.Conversation_Thread, strConvId.Replace("'", "''"));
                    }

                    // Luggage tag
                    try
                    {
                        if (null != htInputParams["LuggageTag"])
                        {
                            strLuggageTag = htInputParams["LuggageTag"].ToString().ToLower();
                        }
                    }
                    catch
                    {
                    }
                    strLuggageTag = strLuggageTag.Trim();
                    if (!string.IsNullOrEmpty(strLuggageTag))
                    {
                        // Only lowercase fidx is replaced, because the tag was lowercased above.
                        strLuggageTag = strLuggageTag.Replace("fidx", "fid");
                        ParsedInputs.Add(QueryContext.Luggage_Tag, strLuggageTag.Replace("'", "''"));
                        _dbAccessLog.WriteLog(4, "LuggageTag : " + strLuggageTag);
                    }

                    // email Subject
                    try
                    {
                        if (null != htInputParams["Subject"])
                        {
                            strSubject = htInputParams["Subject"].ToString().ToLower();
                        }
                    }
                    catch
                    {
                    }
                    strSubject = strSubject.Trim();
                    _dbAccessLog.WriteLog(4, "Subject : " + strSubject);
                    // strip off leading re: or fw: prefixes
                    if (3 < strSubject.Length)
                    {
                        // Unlike GetValueFromInputParams, only the fixed prefixes re: and fw: are
                        // stripped here; the registry EmailPrefix list is not read. Example: 're:
                        // fw: notes' becomes 'notes'.
                        string strRemove = strSubject.Substring(0, 3);
                        while (strRemove == "re:" || strRemove == "fw:") // Assume the prefix is removed from left to right
                        {
                            strSubject = strSubject.Substring(3);
                            strSubject = strSubject.Trim();
                            if (3 > strSubject.Length)
                            {
                                break;
                            }
                            strRemove = strSubject.Substring(0, 3);
                        }
                    }
                    // The subject is stored before any luggage tag is cut from its end below, so
                    // the stored value keeps the bracketed text.
                    if (string.Empty != strSubject)
                    {
                        ParsedInputs.Add(QueryContext.Subject, strSubject.Replace("'", "''"));
                    }

                    // Without an explicit tag, a bracketed suffix of the subject is tried as one.
                    // Example: 'notes [ab.12]' yields the tag '[ab.12]' with its brackets kept.
                    // '[ab 12]' is rejected for its space, and '[ab12]' for having no dot.
                    if (string.IsNullOrEmpty(strLuggageTag))
                    {
                        // we have luggage tag in the subject
                        int iLen = strSubject.Length;
                        if (0 < iLen)
                        {
                            if (']' == strSubject[iLen - 1])
                            {
                                int iStart = strSubject.LastIndexOf('[');
                                if (-1 != iStart)
                                {
                                    strLuggageTag = strSubject.Substring(iStart, iLen - iStart);
                                    if (0 < strLuggageTag.Length)
                                    {
                                        strSubject = strSubject.Substring(0, strSubject.Length - strLuggageTag.Length).Trim();
                                    }
                                    strLuggageTag.Trim();

                                    iStart = strLuggageTag.IndexOf('.');
                                    if (-1 == iStart)
                                    {
                                        //there is no ext;. not a LT TAG
                                        strLuggageTag = string.Empty;
                                    }
                                    iStart = strLuggageTag.IndexOf(' ');
                                    if (-1 != iStart)
                                    {
                                        //there is a space; not a LT TAG
                                        strLuggageTag = string.Empty;
                                    }
                                }
                            }
                        }
                        // A tag found this way takes the Luggage_Tag slot. It is tried only when
                        // no tag was given, so the key is never added twice.
                        if (string.Empty != strLuggageTag)
                        {
                            strLuggageTag = strLuggageTag.Replace("fidx", "fid");
                            strLuggageTag = strLuggageTag.Replace("FIDX", "FID");
                            ParsedInputs.Add(QueryContext.Luggage_Tag, strLuggageTag.Replace("'", "''"));
                        }
                    }

                    // email actors
                    try
                    {
                        if (null != htInputParams["Actors"])
                        {
                            strActors = htInputParams["Actors"].ToString().ToLower();
                        }
                    }
                    catch
                    {
                    }
                    _dbAccessLog.WriteLog(4, "Actors : " + strActors);
                    strActors = strActors.Trim();
                    // The actor string is stored whole. GetQueryString splits it into addresses
                    // later.
                    if (string.Empty != strActors)
                    {
                        ParsedInputs.Add(QueryContext.Sender, strActors.Replace("'", "''"));
                    }

                    try
                    {
                        if (null != htInputParams["SentByCurrentUser"])
                        {
                            strSentByCurrentUser = htInputParams["SentByCurrentUser"].ToString().ToLower();
                        }
                    }
                    catch
                    {
                    }
                    strSentByCurrentUser = strSentByCurrentUser.Trim();
                    strSentByCurrentUser = strSentByCurrentUser.ToUpper();
                    // Any other value, including an empty one, leaves SentByCurrentUser out, and
                    // the search then treats the item as not sent by the current user.
                    if ("TRUE" == strSentByCurrentUser || "FALSE" == strSentByCurrentUser)
                    {
                        ParsedInputs.Add(QueryContext.SentByCurrentUser, strSentByCurrentUser);
                    }

                    try
                    {
                        if (null != htInputParams["FolderName"])
                        {
                            strFolderName = htInputParams["FolderName"].ToString().ToLower();
                        }
                    }
                    catch
                    {
                    }
                    _dbAccessLog.WriteLog(4, "FolderName : " + strFolderName);
                    strFolderName = strFolderName.Trim();
                    if (string.Empty != strFolderName)
                    {
                        ParsedInputs.Add(QueryContext.FolderName, strFolderName.Replace("'", "''"));
                    }

                    try
                    {
                        if (null != htInputParams["Actors"])
                        {
                            strActors = htInputParams["Actors"].ToString().ToLower();
                        }
                    }
                    catch
                    {
                    }
                    strActors = strActors.Trim();
                    if (string.Empty != strActors)
                    {
                        // Receiver gets the same lowercased, quote-doubled Actors value as Sender.
                        ParsedInputs.Add(QueryContext.Receiver, strActors.Replace("'", "''"));
                    }

                    bRetVal = true;
                } // if (null != ParsedInputs)
            }
            catch (Exception ex)
            {
                _dbAccessLog.WriteLog(1, "dbAccess.ParseInputParams: EXCEPTION: " + ex.Message + ex.StackTrace);
                bRetVal = false;
            }
            return bRetVal;
        }

        private string PrepareQueryForReceivers(string ReceiversList)
        {
            // Builds one grouped SELECT per '|'-separated receiver over EMAIL_METADATA and
            // WS_LOCATION, joins them with UNION and sorts at the end. A receiver written as two
            // parts around '*' matches senders containing either part. Example: 'smith*jones|lee'
            // gives a first SELECT with RECIPIENT_ORDER '1' on SENDER LIKE '%smith%' OR SENDER
            // LIKE '%jones%', a second with '2' on '%lee%', then ORDER BY RECIPIENT_ORDER,
            // WS_LOCATION.LUTime DESC.
            string strReceivers = string.Empty;

            if (!string.IsNullOrEmpty(ReceiversList))
            {
                string[] words = ReceiversList.Split("|".ToCharArray());
                int nCount = 1;

                foreach (string word in words)
                {
                    string strWordTrimmed = word.Trim();
                    // Blank pieces are skipped and do not advance nCount, so the numbering counts
                    // only non-empty receivers.
                    if (0 == strWordTrimmed.Length)
                    {
                        continue;
                    }

                    if (1 < nCount)
                    {
                        strReceivers += " UNION ";
                    }

                    string strOr = string.Empty;
                    string[] words4or = strWordTrimmed.Split("*".ToCharArray());
                    // Each part is stripped of surrounding quotes and has its own quotes doubled
                    // before it goes into the LIKE pattern.
                    if (words4or.Length == 2 && 0 < words4or[0].Length && 0 < words4or[1].Length)
                    {
                        strOr =
                            string.Format("SENDER LIKE '%{0}%' OR SENDER LIKE '%{1}%'",
                            GetNormalizedString(words4or[0]).Replace("'", "''"), GetNormalizedString(words4or[1]).Replace("'", "''"));
                    }
                    else if (words4or.Length == 1 && 0 < words4or[0].Length)
                    {
                        strOr = string.Format("SENDER LIKE '%{0}%'", GetNormalizedString(words4or[0]).Replace("'", "''"));
                    }
                    int arrangeOrder = nCount;
                    if (!ArrangeByRecipientOrder)
                    {
                        arrangeOrder = 1;
                    }
                    // Each SELECT groups by sender and location, so Count holds the number of
                    // metadata rows for that pair.
                    strReceivers +=
                        string.Format(
                            "SELECT '{0}' AS RECIPIENT_ORDER, " +
                            "EMAIL_METADATA.Sender AS Clue_Value, " +
                            "EMAIL_METADATA.WSLoc_ID, " +
                            "COUNT(EMAIL_METADATA.WSLoc_ID) AS Count, " +
                            "'Sender' AS Clue_Type, " +
                            "WS_LOCATION.LUTime, " +
                            "WS_LOCATION.FolderPath,WS_LOCATION.FolderName, " +
                            "WS_LOCATION.WSName, " +
                            "WS_LOCATION.Client, " +
                            "WS_LOCATION.DBName, " +
                            "WS_LOCATION.Matter, " +
                            "WS_LOCATION.Moniker " +
                "FROM EMAIL_METADATA INNER JOIN WS_LOCATION ON EMAIL_METADATA.WSLoc_ID = WS_LOCATION.WSLoc_ID " +
                "WHERE {1} GROUP BY EMAIL_METADATA.Sender, EMAIL_METADATA.WSLoc_ID, WS_LOCATION.LUTime," +
                "WS_LOCATION.FolderPath, WS_LOCATION.FolderName, WS_LOCATION.WSName, WS_LOCATION.Client, " +
                "WS_LOCATION.DBName, WS_LOCATION.Matter, WS_LOCATION.Moniker", arrangeOrder, strOr);

                    nCount++;
                }
                // ORDER BY is appended once, after the last UNION part, so it sorts the combined
                // result.
                strReceivers += " ORDER BY ";
                if (ArrangeByRecipientOrder)
                {
                    strReceivers += "RECIPIENT_ORDER, ";
                }
                strReceivers += "WS_LOCATION.LUTime DESC";
            }


            return strReceivers;
        }

        /// <summary>
        /// Builds the sender query for the given list of receivers
        /// </summary>
        /// <param name="ReceiversList"></param>
        /// <returns></returns>
        private string PrepareQueryForReceiversEx(string ReceiversList)
        {
            // Builds the Sender template query for a receiver string. One address becomes an
            // equality test on the whole string; several, separated by '|', ';' or spaces, become
            // an IN list. RECIPIENT_ORDER is the constant 1. Quotes were already doubled when
            // ParseInputParams stored the value. An empty or null input returns an empty string,
            // which GetQueryString reports as false.
            string strReceivers = string.Empty;

            if (!string.IsNullOrEmpty(ReceiversList))
            {
                string strOverall = ReceiversList;
                string strOr = string.Empty;
                // Empty pieces are dropped, so 'a@x||b@y' gives two addresses.
                string[] strAddresses = strOverall.Split(new char[] { '|', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (1 == strAddresses.Length)
                {
                    strOr = string.Format("ACTORS.Address = '{0}'", strOverall);
                }
                else
                {
                    string str = "";
                    int i = 0;
                    foreach (string v in strAddresses)
                    {
                        if (0 < i)
                        {
                            str += ",";
                        }
                        str += "'" + v + "'";
                        i++;
                    }
                    strOr = string.Format("ACTORS.Address IN ({0})", str);
                }
                // The template's {0} receives 1 and {1} the condition, as in GetQueryString's
                // Sender branch.
                strReceivers = string.Format(_QueryStrings[QueryContext.Sender].ToString(), 1, strOr);
            }

            return strReceivers;
        }


        /// <summary>
        /// Normalize a string by trimming and removing surrounding quotes
        /// </summary>
        /// <param name="sInput">String to be normalized</param>
        /// <returns>Normalized string</returns>
        private string GetNormalizedString(string sInput)
        {
            // A null input throws on Trim.
            sInput = sInput.Trim();
            string sRetVal = sInput;
            // With at least two characters, one leading and one trailing single quote are removed.
            // Example: 'lee' with quotes gives lee. A single quote character on its own is
            // returned unchanged.
            if (2 <= sInput.Length)
            {
                if ('\'' == sInput[0])
                {
                    sInput = sInput.Substring(1);
                    sInput.Trim();
                }
                if ('\'' == sInput[sInput.Length - 1])
                {
                    sInput = sInput.Substring(0, sInput.Length - 1);
                    sInput.Trim();
                }
                sRetVal = sInput;
            }
            return sRetVal;
        }

        public Hashtable[] GetLocationsBasedonEmailMetaDataSearch_2(Hashtable htInputParams)
        {
            // Tries each context in _QueryOrder and returns the rows of the first query that finds
            // any, as one Hashtable per row built by PopulateReturnParams. Returns null when
            // parsing or initialization fails, when no query finds rows, or after a logged error.
            // GetLocationsBasedonEmailMetaDataSearch may reorder the array afterwards.
            Mutex mutex = new Mutex(false, "GetLocOnEMData");
            mutex.WaitOne();

            // Resetting the counter limits the row logging to the first rows of this search.
            m_nResultCount = 1;
            Hashtable[] Locations = null;

            string strResult = "************** GetLocations Based on MetaData Start **************";
            _dbAccessLog.WriteLog(3, strResult);

            try
            {

                // A fresh table on each call, which ParseInputParams needs because it adds keys
                // without checking for them.
                Hashtable ParsedInputs = new Hashtable();

                // Get and Parse input parameters
                if (!ParseInputParams(ref htInputParams, ref ParsedInputs))
                {
                    return null;
                }

                // Initialize database
                if (!_DatabaseInitialized)
                {
                    if (!InitializeDb())
                    {
                        return null;
                    }
                }

                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }

                SqlCeCommand selectCmd = _sqlceConnectionObject.CreateCommand();
                SqlCeDataAdapter sqlAdapt = new SqlCeDataAdapter(selectCmd);
                DataSet ds = new DataSet();
                bool bSendByCurrentUser = false;
                // Only the exact text TRUE counts. ParseInputParams has already uppercased the
                // value.
                if (ParsedInputs[QueryContext.SentByCurrentUser] != null && "TRUE" == ParsedInputs[QueryContext.SentByCurrentUser].ToString())
                {
                    bSendByCurrentUser = true;
                }

                for (int query_order = 0; query_order < _QueryOrder.Count; query_order++)
                {
                    bool bSortByAccessTime = true;
                    string strQueryString = string.Empty;
                    object myInputValues = (object)ParsedInputs;
                    // Subject runs only when IncludeSubjectForSuggestion is set. The other
                    // contexts run in turn until one returns rows.
                    if (QueryContext.Subject != (QueryContext)_QueryOrder[query_order] ||
                        IncludeSubjectForSuggestion)
                    {
                        if (QueryContext.Luggage_Tag == (QueryContext)_QueryOrder[query_order])
                        {
                            // If the email was sent by the current user,
                            // the luggage tag results are not sorted by filed time
                            if (bSendByCurrentUser)
                            {
                                bSortByAccessTime = false;
                            }
                        }
                        if (QueryContext.Sender == (QueryContext)_QueryOrder[query_order])
                        {
                            // If the email was sent by the current user, use Receiver if not empty instead of Sender
                            if (bSendByCurrentUser)
                            {
                                // When the Receiver entry exists, myInputValues becomes that
                                // string, and GetQueryString builds the query through
                                // PrepareQueryForReceiversEx instead of the Hashtable path.
                                if (null != ParsedInputs[QueryContext.Receiver] && string.Empty != ParsedInputs[QueryContext.Receiver].ToString())
                                {
                                    //Get the query string from the proper input
                                    myInputValues = ParsedInputs[QueryContext.Receiver];
                                }
                            }
                        }
                        _dbAccessLog.WriteLog(4, "Query Item = " + ((QueryContext)_QueryOrder[query_order]).ToString());
                        if(GetQueryString(query_order, ref myInputValues, bSortByAccessTime, ref strQueryString))
                        {
                            _dbAccessLog.WriteLog(3, "sQueryString = " + strQueryString);

                            selectCmd.CommandText = strQueryString;
                            // The same adapter and DataSet are used on every pass, and only
                            // Tables[0] is examined.
                            sqlAdapt.Fill(ds);

                            if (ds.Tables[0].Rows.Count != 0)
                            {
                                // The array is sized to the row count. PopulateReturnParamsEx
                                // fills it in row order, passing the index of the context that
                                // matched.
                                Locations = new Hashtable[ds.Tables[0].Rows.Count];
                                int i = 0;
                                foreach (DataRow row in ds.Tables[0].Rows)
                                {
                                    PopulateReturnParamsEx(ref Locations, row, query_order);
                                    i = i + 1;
                                }
                                // The first context with rows ends the search; later contexts
                                // never run.
                                break;
                            }
                            else
                            {
                                _dbAccessLog.WriteLog(3, "No records found");
                            }
                        }
                    }
                } // for query_order
            }
            catch (SqlCeException e)
            {
                _dbAccessLog.WriteLog(1, e.Message + " was encountered on GetLocationsBasedonEmailMetaDataSearch.");
            }
            catch (Exception e)
            {
                _dbAccessLog.WriteLog(1, e.Message + " was encountered on GetLocationsBasedonEmailMetaDataSearch.");
            }
            finally
            {
                _sqlceConnectionObject.Close();
                mutex.ReleaseMutex();
                mutex.Close();
            }

            strResult = "************** GetLocations Based on MetaData End **************";
            _dbAccessLog.WriteLog(3, strResult);
            return Locations;
        }

        public Hashtable[] GetLocationsBasedonEmailMetaDataSearch_1(Hashtable htInputParams)
        {
            return null;
        }

        private void PopulateReturnParamsEx(ref Hashtable[] AllLocations, DataRow selectedRow, int nIndex)
        {
            // Puts the row into the first null slot of AllLocations, found by a linear scan on
            // each call. When no slot is free, n equals the length and the assignment throws; the
            // catch only logs it.
            int nSize = AllLocations.Length;

            bool bRetVal = false;
            int n = 0;

            try
            {
                for (; n < nSize; n++)
                {
                    Hashtable htItem = AllLocations[n];
                    if(null == htItem)
                    {
                        break;
                    }
                    string tmp = htItem["Moniker"].ToString();
                }

                if (!bRetVal)
                {
                    // The new table goes into the slot the scan stopped at, and
                    // PopulateReturnParams fills it.
                    AllLocations[n] = new Hashtable();
                    PopulateReturnParams(AllLocations[n], selectedRow, nIndex);
                }
            }
            catch (Exception exp)
            {
                _dbAccessLog.WriteLog(1, exp.ToString());
            }
        }

        private void PopulateReturnParams(Hashtable htLocationDetail, DataRow selectedRow, int nIndex)
        {
            // Copies the location columns into htLocationDetail under the same keys the Read
            // methods use, plus FiledTime and LocationId, and Actor for sender rows. Only the
            // first nine rows of a search are logged, because m_nResultCount starts at 1 and
            // logging stops once it reaches 10.
            if (m_nResultCount++ < 10)
            {
                string strLogResult = "------- Return values -------";
                _dbAccessLog.WriteLog(4, strLogResult);
                strLogResult = string.Format("FolderName : {0}", selectedRow["FolderName"].ToString());
                _dbAccessLog.WriteLog(4, strLogResult);
                strLogResult = string.Format("WorkspaceName : {0}", selectedRow["WSName"].ToString());
                _dbAccessLog.WriteLog(4, strLogResult);
                strLogResult = string.Format("Client : {0}", selectedRow["Client"].ToString());
                _dbAccessLog.WriteLog(4, strLogResult);
                strLogResult = string.Format("Matter : {0}", selectedRow["Matter"].ToString());
                _dbAccessLog.WriteLog(4, strLogResult);
                strLogResult = string.Format("Database : {0}", selectedRow["DBName"].ToString());
                _dbAccessLog.WriteLog(4, strLogResult);
                strLogResult = string.Format("Moniker : {0}", selectedRow["Moniker"].ToString());
                _dbAccessLog.WriteLog(4, strLogResult);
                strLogResult = string.Format("FolderPath : {0}", selectedRow["FolderPath"].ToString());
                _dbAccessLog.WriteLog(4, strLogResult);
            }
            htLocationDetail.Add("FolderName", selectedRow["FolderName"].ToString());
            htLocationDetail.Add("WorkspaceName", selectedRow["WSName"].ToString());
            htLocationDetail.Add("Client", selectedRow["Client"].ToString());
            htLocationDetail.Add("Matter", selectedRow["Matter"].ToString());
            htLocationDetail.Add("Database", selectedRow["DBName"].ToString());
            htLocationDetail.Add("Moniker", selectedRow["Moniker"].ToString());
            htLocationDetail.Add("FolderPath", selectedRow["FolderPath"].ToString());
            // Only the sender template selects Address, so Actor is added only for that context.
            // The receiver path uses the same template and index, so it gets Actor too.
            if (QueryContext.Sender == (QueryContext)_QueryOrder[nIndex])
            {
                htLocationDetail.Add("Actor", selectedRow["Address"].ToString());
            }
            htLocationDetail.Add("FiledTime", selectedRow["FiledTime"].ToString());
            // Every template supplies a LocationId column, from a link table or from
            // LOCATIONS.SID. GetLocationsBasedonEmailMetaDataSearch uses it to drop repeated
            // locations.
            htLocationDetail.Add("LocationId", selectedRow["LocationId"].ToString());
        }

        /// <summary>
        /// Removes the suggestion for the given conversation, moniker and actors
        /// </summary>
        /// <param name="htParams"></param>
        /// <returns></returns>
        public int RemoveSuggestion(ref Hashtable htParams)
        {
            // Removes one filing: the conversation's link to the location named by Moniker, then
            // the links between the listed actors and that location, then the LOCATIONS row
            // itself, each in its own transaction. ConversationThread and Moniker are required;
            // Actors is optional. Returns the row count of the last delete that ran, -1 for
            // missing input or failed initialization, or the SQL Server Compact native error
            // number on a database error.
            int status = -1;
            Mutex mutex = null;
            SqlCeTransaction txnInsertData = null;

            try
            {
                // The mutex name is shared with RemoveSuggestionOld, so the two never run at the
                // same time.
                mutex = new Mutex(false, "DBAccess.RemoveSuggestion");
                mutex.WaitOne();

                // Prepare query -----------------------------
                string strConvThread = GetValueFromInputParams(ref htParams, "ConversationThread");
                if (string.IsNullOrEmpty(strConvThread))
                {
                    _dbAccessLog.WriteLog(1, "dbAccessPelvevio.RemoveSuggestion: Invali param - ConversationThread");
                    return status;
                }

                string strMoniker = GetValueFromInputParams(ref htParams, "Moniker");
                if (string.IsNullOrEmpty(strMoniker))
                {
                    _dbAccessLog.WriteLog(1, "dbAccessPelvevio.RemoveSuggestion: Invali param - Moniker");
                    return status;
                }

                // A missing Actors value is only logged. The actor delete is then skipped, but the
                // location delete still runs.
                string strActors = GetValueFromInputParams(ref htParams, "Actors");
                if (string.IsNullOrEmpty(strActors))
                {
                    _dbAccessLog.WriteLog(1, "dbAccessPelvevio.RemoveSuggestion: Invali param - Actors");
                }

                if (!_DatabaseInitialized)
                {
                    if (!InitializeDb())
                    {
                        _dbAccessLog.WriteLog(1, "RemoveSuggestion: Failed to initialize db");
                        return status;
                    }
                }

                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();

                    if (_sqlceConnectionObject.State == ConnectionState.Closed)
                    {
                        _dbAccessLog.WriteLog(1, "RemoveSuggestion: Failed to open SQL connection");
                        return status;
                    }
                }

                // Prepare the SQL
                strConvThread = strConvThread.Replace("<", "").Replace(">", "");
                
                _dbAccessLog.WriteLog(4, "RemoveSuggestion: Moniker: " + strMoniker);
                _dbAccessLog.WriteLog(4, "RemoveSuggestion: ConversationThread: " + strConvThread);

                SqlCeCommand dbcmd = _sqlceConnectionObject.CreateCommand();
                // BEGIN TRANSACTION
                txnInsertData = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                dbcmd.Connection = _sqlceConnectionObject;
                dbcmd.Transaction = txnInsertData;

                // Both subqueries are correlated to the row being deleted, so only the link
                // between this conversation and this moniker's location is removed.
                dbcmd.CommandText =
                    string.Format("DELETE FROM CONVERSATIONS_LOCATIONS " +
                                    "WHERE CONVERSATIONS_LOCATIONS.CONVERSATIONID " +
                                    "IN (SELECT CONVERSATIONS.SID FROM CONVERSATIONS WHERE CONVERSATIONS.SID = CONVERSATIONS_LOCATIONS.CONVERSATIONID " +
                                        "AND CONVERSATIONS.CONVERSATION='{0}') " +
                                    "AND CONVERSATIONS_LOCATIONS.LOCATIONID " +
                                    "IN (SELECT LOCATIONS.SID FROM LOCATIONS WHERE LOCATIONS.SID = CONVERSATIONS_LOCATIONS.LOCATIONID " +
                                        "AND LOCATIONS.MONIKER = '{1}')", strConvThread, strMoniker);

                _dbAccessLog.WriteLog(4, "RemoveSuggestion: DELETE QUERY: " + dbcmd.CommandText);

                // status takes this count, and each later delete that runs overwrites it.
                status = dbcmd.ExecuteNonQuery();
                txnInsertData.Commit();
                // END TRANSACTION

                _dbAccessLog.WriteLog(4, "RemoveSuggestion: " + status + " rows affected");

                // bug #1873 - no more comma-separated Actors
                string[] strAddresses = strActors.Split(new char[] { '|', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Empty pieces were dropped by the split, so an empty Actors value leaves str
                // empty, and the actor delete is skipped.
                string str = "";
                for (int i = 0; i < strAddresses.Length; i++)
                {
                    if (0 < i)
                    {
                        str += ",";
                    }
                    str += "'" + strAddresses[i] + "'";
                }
                _dbAccessLog.WriteLog(4, "RemoveSuggestion: Actors: " + str);

                // The address list is placed inside IN (...), and each address is quoted when str
                // is built.
                if (!string.IsNullOrEmpty(str))
                {
                    dbcmd = _sqlceConnectionObject.CreateCommand();
                    // BEGIN TRANSACTION
                    txnInsertData = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                    dbcmd.Connection = _sqlceConnectionObject;
                    dbcmd.Transaction = txnInsertData;
                    dbcmd.CommandText =
                        string.Format("DELETE FROM ACTORS_LOCATIONS " +
                                        "WHERE ACTORS_LOCATIONS.ACTORID " +
                                        "IN (SELECT ACTORS.SID FROM ACTORS WHERE ACTORS.SID = ACTORS_LOCATIONS.ACTORID " +
                                            "AND ACTORS.ADDRESS IN ({0})) " +
                                        "AND ACTORS_LOCATIONS.LOCATIONID " +
                                        "IN (SELECT LOCATIONS.SID FROM LOCATIONS WHERE LOCATIONS.SID = ACTORS_LOCATIONS.LOCATIONID " +
                                            "AND LOCATIONS.MONIKER = '{1}')", str, strMoniker);

                    _dbAccessLog.WriteLog(4, "RemoveSuggestion: DELETE2 QUERY: " + dbcmd.CommandText);

                    status = dbcmd.ExecuteNonQuery();

                    txnInsertData.Commit();
                    // END TRANSACTION
                }


                // strMoniker is known to be non-empty here, so the location delete always runs.
                // The foreign keys' on delete cascade then removes any link rows still pointing at
                // the location.
                if (!string.IsNullOrEmpty(strMoniker))
                {
                    dbcmd = _sqlceConnectionObject.CreateCommand();
                    // BEGIN TRANSACTION
                    txnInsertData = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                    dbcmd.Connection = _sqlceConnectionObject;
                    dbcmd.Transaction = txnInsertData;

                    dbcmd.CommandText =
                                         string.Format("DELETE FROM LOCATIONS WHERE MONIKER = '{0}' ", strMoniker);
                    _dbAccessLog.WriteLog(4, "RemoveSuggestion: DELETE3 QUERY: " + dbcmd.CommandText);
                    status = dbcmd.ExecuteNonQuery();
                    txnInsertData.Commit();
                    // END TRANSACTION
                }
            }
            catch (SqlCeException Sqlce)
            {
                // Only the transaction open at the time of the error is rolled back. Earlier
                // deletes in this call are already committed.
                if (null != txnInsertData)
                {
                    txnInsertData.Rollback();
                }
                // A database error returns its native error number instead of -1, so callers can
                // tell the two kinds of failure apart.
                status = Sqlce.NativeError;
                _dbAccessLog.WriteLog(1,
                    "SQLCeException at RemoveSuggestion: " + Sqlce.Message + Sqlce.StackTrace);
            }
            catch (Exception e)
            {
                if (null != txnInsertData)
                {
                    txnInsertData.Rollback();
                }
                status = -1;
                _dbAccessLog.WriteLog(1,
                    "Exception at RemoveSuggestion: " + e.Message + e.StackTrace);
            }
            finally
            {
                if (null != _sqlceConnectionObject)
                {
                    _sqlceConnectionObject.Close();
                }
                if (null != mutex)
                {
                    mutex.ReleaseMutex();
                    mutex.Close();
                    mutex = null;
                }
            }

            return status;
        }

        /// <summary>
        /// Removes the email metadata of the given location
        /// </summary>
        /// <param name="htParams"></param>
        /// <returns></returns>
        public int RemoveSuggestionOld(ref Hashtable htParams)
        {
            // Deletes EMAIL_METADATA rows for WS_LOCATION entries whose DbName matches and whose
            // Moniker ends with a comma, the FolderID and a colon. With a Moniker input it also
            // requires ConversationThread, Database, WorkspaceName, FolderName and FolderID;
            // without one, Database and FolderID are enough. Returns the rows deleted, -1 for
            // invalid input or failure, or the native error number on a database error.
            int status = -1;
            Mutex mutex = null;

            try
            {
                mutex = new Mutex(false, "DBAccess.RemoveSuggestion");
                mutex.WaitOne();

                // Prepare query -----------------------------
                bool bIdAddressed = false;

                string strWsm = string.Empty;
                string strWorkspaceName = string.Empty;
                string strFolderName = string.Empty;
                string strConvThread = string.Empty;
                string strDatabase = string.Empty;
                string strFolderID = string.Empty;

                // Inputs are cast to string directly, so a value of another type throws, and the
                // call returns -1.
                string strMoniker = (string)htParams["Moniker"];
                if (null == strMoniker || string.Empty == strMoniker)
                {
                    _dbAccessLog.WriteLog(1, "RemoveSuggestion: Invalid input (Moniker)");
                    // go to ID addressing
                    strDatabase = (string)htParams["Database"];
                    if (null == strDatabase || string.Empty == strDatabase)
                    {
                        _dbAccessLog.WriteLog(1, "RemoveSuggestion: Invalid input (Database)");
                        return status;
                    }

                    strFolderID = (string)htParams["FolderID"];
                    if (null == strFolderID || string.Empty == strFolderID)
                    {
                        _dbAccessLog.WriteLog(1, "RemoveSuggestion: Invalid input (FolderID)");
                        return status;
                    }

                    bIdAddressed = true;
                }

                // A given Moniker selects full validation. Every listed value must be present, and
                // the first missing one ends the call with -1.
                if (!bIdAddressed)
                {
                    strConvThread = (string)htParams["ConversationThread"];
                    if (null == strConvThread || string.Empty == strConvThread)
                    {
                        _dbAccessLog.WriteLog(1, "RemoveSuggestion: Invalid input (ConversationThread)");
                        return status;
                    }
                    strDatabase = (string)htParams["Database"];
                    if (null == strDatabase || string.Empty == strDatabase)
                    {
                        _dbAccessLog.WriteLog(1, "RemoveSuggestion: Invalid input (Database)");
                        return status;
                    }
                    strWsm = (string)htParams["WorkspaceName"];
                    if (null == strWsm || string.Empty == strWsm)
                    {
                        _dbAccessLog.WriteLog(1, "RemoveSuggestion: Invalid input (WorkSpaceName)");
                        return status;
                    }
                    strFolderName = (string)htParams["FolderName"];
                    if (null == strFolderName || string.Empty == strFolderName)
                    {
                        _dbAccessLog.WriteLog(1, "RemoveSuggestion: Invalid input (FolderName)");
                        return status;
                    }
                    strFolderID = (string)htParams["FolderID"];
                    if (null == strFolderID || string.Empty == strFolderID)
                    {
                        _dbAccessLog.WriteLog(1, "RemoveSuggestion: Invalid input (FolderID)");
                        return status;
                    }
                }

                if (!_DatabaseInitialized)
                {
                    if (!InitializeDb())
                    {
                        _dbAccessLog.WriteLog(1, "RemoveSuggestion: Failed to initialize db");
                        return status;
                    }
                }

                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();

                    if (_sqlceConnectionObject.State == ConnectionState.Closed)
                    {
                        _dbAccessLog.WriteLog(1, "RemoveSuggestion: Failed to open SQL connection");
                        return status;
                    }
                }

                // Prepare the SQL
                strConvThread = strConvThread.Replace("<", "").Replace(">", "");
                strWorkspaceName = strWsm.Replace("'", "''");
                strFolderName = strFolderName.Replace("'", "''");
                _dbAccessLog.WriteLog(4, "RemoveSuggestion: Moniker: " + strMoniker);
                _dbAccessLog.WriteLog(4, "RemoveSuggestion: ConversationThread: " + strConvThread);
                _dbAccessLog.WriteLog(4, "RemoveSuggestion: Database: " + strDatabase);
                _dbAccessLog.WriteLog(4, "RemoveSuggestion: FolderID: " + strFolderID);

                SqlCeCommand dbcmd = _sqlceConnectionObject.CreateCommand();
                // The LIKE pattern places the folder id between a comma and a trailing colon.
                // Example: FolderID 123 matches monikers ending in ,123: but not ,1123:.
                dbcmd.CommandText =
                    string.Format(
                            "DELETE FROM EMAIL_METADATA WHERE (WSLoc_ID IN (SELECT WSLoc_ID FROM WS_LOCATION WHERE (DbName = '{0}') AND (Moniker LIKE '%,{1}:'))) ",
                            strDatabase.Replace("'", "''"), strFolderID.Replace("'", "''"));

                _dbAccessLog.WriteLog(4, "RemoveSuggestion : Query :: " + dbcmd.CommandText);

                status = dbcmd.ExecuteNonQuery();
                _dbAccessLog.WriteLog(4, "RemoveSuggestion: " + status + " rows affected");
            }
            catch (SqlCeException Sqlce)
            {
                // As in RemoveSuggestion, a database error returns its native error number.
                status = Sqlce.NativeError;
                _dbAccessLog.WriteLog(1,
                    "SQLCeException at RemoveSuggestion: " + Sqlce.Message + Sqlce.StackTrace);
            }
            catch (Exception e)
            {
                status = -1;
                _dbAccessLog.WriteLog(1,
                    "Exception at RemoveSuggestion: " + e.Message + e.StackTrace);
            }
            finally
            {
                if (null != _sqlceConnectionObject)
                {
                    _sqlceConnectionObject.Close();
                }
                if (null != mutex)
                {
                    mutex.ReleaseMutex();
                    mutex.Close();
                    mutex = null;
                }
            }

            return status;
        }

        /// <summary>
        /// update folder name or path in the WorkSpot Location, keyed from he moniker.
        /// </summary>
        /// <param name="htParams"></param>
        /// <returns>true if the location was updated</returns>
        public bool UpdateLocation(ref Hashtable htParams)
        {
            // Finds the LOCATIONS row by Moniker and overwrites its Client, Matter, WSName,
            // FolderName and FolderPath with the inputs. Returns true once the update commits.
            // Returns false when the moniker is missing or unknown, when initialization fails, or
            // after a logged error.
            bool status = false;
            int retstatus = 0;
            Mutex mutex = new Mutex(false, "UpdateLocation");
            SqlCeTransaction transaction = null;
            SqlCeCommand cmd = null;
            try
            {
                mutex.WaitOne();
                if (!_DatabaseInitialized)
                {
                    if (!InitializeDb())
                    {
                        _dbAccessLog.WriteLog(4, "UpdateLocation: DB not initialized");
                        return status;
                    }
                }

                if (_sqlceConnectionObject.State == ConnectionState.Closed)
                {
                    _sqlceConnectionObject.Open();
                }
                // EMM 4.5.5 needs to update the workspace name, folder name or path, so that correct execution is determined
                // Need moniker and input param
                if (htParams["Moniker"] == null || htParams["Moniker"].ToString().Length == 0)
                {
                    _dbAccessLog.WriteLog(4, "UpdateLocation: Moniker is null or empty.");
                    return status;
                }
                // Bug #1952
                // figure out WSLoc_ID from the Moniker
                cmd = _sqlceConnectionObject.CreateCommand();
                // Moniker is unique in LOCATIONS, so at most one SID is read. The quote doubling
                // keeps a moniker containing ' inside its literal.
                cmd.CommandText = "SELECT SID as WSLoc_ID, Accessed as Frequency, FiledTime as FUTime FROM LOCATIONS WHERE Moniker = '" + htParams["Moniker"].ToString().Replace("'", "''") + "'";
                 
                SqlCeDataReader RdrObj = cmd.ExecuteReader();
                string wslocid = string.Empty;
                while (RdrObj.Read())
                {
                    wslocid = RdrObj["WSLoc_ID"].ToString();
                }
                // An unknown moniker returns false without any update.
                if (wslocid.Length == 0)
                {
                    // no location found 
                    _dbAccessLog.WriteLog(4, "UpdateLocation: No location for the moniker found for update.");
                    return status;
                }
                // All five values must be present: a missing key makes ToString throw, and the
                // call returns false without updating anything.
                string strClient = htParams["Client"].ToString().Replace("'", "''");
                string strMatter = htParams["Matter"].ToString().Replace("'", "''");
                string strWorkspaceName = htParams["WorkspaceName"].ToString().Replace("'", "''");
                string strFolderName = htParams["FolderName"].ToString().Replace("'", "''");
                string strFolderPath = htParams["FolderPath"].ToString().Replace("'", "''");
                _dbAccessLog.WriteLog(4, "UpdateLocation: Updating with Client = " + strClient +
                    ", Matter = " + strMatter +
                    ", WorkSpaceName = " + strWorkspaceName + ", FolderName = " + strFolderName);
                // The SID read above identifies the row, so the update touches only that location.
                string cmdText = string.Format("UPDATE LOCATIONS SET Client = '{0}', Matter = '{1}', WSName = '{2}', FolderName = '{3}', FolderPath = '{4}' WHERE (SID = '{5}')",
                    strClient, strMatter, strWorkspaceName, strFolderName, strFolderPath, wslocid);
                cmd = _sqlceConnectionObject.CreateCommand();
                cmd.CommandText = cmdText;
                transaction = _sqlceConnectionObject.BeginTransaction(IsolationLevel.Serializable);
                cmd.Connection = _sqlceConnectionObject;
                cmd.Transaction = transaction;
                retstatus = cmd.ExecuteNonQuery();
                _dbAccessLog.WriteLog(4, "UpdateLocation: ExecuteNonQuery returned " + retstatus);
                transaction.Commit();
                // status becomes true right after the commit, whatever row count ExecuteNonQuery
                // returned.
                status = true;
            }
            catch (SqlCeException SqlExp)
            {
                // Make things as they were before
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                _dbAccessLog.WriteLog(1, "UpdateLocation: " + SqlExp.Message + " " + cmd.CommandText);
                status = false;
            }
            catch (Exception exp)
            {
                // Make things as they were before
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                _dbAccessLog.WriteLog(1, "UpdateLocation: " + exp.Message + " " + cmd.CommandText);
                status = false;
            }
            finally
            {
                _sqlceConnectionObject.Close();
                mutex.ReleaseMutex();
                mutex.Close();
            }
            return status;
        }
    }
}
