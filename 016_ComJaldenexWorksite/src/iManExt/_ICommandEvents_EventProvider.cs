/*
 * Bridges a COM source's outgoing events to .NET handlers for PreOnOK, PostOnOK, OnCancel and
 * OnInitDialog. The constructor keeps only a weak reference to the source cast as an
 * IConnectionPointContainer, and no COM work happens until the first add_ call triggers Init. Each
 * add_ advises one new _ICommandEvents_SinkHelper per delegate and records it, with its cookie, in
 * a list shared by all four events. Each remove_ unadvises the first matching helper and drops the
 * connection point once the list would be empty. Dispose unadvises whatever remains in one pass,
 * and every method touching the shared state holds the monitor on this provider.
 */
#pragma warning disable 1591 // disable warnings on XML comments not present

namespace Com.Jaldenex.Worksite.iManExt
{

    internal sealed class _ICommandEvents_EventProvider : _ICommandEvents_Event, System.IDisposable
    {

        /// <summary>
        /// Read only when Init runs. The provider never holds a strong reference, so it alone does
        /// not keep the source alive.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;

        /// <summary>
        /// Runs with the lock held, from whichever add_ finds no connection point. It creates the
        /// sink list at the same moment it stores the connection point, so the two are null or
        /// non-null together.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint aConnectionPoint = null;
            // Raw bytes of the IID of the outgoing interface; Guid(byte[]) requires exactly 16 of
            // them.
            byte[] aGuid = new byte[16] { 4, 159, 103, 49, 189, 62, 210, 17, 166, 221, 0, 96, 8, 58, 148, 45 };
            System.Guid iid = new System.Guid(aGuid);
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out aConnectionPoint);
            // Assigned only after FindConnectionPoint returns, so a failed lookup leaves the
            // provider unconnected and a later add_ can retry.
            m_ConnectionPoint = aConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Casting here rejects a source that lacks IConnectionPointContainer at construction time,
        /// with InvalidCastException.
        /// </summary>
        public _ICommandEvents_EventProvider(object A_1)
        {
            m_wkConnectionPointContainer = new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)A_1, false);
        }

        // Implementations of the advise methods for registering event handlers

        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Set by Init; released and nulled when the last sink is removed, or on Dispose.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Advises a separate sink for each call, so the same handler added twice fires twice and
        /// needs two remove_PreOnOK calls.
        /// </summary>
        public void add_PreOnOK(_ICommandEvents_PreOnOKEventHandler A_1)
        {
            // Monitor.Enter(object, ref bool) sets lockTaken only once the lock is held, and the
            // finally block checks it before calling Exit.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Reconnects lazily: this is true on the first add_, and again after a remove_ or
                // Dispose has released the connection point.
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                _ICommandEvents_SinkHelper aSinkHelper = new _ICommandEvents_SinkHelper();
                int aCookie = 0;
                // The cookie returned by Advise identifies this sink to the source and is what
                // Unadvise takes; an exception here leaves the list untouched.
                m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
                aSinkHelper.m_dwCookie = aCookie;
                // The helper is stored only after it is advised and both its cookie and its
                // delegate are set.
                aSinkHelper.m_PreOnOKDelegate = A_1;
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

        public void remove_PreOnOK(_ICommandEvents_PreOnOKEventHandler A_1)
        {
            // A linear scan for the first helper whose PreOnOK delegate equals A_1. Nothing
            // happens if none matches or nothing was ever added.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Null until the first add_, and again after the last sink is removed or after
                // Dispose.
                if ((m_aEventSinkHelpers != null))
                {
                    // Fixed at the count before any removal. The loop never continues after
                    // RemoveAt, so the stale bound is never used past a shift.
                    int aCount = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < aCount))
                    {
                        do
                        {
                            _ICommandEvents_SinkHelper aSinkHelper = ((_ICommandEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // Helpers created for the other three events have a null PreOnOK field
                            // and are skipped.
                            if (((!((aSinkHelper.m_PreOnOKDelegate == null)))
                                        && aSinkHelper.m_PreOnOKDelegate.Equals(A_1)))
                            {
                                // Because the helper leaves the list before Unadvise, Dispose will
                                // not unadvise its cookie a second time.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
                                // aCount counts sinks of all four events. Example: one PreOnOK and
                                // one OnCancel handler give aCount = 2, so removing the PreOnOK
                                // handler breaks here and keeps the connection open for OnCancel.
                                if ((aCount > 1))
                                {
                                    break;
                                }
                                // Reached only when the removed sink was the last one. The wrapper
                                // is released and both fields nulled, so the next add_ calls Init
                                // again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // No match at index i, so the scan moves on until all aCount entries
                            // have been checked.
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

        public void add_PostOnOK(_ICommandEvents_PostOnOKEventHandler A_1)
        {
            // Same advise steps as add_PreOnOK, filling the PostOnOK field instead.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                _ICommandEvents_SinkHelper aSinkHelper = new _ICommandEvents_SinkHelper();
                int aCookie = 0;
                m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
                aSinkHelper.m_dwCookie = aCookie;
                // Which field is filled decides which remove_ method can find this helper.
                aSinkHelper.m_PostOnOKDelegate = A_1;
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

        public void remove_PostOnOK(_ICommandEvents_PostOnOKEventHandler A_1)
        {
            // Counterpart of add_PostOnOK; it compares only m_PostOnOKDelegate.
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
                            _ICommandEvents_SinkHelper aSinkHelper = ((_ICommandEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((!((aSinkHelper.m_PostOnOKDelegate == null)))
                                        && aSinkHelper.m_PostOnOKDelegate.Equals(A_1)))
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

        // Implementations of the advise methods for registering event handlers

        public void add_OnCancel(_ICommandEvents_OnCancelEventHandler A_1)
        {
            // Cancel registration follows the same steps, and its helper shares the list with the
            // PreOnOK, PostOnOK and OnInitDialog helpers.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                _ICommandEvents_SinkHelper aSinkHelper = new _ICommandEvents_SinkHelper();
                int aCookie = 0;
                m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
                aSinkHelper.m_dwCookie = aCookie;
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

        public void remove_OnCancel(_ICommandEvents_OnCancelEventHandler A_1)
        {
            // Removes one cancel handler; the connection point is released only when no helper of
            // any event is left.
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
                            _ICommandEvents_SinkHelper aSinkHelper = ((_ICommandEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((!((aSinkHelper.m_OnCancelDelegate == null)))
                                        && aSinkHelper.m_OnCancelDelegate.Equals(A_1)))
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

        // Implementations of the advise methods for registering event handlers

        public void add_OnInitDialog(_ICommandEvents_OnInitDialogEventHandler A_1)
        {
            // The last of the four advise methods, identical to the others apart from the
            // OnInitDialog field.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                _ICommandEvents_SinkHelper aSinkHelper = new _ICommandEvents_SinkHelper();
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

        public void remove_OnInitDialog(_ICommandEvents_OnInitDialogEventHandler A_1)
        {
            // Same scan as the other remove_ methods, matching on m_OnInitDialogDelegate.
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
                            _ICommandEvents_SinkHelper aSinkHelper = ((_ICommandEvents_SinkHelper)(m_aEventSinkHelpers[i]));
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
        /// Unadvises every sink, releases the connection point and suppresses finalization. A
        /// later add reconnects through Init.
        /// </summary>
        public void Dispose()
        {
            // Takes the same lock as add_ and remove_, so none of them can advise or remove a sink
            // partway through the teardown.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // A null connection point means nothing is advised, so a second Dispose, or one
                // before any add_, only suppresses finalization.
                if ((m_ConnectionPoint != null))
                {
                    // The list is non-null here because Init sets it together with
                    // m_ConnectionPoint, and every path nulls both.
                    int aCount = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < aCount))
                    {
                        do
                        {
                            _ICommandEvents_SinkHelper aSinkHelper = ((_ICommandEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // Each remaining cookie is unadvised in list order; the list is not
                            // trimmed, only dropped afterwards. Example: with three helpers, the
                            // cookies at indices 0, 1 and 2 are unadvised in turn.
                            m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
                            i = (i + 1);
                        }
                        while ((i < aCount));
                    }
                    // Released once after every sink is unadvised; nulling both fields restores
                    // the state the constructor left.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Runs outside the lock, whether or not anything was connected.
            System.GC.SuppressFinalize(this);
        }
    }
}
#pragma warning restore 1591
