/*
 * Connects managed handlers to a synchronize dialog's COM events through the connection point
 * found on the IConnectionPointContainer passed in. The connection point and sink list are created
 * together by Init on the first add_, and every add_ advises its own sink helper holding one
 * delegate and keeps the cookie with it. A remove_ unadvises the first sink with an equal
 * delegate; removing the last sink releases the connection point and nulls the list, so the cycle
 * restarts on the next add_. All event methods take the same instance lock around these shared
 * fields.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.CompilerServices;


    internal sealed partial class _ISynchronizeDlgEvents_EventProvider : _ISynchronizeDlgEvents_Event, IDisposable {
        /// <summary>
        /// A weak reference, so holding this provider does not keep the container alive.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Null until the first add_ and after the last sink is removed; otherwise one sink per
        /// active subscription across OK, cancel and init-dialog.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Set by Init and cleared together with the list, so the two fields are null or non-null
        /// together after Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Fails with NullReferenceException if the container has been collected, since Target is
        /// then null. Otherwise it finds the connection point for the event interface and starts an
        /// empty sink list.
        /// </summary>
        private void Init() {
            IConnectionPoint pConnectionPoint = null;
            Guid IID_Events = new Guid("{c86a9756-0499-11d3-ad2a-00c04f6803d0}");
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref IID_Events, out pConnectionPoint);
            m_ConnectionPoint = pConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public void add_OnOK(_ISynchronizeDlgEvents_OnOKEventHandler A_1) {
            bool temp4 = false;
            try {
                // The lock flag lets finally skip Exit when Enter did not take the lock.
                System.Threading.Monitor.Enter(this, ref temp4);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ISynchronizeDlgEvents_SinkHelper pSink = new _ISynchronizeDlgEvents_SinkHelper();
                int pdwCookie = 0;
                // The returned cookie is the only handle Unadvise accepts later, so it is copied
                // onto the sink.
                m_ConnectionPoint.Advise(pSink, out pdwCookie);
                pSink.m_dwCookie = pdwCookie;
                pSink.m_OnOKDelegate = A_1;
                // A failure in Advise leaves the list unchanged because this line is not reached.
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                if (temp4) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        public void remove_OnOK(_ISynchronizeDlgEvents_OnOKEventHandler A_1) {
            bool temp6 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp6);
                // Nothing to remove when the list is null.
                if ((m_aEventSinkHelpers != null)) {
                    int len = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < len)) {
                        for (; (index < len); index = (index + 1)) {
                            _ISynchronizeDlgEvents_SinkHelper curSink = ((_ISynchronizeDlgEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Delegate equality picks the sink; a handler added twice needs two
                            // remove_ calls to be fully unsubscribed.
                            if (((curSink.m_OnOKDelegate != null) 
                                        && curSink.m_OnOKDelegate.Equals(A_1))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(curSink.m_dwCookie);
                                // Example: with sinks [OK, OK] for the same handler, the first
                                // call removes index 0 and breaks with len 2. The second call sees
                                // len 1 and tears down the connection.
                                if ((len > 1)) {
                                    break;
                                }
                                // Only the single-sink case reaches here; the connection point
                                // reference is released and the next add_ repeats Init.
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
        
        public void add_OnCancel(_ISynchronizeDlgEvents_OnCancelEventHandler A_1) {
            bool temp24 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp24);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ISynchronizeDlgEvents_SinkHelper pSink = new _ISynchronizeDlgEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(pSink, out pdwCookie);
                pSink.m_dwCookie = pdwCookie;
                // Only the cancel delegate is set, keeping this subscription independent of the
                // others in the list.
                pSink.m_OnCancelDelegate = A_1;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                if (temp24) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        public void remove_OnCancel(_ISynchronizeDlgEvents_OnCancelEventHandler A_1) {
            bool temp26 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp26);
                if ((m_aEventSinkHelpers != null)) {
                    int len = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < len)) {
                        for (; (index < len); index = (index + 1)) {
                            _ISynchronizeDlgEvents_SinkHelper curSink = ((_ISynchronizeDlgEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Sinks created for other events have no cancel delegate and are
                            // passed over.
                            if (((curSink.m_OnCancelDelegate != null) 
                                        && curSink.m_OnCancelDelegate.Equals(A_1))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(curSink.m_dwCookie);
                                if ((len > 1)) {
                                    break;
                                }
                                // Releasing here follows Unadvise, so the source no longer calls
                                // the sink when the connection point is dropped.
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
        
        public void add_OnInitDialog(_ISynchronizeDlgEvents_OnInitDialogEventHandler A_1) {
            bool temp44 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp44);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ISynchronizeDlgEvents_SinkHelper pSink = new _ISynchronizeDlgEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(pSink, out pdwCookie);
                pSink.m_dwCookie = pdwCookie;
                // Each add_ call advises separately, so the same handler can receive the
                // init-dialog event more than once if added more than once.
                pSink.m_OnInitDialogDelegate = A_1;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                if (temp44) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        public void remove_OnInitDialog(_ISynchronizeDlgEvents_OnInitDialogEventHandler A_1) {
            bool temp46 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp46);
                if ((m_aEventSinkHelpers != null)) {
                    int len = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < len)) {
                        for (; (index < len); index = (index + 1)) {
                            _ISynchronizeDlgEvents_SinkHelper curSink = ((_ISynchronizeDlgEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Only the first sink with an equal init-dialog delegate is removed
                            // per call.
                            if (((curSink.m_OnInitDialogDelegate != null) 
                                        && curSink.m_OnInitDialogDelegate.Equals(A_1))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(curSink.m_dwCookie);
                                // With more than one sink at the start, the loop stops after the
                                // first removal and the connection stays open.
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
                if (temp46) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The argument must be castable to IConnectionPointContainer, or InvalidCastException is
        /// thrown; the connection point is looked up later, on first add_.
        /// </summary>
        public _ISynchronizeDlgEvents_EventProvider(object A_1) {
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }
        
        /// <summary>
        /// Runs Finalize directly and then suppresses the runtime finalizer so it is not invoked
        /// again.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
