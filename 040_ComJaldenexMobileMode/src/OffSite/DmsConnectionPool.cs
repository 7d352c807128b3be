/*
 * Keeps a process-wide pool of logged-on DMS connections and the list of online databases they
 * serve, and reconciles that list with the local offline store. login reads the registered servers
 * from OffSiteRegistry, drops connections to servers that are broken or no longer registered, and
 * opens ConnectionsPerServer connections to each newly needed server. It then rebuilds the
 * Database entries and checks them for conflicts, syncs the Databases, PrimaryDatabases, Sessions
 * and ServerDatabaseMap tables through rectifySessions, and saves settings. Callers borrow a
 * connection with getDms, getDmsByName or getDmsOnDemand and must hand it back with releaseDms.
 * All shared static state is read and replaced under ms_locker.
 */
using System;
using System.Text;
using System.Linq;
using System.Threading;
using System.Data.Linq.SqlClient;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.MobileMode.Db;
using System.Net;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Coclasses;
using Com.Jaldenex.MobileMode.Registry_Settings;

namespace Com.Jaldenex.MobileMode.OffSite
{
    using Sessions = Com.Jaldenex.MobileMode.Db.Sessions;
    using Databases = Com.Jaldenex.MobileMode.Db.Databases;
    static partial class DmsConnectionPool
    {
        /// <summary>
        /// Setting the flag makes the next login rebuild connections even when the registered
        /// server list has not changed.
        /// </summary>
        internal static void ForceRelogon() { lock (ms_locker) { ms_forcerelogon = true; } }
        /// <summary>
        /// Counts every pooled entry, including borrowed ones and ones already marked disconnected.
        /// </summary>
        internal static bool AnyConnections() { lock (ms_locker) { return ms_connections.Any(); } }
        /// <summary>
        /// Logs off every idle connection and resets the database list and the registered
        /// server list to empty. Borrowed connections are marked dead and logged off on release.
        /// </summary>
        internal static void logoff() {
            // Every connection is marked down first, so a borrowed one is logged off by releaseDms
            // when it comes back rather than returning to service.
            lock (ms_locker) {
            foreach(Connection c in ms_connections) {
                c.Connected = false;
                if (!c.InUse && c.Dms != null) { c.Dms.Logoff(); c.Dms = null; }
            }
            // Borrowed entries stay in the list so releaseDms can still find them by server name
            // and log them off.
            ms_connections = ms_connections.Where(c => c.InUse).ToList();
            ms_databases = new Database[] {};
            ms_registeredDmsList = new List<string>();
            }

        }

        /// <summary>
        /// Returns true when a relogon was forced, the pool is empty, or fewer server names were
        /// recorded at the last login than the registry now reports.
        /// </summary>
        internal static bool isLoginAbsolutelyRequired()
        {
            lock (ms_locker) return ms_forcerelogon || !ms_connections.Any() || ms_registeredDmsList.Count < OffSiteRegistry.getRegisteredDmsCount();
        }

