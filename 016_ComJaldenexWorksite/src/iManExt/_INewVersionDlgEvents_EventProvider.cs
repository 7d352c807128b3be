/*
 * Connects .NET handlers to the COM events of a new-version dialog through a connection point. The
 * first add looks up the connection point through a weakly held container, and each add then
 * advises a new sink helper and records it with its cookie. Each remove unadvises the first helper
 * holding an equal delegate and drops the connection point once the list empties. Dispose goes
 * through ReleaseSinks, which unadvises every remaining helper at once. All state changes happen
 * while holding the instance lock.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _INewVersionDlgEvents_EventProvider : _INewVersionDlgEvents_Event, IDisposable {
        // Fields
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Holds one entry per successful add. It is non-null exactly while m_ConnectionPoint is
        /// non-null, because Init, the remove methods and ReleaseSinks set or clear both together.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Held weakly so that subscriptions do not extend the lifetime of the COM object that
        /// raises the events.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;

        // Methods
        public _INewVersionDlgEvents_EventProvider(object A_1) {
            // Throws InvalidCastException if the argument does not implement
            // IConnectionPointContainer; nothing is looked up until the first handler is added.
            this.m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) A_1, false);
        }

        /// <summary>
        /// Subscribes a Cancel handler by giving it its own sink and cookie. Two adds of the same
        /// delegate produce two independent subscriptions.
        /// </summary>
        public void add_OnCancel(_INewVersionDlgEvents_OnCancelEventHandler A_1) {
            bool flag = false;
            try {
                // flag is set only when the lock is actually held, which is what the finally block
                // tests before Monitor.Exit.
                Monitor.Enter(this, ref flag);
                // This is also true after Dispose or after the last handler was removed, so adding
                // again re-creates the connection point.
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                _INewVersionDlgEvents_SinkHelper item = new _INewVersionDlgEvents_SinkHelper();
                int pdwCookie = 0;
                // The cookie returned by Advise is stored on the helper so that the matching
                // Unadvise can detach this sink alone.
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                // Combining the helper's empty slot with A_1 just stores A_1.
                item.m_OnCancelDelegate = (_INewVersionDlgEvents_OnCancelEventHandler) Delegate.Combine(item.m_OnCancelDelegate, A_1);
                this.m_aEventSinkHelpers.Add(item);
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnCancel, filling the helper's Change slot.
        /// </summary>
        public void add_OnChange(_INewVersionDlgEvents_OnChangeEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                _INewVersionDlgEvents_SinkHelper item = new _INewVersionDlgEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_OnChangeDelegate = (_INewVersionDlgEvents_OnChangeEventHandler) Delegate.Combine(item.m_OnChangeDelegate, A_1);
                this.m_aEventSinkHelpers.Add(item);
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnCancel, filling the InitDialog slot.
        /// </summary>
        public void add_OnInitDialog(_INewVersionDlgEvents_OnInitDialogEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                _INewVersionDlgEvents_SinkHelper item = new _INewVersionDlgEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_OnInitDialogDelegate = (_INewVersionDlgEvents_OnInitDialogEventHandler) Delegate.Combine(item.m_OnInitDialogDelegate, A_1);
                this.m_aEventSinkHelpers.Add(item);
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnCancel, filling the OK slot.
        /// </summary>
        public void add_OnOK(_INewVersionDlgEvents_OnOKEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_ConnectionPoint == null) {
                    this.Init();
                }
                _INewVersionDlgEvents_SinkHelper item = new _INewVersionDlgEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_OnOKDelegate = (_INewVersionDlgEvents_OnOKEventHandler) Delegate.Combine(item.m_OnOKDelegate, A_1);
                this.m_aEventSinkHelpers.Add(item);
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unadvises everything still subscribed before suppressing finalization. Calling Dispose
        /// twice is harmless, because ReleaseSinks does nothing once the connection point is null.
        /// </summary>
        public void Dispose() {
            this.ReleaseSinks();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Takes the same lock as add and remove, so it cannot interleave with a subscription in
        /// progress. Example: with three handlers added, it calls Unadvise three times with their
        /// cookies, releases the connection point once and leaves both fields null.
        /// </summary>
        private void ReleaseSinks() {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_ConnectionPoint != null) {
                    foreach (_INewVersionDlgEvents_SinkHelper helper in this.m_aEventSinkHelpers) {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    // Releases the wrapper's reference to the connection point only after all
                    // sinks have been detached from it.
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally {
                if (flag) {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Called only from the add methods while the lock is held. If the container behind the
        /// weak reference has been collected, Target is null and the lookup throws, so no handler
        /// can be added.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint point;
            Guid gUID = new Guid(new byte[] { 0x47, 0x88, 0x6a, 30, 200, 0x54, 210, 0x11, 0xa6, 0xe2, 0, 0x60, 8, 0x3a, 0x94, 0x2d });
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref gUID, out point);
            this.m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint) point;
            // A fresh empty list pairs with the new connection point; helpers from an earlier
            // connection point are never carried over.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Does nothing when no handler is subscribed or when A_1 matches none; otherwise it
        /// removes the first helper whose Cancel delegate equals A_1.
        /// </summary>
        public void remove_OnCancel(_INewVersionDlgEvents_OnCancelEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_aEventSinkHelpers != null) {
                    // Captured before removal: a count of 1 means this removal empties the list
                    // and triggers the release below.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        _INewVersionDlgEvents_SinkHelper helper = (_INewVersionDlgEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Delegate.Equals matches on target and method, so a new delegate built
                        // from the same method and object also removes the subscription.
                        if ((helper.m_OnCancelDelegate != null) && helper.m_OnCancelDelegate.Equals(A_1)) {
                            // Changing the list inside the loop works because the loop ends with
                            // break right after.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: after one add, count is 1, so removing that handler
                            // releases the connection point and nulls both fields. After two adds,
                            // the first removal keeps them.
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
        /// Same search, unadvise and release steps as remove_OnCancel, matching the Change slot.
        /// </summary>
        public void remove_OnChange(_INewVersionDlgEvents_OnChangeEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        _INewVersionDlgEvents_SinkHelper helper = (_INewVersionDlgEvents_SinkHelper) this.m_aEventSinkHelpers[i];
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
        /// Same search, unadvise and release steps as remove_OnCancel, matching the InitDialog
        /// slot.
        /// </summary>
        public void remove_OnInitDialog(_INewVersionDlgEvents_OnInitDialogEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        _INewVersionDlgEvents_SinkHelper helper = (_INewVersionDlgEvents_SinkHelper) this.m_aEventSinkHelpers[i];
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
        /// Same search, unadvise and release steps as remove_OnCancel, matching the OK slot.
        /// </summary>
        public void remove_OnOK(_INewVersionDlgEvents_OnOKEventHandler A_1) {
            bool flag = false;
            try {
                Monitor.Enter(this, ref flag);
                if (this.m_aEventSinkHelpers != null) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++) {
                        _INewVersionDlgEvents_SinkHelper helper = (_INewVersionDlgEvents_SinkHelper) this.m_aEventSinkHelpers[i];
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
