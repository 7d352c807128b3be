/*
 * Connects .NET handlers for the OnOK, OnCancel and OnInitDialog events to a COM source through
 * its connection point. The constructor holds the source only weakly as an
 * IConnectionPointContainer; the first add_ call runs Init, which finds the connection point and
 * creates the sink list. Each add_ creates a fresh _ICheckoutDlgEvents_SinkHelper holding one
 * delegate, advises it and keeps it with its cookie. Each remove_ finds the first helper with an
 * equal delegate and unadvises it; when the last helper goes, it releases the connection point so
 * the next add_ starts over. All add and remove calls lock on the provider itself.
 */
#pragma warning disable 1591 // disable warnings on XML comments not present

namespace Com.Jaldenex.Worksite.iManExt
{
    internal sealed class _ICheckoutDlgEvents_EventProvider : _ICheckoutDlgEvents_Event, System.IDisposable
    {

        /// <summary>
        /// Weak, so this provider does not by itself keep the COM source alive. Its Target is read
        /// only in Init, when the first handler is added after construction or after the list has
        /// emptied.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;

        /// <summary>
        /// Called under the lock whenever m_ConnectionPoint is null. It sets both pieces of shared
        /// state at once, the connection point and a new empty sink list, so code that sees one
        /// non-null can rely on the other.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint aConnectionPoint = null;
            // The Guid(byte[]) constructor turns these 16 bytes into the IID that Init passes by
            // ref to FindConnectionPoint.
            byte[] aGuid = new byte[16] { 183, 81, 12, 116, 55, 72, 210, 17, 166, 221, 0, 96, 8, 58, 148, 45 };
            System.Guid iid = new System.Guid(aGuid);
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out aConnectionPoint);
            // If FindConnectionPoint throws, this assignment is skipped and m_ConnectionPoint
            // stays null, so the next add_ tries Init again.
            m_ConnectionPoint = aConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// The cast throws InvalidCastException here if A_1 does not implement
        /// IConnectionPointContainer, so a bad source fails at construction rather than at the
        /// first add_; no connection is made yet.
        /// </summary>
        public _ICheckoutDlgEvents_EventProvider(object A_1)
        {
            m_wkConnectionPointContainer = new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)A_1, false);
        }

        // Implementations of the advise methods for registering event handlers

        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Set by Init, and nulled together with m_aEventSinkHelpers when the last sink is removed;
        /// null means the next add_ must reconnect.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Every call advises a new sink, even for a delegate already added, so adding the same
        /// handler twice makes it run twice per event and it must be removed twice.
        /// </summary>
        public void add_OnOK(_ICheckoutDlgEvents_OnOKEventHandler A_1)
        {
            // lockTaken becomes true only once Monitor.Enter really holds the lock, so the finally
            // block never exits a lock it did not take.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Lazy connect: this is true for the first handler, and again for the first
                // handler after the list has emptied.
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                _ICheckoutDlgEvents_SinkHelper aSinkHelper = new _ICheckoutDlgEvents_SinkHelper();
                int aCookie = 0;
                // Advise hands the helper to the COM source and returns the cookie that Unadvise
                // later needs. If it throws, the helper is never stored and the list is unchanged.
                m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
                aSinkHelper.m_dwCookie = aCookie;
                // Each helper carries exactly one handler, and remove_OnOK finds it again by this
                // field.
                aSinkHelper.m_OnOKDelegate = A_1;
                m_aEventSinkHelpers.Add(aSinkHelper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        // Implementations of the unadvise methods for unregistering event handlers

        public void remove_OnOK(_ICheckoutDlgEvents_OnOKEventHandler A_1)
        {
            // Removes the first helper whose OnOK delegate equals A_1, using Delegate.Equals (same
            // target and method). A delegate never added, or a call before any add_, changes
            // nothing.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Null before the first add_ and after the last remove_, so a removal then is a
                // no-op.
                if ((m_aEventSinkHelpers != null))
                {
                    // aCount is the size before removal and is never updated; every match breaks
                    // out of the loop at once, so the stale bound is never used after a shift.
                    int aCount = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < aCount))
                    {
                        do
                        {
                            _ICheckoutDlgEvents_SinkHelper aSinkHelper = ((_ICheckoutDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((!((aSinkHelper.m_OnOKDelegate == null)))
                                        && aSinkHelper.m_OnOKDelegate.Equals(A_1)))
                            {
                                // RemoveAt runs before Unadvise; the helper still holds its cookie
                                // in m_dwCookie.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
                                // aCount > 1 means other helpers remain. Example: with two
                                // handlers added, removing one sees aCount = 2 and breaks, leaving
                                // one sink advised. Removing the other then sees aCount = 1 and
                                // falls through to the teardown.
                                if ((aCount > 1))
                                {
                                    break;
                                }
                                // The last sink is gone: this decrements the runtime callable
                                // wrapper's count for the connection point and nulls both fields,
                                // so the next add_ runs Init again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Helpers for other events, or with a different delegate, are skipped.
                            i = (i + 1);
                        }
                        while ((i < aCount));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        // Implementations of the advise methods for registering event handlers

        public void add_OnCancel(_ICheckoutDlgEvents_OnCancelEventHandler A_1)
        {
            // Same lock, lazy Init and one-helper-per-call scheme as add_OnOK; the shared list
            // holds helpers for all three events together.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                _ICheckoutDlgEvents_SinkHelper aSinkHelper = new _ICheckoutDlgEvents_SinkHelper();
                int aCookie = 0;
                m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
                aSinkHelper.m_dwCookie = aCookie;
                // Filling only m_OnCancelDelegate lets remove_OnCancel tell this helper apart from
                // the OnOK and OnInitDialog helpers in the same list.
                aSinkHelper.m_OnCancelDelegate = A_1;
                m_aEventSinkHelpers.Add(aSinkHelper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        // Implementations of the unadvise methods for unregistering event handlers

        public void remove_OnCancel(_ICheckoutDlgEvents_OnCancelEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Only m_OnCancelDelegate is compared, so an OnOK helper is never removed here
                // even if it wraps the same method.
                if ((m_aEventSinkHelpers != null))
                {
                    int aCount = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < aCount))
                    {
                        do
                        {
                            _ICheckoutDlgEvents_SinkHelper aSinkHelper = ((_ICheckoutDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((!((aSinkHelper.m_OnCancelDelegate == null)))
                                        && aSinkHelper.m_OnCancelDelegate.Equals(A_1)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
                                // The aCount = 1 teardown counts helpers of every event, so the
                                // connection point stays open while any OnOK or OnInitDialog
                                // handler remains.
                                if ((aCount > 1))
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            i = (i + 1);
                        }
                        while ((i < aCount));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        // Implementations of the advise methods for registering event handlers

        public void add_OnInitDialog(_ICheckoutDlgEvents_OnInitDialogEventHandler A_1)
        {
            // The third copy of the advise pattern; a handler added for OnInitDialog also counts
            // toward keeping the connection point open.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                _ICheckoutDlgEvents_SinkHelper aSinkHelper = new _ICheckoutDlgEvents_SinkHelper();
                int aCookie = 0;
                m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
                aSinkHelper.m_dwCookie = aCookie;
                aSinkHelper.m_OnInitDialogDelegate = A_1;
                m_aEventSinkHelpers.Add(aSinkHelper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        // Implementations of the unadvise methods for unregistering event handlers

        public void remove_OnInitDialog(_ICheckoutDlgEvents_OnInitDialogEventHandler A_1)
        {
            // Mirrors remove_OnCancel, matching on the OnInitDialog field instead.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_aEventSinkHelpers != null))
                {
                    int aCount = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < aCount))
                    {
                        do
                        {
                            _ICheckoutDlgEvents_SinkHelper aSinkHelper = ((_ICheckoutDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((!((aSinkHelper.m_OnInitDialogDelegate == null)))
                                        && aSinkHelper.m_OnInitDialogDelegate.Equals(A_1)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
                                if ((aCount > 1))
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            i = (i + 1);
                        }
                        while ((i < aCount));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Only suppresses finalization. Advised sinks and the connection point are left as they
        /// are, and they are unadvised only through the remove_ methods.
        /// </summary>
        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
        }
    }
}
#pragma warning restore 1591