        /// <summary>
        /// Returns true when the pool is current or was rebuilt, and false when shouldStop_ asked
        /// to stop or rectifySessions failed. It throws SyncException on configuration errors,
        /// after reporting them to callback_ when one is given.
        /// </summary>
        internal static bool login([CanBeNull] OSSynchronizeCallbackWrapper callback_, [NotNull] Func<bool> shouldStop_)
        {
            // Wraps the caller's stop test so that each abort is logged once, at the point where
            // it is noticed.
            Func<bool> shouldCancel = ()=> {
                if (shouldStop_()) {
                    if (ms_isDebugEnabled) ms_log.Debug("DmsConnectionPool.login() aborted");
                    return true;
                }
                return false;
            };

            if (shouldCancel()) return false;

            List<string> onlinedbnames = null;
            string serverCulture = "";
            int nNumConnections = 0;

            lock (ms_locker)
            {
                //create dmses, etc
                OffSiteRegistry reg = new OffSiteRegistry();
                // With no registered servers nothing can be synchronized, so this is reported and
                // thrown rather than returning false.
                if (reg.Servers == null || reg.Servers.Count() < 1)
                {
                    if (callback_ != null) callback_.OnError(eSyncError.NoAutoLoginServers);
                    throw new SyncException(SyncException.SyncErrors.NoAutoLoginServers); 
                }

                // Names are uppercased because connection keys and database entries store server
                // names uppercase.
                var registeredServerNames = reg.Servers.Select(x => x.ServerName.ToUpper()).ToList();
                // Skips all work when the registered names and the names recorded at the last
                // login form the same set, because their union minus their intersection is empty.
                // Example: registry {A,B} and last login {A,B} returns here; registry {A,C} leaves
                // {B,C}, so the login runs.
                if (!ms_forcerelogon && AnyConnections() && !registeredServerNames.Union(ms_registeredDmsList).Except(registeredServerNames.Intersect(ms_registeredDmsList)).Any()) return true;

                ms_forcerelogon = false;
                ms_registeredDmsList = registeredServerNames;

                ms_log.Info("Running Login.");


                // Takes down connections that are already marked disconnected or whose server has
                // left the registry; idle ones are logged off now and borrowed ones when they are
                // released.
                foreach (Connection db in ms_connections.Where(c1 => !c1.Connected || !reg.Servers.Any(x => x.ServerName.ToUpper() == c1.Key.ServerName)))
                {
                    if (shouldCancel()) return false;

                    db.Connected = false;
                    if (!db.InUse && db.Dms != null) { db.Dms.Logoff(); db.Dms = null; }
                }

                // Only live or borrowed connections remain; borrowed ones that were just marked
                // down are kept until releaseDms handles them.
                ms_connections = ms_connections.Where(c => c.Connected || c.InUse);
                var alreadyConnectedServerNames = ms_connections.Select(c => c.Key.ServerName).ToList();
                // Databases are kept only for servers that still have a pooled connection, so
                // newly connected servers can add their databases below without duplicating these.
                ms_databases = ms_databases.Where(d => alreadyConnectedServerNames.Contains(d.ServerName)); //remove all the database that belong to dead connections


                if (shouldCancel()) return false;

                // For each registered server without a pooled connection, in name order, opens its
                // connections and drops servers where no logon succeeded. The first connection
                // supplies the default database name, the server configuration (its "Email Types"
                // key), and the visible databases that have a configuration entry.
                var newwithnewandlatelybroken
                    = reg.Servers.Where(serverreg => !alreadyConnectedServerNames.Contains(serverreg.ServerName.ToUpper()))
                    .OrderBy(serverreg => serverreg.ServerName)
                    .Select(serverreg => new { serverreg, dmsconnections = getDmsConnections(serverreg, reg, callback_) })
                    .Where(b => b.dmsconnections.Any())
                    .Select(b => new { b, firstconnection = b.dmsconnections.First() })
                    .Select(b => new { b, primarydbname = ((ILogonResults)b.firstconnection.LR).DefaultDatabaseName.ToUpper() })
                    .Select(b => new { b, serverconfig = getServerConfig(b.b.firstconnection.Dms) })
                    .Select(rd => new
                    {
                        serverName = rd.b.b.b.serverreg.ServerName.ToUpper(),
                        primarydbname = rd.b.primarydbname,
                        dmsconnections = rd.b.b.b.dmsconnections,
                        username = rd.b.b.b.serverreg.UserId,
                        EmailTypes = rd.serverconfig.ServerRegistryKeyList
                                                    .ToEnum().Where(x => x.Name == "Email Types")
                                                    .Select(x => x.Value)
                                                    .FirstOrDefault(),
                        databases = getDatabases(rd.b.b.firstconnection.Dms,
                                                    ((ILogonResults)rd.b.b.firstconnection.LR).Databases.ToEnum(),
                                                    getOnlineDbConfig(rd.serverconfig),
                                                    rd.b.primarydbname),
                    })
                    .ToList();



                if (shouldCancel()) return false;

                // Flattens every successful logon into an idle, connected pool entry keyed by
                // server name and the index of its logon attempt.
                var newonlineconnections
                        = newwithnewandlatelybroken.SelectMany(s => s.dmsconnections, (s, d) => new { s.databases, s.serverName, s.primarydbname, s.username, d.Dms, d.Num })
                          .Select(s => new Connection()
                          {
                              Dms = s.Dms,
                              InUse = false,
                              Connected = true,
                              Key = new Connection.ConnectionKey()
                              {
                                  ServerName = s.serverName,
                                  Num = s.Num
                              }
                          }).ToList();


                if (shouldCancel()) return false;

                // Holds the distinct server names of the connections opened in this call; an empty
                // list means no new server came online and the settings step below is skipped.
                onlinedbnames = newonlineconnections.Select(x => x.Key.ServerName).Distinct().ToList();
                // The value passed on to settings loading is read from the first new connection
                // only.
                if (newonlineconnections.Any()) serverCulture = newonlineconnections.First().Dms.GetProtocolVersion();

                // ToList stores a fixed snapshot, so readers that enumerate the pool under the
                // lock see these exact Connection objects.
                ms_connections = ms_connections.Concat(newonlineconnections).ToList();

                //Always update this after newly establized dmses are added..
                nNumConnections = ms_connections.Count();


                if (shouldCancel()) return false;

                // Creates one entry per visible database per newly connected server; QueueName
                // joins the user id and uppercased host name, e.g. user USER1 on host HOST1 gives
                // "USER1:HOST1".
                var newonlinedbs = newwithnewandlatelybroken.SelectMany(s => s.databases, (s, db) => new { s.serverName, s.primarydbname, s.username, s.EmailTypes, db.DatabaseName, db.IsNear, db.GUID})
                    .Select(x => new Database()
                    {
                        DatabaseName = x.DatabaseName,
                        DatabaseGUID = x.GUID,
                        ServerName = x.serverName,
                        IsNear = x.IsNear,
                        PrimaryDatabaseName = x.primarydbname,
                        UserName = x.username,
                        EmailTypes = x.EmailTypes,
                        QueueName = x.username + ":" + Dns.GetHostName().ToUpper()
                    }).ToList();
                ms_databases = ms_databases.Concat(newonlinedbs).ToList();



                if (shouldCancel()) return false;

                //sanity checks
                var errors
                = ms_databases.SelectMany(d1 => ms_databases, (d1, d2) => new { d1, d2 })
                              .Select(b => new { b, badPrimary = b.d1.DatabaseName == b.d2.DatabaseName && b.d1.PrimaryDatabaseName != b.d2.PrimaryDatabaseName })
                              .Where(b => b.badPrimary || (b.b.d1.PrimaryDatabaseName == b.b.d2.PrimaryDatabaseName
                                    && b.b.d1.UserName != b.b.d2.UserName))
                              .Select(b => b.badPrimary ? new { error = SyncException.SyncErrors.TooManyDefaultDatabases, exception = eSyncError.TooManyDefaultDatabases }
                                                        : new { error = SyncException.SyncErrors.TooManyAutoLoginUsers, exception = eSyncError.TooManyAutoLoginUsers })
                              .ToList();


                if (shouldCancel()) return false;

                // The sanity check pairs every database entry with every other one. The same
                // database name under two different primary databases gives
                // TooManyDefaultDatabases, and the same primary under two different users gives
                // TooManyAutoLoginUsers. An entry paired with itself never matches. Only the first
                // conflict is reported and thrown.
                if (errors.Any())
                {
                    if (callback_ != null) callback_.OnError(errors.First().exception);
                    throw new SyncException(errors.First().error);
                }

            }






            // Runs after the lock is released; rectifySessions takes ms_locker again and may throw
            // SyncException for mismatches with the offline store.
            if (!rectifySessions(callback_)) return false;
            if (shouldCancel()) return false;



            // Settings are loaded and saved outside the lock, so other threads can borrow
            // connections while this runs.
            if (onlinedbnames != null
                && onlinedbnames.Any())
            {
                DMSSettings oDMSSettings = new DMSSettings();
                oDMSSettings.LoadFromOnline(onlinedbnames, serverCulture);
                oDMSSettings.SaveToOffline();
            }


            if (shouldCancel()) return false;

            lock (ms_locker)
            {
                // Threads waiting on ms_AnyConnections are released only when the pool holds at
                // least one entry after this login; otherwise the event is reset so they keep
                // waiting.
                if (nNumConnections > 0) { ms_AnyConnections.Set(); }
                else ms_AnyConnections.Reset();
            }



            return true;
        }



