/*
 * Sits between the synchronization code and an externally set callback, forwarding each event
 * under one lock shared by all instances. A static switch, turned off by ShuttingDown and back on
 * by StartingUp, makes every forward a no-op while it is off. OnStart and OnCompleted are paired
 * through a per-instance flag, so each is passed on once per run. Most forwards log before and
 * after and swallow whatever the callback throws; OnUpdated instead lets exceptions through and
 * returns false when it cannot forward.
 */
using System;
using System.Collections.Generic;
using log4net;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode
{
    /// <summary>
    /// NOTE: this class must be thread safe
    /// </summary>
    internal class OSSynchronizeCallbackWrapper : IOSSynchronizeCallback
    {
        private readonly ILog log = LogManager.GetLogger(typeof(OSSynchronizeCallbackWrapper));

        public OSSynchronizeCallbackWrapper()
        {
        }

        /// <summary>
        /// Static, so calls from all wrapper instances and threads reach the callbacks one at a
        /// time.
        /// </summary>
        private static readonly object ms_locker = new object();
        /// <summary>
        /// Set by OnStart and cleared by OnCompleted. An OnCompleted without a preceding OnStart is
        /// dropped, and so is a second OnStart before completion.
        /// </summary>
        private bool m_bOnStartCalled = false;
        /// <summary>
        /// Static and shared by every instance, so ShuttingDown silences all wrappers at once.
        /// </summary>
        private static bool useCallback = true;

        internal IOSSynchronizeCallback Callback { private get; set; }

        internal static void ShuttingDown() { useCallback = false; }

        internal static void StartingUp() { useCallback = true; }

        private delegate void CallbackCall();
        /// <summary>
        /// Runs f_ under the shared lock and discards any exception it raises, so a failing
        /// callback never reaches the synchronization code. The closing debug line is written even
        /// after a failure.
        /// </summary>
        private void call(string strFuncName_, CallbackCall f_)
        {
            if (!useCallback) return;
            if (log.IsDebugEnabled) log.Debug("Calling " + strFuncName_);
            try
            {
                lock (ms_locker)
                {
                    f_();
                }
            }
            catch (Exception)
            {
            }
            if (log.IsDebugEnabled) log.Debug(strFuncName_ + " called");
        }

        #region IOSSynchronizeCallback Members

        public virtual void OnStart()
        {
            if (!m_bOnStartCalled)
            {
                m_bOnStartCalled = true;
                call("OnStart", () =>
                {
                    // A missing callback is logged and skipped, but the flag stays set, so the
                    // OnStart/OnCompleted pairing holds even when nothing is forwarded.
                    if (Callback == null)
                    {
                        log.Error(MMR.CallbackHandleIsNull);
                        return;
                    }
                    Callback.OnStart();
                });
            }
        }

        public virtual void OnCompleted()
        {
            if (m_bOnStartCalled)
            {
                m_bOnStartCalled = false;
                call("OnCompleted", () =>
                {
                    if (Callback == null)
                    {
                        log.Error(MMR.CallbackHandleIsNull);
                        return;
                    }
                    Callback.OnCompleted();
                });
            }
        }

        public virtual void OnProgress()
        {
        }

        public virtual void OnError()
        {
            // Callback is not checked for null here; any exception raised during the call is
            // discarded by call.
            call("OnError", () => Callback.OnError());
        }

        public virtual void OnConflict(IOSDocumentConflict Conflict)
        {
            call("OnConflict", () => Callback.OnConflict(Conflict));
        }

        /// <summary>
        /// The out values default to -1, -1 and DateTime's default, and the result to false, so
        /// callers get these whenever forwarding is off or Callback is null.
        /// </summary>
        public virtual bool OnUpdated(eChangeType ChangeType, string DatabaseName, int DocNum, int Version, System.Collections.IEnumerable addToFolders, System.Collections.IEnumerable removeFromFolders, out int NewDocnum, out int NewVersion, out DateTime NewEditDate)
        {
            bool ret = false;
            NewDocnum = -1;
            NewVersion = -1;
            NewEditDate = new DateTime();
            if (!useCallback) return false;
            if (log.IsDebugEnabled) log.Debug("Calling OnUpdated");
            if (Callback == null)
            {
                log.Error(MMR.CallbackHandleIsNull);
            }
            else
            {
                // Not wrapped in try/catch like the other forwards: an exception from the callback
                // propagates to the caller.
                lock (ms_locker)
                {
                    ret = Callback.OnUpdated(ChangeType, DatabaseName, DocNum, Version, addToFolders, removeFromFolders, out NewDocnum, out NewVersion, out NewEditDate);
                }
            }
            if (log.IsDebugEnabled) log.Debug("OnUpdated called");
            return ret;
        }

        public virtual void OnError(eSyncError error)
        {
            if (!useCallback) return;
            if (log.IsDebugEnabled) log.Debug("Calling OnError");
            try
            {
                if (Callback == null)
                {
                    log.Error(MMR.CallbackHandleIsNull);
                }
                else
                {
                    lock (ms_locker)
                    {
                        Callback.OnError(error);
                    }
                }
            }
            catch (Exception)
            {
            }
            if (log.IsDebugEnabled) log.Debug("OnError called");
        }

        public virtual void OnError(eSyncError error, string strAdditionalInfo)
        {
            if (!useCallback) return;
            if (log.IsDebugEnabled) log.Debug("Calling OnError");
            try
            {
                if (Callback == null)
                {
                    log.Error(MMR.CallbackHandleIsNull);
                }
                else
                {
                    lock (ms_locker)
                    {
                        Callback.OnError(error);
                    }
                }
            }
            catch (Exception)
            {
            }
            if (log.IsDebugEnabled) log.Debug("OnError called");
        }

        #endregion

    }
}
