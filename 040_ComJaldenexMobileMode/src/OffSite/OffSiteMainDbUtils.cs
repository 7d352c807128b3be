/*
 * Wraps queries and updates against the main database, mostly as lambdas passed to DBManager's
 * GetMainData, GetMainDatum or RunMainTrans. Lookups go from a session (server) name to its
 * SessionID, through ServerDatabaseMap to database names, and on through Databases to
 * PrimaryDatabases for sync state and user names. The set methods first check that the owner
 * exists. Then, in one transaction, they delete its old rows, submit, and queue the caller's rows
 * stamped with the owner's ID. Task statistics feed calculateNewPercentageDone, the Status table
 * holds a 0/1/2 marker, and the schema methods branch on the Compact connection type.
 */
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Registry_Settings;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Com.Jaldenex.MobileMode.OffSite
{
    using UserPreferences = Com.Jaldenex.MobileMode.Db.UserPreferences;
    using SessionAdditionalProperties = Com.Jaldenex.MobileMode.Db.SessionAdditionalProperties;
    using Status = Com.Jaldenex.MobileMode.Db.Status;
    internal static class OffSiteMainDbUtils
    {
        /// <summary>
        /// Logger used only for debug traces in the Status-marker methods, each guarded by
        /// IsDebugEnabled.
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof(OffSiteMainDbUtils));

        /// <summary>
        /// Distinct is part of the query, so duplicate session names are removed before the list is
        /// built.
        /// </summary>
        internal static IList<string> getSessionNames()
        {
            return DBManager.GetMainData(db => (from m in db.Sessions select m.SessionName).Distinct());
        }

        /// <summary>
        /// One entry per Databases row, upper-cased but not de-duplicated, so a primary shared by
        /// two databases appears twice.
        /// </summary>
        internal static IList<string> getPrimaryDatabaseNames()
        {
            return DBManager.GetMainData(
                db => (from d in db.Databases select d.PrimaryDatabaseName.ToUpper()));
        }

        /// <summary>
        /// Maps a database name to its primary database name, or "" when none matches;
        /// SingleOrDefault throws if the name matches more than one row.
        /// </summary>
        internal static string getPrimaryDatabaseName(string strDatabaseName_)
        {
            return DBManager.GetMainData(
                db => (from d1 in db.Databases
                where d1.DatabaseName == strDatabaseName_
                select d1.PrimaryDatabaseName)).SingleOrDefault() ?? "";
        }

        /// <summary>
        /// Matches the session name exactly as given, with no upper-casing, unlike the session
        /// lookups further down, and returns the databases mapped to any session with that name.
        /// </summary>
        internal static IList<string> getDatabaseNamesOfServer(string strServerName)
        {
            return DBManager.GetMainData(db =>
            (from m in db.ServerDatabaseMap
             where (from s in db.Sessions
                    where s.SessionName == strServerName
                    select s.SessionID).Contains(m.SessionID)
             select m.DatabaseName));
        }

        /// <summary>
        /// Takes the first mapped database in whatever order the query returned it and resolves its
        /// primary name; returns "" when the server has no mapped database or the primary is
        /// unknown.
        /// </summary>
        internal static string getPreferredDatabaseOfServer(string strServerName)
        {
            string dbname = "";
            var names = getDatabaseNamesOfServer(strServerName);
            if (names.Any())
            {
                dbname = getPrimaryDatabaseName(names.First());
            }

            return dbname;
        }

        /// <summary>
        /// A session qualifies when at least one primary database with WasSyncCompleted = 'Y' is
        /// mapped to it through ServerDatabaseMap; the SQL text has no parameters and runs as
        /// written.
        /// </summary>
        internal static IList<string> getFullySyncedSessionNames()
        {
            return DBManager.GetMainData(
                db =>
                db.ExecuteQuery<string>(
                    "SELECT SessionName FROM Sessions WHERE EXISTS (SELECT * FROM PrimaryDatabases WHERE WasSyncCompleted = 'Y' AND EXISTS (SELECT * FROM ServerDatabaseMap WHERE ServerDatabaseMap.DatabaseName = PrimaryDatabases.PrimaryDatabaseName AND Sessions.SessionID = ServerDatabaseMap.SessionID))"));
        }

        /// <summary>
        /// Upper-cases the server name before matching, then returns true when a primary database
        /// exists that is both mapped to that session and marked 'Y'; a single completed primary is
        /// enough.
        /// </summary>
        internal static bool isServerFullySynced (string strServerName_)
        {
            return DBManager.GetMainDatum(db =>
            (from pdb in db.PrimaryDatabases
                where (from m in db.ServerDatabaseMap
                       where m.DatabaseName == pdb.PrimaryDatabaseName
                       && (from sess in db.Sessions
                           where sess.SessionName == strServerName_.ToUpper()
                           select sess.SessionID).Contains(m.SessionID)
                       select m).Any() && pdb.WasSyncCompleted == "Y"
            select pdb).Any());
        }

        /// <summary>
        /// Uses the same first-mapped-database choice as getPreferredDatabaseOfServer but resolves
        /// the user name instead; the local named dbname holds that user name.
        /// </summary>
        internal static string getUsernameOfServer(string strServerName)
        {
            string dbname = "";
            var names = getDatabaseNamesOfServer(strServerName);
            if (names.Any())
            {
                dbname = getUserName(names.First());
            }

            return dbname;
        }

        /// <summary>
        /// Returns every database sharing a primary with strDatabaseName_, that database included.
        /// Example: A and B both have primary P, so passing A yields A and B; an unknown name
        /// yields an empty list.
        /// </summary>
        internal static IList<string> getAllDatabaseNamesWithSamePrimaryDatabaseName(string strDatabaseName_)
        {
            return DBManager.GetMainData(db =>
            (from d1 in db.Databases
             where (from d2 in db.Databases
                    where d2.DatabaseName == strDatabaseName_
                    select d2.PrimaryDatabaseName).Contains(d1.PrimaryDatabaseName)
             select d1.DatabaseName));
        }

        /// <summary>
        /// Runs the same lookup, then filters in memory once GetMainData has returned. A name
        /// survives only if some online name equals it ignoring case, and Distinct drops repeats.
        /// Example: offline [A, B] with online ["a"] gives [A].
        /// </summary>
        internal static IList<string> getAllDatabaseNamesWithSamePrimaryDatabaseName(string strDatabaseName_,
            IEnumerable<string> onlineDatabases_)
        {
            return DBManager.GetMainData(db =>
                (from d1 in db.Databases
                    where (from d2 in db.Databases
                        where d2.DatabaseName == strDatabaseName_
                        select d2.PrimaryDatabaseName).Contains(d1.PrimaryDatabaseName)
                    select d1.DatabaseName)).Where(offlinename => onlineDatabases_.Any(onlinename => (onlinename.ToUpper() == offlinename.ToUpper()))).Distinct().ToList();
        }

        /// <summary>
        /// Upper-casing happens before Distinct, so names differing only in case collapse into one
        /// entry.
        /// </summary>
        internal static IList<string> getAllDatabaseNames()
        {
            return DBManager.GetMainData(false, 
                db => (from d in db.Databases select d.DatabaseName.ToUpper()).Distinct()
                );
        }

        /// <summary>
        /// Judges the server by its first mapped database only; returns false when nothing is
        /// mapped.
        /// </summary>
        internal static bool getPreviouslySyncedServer(string strServerName_)
        {
            var dbnames = getDatabaseNamesOfServer(strServerName_);
            return dbnames.Any() && getPreviouslySyncedDatabase(dbnames.First());
        }

        /// <summary>
        /// Resolves the database to its primary name and checks WasSyncCompleted ignoring case, so
        /// 'y' also counts; an unknown database gives false.
        /// </summary>
        internal static bool getPreviouslySyncedDatabase(string strDatabaseName_)
        {
            return DBManager.GetMainDatum(db =>
            (from p in db.PrimaryDatabases
                where (from d in db.Databases
                    where d.DatabaseName == strDatabaseName_
                    select d.PrimaryDatabaseName).Contains(p.PrimaryDatabaseName)
                select p.WasSyncCompleted).Any(x => x.ToUpper() == "Y"));
        }

        internal static bool getAnyPreviouslySynced()
        {
            return true;
        }

        /// <summary>
        /// Runs two lookups: Databases gives the primary name, then PrimaryDatabases gives its
        /// UserName. ExecuteQuery fills the {0} placeholders as query parameters rather than
        /// splicing them into the text.
        /// </summary>
        internal static string getUserName(string strDatabaseName_)
        {
            var dbname =
                DBManager.GetMainDatum(
                    maindb =>
                    maindb.ExecuteQuery<string>("SELECT PRIMARYDATABASENAME FROM DATABASES WHERE DATABASENAME = {0}",
                        strDatabaseName_).FirstOrDefault());
            // A missing Databases row yields "". A primary name with no PrimaryDatabases row makes
            // First throw InvalidOperationException.
            if (dbname != null)
            {
                return
                    DBManager.GetMainDatum(
                        maindb => maindb.ExecuteQuery<string>(
                            "SELECT UserName FROM PrimaryDatabases WHERE PrimaryDatabaseName = {0}", dbname).First());
            }

            return "";
        }

        internal static IList<AdditionalProperties> getAdditionalProperties()
        {
            return DBManager.GetMainData(db => db.AdditionalProperties);
        }

        /// <summary>
        /// Replaces the whole table. The raw DELETE runs at once, while the new rows are only
        /// queued with InsertAllOnSubmit. An empty sequence therefore just empties the table.
        /// </summary>
        internal static bool setAdditionalProperties(IEnumerable<AdditionalProperties> additionalproperties_)
        {
            return DBManager.RunMainTrans(db =>
            {
                db.ExecuteCommand("DELETE FROM AdditionalProperties");
                db.SubmitChanges();
                db.AdditionalProperties.InsertAllOnSubmit(additionalproperties_);

                return true;
            });
        }

        /// <summary>
        /// The argument is upper-cased before comparing with SessionName. Returns null rather than
        /// an empty list when no session matches; otherwise returns the preferences of the first
        /// matching SessionID.
        /// </summary>
        internal static IList<UserPreferences> getUserPreferences(string strSessionName_)
        {
            var ids = DBManager.GetMainData(db =>
                (from s in db.Sessions where s.SessionName == strSessionName_.ToUpper() select s.SessionID)
        );
            if (!ids.Any())
            {
                return null;
            }

            return DBManager.GetMainData(db => db.UserPreferences.Where(userpref => userpref.SessionID == ids.First()));
        }

        /// <summary>
        /// Returns "" when the session is unknown, but null when the session exists and has no row
        /// with that caption ID, so callers see two different empty results.
        /// </summary>
        internal static string getUserPreference(string strSessionName_, int nCaptionID_)
        {
            var ids = DBManager.GetMainData(db =>
                (from s in db.Sessions where s.SessionName == strSessionName_.ToUpper() select s.SessionID)
);
            if (!ids.Any())
            {
                return "";
            }

            return
                DBManager.GetMainDatum(
                    db =>
                        (from userpref in db.UserPreferences
                            where
                                (userpref.SessionID == ids.First()) &&
                                (userpref.CaptionID == nCaptionID_)
                            select userpref.Caption).FirstOrDefault());
        }

        /// <summary>
        /// The session is checked outside the transaction, returning false if it is absent. Inside,
        /// the SessionID is read again with Single, which throws if the name matches more than one
        /// session.
        /// </summary>
        internal static bool setUserPreferences(string strSessionName_, IEnumerable<UserPreferences> userprefs_)
        {
            var ids = DBManager.GetMainData(db =>
                (from s in db.Sessions where s.SessionName == strSessionName_.ToUpper() select s.SessionID)
);

            if (!ids.Any())
            {
                return false;
            }

            return DBManager.RunMainTrans(db =>
            {
                var id = (from s in db.Sessions where s.SessionName == strSessionName_.ToUpper() select s.SessionID).Single();
                var userprefs = (from userpref in db.UserPreferences where userpref.SessionID == id select userpref);
                // Submitting the deletes before queuing the inserts keeps new rows with the same
                // keys from clashing with entities still tracked for deletion.
                db.UserPreferences.DeleteAllOnSubmit(userprefs);
                db.SubmitChanges();
                // The Select sets SessionID on the caller's own objects as InsertAllOnSubmit
                // enumerates them, so the passed-in items are modified and any SessionID they
                // carried is overwritten.
                var nuuserprefs_ = userprefs_.Select(u => { u.SessionID = id; return u; });
                db.UserPreferences.InsertAllOnSubmit(nuuserprefs_);

                return true;
            });
        }

        /// <summary>
        /// Behaves like getUserPreferences: null for an unknown session, otherwise the rows of the
        /// first matching SessionID.
        /// </summary>
        internal static IList<SessionAdditionalProperties> getSessionAdditionalProperties(string strSessionName_)
        {
            var ids = DBManager.GetMainData(db =>
                (from s in db.Sessions where s.SessionName == strSessionName_.ToUpper() select s.SessionID)
        );
            if (!ids.Any())
            {
                return null;
            }

            return DBManager.GetMainData(
                db => (from x in db.SessionAdditionalProperties where x.SessionID == ids.First() select x));
        }

        /// <summary>
        /// Existence is tested with a single Any query. The transaction then re-reads the ID with
        /// Single and replaces all of that session's rows in the same delete, submit, insert order.
        /// </summary>
        internal static bool setSessionAdditionalProperties(string strSessionName_,
            IEnumerable<SessionAdditionalProperties> sessionaddprops_)
        {
            if (!DBManager.GetMainDatum(db => (from s in db.Sessions
                    where s.SessionName == strSessionName_.ToUpper()
                    select s.SessionID).Any()
                ))
            {
                return false;
            }

            return DBManager.RunMainTrans(db =>
            {
                var sessionID = (from s in db.Sessions where s.SessionName == strSessionName_.ToUpper() select s.SessionID).Single();
                var sessionaddprops = from sap in db.SessionAdditionalProperties where sap.SessionID == sessionID select sap;

                db.SessionAdditionalProperties.DeleteAllOnSubmit(sessionaddprops);
                db.SubmitChanges();
                var sessaddprops = sessionaddprops_.Select(sap => { sap.SessionID = sessionID; return sap; });
                db.SessionAdditionalProperties.InsertAllOnSubmit(sessaddprops);

                return true;
            });
        }

        /// <summary>
        /// Resolves in two steps: session name to SessionID, then that ID plus the upper-cased
        /// database name to a SessionDatabaseMapID. A miss at either step returns null; otherwise
        /// the rows for the first map ID are returned.
        /// </summary>
        internal static IList<SessionDatabaseMapAdditionalProperties> getDatabaseAdditionalProperties(string strSessionName_,
            string strDatabaseName_)
        {
            var ids = DBManager.GetMainData(db =>
                (from s in db.Sessions where s.SessionName == strSessionName_.ToUpper() select s.SessionID)
        );
            if (!ids.Any())
            {
                return null;
            }

            var maps = DBManager.GetMainData(db =>
                from m in db.ServerDatabaseMap
                where m.DatabaseName == strDatabaseName_.ToUpper() && m.SessionID == ids.First()
                select m.SessionDatabaseMapID);
            if (!maps.Any())
            {
                return null;
            }

            return DBManager.GetMainData(
                db => (from x in db.SessionDatabaseMapAdditionalProperties where x.SessionDatabaseMapID == maps.First() select x)
                );
        }

        /// <summary>
        /// Does the same two lookups to return false early. The map ID is then recomputed inside
        /// the transaction with First before that map's rows are deleted and re-inserted.
        /// </summary>
        internal static bool setDatabaseAdditionalProperties(string strSessionName_,
            string strDatabaseName_, IEnumerable<SessionDatabaseMapAdditionalProperties> dbaddprops_)
        {
            var ids = DBManager.GetMainData(db =>
                (from s in db.Sessions where s.SessionName == strSessionName_.ToUpper() select s.SessionID));
            if (!ids.Any())
            {
                return false;
            }

            var maps = DBManager.GetMainData (db =>
                from m in db.ServerDatabaseMap
                where m.DatabaseName == strDatabaseName_.ToUpper() && m.SessionID == ids.First()
                select m.SessionDatabaseMapID);
            if (!maps.Any())
            {
                return false;
            }

            return DBManager.RunMainTrans(db =>
            {
                var SessionDatabaseMapID =
                    db.ServerDatabaseMap
                        .Where(
                            m =>
                                m.DatabaseName == strDatabaseName_.ToUpper() &&
                                m.SessionID ==
                                (from s in db.Sessions where s.SessionName == strSessionName_.ToUpper() select s.SessionID).First
                                    ())
                        .Select(m => m.SessionDatabaseMapID)
                        .First();
                var dbaddprops = from sdap in db.SessionDatabaseMapAdditionalProperties where sdap.SessionDatabaseMapID == SessionDatabaseMapID select sdap;

                db.SessionDatabaseMapAdditionalProperties.DeleteAllOnSubmit(dbaddprops);
                db.SubmitChanges();
                // As with the other setters, the caller's objects have SessionDatabaseMapID
                // overwritten while they are enumerated.
                var newdbaddprops_ = dbaddprops_.Select( sdap => { sdap.SessionDatabaseMapID = SessionDatabaseMapID; return sdap; } );
                db.SessionDatabaseMapAdditionalProperties.InsertAllOnSubmit(newdbaddprops_);

                return true;
            });
        }

        /// <summary>
        /// Returns project IDs flagged IsInclusion 'Y' for the database. getExclusions takes the
        /// rows with any other flag value, so the two split CurrentSelections for that database.
        /// </summary>
        internal static IList<int> getInclusions(string strDatabaseName_)
        {
            return
                DBManager.GetMainData(db => (from s in db.CurrentSelections
                                             where
                                                 (s.IsInclusion == "Y" && s.DatabaseName == strDatabaseName_)
                                             select s.PRJ_ID));
        }

        internal static IList<int> getExclusions(string strDatabaseName_)
        {
            return
                DBManager.GetMainData(db => (from s in db.CurrentSelections
                                             where
                                                 (s.IsInclusion != "Y" && s.DatabaseName == strDatabaseName_)
                                             select s.PRJ_ID));
        }

        /// <summary>
        /// A conflict is returned when its DatabaseName exists in Databases and is mapped in
        /// ServerDatabaseMap to a session whose name is in relevantServerNames_. Names are compared
        /// as given, with no upper-casing, and an empty name list yields no conflicts.
        /// </summary>
        internal static IList<Conflicts> getConflicts(IEnumerable<string> relevantServerNames_)
        {
            return
                DBManager.GetMainData(db => (from c in db.Conflicts
                                             where
                                                 (from s in db.Sessions
                                                  where relevantServerNames_.Contains(s.SessionName)
                                                        && (from sdm in db.ServerDatabaseMap
                                                            where sdm.SessionID == s.SessionID
                                                                  && (from d in db.Databases
                                                                      where d.DatabaseName == c.DatabaseName
                                                                            && d.DatabaseName == sdm.DatabaseName
                                                                      select d).Any()
                                                            select sdm).Any()
                                                  select s).Any()
                                             select c));
        }

        /// <summary>
        /// Keeps one row of running statistics per task type: max, min, sum and count, from which
        /// an average is Total_time / Total_num_seen. Example: a row {max 500, min 200, total 700,
        /// seen 2} with a new time of 300 becomes {500, 200, 1000, 3}. The first sample creates the
        /// row with max, min and total all equal to it.
        /// </summary>
        internal static void updateTaskTimeStats(int nTaskType_, long lTaskTime_)
        {
            DBManager.RunMainTrans(db =>
            {
                var task = db.TaskTimeStats.Where(x => x.Task_type == nTaskType_).FirstOrDefault();
                if (task == null)
                {
                    db.TaskTimeStats.InsertOnSubmit(new TaskTimeStats
                    {
                        Task_type = nTaskType_,
                        Max_time = lTaskTime_,
                        Min_time = lTaskTime_,
                        Total_time = lTaskTime_,
                        Total_num_seen = 1
                    });
                }
                else
                {
                    if (lTaskTime_ > task.Max_time) task.Max_time = lTaskTime_;
                    if (lTaskTime_ < task.Min_time) task.Min_time = lTaskTime_;
                    task.Total_num_seen++;
                    task.Total_time += lTaskTime_;
                }

                return true;
            });
        }

        /// <summary>
        /// Applies the same max, min, sum and count scheme as updateTaskTimeStats to tree depth,
        /// with one row per task type.
        /// </summary>
        internal static void updateTaskDepthStats(int nTaskType_, int nTaskDepth_)
        {
            DBManager.RunMainTrans(db =>
            {
                var task = db.TaskDepthStats.Where(x => x.Task_type == nTaskType_).FirstOrDefault();
                if (task == null)
                {
                    db.TaskDepthStats.InsertOnSubmit(new TaskDepthStats
                    {
                        Task_type = nTaskType_,
                        Max_depth = nTaskDepth_,
                        Min_depth = nTaskDepth_,
                        Total_depth = nTaskDepth_,
                        Total_num_seen = 1
                    });
                }
                else
                {
                    if (nTaskDepth_ > task.Max_depth) task.Max_depth = nTaskDepth_;
                    if (nTaskDepth_ < task.Min_depth) task.Min_depth = nTaskDepth_;
                    task.Total_num_seen++;
                    task.Total_depth += nTaskDepth_;
                }

                return true;
            });
        }

        /// <summary>
        /// Keyed by parent and child task-type pair. Here Total_num_seen sums the children created
        /// rather than counting observations. Example: samples 3 then 5 give max 5, min 3, total 8.
        /// </summary>
        internal static void updateTaskTraversalStats(int nParentTaskType_, int nChildTaskType_, int nNumCreated_)
        {
            DBManager.RunMainTrans(db =>
            {
                var pairs = db.TaskTraversalStats.Where(x => x.Parent_task_type == nParentTaskType_ && x.Child_task_type == nChildTaskType_).FirstOrDefault();
                if (pairs == null)
                {
                    db.TaskTraversalStats.InsertOnSubmit(new TaskTraversalStats
                    {
                        Parent_task_type = nParentTaskType_,
                        Child_task_type = nChildTaskType_,
                        Max_num_seen = nNumCreated_,
                        Min_num_seen = nNumCreated_,
                        Total_num_seen = nNumCreated_
                    });
                }
                else
                {
                    if (nNumCreated_ > pairs.Max_num_seen) pairs.Max_num_seen = nNumCreated_;
                    if (nNumCreated_ < pairs.Min_num_seen) pairs.Min_num_seen = nNumCreated_;
                    pairs.Total_num_seen += nNumCreated_;
                }

                return true;
            });
        }

        /// <summary>
        /// Estimates remaining work from the statistics tables. Every table is loaded once into a
        /// list, so the loop below runs in memory. Each round adds Max_time times Count for every
        /// pending task, then replaces the pending set with its predicted children; it stops when a
        /// round produces none.
        /// </summary>
        internal static double calculateNewPercentageDone(IEnumerable<string> relevantdbs_, double dOldPercentageDone_, DateTime dtSyncStart_)
        {
            long estimatedTimeInMilliseconds = 0;

            var tasks = DBManager.GetMainData(db => 
                (from x in db.Tasks where relevantdbs_.Contains(x.Item_db) select new {Task_type = x.Task_type, Count = 1, Tree_depth = x.Tree_depth})
                );

            var taskTraversalStats = DBManager.GetMainData(
                db => (from x in db.TaskTraversalStats select x));

            var taskTimeStats = DBManager.GetMainData(
                db => (from x in db.TaskTimeStats select x));

            var taskDepthStats = DBManager.GetMainData(
                db => (from x in db.TaskDepthStats select x));

            while (tasks.Any())
            {
                foreach (var t in tasks)
                {
                    var times = taskTimeStats.Where(x => x.Task_type == t.Task_type).Select(x => x.Max_time).ToList();
                    // If any task type has no recorded time, no estimate is possible and 0 is
                    // returned at once.
                    if (!times.Any())
                    {
                        return 0;
                    }

                    estimatedTimeInMilliseconds += (times.First() * t.Count);
                }

                // Each parent yields one entry per traversal pair with its type, with Count
                // multiplied by Max_num_seen and depth raised by one. A parent expands only while
                // its depth is below the child type's largest recorded depth, or 10 if that is
                // smaller or unrecorded. Example: a depth-9 task whose child has Max_num_seen 4
                // yields Count 4 at depth 10, which stops there under a limit of 10. Depth grows
                // each round toward a finite limit, so the loop ends.
                tasks = (from t in tasks
                    from s in taskTraversalStats
                    where s.Parent_task_type == t.Task_type
                    let largestRecordedDepths =
                        taskDepthStats.Where(x => x.Task_type == s.Child_task_type).Select(x => x.Max_depth).ToList()
                    let largestRecordedDepth =
                        largestRecordedDepths.Any() ? largestRecordedDepths.First() : 10
                    let usefulDepth = largestRecordedDepth > 10 ? largestRecordedDepth : 10

                    where (t.Tree_depth < usefulDepth)
                    select new {Task_type = s.Child_task_type, Count = s.Max_num_seen * t.Count, Tree_depth = t.Tree_depth + 1}).ToList();
            }

            // Integer division drops leftover milliseconds, and the seconds are cast to int for
            // the TimeSpan.
            var time = estimatedTimeInMilliseconds / 1000;
            var totalTimeToComplete = new TimeSpan(0, 0, (int)time); // estimated time in sec = estimated time in ms / 1000
            // Since elapsedTime is (now - start) plus the estimate, the result works out to (now -
            // start) / (now - start + estimate) * 100. Example: started 60 s ago with 180 s
            // estimated gives 240 s, and (240 - 180) / 240 * 100 = 25. With a zero estimate and
            // zero elapsed time the double division gives NaN.
            var elapsedTime = DateTime.Now + totalTimeToComplete - dtSyncStart_;

            var newpercetagedone = (elapsedTime.TotalSeconds - totalTimeToComplete.TotalSeconds) / elapsedTime.TotalSeconds * 100;

            return newpercetagedone;
        }

        /// <summary>
        /// Equals ((1 + x) / 2)^8. Example: 0 maps to 1/256, 0.5 to about 0.100 and 1 to 1, so
        /// output stays small until x nears 1.
        /// </summary>
        internal static double fastPower(double x)
        {
            return Math.Pow(x + (1.0 - x) / 2.0, 8);
        }

        /// <summary>
        /// Equals (0.97x + 0.03)^2. Example: 0 maps to 0.0009, 0.5 to about 0.265 and 1 to 1.
        /// </summary>
        internal static double power(double x)
        {
            var offset = (1.0 - x) * 0.03;
            return Math.Pow(x + offset, 2);
        }

        /// <summary>
        /// Adds group_id to Tasks; NOT NULL DEFAULT 0 gives existing rows the value 0. The column
        /// is added in its own transaction before the index transaction, because the index refers
        /// to it. The ALTER fails if the column already exists, so this must run only once per
        /// database.
        /// </summary>
        internal static void upgradeTasksTable()
        {
            DBManager.RunMainTrans(db =>
            {
                db.ExecuteCommand("ALTER TABLE Tasks ADD [group_id] int DEFAULT 0 NOT NULL");
                return true;
            });

            DBManager.RunMainTrans(db =>
            {
                // The Compact branch omits the dbo schema, the filegroup and most WITH options,
                // which SQL Server Compact does not accept; the other branch uses full SQL Server
                // syntax.
                if (DBConnectionType.Compact == OffSiteRegistry.getDatabaseConnectionType())
                {
                    db.ExecuteCommand(
                        "CREATE UNIQUE NONCLUSTERED INDEX [UX_TSKS_GROUP] ON [Tasks] ( [group_id] ASC, [task_order] ASC, [in_use] ASC, [task_sid] ASC) WITH (STATISTICS_NORECOMPUTE  = OFF)");
                }
                else
                {
                    db.ExecuteCommand(
                        "CREATE UNIQUE NONCLUSTERED INDEX [UX_TSKS_GROUP] ON [dbo].[Tasks] ( [group_id] ASC, [task_order] ASC, [in_use] ASC, [task_sid] ASC) WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = OFF) ON [PRIMARY] ");
                }

                return true;
            });
        }

        /// <summary>
        /// Both connection types get the same columns. Compact uses nvarchar and an inline primary
        /// key, while the other branch uses varchar with explicit collation and a clustered primary
        /// key. The two unique indexes are created in a second transaction, after the table exists.
        /// </summary>
        internal static void createTaskGroupsTable()
        {
            if (DBConnectionType.Compact == OffSiteRegistry.getDatabaseConnectionType())
            {
                DBManager.RunMainTrans(db =>
                {
                    db.ExecuteCommand("CREATE TABLE [TaskGroups]("
                                      + " [group_id] [int] NOT NULL CONSTRAINT [PK_TaskGroups] PRIMARY KEY, "
                                      + "[group_name] [nvarchar](256) NULL, "
                                      + "[group_order] [int] NOT NULL, "
                                      + "[status] [int] NOT NULL, "
                                      + "[error_id] [int] DEFAULT 0 NOT NULL, "
                                      + "[completed_task_count] [int] DEFAULT 0 NOT NULL, "
                                      + "[parent_group_id] [int] NULL, "
                                      + "[left_visit] [int] NOT NULL, "
                                      + "[right_visit] [int] NOT NULL, "
                                      + "[type] [int] NULL, "
                                      + "[error_additional_info] [nvarchar](256) NULL, "
                                      + "[is_paused] [nchar](1) NOT NULL, "
                                      + "[group_database] [nvarchar](32) NULL, "
                                      + "[group_item_id] [int] NULL)  ");

                    return true;
                });

                DBManager.RunMainTrans(db =>
                {
                    db.ExecuteCommand(
                        "CREATE UNIQUE NONCLUSTERED INDEX [UX_LVRVID] ON [TaskGroups] ( [left_visit] ASC, [right_visit] ASC, [group_id] ASC)WITH (STATISTICS_NORECOMPUTE  = OFF)");

                    db.ExecuteCommand(
                        "CREATE UNIQUE NONCLUSTERED INDEX [UX_TASKCOUNT] ON [TaskGroups] ( [group_id] ASC, [completed_task_count] ASC)WITH (STATISTICS_NORECOMPUTE  = OFF)");

                    return true;
                });
            }
            else
            {
                DBManager.RunMainTrans(db =>
                {
                    db.ExecuteCommand(
                        "CREATE TABLE [dbo].[TaskGroups]("
                        + " [group_id] [int] NOT NULL, "
                        + "[group_name] [varchar](256) COLLATE SQL_Latin1_General_CP1_CI_AS NULL, "
                        + "[group_order] [int] NOT NULL, "
                        + "[status] [int] NOT NULL, "
                        + "[error_id] [int] NOT NULL CONSTRAINT [DF_TaskGroups_error_id]  DEFAULT ((0)), "
                        + "[completed_task_count] [int] NOT NULL CONSTRAINT [DF_TaskGroups_completed_task_count]  DEFAULT ((0)), "
                        + "[parent_group_id] [int] NULL, "
                        + "[left_visit] [int] NOT NULL, "
                        + "[right_visit] [int] NOT NULL, "
                        + "[type] [int] NULL, "
                        + "[error_additional_info] [varchar](256) COLLATE SQL_Latin1_General_CP1_CI_AS NULL, "
                        + "[is_paused] [nchar](1) COLLATE SQL_Latin1_General_CP1_CI_AS NOT NULL, "
                        + "[group_database] [nvarchar](32) COLLATE SQL_Latin1_General_CP1_CI_AS NULL, "
                        + "[group_item_id] [int] NULL, "
                        + "CONSTRAINT [PK_TaskGroups] PRIMARY KEY CLUSTERED "
                        + "( [group_id] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY] ");

                    return true;
                });

                DBManager.RunMainTrans(db =>
                {
                    db.ExecuteCommand(
                        "CREATE UNIQUE NONCLUSTERED INDEX [UX_LVRVID] ON [dbo].[TaskGroups] ( [left_visit] ASC, [right_visit] ASC, [group_id] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = OFF) ON [PRIMARY]");
                    db.ExecuteCommand(
                        "CREATE UNIQUE NONCLUSTERED INDEX [UX_TASKCOUNT] ON [dbo].[TaskGroups] ( [group_id] ASC, [completed_task_count] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = OFF) ON [PRIMARY]");

                    return true;
                });
            }
        }

        /// <summary>
        /// The composite primary key on DatabaseName and TREE_ID is what RecordSubscriptionTreeID
        /// depends on when it deletes that key before inserting.
        /// </summary>
        internal static void createInclusionPathTreesTable()
        {
            if (DBConnectionType.Compact == OffSiteRegistry.getDatabaseConnectionType())
            {
                DBManager.RunMainTrans(db =>
                {
                    db.ExecuteCommand("CREATE TABLE [InclusionPathTrees]("
                    + " [DatabaseName] [nvarchar](32) NOT NULL, "
                    + "[TREE_ID] [int] NOT NULL, "
                    + "[Type] [int] NOT NULL, "
                    + "CONSTRAINT "
                    + " [PK_InclusionPathTrees] PRIMARY KEY "
                    + " ( [DatabaseName] , [TREE_ID] )) ");
                    return true;
                });
            }
            else
            {
                DBManager.RunMainTrans(db =>
                {
                    db.ExecuteCommand("CREATE TABLE [dbo].[InclusionPathTrees]("
                        + " [DatabaseName] [nvarchar](32) COLLATE SQL_Latin1_General_CP1_CI_AS NOT NULL, "
                        + "[TREE_ID] [int] NOT NULL, "
                        + "[Type] [int] NOT NULL, "
                        + "CONSTRAINT [PK_InclusionPathTrees] PRIMARY KEY CLUSTERED "
                        + "( [DatabaseName] ASC, [TREE_ID] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]) ON [PRIMARY]   ");

                    return true;
                });
            }
        }

        /// <summary>
        /// Stored as int in InclusionPathTrees.Type by RecordSubscriptionTreeID, so these numbers
        /// are what land in the table and changing them changes the meaning of stored rows.
        /// </summary>
        internal enum TreeType
        {
            MyMattersTree = 1,
            MyFavoritesTree = 2,
            SubscribedMyMattersTree = 3
        }

        /// <summary>
        /// Tasks rows whose group_id has no TaskGroups row are deleted first, because adding the
        /// foreign key is rejected while such rows exist. Needs the group_id column and TaskGroups
        /// table created by the two methods above. noteContentChange is then called from inside
        /// this lambda and runs its own RunMainTrans.
        /// </summary>
        internal static void CleanInCorrectTasks()
        {
            if (DBConnectionType.Compact == OffSiteRegistry.getDatabaseConnectionType())
            {
                DBManager.RunMainTrans(db =>
                {
                    db.ExecuteCommand("DELETE [Tasks] WHERE [group_id] NOT IN (SELECT [group_id] FROM [TaskGroups])");
                    db.ExecuteCommand("ALTER TABLE [Tasks] ADD CONSTRAINT [FK_Group_ID] FOREIGN KEY ([group_id]) REFERENCES [TaskGroups] ([group_id])");
                    noteContentChange();
                    return true;
                });
            }
            else
            {
                DBManager.RunMainTrans(db =>
                {
                    db.ExecuteCommand("DELETE [dbo].[Tasks] WHERE [group_id] NOT IN (SELECT [group_id] FROM [dbo].[TaskGroups])");
                    db.ExecuteCommand("ALTER TABLE [dbo].[Tasks] ADD CONSTRAINT [FK_Group_ID] FOREIGN KEY ([group_id]) REFERENCES [dbo].[TaskGroups] ([group_id])");

                    noteContentChange();

                    return true;
                });
            }
        }

        private static readonly object ms_locker = new object();
        /// <summary>
        /// DELETE for the whole InclusionPathTrees table; the next field is built from it.
        /// </summary>
        internal static string ms_strDeleteAllSubscribedTreeIDs = "DELETE FROM InclusionPathTrees";
        /// <summary>
        /// Static field initializers run in text order, so this concatenation sees the line above
        /// already set. It is computed only once, so later assignments to the base string do not
        /// reach it. ExecuteCommand fills {0} and {1} as parameters.
        /// </summary>
        internal static string ms_strDeleteSubscriptionTreeID = ms_strDeleteAllSubscribedTreeIDs + " WHERE DATABASENAME = {0} AND TREE_ID = {1}";

        /// <summary>
        /// Records a change only when the row's MODIFIED_OFFLINE flag is exactly "Y".
        /// </summary>
        internal static void noteContentChange (DORVIZO_DOCMASTER p_online_)
        {
            if ("Y" == p_online_.MODIFIED_OFFLINE)
            {
                noteContentChange();
            }
        }

        /// <summary>
        /// Replaces all Status rows with a single row whose PercentageDone is 1. Status serves as a
        /// marker: 1 after a content change, 2 once anyContentChanges has reported it, 0 after
        /// MarkAllContentChangesResolved.
        /// </summary>
        internal static void noteContentChange()
        {
            DBManager.RunMainTrans(db =>
            {
                db.ExecuteCommand("DELETE FROM STATUS");
                db.SubmitChanges();
                if (log.IsDebugEnabled)
                {
                    log.Debug("noteContentChange()");
                }

                db.Status.InsertOnSubmit(new Status { PercentageDone = 1 });
                return true;
            });
        }

        /// <summary>
        /// When every Status row is 0 (or the table is empty, since All is true on an empty set),
        /// changes are reported only if Conflicts has rows. Otherwise the marker becomes 2 and true
        /// is returned, so a 2 keeps reporting true until it is resolved.
        /// </summary>
        internal static bool anyContentChanges()
        {
            var bAnyChanges = false;

            DBManager.RunMainTrans(db =>
            {
                if (db.Status.All(status => 0 == status.PercentageDone))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("anyContentChanges(): NoPotentialConflicts");
                    }

                    if (db.Conflicts.Any())
                    {
                        bAnyChanges = true;
                    }
                }
                else
                {
                    db.ExecuteCommand("DELETE FROM STATUS");
                    db.SubmitChanges();
                    db.Status.InsertOnSubmit(new Status { PercentageDone = 2 });
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("anyContentChanges(): PotentialConflicts");
                    }

                    bAnyChanges = true;
                }

                return true;
            });

            return bAnyChanges;
        }

        /// <summary>
        /// Resets to 0 only when every row is 2 or the table is empty. A marker at 1 is left as is,
        /// so a change noted after anyContentChanges ran is not cleared. Sequence:
        /// noteContentChange sets 1, anyContentChanges sets 2 and returns true, this sets 0.
        /// </summary>
        internal static void MarkAllContentChangesResolved()
        {
            DBManager.RunMainTrans(db =>
            {
                if (db.Status.All(status => 2 == status.PercentageDone))
                {
                    db.ExecuteCommand("DELETE FROM STATUS");
                    db.SubmitChanges();
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("MarkAllContentChangesResolved()");
                    }

                    db.Status.InsertOnSubmit(new Status { PercentageDone = 0 });
                }

                return true;
            });
        }

        internal static void ClearSubscribedTreeIDs(string dbname_)
        {
            ClearSubscribedTreeIDs(new[] { dbname_ });
        }

        /// <summary>
        /// Queues deletion of rows whose DatabaseName exactly matches one of the names; an empty
        /// list deletes nothing.
        /// </summary>
        internal static void ClearSubscribedTreeIDs(IEnumerable<string> dbnames_)
        {
            DBManager.RunMainTrans(db =>
            {
                var z = from x in db.InclusionPathTrees where dbnames_.Contains(x.DatabaseName) select x;
                db.InclusionPathTrees.DeleteAllOnSubmit(z);
                return true;
            });
        }

        /// <summary>
        /// Deletes any existing row for this DatabaseName and TREE_ID, submits, then queues the new
        /// row. Recording the same tree again therefore replaces its Type instead of breaking the
        /// primary key.
        /// </summary>
        internal static void RecordSubscriptionTreeID(string strDatabaseName_, int TREE_ID, TreeType treeType)
        {
            DBManager.RunMainTrans(db =>
            {
                db.ExecuteCommand(ms_strDeleteSubscriptionTreeID, strDatabaseName_, TREE_ID);
                db.SubmitChanges();
                db.InclusionPathTrees.InsertOnSubmit(new InclusionPathTrees { DatabaseName = strDatabaseName_, TREE_ID = TREE_ID, Type = (int)treeType });
                return true;
            });
        }
    }
}