        /// <summary>
        /// Logs dmsClass_ on with the method the server entry calls for. A RestUrl together with a
        /// CommonLogin agent uses the agent; the ADFSLogin flag together with an ADFSLogin agent
        /// uses the agent with the ADFS URL and service port; TrustedLogin uses a trusted logon;
        /// anything else uses the stored user id and encrypted password. It returns null, after
        /// reporting to callback_, when the logon throws or the server lists no databases.
        /// </summary>
        [CanBeNull]
        static LogonResults loginHelper([NotNull] DmsClass dmsClass_, [NotNull] RegisteredServer registeredServer_, ILoginAgent loginAgent_, [NotNull] OSSynchronizeCallbackWrapper callback_)
        {

            LogonResults results = null;

            try
            {
                // All profile columns are requested for every logon method below.
                ProfileColumnSelectionsClass oProfileColumnSelectionsClass = new ProfileColumnSelectionsClass();
                oProfileColumnSelectionsClass.SetAllTrue();

                // The agent receives the server's name and REST URL plus fixed application id and
                // cookie values before the logon is made.
                if (!string.IsNullOrEmpty(registeredServer_.RestUrl) && loginAgent_ is CommonLogin)
                {
                    ICommonLogin auth = ((ICommonLogin)loginAgent_);
                    auth.ServerName = registeredServer_.ServerName;
                    auth.RestUrl = registeredServer_.RestUrl;

                    auth.AppID = "YOUR-APP-ID";
                    ((ICommonLogin2)auth).AppCookie = "YOUR-APP-COOKIE";

                    results = dmsClass_.LogonWithAgent(auth,
                                                    Dns.GetHostName().ToUpper(),
                                                      false,
                                                      Thread.CurrentThread.CurrentCulture.LCID,
                                                      oProfileColumnSelectionsClass);


                }
                else if ((registeredServer_.ADFSLogin && loginAgent_ is ADFSLogin) == true)
                {

                    // Both the type test and the ADFSLogin flag must hold, so an ADFSLogin agent
                    // on a server without the flag falls through to trusted or password logon.
                    IADFSLogin auth = ((IADFSLogin)loginAgent_);
                    auth.ServerName = registeredServer_.ServerName;
                    auth.ServicePort = registeredServer_.HostedDMServicePort;
                    auth.ADFSUrl = registeredServer_.ADFSUrl;

                    results = dmsClass_.LogonWithAgent(auth,
                                                 Dns.GetHostName().ToUpper(),
                                                 false,
                                                 Thread.CurrentThread.CurrentCulture.LCID,
                                                 oProfileColumnSelectionsClass);

                }
                else if (registeredServer_.TrustedLogin == true)
                {
                    // Trusted logon sends no user id; the server decides who logs on.
                    results = dmsClass_.TrustedLogonNoTimeZone(Dns.GetHostName().ToUpper(),
                                                              false,
                                                              Thread.CurrentThread.CurrentCulture.LCID,
                                                              oProfileColumnSelectionsClass);
                }
                else {
                    // Only this branch uppercases the user id before sending it, and it sends the
                    // host name without uppercasing.
                    results = dmsClass_.LogonEncryptedPasswordNoTimeZone(registeredServer_.UserId.ToUpper(),
                                                                         registeredServer_.Password,
                                                                         Dns.GetHostName(),
                                                                         false,
                                                                         Thread.CurrentThread.CurrentCulture.LCID,
                                                                         oProfileColumnSelectionsClass);
                }


                // The shared RegisteredServer is overwritten with the id the server actually
                // logged on, so later code sees that id as the user name.
                registeredServer_.UserId = results.LogonID.ToUpper();

                // A logon that sees zero databases counts as a failure; the session stays logged
                // on and is simply not returned.
                if (results.Databases.Count < 1)
                {
                    if (callback_ != null) callback_.OnError(eSyncError.NoDatabasesOnTheRemoteServer, registeredServer_.ServerName);
                    ms_log.Warn(MMR.Nodatabasesontheremoteserver + registeredServer_.ServerName);
                    results = null;
                    return null;
                }

                // The session type is set only after a logon succeeded with at least one database.
                dmsClass_.SetSessionType(SessionType.OFFLINE_SESSION);
            }
            catch (Exception Ex)
            {
                // Any exception, including ones from the agent setup above, becomes a logged
                // warning plus a callback error, and the caller gets null.
                string errstring = registeredServer_.ServerName + " " + Ex.ToString();
                if (callback_ != null) callback_.OnError(eSyncError.DmsLogonException, errstring);
                ms_log.Warn(MMR.DmsLogonException + errstring);
                results = null;
                return null;
            }


            return results;

        }

        /// <summary>
        /// Opens a separate connection to the server that hosts a database, without drawing from
        /// the pool. It returns null when the database is unknown, the server is no longer
        /// registered, or logon fails. The result is marked borrowed and has Num -1, so releaseDms
        /// logs it off instead of pooling it.
        /// </summary>
        [CanBeNull]
        internal static Connection getDmsOnDemand(
            [NotNull] string strDatabaseName_,
        [NotNull] OSSynchronizeCallbackWrapper callback_)
        {
            string strServerName = null;

            lock (ms_locker)
            {
                // Only the database name is uppercased here, matching how entries are stored; the
                // first matching entry decides the server.
                strServerName = ms_databases.Where(d => d.DatabaseName == strDatabaseName_.ToUpper())
                                              .Select(d => d.ServerName.ToUpper())
                                              .FirstOrDefault();
            }

            if (strServerName == null) return null;
            OffSiteRegistry reg = new OffSiteRegistry();
            // The registry is read again, so a server removed since the last login gives null even
            // while its databases are still listed.
            RegisteredServer reg_serv = reg.Servers.Where(s => s.ServerName.ToUpper() == strServerName).FirstOrDefault();
            if (reg_serv == null) return null;




            DmsClass dmsClass_ = new DmsClass()
            {
                Server = reg_serv.ServerName,
                Port = (short)reg.ServicePort,
                Timeout = reg.Timeout
            };


            ILoginAgent loginAgent_ = null;

            // A RestUrl selects the CommonLogin agent; otherwise an ADFSLogin agent is supplied,
            // which loginHelper uses only when the server's ADFSLogin flag is set.
            if (!string.IsNullOrEmpty(reg_serv.RestUrl)) loginAgent_ = new CommonLogin();
            else loginAgent_ = new ADFSLogin();

            LogonResults lr = loginHelper(dmsClass_, reg_serv, loginAgent_, callback_);


            // Storage encryption is configured from the registry before the logon result is
            // checked, so it happens for failed logons as well.
            if (reg.EncryptContentEnabled)
            {
                dmsClass_.ConfigureStorageEncryption(OffSiteRegistry.getEncryptDerivationKey(), (EncryptionMode)reg.EncryptContentMode, (short)reg.EncryptContentKeySize);
            }


            if (lr == null) return null;

            // The agent is kept on the connection alongside the session it logged on.
            return new Connection()
            {
                Dms = dmsClass_,
                InUse = true,
                Connected = true,
                LoginAgent = loginAgent_,
                Key = new Connection.ConnectionKey()
                {
                    ServerName = strServerName,
                    Num = -1
                }
            };
        }

        /// <summary>
        /// Returns whatever configuration the server fills into the out parameter; the result is
        /// null if the call leaves it unset.
        /// </summary>
        [CanBeNull]
        static NRServerConfiguration getServerConfig([NotNull] DmsClass dmsClass_)
        {
            NRServerConfiguration oserconfig = null;
            dmsClass_.GetServerConfiguration(out oserconfig);
            return oserconfig;
        }

