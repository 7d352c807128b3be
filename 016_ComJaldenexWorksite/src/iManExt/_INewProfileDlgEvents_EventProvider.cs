/*
 * Bridges the COM connection-point events of a new-profile dialog to .NET delegates: each add_
 * method subscribes one handler and each remove_ method unsubscribes one. The provider holds only
 * a weak reference to the source's connection point container, and it looks up the event
 * connection point lazily on the first add. Every add creates its own sink helper, advises it on
 * the connection point and keeps it in a list together with its cookie. Every remove finds the
 * first helper holding an equal delegate, unadvises it by that cookie and, when it was the last
 * one, releases the connection point. All add and remove calls lock on the instance, so they never
 * interleave.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _INewProfileDlgEvents_EventProvider : _INewProfileDlgEvents_Event, IDisposable {
        // Fields
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Sink helpers that are currently advised, one per add call. It is null until Init runs
        /// and null again after the last one is removed, and it is always set and cleared together
        /// with m_ConnectionPoint.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Held weakly so that this provider does not keep the COM event source alive; it is only
        /// dereferenced in Init.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;

        // Methods
        public _INewProfileDlgEvents_EventProvider(object A_1) {
            // The cast makes construction throw InvalidCastException unless the source object
            // implements IConnectionPointContainer. With trackResurrection false, the reference is
            // cleared as soon as the object is collected.
            this.m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) A_1, false);
        }

        /// <summary>
        /// Subscribes a Cancel handler. Adding the same delegate twice creates two helpers with two
        /// cookies, so it must also be removed twice before it stops firing.
        /// </summary>
        public void add_OnCancel(_INewProfileDlgEvents_OnCancelEventHandler A_1) {
            bool flag = false;
            try {
                // The lockTaken overload sets flag only once the lock is held, so the finally
                // block never exits a monitor that was not entered.
                Monitor.Enter(this, ref flag);
                // A null connection point means that either no handler was ever added or the last
                // one was removed; Init then rebuilds both the connection point and an empty
                // helper list.
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                _INewProfileDlgEvents_SinkHelper item = new _INewProfileDlgEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise registers the helper with the COM source and returns a cookie. The cookie
                // is saved on the helper because Unadvise later needs exactly that value to detach
                // this one sink.
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                // The helper starts with no delegate, so combining with null yields A_1 itself;
                // each helper therefore carries one handler for one event.
                item.m_OnCancelDelegate = (_INewProfileDlgEvents_OnCancelEventHandler) Delegate.Combine(item.m_OnCancelDelegate, A_1);
                // The helper is listed only after Advise has succeeded. If Advise throws, nothing
                // is added and the lock is still released.
                this.m_aEventSinkHelpers.Add(item);
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnCancel, storing the handler in the helper's Change slot.
        /// </summary>
        public void add_OnChange(_INewProfileDlgEvents_OnChangeEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                _INewProfileDlgEvents_SinkHelper item = new _INewProfileDlgEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_OnChangeDelegate = (_INewProfileDlgEvents_OnChangeEventHandler) Delegate.Combine(item.m_OnChangeDelegate, A_1);
                this.m_aEventSinkHelpers.Add(item);
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnCancel, storing the handler in the InitDialog slot.
        /// </summary>
        public void add_OnInitDialog(_INewProfileDlgEvents_OnInitDialogEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                _INewProfileDlgEvents_SinkHelper item = new _INewProfileDlgEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_OnInitDialogDelegate = (_INewProfileDlgEvents_OnInitDialogEventHandler) Delegate.Combine(item.m_OnInitDialogDelegate, A_1);
                this.m_aEventSinkHelpers.Add(item);
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnCancel, storing the handler in the OK slot.
        /// </summary>
        public void add_OnOK(_INewProfileDlgEvents_OnOKEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                _INewProfileDlgEvents_SinkHelper item = new _INewProfileDlgEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_OnOKDelegate = (_INewProfileDlgEvents_OnOKEventHandler) Delegate.Combine(item.m_OnOKDelegate, A_1);
                this.m_aEventSinkHelpers.Add(item);
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnCancel, storing the handler in the PostOnInitDialog slot.
        /// </summary>
        public void add_PostOnInitDialog(_INewProfileDlgEvents_PostOnInitDialogEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                _INewProfileDlgEvents_SinkHelper item = new _INewProfileDlgEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_PostOnInitDialogDelegate = (_INewProfileDlgEvents_PostOnInitDialogEventHandler) Delegate.Combine(item.m_PostOnInitDialogDelegate, A_1);
                this.m_aEventSinkHelpers.Add(item);
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Suppressing finalization after the explicit Finalize call keeps the garbage collector
        /// from also running this object's finalizer later.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Resolves the connection point for the event interface identified by the GUID and starts
        /// an empty helper list; only the add methods call it, under the lock. The container must
        /// still be alive here: if it has been collected, Target is null and the lookup throws.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint point;
            Guid gUID = new Guid(new byte[] { 0x43, 0x88, 0x6a, 30, 200, 0x54, 210, 0x11, 0xa6, 0xe2, 0, 0x60, 8, 0x3a, 0x94, 0x2d });
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref gUID, out point);
            this.m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint) point;
            // The list is created here rather than in the constructor, so it exists exactly while
            // a connection point is held.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Unsubscribes a Cancel handler. A handler that was never added, or a call made before any
        /// add, does nothing.
        /// </summary>
        public void remove_OnCancel(_INewProfileDlgEvents_OnCancelEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_aEventSinkHelpers != null) {
                    // count is taken before RemoveAt, so count <= 1 below means the list has just
                    // become empty.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        _INewProfileDlgEvents_SinkHelper helper = (_INewProfileDlgEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Delegate equality compares target and method, so an equal but separately
                        // created delegate also matches. Helpers added for other events have a
                        // null Cancel slot and are skipped.
                        if ((helper.m_OnCancelDelegate != null) && helper.m_OnCancelDelegate.Equals(A_1)) {
                            // Removing while indexing works only because the loop breaks right
                            // after, so at most one helper, the first match, is removed per call.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Detaches only this helper's sink, using the cookie saved when it was
                            // advised.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: with two helpers listed, removing one sees count 2 and
                            // keeps the connection point. Removing the other sees count 1,
                            // releases the COM connection point and nulls both fields, so the next
                            // add calls Init again.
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
        /// Same search and release steps as remove_OnCancel, matching the Change slot.
        /// </summary>
        public void remove_OnChange(_INewProfileDlgEvents_OnChangeEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        _INewProfileDlgEvents_SinkHelper helper = (_INewProfileDlgEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_OnChangeDelegate != null) && helper.m_OnChangeDelegate.Equals(A_1)) {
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
        /// Same search and release steps as remove_OnCancel, matching the InitDialog slot.
        /// </summary>
        public void remove_OnInitDialog(_INewProfileDlgEvents_OnInitDialogEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        _INewProfileDlgEvents_SinkHelper helper = (_INewProfileDlgEvents_SinkHelper) this.m_aEventSinkHelpers[i];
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
        public void remove_OnOK(_INewProfileDlgEvents_OnOKEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        _INewProfileDlgEvents_SinkHelper helper = (_INewProfileDlgEvents_SinkHelper) this.m_aEventSinkHelpers[i];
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

        /// <summary>
        /// Same search and release steps as remove_OnCancel, matching the PostOnInitDialog slot.
        /// </summary>
        public void remove_PostOnInitDialog(_INewProfileDlgEvents_PostOnInitDialogEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        _INewProfileDlgEvents_SinkHelper helper = (_INewProfileDlgEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_PostOnInitDialogDelegate != null) && helper.m_PostOnInitDialogDelegate.Equals(A_1)) {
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
