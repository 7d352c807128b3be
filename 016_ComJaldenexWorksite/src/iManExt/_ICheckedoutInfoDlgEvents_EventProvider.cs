/*
 * Lets managed code subscribe to a dialog's COM events through the IConnectionPointContainer
 * passed to the constructor. The first add_ call looks up the connection point for one event
 * interface. Every add_ call creates its own sink helper, registers it with Advise, and stores it
 * with its cookie in a list that all events share. A remove_ call finds the first sink holding an
 * equal delegate and unregisters it with Unadvise. When that sink was the last one, it also
 * releases the connection point and drops the list, so a later add_ starts over with Init. Every
 * add_ and remove_ method locks on the instance.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.CompilerServices;


    internal sealed partial class _ICheckedoutInfoDlgEvents_EventProvider : _ICheckedoutInfoDlgEvents_Event, IDisposable {
        /// <summary>
        /// Held weakly so this provider does not keep the COM container alive; Init reads Target
        /// each time the connection point has to be looked up again.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per add_ call, each with its cookie and one handler. It is null
        /// before the first add_ and again after the last sink is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until Init runs and again after the last sink is removed; every add_ method treats
        /// null as the signal to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Requires the container to still be alive: Target is null once it has been collected, and
        /// the call then throws NullReferenceException. The sink list is replaced here, and add_
        /// calls this only while m_ConnectionPoint is null.
        /// </summary>
        private void Init() {
            IConnectionPoint pConnectionPoint = null;
            Guid IID_Events = new Guid("{714a4b92-1849-11d3-ad2d-00c04f6803d0}");
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref IID_Events, out pConnectionPoint);
            m_ConnectionPoint = pConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public void add_OnOK(_ICheckedoutInfoDlgEvents_OnOKEventHandler A_1) {
            bool temp4 = false;
            try {
                // The ref flag records whether the lock was actually taken, so the finally block
                // calls Exit only when Enter succeeded.
                System.Threading.Monitor.Enter(this, ref temp4);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ICheckedoutInfoDlgEvents_SinkHelper pSink = new _ICheckedoutInfoDlgEvents_SinkHelper();
                int pdwCookie = 0;
                // If Advise throws, the sink never reaches the list and the finally block still
                // releases the lock.
                m_ConnectionPoint.Advise(pSink, out pdwCookie);
                // The cookie is stored on the sink because remove_OnOK passes it to Unadvise to
                // cancel exactly this registration.
                pSink.m_dwCookie = pdwCookie;
                // This sink carries only the OK handler. Sinks for other events sit in the same
                // list, which is why each remove_ tests its own delegate field for null.
                pSink.m_OnOKDelegate = A_1;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                if (temp4) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        public void remove_OnOK(_ICheckedoutInfoDlgEvents_OnOKEventHandler A_1) {
            bool temp6 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp6);
                // Before any add_, or after the last sink has been removed, the list is null and
                // this call does nothing.
                if ((m_aEventSinkHelpers != null)) {
                    int len = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < len)) {
                        for (; (index < len); index = (index + 1)) {
                            _ICheckedoutInfoDlgEvents_SinkHelper curSink = ((_ICheckedoutInfoDlgEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Matching uses delegate equality. Adding the same handler twice
                            // creates two sinks, and each remove_ call takes out only the first
                            // match.
                            if (((curSink.m_OnOKDelegate != null) 
                                        && curSink.m_OnOKDelegate.Equals(A_1))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(curSink.m_dwCookie);
                                // Example: with three sinks and a match at index 1, the sink is
                                // removed and unadvised, and because len is 3 the loop stops with
                                // two left. The break also keeps the loop from indexing past the
                                // shortened list.
                                if ((len > 1)) {
                                    break;
                                }
                                // Reached only when the matched sink was the only entry. The
                                // connection point is released and both fields are cleared, so the
                                // next add_ runs Init again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                        }
                    }
                }
            }
            finally {
                if (temp6) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        public void add_OnCancel(_ICheckedoutInfoDlgEvents_OnCancelEventHandler A_1) {
            bool temp24 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp24);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ICheckedoutInfoDlgEvents_SinkHelper pSink = new _ICheckedoutInfoDlgEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(pSink, out pdwCookie);
                pSink.m_dwCookie = pdwCookie;
                // Registered like the OK handler, but this sink holds only the cancel delegate; it
                // shares the one connection point and list.
                pSink.m_OnCancelDelegate = A_1;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                if (temp24) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        public void remove_OnCancel(_ICheckedoutInfoDlgEvents_OnCancelEventHandler A_1) {
            bool temp26 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp26);
                if ((m_aEventSinkHelpers != null)) {
                    int len = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < len)) {
                        for (; (index < len); index = (index + 1)) {
                            _ICheckedoutInfoDlgEvents_SinkHelper curSink = ((_ICheckedoutInfoDlgEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Sinks added for OK or init-dialog have no cancel delegate and fail
                            // the null test, so they are skipped.
                            if (((curSink.m_OnCancelDelegate != null) 
                                        && curSink.m_OnCancelDelegate.Equals(A_1))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(curSink.m_dwCookie);
                                // Teardown happens only when this call empties a one-entry list;
                                // with more sinks, the others still need the connection point.
                                if ((len > 1)) {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                        }
                    }
                }
            }
            finally {
                if (temp26) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        public void add_OnInitDialog(_ICheckedoutInfoDlgEvents_OnInitDialogEventHandler A_1) {
            bool temp44 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp44);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ICheckedoutInfoDlgEvents_SinkHelper pSink = new _ICheckedoutInfoDlgEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(pSink, out pdwCookie);
                pSink.m_dwCookie = pdwCookie;
                // Each subscription gets its own Advise call and cookie, even when the same
                // connection point already has other sinks.
                pSink.m_OnInitDialogDelegate = A_1;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                if (temp44) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        public void remove_OnInitDialog(_ICheckedoutInfoDlgEvents_OnInitDialogEventHandler A_1) {
            bool temp46 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp46);
                if ((m_aEventSinkHelpers != null)) {
                    int len = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < len)) {
                        for (; (index < len); index = (index + 1)) {
                            _ICheckedoutInfoDlgEvents_SinkHelper curSink = ((_ICheckedoutInfoDlgEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Only the first sink whose init-dialog delegate equals the argument
                            // is removed; a handler that was never added leaves the list
                            // unchanged.
                            if (((curSink.m_OnInitDialogDelegate != null) 
                                        && curSink.m_OnInitDialogDelegate.Equals(A_1))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(curSink.m_dwCookie);
                                if ((len > 1)) {
                                    break;
                                }
                                // As in the other remove_ methods, the COM reference is released
                                // only after the final sink has been unadvised.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                        }
                    }
                }
            }
            finally {
                if (temp46) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The cast throws InvalidCastException when the object is not an
        /// IConnectionPointContainer. No connection point is looked up until the first add_.
        /// </summary>
        public _ICheckedoutInfoDlgEvents_EventProvider(object A_1) {
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }
        
        /// <summary>
        /// Calls Finalize directly and then SuppressFinalize, so the runtime does not run the
        /// finalizer again for this instance.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