        /// <summary>
        /// Gives the per-database configuration entries that getDatabases joins against.
        /// </summary>
        [NotNull]
        static IEnumerable<NRDatabaseConfiguration> getOnlineDbConfig([NotNull] NRServerConfiguration onlineServerConfig_)
        {
            return onlineServerConfig_.DatabaseConfigurationList.ToEnum();
        }

        /// <summary>
        /// Opens the number of connections set in the registry's ConnectionsPerServer.
        /// </summary>
        [NotNull]
        static IEnumerable<RegistryDmsConnectionInfo> getDmsConnections
            ([NotNull] RegisteredServer serverreg,
             [NotNull] OffSiteRegistry reg_,
        [NotNull] OSSynchronizeCallbackWrapper callback_
        )
        {
            return getDmsConnections(serverreg, reg_, reg_.ConnectionsPerServer, callback_);
        }

        /// <summary>
        /// Makes nNumConnections_ logon attempts, numbered 0 to nNumConnections_-1, and keeps only
        /// the successful ones, so Num can have gaps: with 3 attempts where the second fails, the
        /// results carry Num 0 and 2. Zero or a negative count gives an empty list.
        /// </summary>
        [NotNull]
        static IEnumerable<RegistryDmsConnectionInfo> getDmsConnections
            ([NotNull] RegisteredServer serverreg,
             [NotNull] OffSiteRegistry reg_,
             int nNumConnections_,
        [NotNull] OSSynchronizeCallbackWrapper callback_)
        {

            IEnumerable<RegistryDmsConnectionInfo> rrr = null;


            // Every attempt on a server with a RestUrl gets its own CommonLogin agent, and every
            // other server gets its own ADFSLogin agent.
            if (!string.IsNullOrEmpty(serverreg.RestUrl))
            {
                // ToList forces all logons to run here, exactly once; enumerating the query again
                // would create new DmsClass objects and log on again, and the encryption loop
                // would configure objects nobody keeps.
                rrr = Enumerable.Range(0, nNumConnections_)
                     .Select(n => new
                     {
                         n,
                         serverconnection = new DmsClass()
                         {
                             Server = serverreg.ServerName,
                             Port = (short)reg_.ServicePort,
                             Timeout = reg_.Timeout,
                             AppName = "OffSite Synchronization",
                         }
                     })
                    .Select(b => new { b, loginAgent_ = new CommonLogin() })
                    .Select(b => new { b, lr = loginHelper(b.b.serverconnection, serverreg, b.loginAgent_, callback_) })
                    .Where(b => b.lr != null)
                    .Select(rd => new RegistryDmsConnectionInfo()
                    {
                        LoginAgent = rd.b.loginAgent_,
                        Dms = rd.b.b.serverconnection,
                        LR = rd.lr,
                        Num = rd.b.b.n,
                    }).ToList();
            }
            else
            {
                rrr = Enumerable.Range(0, nNumConnections_)
                     .Select(n => new
                     {
                         n,
                         serverconnection = new DmsClass()
                         {
                             Server = serverreg.ServerName,
                             Port = (short)reg_.ServicePort,
                             Timeout = reg_.Timeout,
                             AppName = "OffSite Synchronization",
                         }
                     })
                    .Select(b => new { b, loginAgent_ = new ADFSLogin() })
                    .Select(b => new { b, lr = loginHelper(b.b.serverconnection, serverreg, b.loginAgent_, callback_) })
                    .Where(b => b.lr != null)
                    .Select(rd => new RegistryDmsConnectionInfo()
                    {
                        LoginAgent = rd.b.loginAgent_,
                        Dms = rd.b.b.serverconnection,
                        LR = rd.lr,
                        Num = rd.b.b.n,
                    }).ToList();
            }

            // Encryption is applied to each successful connection after logon, using the
            // registry's key derivation, mode and key size.
            if (reg_.EncryptContentEnabled)
            {
                foreach (RegistryDmsConnectionInfo rdm in rrr)
                {
                    rdm.Dms.ConfigureStorageEncryption(OffSiteRegistry.getEncryptDerivationKey(), (EncryptionMode)reg_.EncryptContentMode, (short)reg_.EncryptContentKeySize);
                }
            }
            return rrr;

        }


        /// <summary>
        /// Returns the server's GUID for one database, or "" when the lookup throws. The offline
        /// checks treat "" as unknown and never report a GUID change for it.
        /// </summary>
        [NotNull]
        static string getDatabaseGuid([NotNull] DmsClass dms_,
        [NotNull] string strDatabaseName_)
        {
            string strGuid = "";

            try
            {
                dms_.SelectDatabaseGuid(strDatabaseName_, out strGuid);
            }
            catch (Exception)
            {
                strGuid = "";
                return strGuid;
            }

            return strGuid;
        }








        /// <summary>
        /// Keeps the logon's non-hidden databases that also have a configuration entry, compared
        /// case-insensitively. Names are uppercased and sorted, and each result makes one GUID call
        /// to the server. A database with no configuration entry is dropped, and one with several
        /// matching entries appears once per entry.
        /// </summary>
        [NotNull]
        static IEnumerable<DatabaseInfo> getDatabases([NotNull] DmsClass dms_,
                                                      [NotNull] IEnumerable<Com.Jaldenex.WorkSite.DmsCOM.Database> logindbs_,
                                                      [NotNull] IEnumerable<NRDatabaseConfiguration> dbconfigs_,
                                                      [NotNull] string primarydbname_)
        {
            // IsNear is true only when the configuration has a "Located Near" key whose value is Y
            // in any case.
            return logindbs_.Where(db => !db.Hidden)
                            .Select(db => new { db, dbname = db.Name.ToUpper() })
                            .OrderBy(b => b.dbname)
                            .SelectMany(b => dbconfigs_, (b, dbconfig) => new { b, dbconfig })
                            .Where(b => b.dbconfig.DatabaseName.ToUpper() == b.b.dbname)
                            .Select(b => new DatabaseInfo()
                            {
                                DatabaseName = b.b.dbname,
                                IsPrimary = b.b.db.Primary,
                                IsNear = b.dbconfig.DatabaseRegistryKeyList.ToEnum().Any(dbKey => dbKey.Name == "Located Near" && dbKey.Value.ToUpper() == "Y"),

                                GUID = getDatabaseGuid(dms_, b.b.dbname),
                            }).ToList();
        }

