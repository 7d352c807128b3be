/*
 * Lets .NET code subscribe handlers to the OnOK, OnCancel and OnInitDialog events of a COM source
 * through its connection point. The source is weakly referenced from construction and is queried
 * only when an add_ call finds no connection point and calls Init. Every add_ wraps its delegate
 * in a new _ILoginDlgEvents_SinkHelper, advises it and appends it, with its cookie, to one list
 * shared by the three events. remove_ unadvises the first equal delegate and, once no helper is
 * left, releases the connection point and clears the list. All of this runs under a lock on the
 * provider, while Dispose does not touch the connection.
 */
#pragma warning disable 1591 // disable warnings on XML comments not present

namespace Com.Jaldenex.Worksite.iManExt
{
    internal sealed class _ILoginDlgEvents_EventProvider : _ILoginDlgEvents_Event, System.IDisposable
    {

        /// <summary>
        /// Held weakly, so subscribing handlers does not by itself extend the COM source's
        /// lifetime; Init dereferences it on each connect or reconnect.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;

        /// <summary>
        /// Always reached with the lock held and m_ConnectionPoint null. Afterwards, both the
        /// connection point and an empty sink list exist.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint aConnectionPoint = null;
            // These 16 bytes give the IID handed to FindConnectionPoint; changing them selects a
            // different outgoing interface.
            byte[] aGuid = new byte[16] { 41, 185, 131, 117, 87, 56, 210, 17, 172, 223, 0, 160, 201, 112, 244, 157 };
            System.Guid iid = new System.Guid(aGuid);
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out aConnectionPoint);
            // A throw from FindConnectionPoint skips these assignments and keeps the provider in
            // its unconnected state.
            m_ConnectionPoint = aConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Fails at once with InvalidCastException if A_1 is not an IConnectionPointContainer;
        /// nothing is advised yet.
        /// </summary>
        public _ILoginDlgEvents_EventProvider(object A_1)
        {
            m_wkConnectionPointContainer = new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)A_1, false);
        }

        /// <summary>
        /// Helpers for all three events, in the order they were added. Removal scans from the
        /// front, so the oldest equal registration goes first.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null until Init runs, and again after the last sink is removed.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        // Implementations of the advise methods for registering event handlers

        public void add_OnOK(_ILoginDlgEvents_OnOKEventHandler A_1)
        {
            // The lockTaken flag guards Monitor.Exit, so an exception during Enter cannot lead to
            // releasing a lock that is not held.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // The first subscriber, or the first since the list emptied, triggers the
                // connection-point lookup.
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                _ILoginDlgEvents_SinkHelper aSinkHelper = new _ILoginDlgEvents_SinkHelper();
                int aCookie = 0;
                // Advise returns the cookie naming this subscription, and the helper joins the
                // list only if the call succeeds.
                m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
                aSinkHelper.m_dwCookie = aCookie;
                // A helper carries a single delegate, so duplicate handlers each get their own
                // helper and cookie.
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

        public void remove_OnOK(_ILoginDlgEvents_OnOKEventHandler A_1)
        {
            // Unregisters one OnOK handler by Delegate.Equals, which compares target and method.
            // Unknown handlers, and calls made with no sinks, leave everything unchanged.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Skips the scan when no connection exists.
                if ((m_aEventSinkHelpers != null))
                {
                    // The count is taken before removal; the loop exits straight after a removal,
                    // so shifting indices never matter.
                    int aCount = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < aCount))
                    {
                        do
                        {
                            _ILoginDlgEvents_SinkHelper aSinkHelper = ((_ILoginDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((!((aSinkHelper.m_OnOKDelegate == null)))
                                        && aSinkHelper.m_OnOKDelegate.Equals(A_1)))
                            {
                                // The helper leaves the list first, and then its cookie is
                                // unadvised.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
                                // Example: three helpers of any events give aCount = 3, so
                                // removing one keeps the connection with two left. Teardown
                                // follows only when aCount was 1.
                                if ((aCount > 1))
                                {
                                    break;
                                }
                                // The connection point wrapper is released and both fields nulled,
                                // returning the provider to its constructed state.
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

        public void add_OnCancel(_ILoginDlgEvents_OnCancelEventHandler A_1)
        {
            // Same advise sequence as add_OnOK, storing the delegate in m_OnCancelDelegate.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                _ILoginDlgEvents_SinkHelper aSinkHelper = new _ILoginDlgEvents_SinkHelper();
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

        public void remove_OnCancel(_ILoginDlgEvents_OnCancelEventHandler A_1)
        {
            // Matches only on m_OnCancelDelegate, so the OnOK and OnInitDialog helpers in the
            // shared list are passed over.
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
                            _ILoginDlgEvents_SinkHelper aSinkHelper = ((_ILoginDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((!((aSinkHelper.m_OnCancelDelegate == null)))
                                        && aSinkHelper.m_OnCancelDelegate.Equals(A_1)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
                                // The count is shared, so an OnOK handler that is still registered
                                // keeps the connection open after the last cancel handler goes.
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

        public void add_OnInitDialog(_ILoginDlgEvents_OnInitDialogEventHandler A_1)
        {
            // Advise path for OnInitDialog, identical to the other two apart from the delegate
            // field.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                _ILoginDlgEvents_SinkHelper aSinkHelper = new _ILoginDlgEvents_SinkHelper();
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

        public void remove_OnInitDialog(_ILoginDlgEvents_OnInitDialogEventHandler A_1)
        {
            // Removes the first helper registered for this OnInitDialog delegate.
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
                            _ILoginDlgEvents_SinkHelper aSinkHelper = ((_ILoginDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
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
        /// Does no unadvising and only suppresses finalization; the connection point and the list
        /// keep their state until every handler is removed through the remove_ methods.
        /// </summary>
        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
        }
    }
}
#pragma warning restore 1591
