/*
 * Routes a search dialog's COM events to managed handlers using the connection point found on the
 * IConnectionPointContainer given to the constructor. Four events are exposed: OK, cancel,
 * init-dialog and change. Each add_ lazily runs Init, then advises a new sink helper holding one
 * delegate and records it with its cookie in a shared list. Each remove_ unadvises the first sink
 * whose matching delegate is equal, and after removing the last sink it releases the connection
 * point so the next add_ repeats Init. All of these methods lock on the instance, so the list and
 * connection point change under one lock.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.CompilerServices;


    internal sealed partial class _ISearchDlgEvents_EventProvider : _ISearchDlgEvents_Event, IDisposable {
        /// <summary>
        /// Weak reference to the container, so the subscription does not keep it alive; Init
        /// dereferences it only when a connection point is needed.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Shared by all four events: each entry is one sink with a single handler set and the
        /// cookie from its Advise call.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not yet connected or fully torn down; add_ checks it, while remove_ checks
        /// the list.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Needs the container alive, because a collected target makes Target null and the
        /// FindConnectionPoint call throws. The GUID names the event interface to look up.
        /// </summary>
        private void Init() {
            IConnectionPoint pConnectionPoint = null;
            Guid IID_Events = new Guid("{740c51bb-4837-11d2-a6dd-0060083a942d}");
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref IID_Events, out pConnectionPoint);
            m_ConnectionPoint = pConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public void add_OnOK(_ISearchDlgEvents_OnOKEventHandler A_1) {
            bool temp4 = false;
            try {
                // Enter with a ref flag sets temp4 only once the lock is held, and the finally
                // block exits only in that case.
                System.Threading.Monitor.Enter(this, ref temp4);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ISearchDlgEvents_SinkHelper pSink = new _ISearchDlgEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise hands the sink to the COM source and returns the cookie that identifies
                // this registration.
                m_ConnectionPoint.Advise(pSink, out pdwCookie);
                pSink.m_dwCookie = pdwCookie;
                pSink.m_OnOKDelegate = A_1;
                // The sink is added only after Advise has succeeded, so every list entry has a
                // valid cookie.
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                if (temp4) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        public void remove_OnOK(_ISearchDlgEvents_OnOKEventHandler A_1) {
            bool temp6 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp6);
                // A null list means there are no sinks: either nothing was added yet or the last
                // one was removed.
                if ((m_aEventSinkHelpers != null)) {
                    int len = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < len)) {
                        for (; (index < len); index = (index + 1)) {
                            _ISearchDlgEvents_SinkHelper curSink = ((_ISearchDlgEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Sinks added for other events leave this delegate unset, so the null
                            // test skips them before Equals.
                            if (((curSink.m_OnOKDelegate != null) 
                                        && curSink.m_OnOKDelegate.Equals(A_1))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(curSink.m_dwCookie);
                                // With more than one sink at the start, only the matched one is
                                // removed; the break also stops the loop before it reads beyond
                                // the now shorter list.
                                if ((len > 1)) {
                                    break;
                                }
                                // When the matched sink was the only one (len 1), the connection
                                // point is released and both fields reset, so a later add_ calls
                                // Init again.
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
        
        public void add_OnCancel(_ISearchDlgEvents_OnCancelEventHandler A_1) {
            bool temp24 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp24);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ISearchDlgEvents_SinkHelper pSink = new _ISearchDlgEvents_SinkHelper();
                int pdwCookie = 0;
                // A separate Advise per handler: three subscriptions give three sinks and three
                // cookies on the same connection point.
                m_ConnectionPoint.Advise(pSink, out pdwCookie);
                pSink.m_dwCookie = pdwCookie;
                // The cancel handler goes on its own sink, so removing it never affects OK,
                // init-dialog or change handlers.
                pSink.m_OnCancelDelegate = A_1;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                if (temp24) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        public void remove_OnCancel(_ISearchDlgEvents_OnCancelEventHandler A_1) {
            bool temp26 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp26);
                if ((m_aEventSinkHelpers != null)) {
                    int len = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < len)) {
                        for (; (index < len); index = (index + 1)) {
                            _ISearchDlgEvents_SinkHelper curSink = ((_ISearchDlgEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Removal is by delegate equality; if the same handler was added
                            // twice, a single remove_ call removes only the first of the two
                            // sinks.
                            if (((curSink.m_OnCancelDelegate != null) 
                                        && curSink.m_OnCancelDelegate.Equals(A_1))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(curSink.m_dwCookie);
                                // Example: sinks [OK, Cancel] and removing the cancel handler: len
                                // is 2, so the sink at index 1 is removed and unadvised, the loop
                                // breaks, and the OK sink keeps the connection alive.
                                if ((len > 1)) {
                                    break;
                                }
                                // Runs only after the last sink was unadvised; the RCW for the
                                // connection point is released and the fields are nulled.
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
        
        public void add_OnInitDialog(_ISearchDlgEvents_OnInitDialogEventHandler A_1) {
            bool temp50 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp50);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ISearchDlgEvents_SinkHelper pSink = new _ISearchDlgEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(pSink, out pdwCookie);
                pSink.m_dwCookie = pdwCookie;
                // Same pattern as the other add_ methods; only the init-dialog delegate is
                // assigned on this sink.
                pSink.m_OnInitDialogDelegate = A_1;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                if (temp50) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        public void remove_OnInitDialog(_ISearchDlgEvents_OnInitDialogEventHandler A_1) {
            bool temp52 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp52);
                if ((m_aEventSinkHelpers != null)) {
                    int len = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < len)) {
                        for (; (index < len); index = (index + 1)) {
                            _ISearchDlgEvents_SinkHelper curSink = ((_ISearchDlgEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Checks only the init-dialog field; other sinks in the shared list do
                            // not match.
                            if (((curSink.m_OnInitDialogDelegate != null) 
                                        && curSink.m_OnInitDialogDelegate.Equals(A_1))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(curSink.m_dwCookie);
                                // Removing one of several sinks keeps the connection point; only
                                // the one-sink case falls through to teardown.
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
                if (temp52) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Change subscriptions use the same lazily found connection point as the other three
        /// events.
        /// </summary>
        public void add_OnChange(_ISearchDlgEvents_OnChangeEventHandler A_1) {
            bool temp70 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp70);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _ISearchDlgEvents_SinkHelper pSink = new _ISearchDlgEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(pSink, out pdwCookie);
                pSink.m_dwCookie = pdwCookie;
                // The sink stores the change handler alongside its cookie so remove_OnChange can
                // both find it and unadvise it.
                pSink.m_OnChangeDelegate = A_1;
                m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                if (temp70) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        public void remove_OnChange(_ISearchDlgEvents_OnChangeEventHandler A_1) {
            bool temp72 = false;
            try {
                System.Threading.Monitor.Enter(this, ref temp72);
                // Calling remove_OnChange with no subscriptions, or with a handler never added,
                // changes nothing.
                if ((m_aEventSinkHelpers != null)) {
                    int len = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < len)) {
                        for (; (index < len); index = (index + 1)) {
                            _ISearchDlgEvents_SinkHelper curSink = ((_ISearchDlgEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Compares with Equals, so an equal delegate instance created later
                            // still matches the one that was added.
                            if (((curSink.m_OnChangeDelegate != null) 
                                        && curSink.m_OnChangeDelegate.Equals(A_1))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(curSink.m_dwCookie);
                                // Example: with one change sink only, len is 1. The sink is
                                // removed and unadvised, the connection point is released, and the
                                // loop ends because index reaches len.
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
                if (temp72) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Casting to IConnectionPointContainer here throws InvalidCastException for an unsuitable
        /// object, before any event is subscribed.
        /// </summary>
        public _ISearchDlgEvents_EventProvider(object A_1) {
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }
        
        /// <summary>
        /// Finalize is invoked directly, then SuppressFinalize stops the runtime from calling it
        /// again.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