        /// <summary>
        /// Builds database entries from server configuration alone. A "Hidden" key of Y removes a
        /// database, and IsPrimary is a plain name match against primarydbname_. No GUIDs are
        /// fetched, and the query is not materialized, so it runs again on each enumeration.
        /// </summary>
        [NotNull]
        static IEnumerable<DatabaseInfo> getDatabases([NotNull] IEnumerable<NRDatabaseConfiguration> dbconfigs_,
                                                      [NotNull] string primarydbname_)
        {
            // Names are uppercased before sorting and before the primary comparison, so
            // primarydbname_ must already be uppercase to match.
            return dbconfigs_.Select(dbconfig => new { dbconfig, dbname = dbconfig.DatabaseName.ToUpper() })
                .OrderBy(b => b.dbname)
                .Select(b => new { b, keys = b.dbconfig.DatabaseRegistryKeyList.ToEnum() })
                .Where(b => !b.keys.Any(dbKey => dbKey.Name == "Hidden" && dbKey.Value.ToUpper() == "Y"))
                .Select(b => new DatabaseInfo()
                {
                    DatabaseName = b.b.dbname,
                    IsPrimary = b.b.dbname == primarydbname_,
                    IsNear = b.keys.Any(dbKey => dbKey.Name == "Located Near" && dbKey.Value.ToUpper() == "Y"),
                });
        }



        /// <summary>
        /// One successful logon produced by getDmsConnections.
        /// </summary>
        private class RegistryDmsConnectionInfo
        {
            internal DmsClass Dms { get; set; }
            internal LogonResults LR { get; set; }
            /// <summary>
            /// Index of the logon attempt, which becomes the connection key's Num.
            /// </summary>
            internal int Num { get; set; }
            internal ILoginAgent LoginAgent { get; set; }
        }

        /// <summary>
        /// One visible database reported by a server, before it becomes a pool Database entry.
        /// </summary>
        private class DatabaseInfo
        {
            internal string DatabaseName { get; set; }
            internal bool IsPrimary { get; set; }
            internal bool IsNear { get; set; }
            internal string GUID { get; set; }
        }







        #region borrowing and returning

        //be sure to releaseDms() the item

        [CanBeNull]
        internal static Connection getDms([NotNull] string strDatabaseName_)
        {
            Connection c = null;

            lock (ms_locker)
            {
                // Picks an idle, connected connection on any server that lists the database,
                // preferring servers where it is near and then server name order. Example:
                // database DOCS on server A (not near) and B (near) with both idle gives a
                // connection from B. Only the database name is uppercased, and it must be given
                // back through releaseDms.
                c = (from d in ms_databases where d.DatabaseName == strDatabaseName_.ToUpper()
                     from cc in ms_connections where cc.Connected && !cc.InUse
                     orderby d.IsNear ? 0 : 1, d.ServerName
                     where cc.Key.ServerName == d.ServerName
                     select cc).FirstOrDefault();

                // Marking InUse while still holding the lock stops another thread from taking the
                // same connection.
                if (c != null)
                {
                    c.InUse = true;
                    if (ms_isDebugEnabled) ms_log.DebugFormat("Grabbing connection {0} ({1}) by thread id {2}", c.Key.ServerName, c.Key.Num, Thread.CurrentThread.ManagedThreadId);
                }
            }
            return c;
        }

        /// <summary>
        /// Borrows the first idle, connected connection for a server name (uppercased before
        /// comparing) or returns null; it must be given back through releaseDms.
        /// </summary>
        [CanBeNull]
        internal static Connection getDmsByName([NotNull] string strServerName_)
        {
            Connection c = null;

            lock (ms_locker)
            {
                c = (from c_ in ms_connections
                     where c_.Key.ServerName == strServerName_.ToUpper()
                           && c_.Connected
                           && !c_.InUse
                     select c_).FirstOrDefault();

                if (c != null)
                {
                    c.InUse = true;
                    if (ms_isDebugEnabled)
                        ms_log.DebugFormat("Grabbing connection {0} ({1}) by thread id {2}", c.Key.ServerName, c.Key.Num, Thread.CurrentThread.ManagedThreadId);
                }
            }
            return c;
        }

        /// <summary>
        /// Returns a borrowed connection to the pool. If the connection was marked disconnected
        /// while borrowed, every connection to the same server is taken down as well.
        /// </summary>
        internal static void releaseDms([CanBeNull] Connection c_)
        {
            if (c_ == null) return;
            // Connections from getDmsOnDemand were never pooled, so they are only logged off and
            // no shared state is touched.
            if (c_.Key.Num < 0)  //transient online-only connection (note, in offsite mode, Dms could be null)
            {
                if (c_.Dms != null) c_.Dms.Logoff();
                return;
            }

            // The borrow flag is cleared first so the loop below counts this connection as idle
            // and logs it off together with the rest.
            lock (ms_locker)
            {
                //MUST COME BEFORE KICKOUT CHECK
                c_.InUse = false;

                if (ms_isDebugEnabled) ms_log.DebugFormat("Releasing connection {0} ({1}) by thread id {2}", c_.Key.ServerName, c_.Key.Num, Thread.CurrentThread.ManagedThreadId);


                // A connection marked disconnected, by a caller or by logoff or login, is treated
                // as a sign that its whole server is unusable.
                if (!c_.Connected)
                {

                    // Borrowed siblings are only marked down; they are logged off when their own
                    // borrowers release them.
                    foreach (Connection c in ms_connections.Where(c1 => c1.Key.ServerName == c_.Key.ServerName))
                    {
                        c.Connected = false;
                        if (!c.InUse && c.Dms != null) { c.Dms.Logoff(); c.Dms = null; }
                    }

                    // Keeps only entries that are still live or borrowed.
                    ms_connections = ms_connections.Where(c => c.Connected || c.InUse).ToList();
                    var alreadyConnectedServerNames = ms_connections.Select(c => c.Key.ServerName);
                    // A server's databases disappear only once it has no pooled entry left; ToList
                    // here also fixes the list before the lock is released.
                    ms_databases = ms_databases.Where(d => alreadyConnectedServerNames.Contains(d.ServerName)).ToList(); //remove all the database that belong to dead connections

                    c_.Connected = false;

                }
            }



        }

        #endregion

        #region stateless helper functions





        /// <summary>
        /// Joins a date string and a time string with one space, in the order the server expects.
        /// </summary>
        [NotNull]
        internal static string makeEditWhen([NotNull] string editdate_, [NotNull] string edittime_)
        {
            StringBuilder strDateTimeForServer = new StringBuilder();
            strDateTimeForServer.Append(editdate_);
            strDateTimeForServer.Append(" ");
            strDateTimeForServer.Append(edittime_);
            return strDateTimeForServer.ToString();
        }


        /// <summary>
        /// Parses with fixed en-US rules, so results do not depend on the machine's culture and the
        /// output of dmsDateTimeString can be read back.
        /// </summary>
        internal static DateTime dmsDateTimeParse([NotNull] string strDateTime_)
        {
            return DateTime.Parse(strDateTime_, ms_dmsCultureInfo.DateTimeFormat);
        }

