/*
 * Keeps the DMS connection pool logged in from a background loop and reports the result through
 * Status. MainLoop tries a login unless SyncManager reports a running sync, then waits up to one
 * minute on SyncManager's stop event before trying again. The loop ends once the static stop flag
 * is set. RequestStop sets that flag, and constructing a new manager clears it, so all instances
 * share one stop request.
 */
using System;
using Com.Jaldenex.MobileMode.Common;
using log4net;
using N = JetBrains.Annotations.NotNullAttribute;
using CA = JetBrains.Annotations.CanBeNullAttribute;
using Com.Jaldenex.Exceptions;
using System.Diagnostics;
using Com.Jaldenex.WorkSite.DmsCOM;
using DMSObjects;

namespace Com.Jaldenex.MobileMode.OffSite
{
    class DmsConnectionPoolManager
    {
        /// <summary>
        /// Set only by MainLoop. While a sync is running no login is attempted, so it keeps its
        /// last value.
        /// </summary>
        public DmsConnectionPoolStatus Status { get; private set; }
        
        readonly ILog log = LogManager.GetLogger(typeof(DmsConnectionPoolManager));

        /// <summary>
        /// Guards ms_bShouldStop, which MainLoop, the login stop check and RequestStop all read or
        /// write from different threads.
        /// </summary>
        static object ms_locker = new Object();
        static bool ms_bShouldStop = false;
        
        /// <summary>
        /// Clears the shared stop flag, so a RequestStop issued before this constructor runs is
        /// forgotten.
        /// </summary>
        public DmsConnectionPoolManager() 
        { 
            lock (ms_locker)
            {
                ms_bShouldStop = false;
            }

            Status = DmsConnectionPoolStatus.Unconnected;
        }
        
        public void MainLoop([N] object callback_) 
        {
            try 
            {
                if(log.IsDebugEnabled) 
                {
                    log.Debug("DmsConnectionPoolManager.MainLoop starting");
                }

                // A callback of any other type throws here before any login attempt.
                OSSynchronizeCallbackWrapper callback = (OSSynchronizeCallbackWrapper)callback_;
                bool bKeepGoing = true;

                while(bKeepGoing) 
                {
                    try 
                    {                       
                        //While syncing, we will be logging in all over the place. Don't login here, so that
                        //the model doesn't change while syncing.
                        if(SyncManager.Status != SyncStatus.Running) 
                        {
                            // The lambda lets login poll the stop flag while it is still working.
                            // True maps to Connected and false to Unconnected.
                            if(DmsConnectionPool.login(callback, () => { lock(ms_locker) { return ms_bShouldStop; }})) 
                            {
                                Status = DmsConnectionPoolStatus.Connected;
                            } 
                            else 
                            {
                                Status = DmsConnectionPoolStatus.Unconnected;
                            }
                        }
                    } catch (Exception ex) {
                        callback.OnError(eSyncError.ConnectionPoolLoginError, ex.ToString());
                        this.log.Error(MMR.ConnectionPoolLoginError, ex);
                        this.Status = DmsConnectionPoolStatus.Unconnected;
                    }

                    // Checked before sleeping, so a stop requested during a login ends the loop
                    // without waiting.
                    lock (ms_locker)
                    {
                        if (ms_bShouldStop) 
                        {
                            break;
                        }
                    }

                    if(log.IsDebugEnabled) 
                    {
                        log.Debug("DmsConnectionPoolManager.MainLoop sleeping");
                    }

                    // Waking early because the stop event is set does not end the loop by itself.
                    // Only the flag check after it does.
                    SyncManager.ms_stopevent.WaitOne(TimeSpan.FromMinutes(1), true);

                    if (log.IsDebugEnabled)
                    {
                        log.Debug("DmsConnectionPoolManager.MainLoop awaking");
                    }

                    lock (ms_locker)
                    {
                        if (ms_bShouldStop)
                        {
                            break;
                        }
                    }
                }

                if (log.IsDebugEnabled)
                {
                    log.Debug("DmsConnectionPoolManager.MainLoop stopping");
                }
            } 
            catch (Exception) 
            {
            }
        }

        /// <summary>
        /// Only sets the flag and signals no event, so a sleeping loop may notice it up to a minute
        /// later.
        /// </summary>
        internal static void RequestStop()
        {
            lock (ms_locker)
            {
                ms_bShouldStop = true;
            }
        }
    }
}
