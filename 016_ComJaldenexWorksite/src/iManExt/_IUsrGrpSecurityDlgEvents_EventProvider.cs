/*
 * Routes the COM events of a user and group security dialog to .NET handlers for three events:
 * Cancel, InitDialog and OK. The provider keeps a weak reference to the source's connection point
 * container and resolves the connection point on the first add. Each add advises a separate sink
 * helper and stores its cookie in a list. Each remove unadvises one matching helper and releases
 * the connection point when the list empties. All of these run under a lock on the instance.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _IUsrGrpSecurityDlgEvents_EventProvider : _IUsrGrpSecurityDlgEvents_Event, IDisposable {
        // Fields
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Advised helpers in add order; null whenever m_ConnectionPoint is null.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Keeps the event source collectable; read only when the connection point is being
        /// resolved.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;

        // Methods
        public _IUsrGrpSecurityDlgEvents_EventProvider(object A_1) {
            // The cast requires the argument to implement IConnectionPointContainer; otherwise
            // construction throws InvalidCastException.
            this.m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) A_1, false);
        }

        /// <summary>
        /// Each call advises a new sink, so a handler added twice fires twice and needs two
        /// removes.
        /// </summary>
        public void add_OnCancel(_IUsrGrpSecurityDlgEvents_OnCancelEventHandler A_1) {
            bool flag = false;
            try {
                // The finally block releases the monitor only if this call actually acquired it.
                Monitor.Enter(this, ref flag);
                // Lazy setup: true on the first add and again after the last handler has been
                // removed.
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                _IUsrGrpSecurityDlgEvents_SinkHelper item = new _IUsrGrpSecurityDlgEvents_SinkHelper();
                int pdwCookie = 0;
                // The returned cookie identifies this sink alone and is what remove later passes
                // to Unadvise.
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                // Combining the empty slot with A_1 leaves just A_1 in the helper.
                item.m_OnCancelDelegate = (_IUsrGrpSecurityDlgEvents_OnCancelEventHandler) Delegate.Combine(item.m_OnCancelDelegate, A_1);
                this.m_aEventSinkHelpers.Add(item);
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnCancel for the InitDialog slot.
        /// </summary>
        public void add_OnInitDialog(_IUsrGrpSecurityDlgEvents_OnInitDialogEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                _IUsrGrpSecurityDlgEvents_SinkHelper item = new _IUsrGrpSecurityDlgEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_OnInitDialogDelegate = (_IUsrGrpSecurityDlgEvents_OnInitDialogEventHandler) Delegate.Combine(item.m_OnInitDialogDelegate, A_1);
                this.m_aEventSinkHelpers.Add(item);
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnCancel for the OK slot.
        /// </summary>
        public void add_OnOK(_IUsrGrpSecurityDlgEvents_OnOKEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                _IUsrGrpSecurityDlgEvents_SinkHelper item = new _IUsrGrpSecurityDlgEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_OnOKDelegate = (_IUsrGrpSecurityDlgEvents_OnOKEventHandler) Delegate.Combine(item.m_OnOKDelegate, A_1);
                this.m_aEventSinkHelpers.Add(item);
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// After the explicit Finalize call, SuppressFinalize keeps the garbage collector from also
        /// running this object's finalizer.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs under the caller's lock. It throws if the container has already been collected,
        /// because Target is then null.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint point;
            Guid gUID = new Guid(new byte[] { 0xfb, 0xd6, 0xec, 90, 0xe5, 0x7f, 210, 0x11, 0xa6, 0xe4, 0, 0x60, 8, 0x3a, 0x94, 0x2d });
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref gUID, out point);
            this.m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint) point;
            // A fresh list, so the helper list always belongs to the current connection point.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// A no-op when nothing is subscribed or when no helper's Cancel delegate equals A_1.
        /// </summary>
        public void remove_OnCancel(_IUsrGrpSecurityDlgEvents_OnCancelEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_aEventSinkHelpers != null) {
                    // Read before RemoveAt; a value of 1 means the list is empty after this
                    // removal.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        _IUsrGrpSecurityDlgEvents_SinkHelper helper = (_IUsrGrpSecurityDlgEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Equality compares delegate target and method; helpers added for other
                        // events have a null slot here.
                        if ((helper.m_OnCancelDelegate != null) && helper.m_OnCancelDelegate.Equals(A_1)) {
                            // Only the first match is removed, and break follows at once, so the
                            // shifted indexes are never read.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: after two adds and one remove, count was 2 and the
                            // connection point stays; the second remove sees 1, releases it and
                            // nulls both fields.
                            if (count <= 1) {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same search and release steps as remove_OnCancel, matching the InitDialog slot.
        /// </summary>
        public void remove_OnInitDialog(_IUsrGrpSecurityDlgEvents_OnInitDialogEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        _IUsrGrpSecurityDlgEvents_SinkHelper helper = (_IUsrGrpSecurityDlgEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_OnInitDialogDelegate != null) && helper.m_OnInitDialogDelegate.Equals(A_1)) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1) {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same search and release steps as remove_OnCancel, matching the OK slot.
        /// </summary>
        public void remove_OnOK(_IUsrGrpSecurityDlgEvents_OnOKEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        _IUsrGrpSecurityDlgEvents_SinkHelper helper = (_IUsrGrpSecurityDlgEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_OnOKDelegate != null) && helper.m_OnOKDelegate.Equals(A_1)) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1) {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }
    }
}