        /// <summary>
        /// Parses with fixed en-US number rules, so the decimal separator is always a point.
        /// </summary>
        internal static double dmsDoubleParse(String strDouble_)
        {
            return double.Parse(strDouble_, ms_dmsCultureInfo.NumberFormat);
        }

        /// <summary>
        /// Builds month/day/year with zero-padded month and day and a 24-hour time, for example 3
        /// March at 2:07:09 PM becomes "03/03/yyyy 14:07:09" with the four-digit year.
        /// </summary>
        [NotNull]
        internal static string dmsDateTimeString(DateTime dateTime_)
        {
            StringBuilder strLastEditInForServer = new StringBuilder();
            strLastEditInForServer.Append(dateTime_.ToString("MM"));
            strLastEditInForServer.Append("/");
            strLastEditInForServer.Append(dateTime_.ToString("dd"));
            strLastEditInForServer.Append("/");
            strLastEditInForServer.Append(dateTime_.ToString("yyyy"));
            strLastEditInForServer.Append(" ");
            strLastEditInForServer.Append(dateTime_.ToString("HH"));
            strLastEditInForServer.Append(":");
            strLastEditInForServer.Append(dateTime_.ToString("mm"));
            strLastEditInForServer.Append(":");
            strLastEditInForServer.Append(dateTime_.ToString("ss"));

            return strLastEditInForServer.ToString();
        }



        /// <summary>
        /// Compares the online database list with the offline store, then adds missing Databases,
        /// PrimaryDatabases and Sessions rows, deletes sessions for unregistered servers, and
        /// rebuilds ServerDatabaseMap for connected servers. It returns true or throws
        /// SyncException after reporting to callback_.
        /// </summary>
        internal static bool rectifySessions([NotNull] OSSynchronizeCallbackWrapper callback_)
        {

            lock (ms_locker)
            {



                if (ms_isDebugEnabled) ms_log.Debug("Starting rectifySessions");



                foreach (var onlinedb in ms_databases)
                    ms_log.Info("Online Database: " + onlinedb.DatabaseName + ", PrimaryDatabase: " + onlinedb.PrimaryDatabaseName + ", ServerName: " + onlinedb.ServerName);



                // For each online entry matching a stored database and that database's stored
                // primary, this checks for a changed user name (case-insensitive), a changed GUID
                // (only when a GUID was stored) and a changed primary. If more than one holds, the
                // user change is reported first, then the GUID, then the primary. Only the first
                // mismatch is thrown.
                var errors
                        = ms_databases.SelectMany(onlinedb => DBManager.GetMainData(db => from x in db.Databases where onlinedb.DatabaseName == x.DatabaseName select x), (onlinedb, offlinedb) => new { onlinedb, offlinedb })
                                      .SelectMany(b => DBManager.GetMainData(db => from x in db.PrimaryDatabases where b.offlinedb.PrimaryDatabaseName == x.PrimaryDatabaseName select x), (b, offlineprimarydb) => new { b, offlineprimarydb })
                                      .Select(b => new { b, bUsernameChange = b.b.onlinedb.UserName.ToUpper() != b.offlineprimarydb.UserName.ToUpper() })
                                      .Select(b => new { b, bGUIDChange = (b.b.b.onlinedb.DatabaseGUID != b.b.b.offlinedb.GUID) && b.b.b.offlinedb.GUID.Length > 0 })
                                      .Select(b => new { b, bPrimaryDatabaseChange = b.b.b.b.onlinedb.PrimaryDatabaseName != b.b.b.b.offlinedb.PrimaryDatabaseName })
                                      .Where(b => b.b.b.bUsernameChange || b.b.bGUIDChange || b.bPrimaryDatabaseChange)
                                      .Select(b => b.b.b.bUsernameChange ? new { additionalinfo = b.b.b.b.offlineprimarydb.UserName + " " + b.b.b.b.b.onlinedb.UserName, error = SyncException.SyncErrors.AutoLoginUserChanged, exception = eSyncError.AutoLoginUserChanged }
                                                 : b.b.bGUIDChange ? new { additionalinfo = b.b.b.b.b.offlinedb.GUID + " " + b.b.b.b.b.onlinedb.DatabaseGUID, error = SyncException.SyncErrors.DatabaseGUIDChanged, exception = eSyncError.DatabaseGUIDChanged }
                                                 : new { additionalinfo = b.b.b.b.b.offlinedb.PrimaryDatabaseName + " " + b.b.b.b.b.onlinedb.PrimaryDatabaseName, error = SyncException.SyncErrors.PrimaryDatabaseChanged, exception = eSyncError.PrimaryDatabaseChanged })
                                      .ToList();

                if (errors.Any())
                {
                    var error = errors.First();
                    if (callback_ != null) callback_.OnError(error.exception, error.additionalinfo);
                    throw new SyncException(error.error, ": " + error.additionalinfo);
                }

                // Each primary database must also be in the online database list. A missing one is
                // reported as PrimaryDatabaseChanged, and this check lets the PrimaryDatabases
                // step below rely on First() finding an entry.
                var onlinedbnames = ms_databases.Select(x => x.DatabaseName);
                var onlinenewdb = ms_databases.Select(x => x.PrimaryDatabaseName).Where(x => !onlinedbnames.Contains(x)).FirstOrDefault();

                if (onlinenewdb != null)
                {
                    if (callback_ != null) callback_.OnError(eSyncError.PrimaryDatabaseChanged, onlinenewdb);
                    throw new SyncException(SyncException.SyncErrors.PrimaryDatabaseChanged, ": " + onlinenewdb);
                }



                //update guids of existing databases
                DBManager.RunMainTrans(db =>
                {
                    // Stored databases with an empty GUID take the first non-empty GUID reported
                    // online for the same name; the transaction returns whether anything changed.
                    bool bChanged = false;
                    foreach (Databases existingDatabaseWithBlankGUID
                            in from x in db.Databases where x.GUID.Length < 1 select x)
                    {
                        var onlinedbswithguids = (from online in ms_databases
                                                 where online.DatabaseGUID.Length > 0
                                                       && online.DatabaseName == existingDatabaseWithBlankGUID.DatabaseName
                                                 select online).ToList();
                        if (onlinedbswithguids.Any())
                        {
                            bChanged = true;
                            existingDatabaseWithBlankGUID.GUID = onlinedbswithguids.First().DatabaseGUID;
                        }
                    }
                    return bChanged;
                });






                //Databases
                var newonlinedatabases
                    = ms_databases.Select(x => x.DatabaseName).Distinct().Select(name =>
                                {
                                    // When one database name has several online entries, the first
                                    // entry supplies the GUID and primary for the new row.
                                    var item = ms_databases.Where(x => x.DatabaseName == name).First();
                                    return new Databases()
                                    {
                                        DatabaseName = name,
                                        GUID = item.DatabaseGUID,
                                        PrimaryDatabaseName = item.PrimaryDatabaseName
                                    };
                                }).ToList();
                // Only names not yet stored are inserted; existing rows are left as they are.
                DBManager.RunMainTrans(db =>
                {
                    var newdbs = newonlinedatabases.Where(x => !db.Databases.Any(y => x.DatabaseName == y.DatabaseName));
                    if (newdbs.Any())
                    {
                        db.Databases.InsertAllOnSubmit(newdbs);
                    }
                    return newdbs.Any();
                });






                //PrimaryDatabases
                var newonlineprimarydatabases
                        = ms_databases.Select(x => x.PrimaryDatabaseName).Distinct().Select(name =>
                            {
                                // Looks up the entry whose database name equals the primary name,
                                // which the check above guarantees exists, so the new row takes
                                // that entry's user name.
                                var item = ms_databases.Where(x => x.DatabaseName == name).First();
                                return new PrimaryDatabases()
                                {
                                    IsFullSyncNeeded = "Y",
                                    LastSyncBegan = DateTime.Now,
                                    PrimaryDatabaseName = item.PrimaryDatabaseName,
                                    UserName = item.UserName,
                                    WasSyncCompleted = "N"
                                };
                            })
                        .ToList();
                // New primaries start with a full sync pending and no completed sync.
                DBManager.RunMainTrans(db =>
                {
                    var newdbs = newonlineprimarydatabases.Where((x => !db.PrimaryDatabases.Any(y => x.PrimaryDatabaseName == y.PrimaryDatabaseName)));
                    if (newdbs.Any())
                    {
                        db.PrimaryDatabases.InsertAllOnSubmit(newdbs);
                    }
                    return newdbs.Any();
                });


                // Each server with a pooled connection gets a session row whose id is one more
                // than the current maximum, or 1 when the table is empty.
                foreach (Connection session in ms_connections)
                {
                    DBManager.RunMainTrans(db => {
                        // Each connection runs in its own transaction, so the maximum is read
                        // again for each insert.
                        int maxsessid = db.Sessions.Count() > 0 ? db.Sessions.Max(x => x.SessionID) : 0;
                        if (!db.Sessions.Any(x => x.SessionName == session.Key.ServerName))
                        {
                            db.Sessions.InsertOnSubmit(new Sessions() { SessionName = session.Key.ServerName, SessionID = maxsessid+1 });
                            return true;
                        }
                        return false;
                    });
                }





                //Sessions
                var sessionnames = new OffSiteRegistry().Servers.Select(x => x.ServerName.ToUpper()).ToList();
                // Sessions whose names are no longer registered are deleted together with their
                // additional properties, their database maps and those maps' additional
                // properties.
                DBManager.RunMainTrans(db =>
                {
                    var deadsessions = db.Sessions.Where(x => !sessionnames.Contains(x.SessionName)).ToList();

                    var deadsessids = deadsessions.Select(x => x.SessionID).ToList();
                    var sessadditionals = db.SessionAdditionalProperties.Where(x => deadsessids.Contains(x.SessionID)).ToList();

                    var deadsessdbmap = db.ServerDatabaseMap.Where(x => deadsessids.Contains(x.SessionID)).ToList();
                    var serdbmapids = deadsessdbmap.Select(x => x.SessionDatabaseMapID).ToList();
                    var serdbmapadditonals = db.SessionDatabaseMapAdditionalProperties.Where(x => serdbmapids.Contains(x.SessionDatabaseMapID)).ToList();

                    db.Sessions.DeleteAllOnSubmit(deadsessions);
                    db.SessionAdditionalProperties.DeleteAllOnSubmit(sessadditionals);
                    db.ServerDatabaseMap.DeleteAllOnSubmit(deadsessdbmap);
                    db.SessionDatabaseMapAdditionalProperties.DeleteAllOnSubmit(serdbmapadditonals);
                    db.SubmitChanges();
                    return true;
                });
                DBManager.RunMainTrans(db =>
                {
                    // All existing database maps for sessions of pooled servers, along with their
                    // additional properties, are deleted before being rebuilt below.
                    var deadsessions = (from onlineses in ms_connections
                                     from offlinsess in db.Sessions
                                     where onlineses.Key.ServerName == offlinsess.SessionName
                                     from servdbmaps in db.ServerDatabaseMap
                                     where offlinsess.SessionID == servdbmaps.SessionID
                                     select servdbmaps).ToList();
                    var mapidstodelete = deadsessions.Select(x => x.SessionDatabaseMapID).ToList();
                    db.SessionDatabaseMapAdditionalProperties.DeleteAllOnSubmit(db.SessionDatabaseMapAdditionalProperties
                                .Where(x=> mapidstodelete.Contains(x.SessionDatabaseMapID))
                                );
                    db.ServerDatabaseMap.DeleteAllOnSubmit(deadsessions);
                    db.SubmitChanges();

                    // New map ids count up from the highest remaining id; for example, highest 7
                    // and three new rows give 8, 9 and 10, or 1, 2, 3 when no maps remain.
                    int maxsessmapnum = db.ServerDatabaseMap.Count() > 0 ? db.ServerDatabaseMap.Max(x => x.SessionDatabaseMapID)
                                                                         : 0;
                    var mapstoinsert = (from onlinedb in ms_databases
                                        from offlinsess in db.Sessions
                                        where onlinedb.ServerName == offlinsess.SessionName
                                        select new ServerDatabaseMap() { DatabaseName = onlinedb.DatabaseName,
                                                                         IsNear = onlinedb.IsNear ? "Y" : "N",
                                                                         SessionID = offlinsess.SessionID,
                                                                         SessionDatabaseMapID = maxsessmapnum + 1
                                        })
                                        .Select((x,n) => new ServerDatabaseMap() { DatabaseName = x.DatabaseName,
                                                                                   IsNear = x.IsNear,
                                                                                   SessionID = x.SessionID,
                                                                                   SessionDatabaseMapID = x.SessionDatabaseMapID + n
                                        });
                    // One map row is added for each online database whose server name matches a
                    // session, marking IsNear as "Y" or "N".
                    db.ServerDatabaseMap.InsertAllOnSubmit(mapstoinsert);
                    return true;
                });










                if (ms_isDebugEnabled) ms_log.Debug("Ending rectifySessions");

                return true;
            }


        }

    

        /// <summary>
        /// Returns a snapshot list taken under the lock, so callers can enumerate it without
        /// holding ms_locker.
        /// </summary>
        [NotNull]
        internal static IEnumerable<string> getConnectedSessionNames()
        {
            lock (ms_locker)
            {
                return ms_connections.Where(s => s.Connected).Select(s => s.Key.ServerName).Distinct().ToList();
            }
        }


        /// <summary>
        /// Lists database names served by servers that currently have a connected entry.
        /// </summary>
        [NotNull]
        internal static IEnumerable<string> getConnectedDatabaseNames()
        {
            // Runs before the lock is taken; the lock is reentrant, so calling it while holding
            // the lock would also work.
            IEnumerable<string> sessions = getConnectedSessionNames();
            lock (ms_locker)
            {
                return ms_databases.Where(d => sessions.Contains(d.ServerName)).Select(d => d.DatabaseName).Distinct().ToList();
            }
        }



        /// <summary>
        /// Server names are compared exactly, with no uppercasing, so callers must pass the
        /// uppercase form stored in the entries.
        /// </summary>
        [NotNull]
        internal static IEnumerable<string> getDatabaseNamesBySession([NotNull] string strServerName_)
        {
            lock (ms_locker)
            {
                return ms_databases.Where(d => d.ServerName == strServerName_)
                    .Select(d => d.DatabaseName)
                    .Distinct().ToList();
            }
        }
        /// <summary>
        /// Lists the databases that share a primary database; the comparison is exact and
        /// case-sensitive.
        /// </summary>
        [NotNull]
        internal static IEnumerable<string> getDatabaseNamesByPrimaryDatabase([NotNull] string strPrimaryDatabaseName_)
        {
            lock (ms_locker)
            {
                return ms_databases.Where(d => d.PrimaryDatabaseName == strPrimaryDatabaseName_)
                    .Select(d => d.DatabaseName)
                    .Distinct().ToList();
            }
        }

        /// <summary>
        /// Lists the primary databases of servers that currently have a connected entry, without
        /// duplicates.
        /// </summary>
        [NotNull]
        internal static IEnumerable<string> getConnectedPrimaryDatabaseNames()
        {
            IEnumerable<string> sessions = getConnectedSessionNames();
            lock (ms_locker)
            {
                return ms_databases.Where(d => sessions.Contains(d.ServerName)).Select(d => d.PrimaryDatabaseName).Distinct().ToList();
            }
        }
        /// <summary>
        /// Gives the user of the first entry for the database, or "" when there is none; the name
        /// is not uppercased before comparing.
        /// </summary>
        [NotNull]
        internal static string getUserNameByDatabaseName([NotNull] string strDatabaseName_)
        {
            lock (ms_locker)
            {
                return ms_databases.Where(d => d.DatabaseName == strDatabaseName_)
                    .Select(d => d.UserName)
                    .FirstOrDefault() ?? "";
            }
        }
        /// <summary>
        /// Gives the user of the first database entry for the server, or "" when there is none.
        /// </summary>
        [NotNull]
        internal static string getUserNameBySession([NotNull] string strServerName_)
        {
            lock (ms_locker)
            {
                return ms_databases.Where(d => d.ServerName == strServerName_)
                    .Select(d => d.UserName)
                    .FirstOrDefault() ?? "";
            }
        }
        /// <summary>
        /// Gives the queue name, user and host, of the first database entry for the server, or ""
        /// when there is none.
        /// </summary>
        [NotNull]
        internal static string getQueueNameBySession([NotNull] string strServerName_)
        {
            lock (ms_locker)
            {
                return ms_databases.Where(d => d.ServerName == strServerName_)
                    .Select(d => d.QueueName)
                    .FirstOrDefault() ?? "";
            }
        }

        /// <summary>
        /// Gives the primary database of the first entry for the server, or "" when the server has
        /// no database entries.
        /// </summary>
        [NotNull]
        internal static string getPrimaryDatabaseBySession([NotNull] string strServerName_)
        {
            lock (ms_locker)
            {
                return ms_databases.Where(d => d.ServerName == strServerName_)
                    .Select(d => d.PrimaryDatabaseName)
                    .FirstOrDefault() ?? "";
            }
        }
        /// <summary>
        /// Gives the primary database recorded for a database name, or "" when the name is unknown.
        /// </summary>
        [NotNull]
        internal static string getPrimaryDatabaseByDatabase([NotNull] string strDatabaseName_)
        {
            lock (ms_locker)
            {
                return ms_databases.Where(d => d.DatabaseName == strDatabaseName_)
                    .Select(d => d.PrimaryDatabaseName)
                    .FirstOrDefault() ?? "";
            }
        }


        #endregion



        /// <summary>
        /// Shared logger for every method here.
        /// </summary>
        [NotNull]
        static readonly log4net.ILog ms_log = log4net.LogManager.GetLogger(typeof(DmsConnectionPool));
        /// <summary>
        /// Read once when the class is initialized, so later changes to the log level do not turn
        /// debug messages on or off here.
        /// </summary>
        [NotNull]
        static readonly bool ms_isDebugEnabled = ms_log.IsDebugEnabled;

        /// <summary>
        /// Fixed culture used by dmsDateTimeParse and dmsDoubleParse.
        /// </summary>
        [NotNull]
        static System.Globalization.CultureInfo ms_dmsCultureInfo = new System.Globalization.CultureInfo("en-US");

        /// <summary>
        /// Guards ms_databases, ms_connections, ms_registeredDmsList and ms_forcerelogon, and the
        /// InUse and Connected flags of pooled entries.
        /// </summary>
        [NotNull]
        static object ms_locker = new object();
        /// <summary>
        /// Online databases from all connected servers; code here replaces the collection instead
        /// of changing it, so a snapshot taken under the lock stays stable.
        /// </summary>
        [NotNull]
        static IEnumerable<Database> ms_databases = new Database[] { };
        /// <summary>
        /// Pooled connections, both idle and borrowed; transient connections from getDmsOnDemand
        /// are never added.
        /// </summary>
        [NotNull]
        static IEnumerable<Connection> ms_connections = new Connection[] { };
        /// <summary>
        /// Uppercased server names recorded at the last login, used to detect changes to the
        /// registry.
        /// </summary>
        [NotNull]
        static List<string> ms_registeredDmsList = new List<string>();
        /// <summary>
        /// Set by ForceRelogon and cleared by the next login that rebuilds the pool.
        /// </summary>
        static bool ms_forcerelogon = false;



        /// <summary>
        /// Signalled by login when the pool holds entries and reset when it holds none, so other
        /// threads can wait for connections.
        /// </summary>
        [NotNull]
        internal static System.Threading.ManualResetEvent ms_AnyConnections = new System.Threading.ManualResetEvent(false);

    }
}
