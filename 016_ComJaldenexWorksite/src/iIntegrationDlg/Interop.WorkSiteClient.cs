/*
 * Connects three COM dialog event sources to .NET delegates through COM connection points, with
 * one provider class per dialog event interface and the same pattern in each. The constructor
 * keeps only a weak reference to the COM object, cast to IConnectionPointContainer. The first add_
 * call runs Init, which asks that container for the connection point of a fixed interface ID and
 * creates the sink list. Each add_ call advises a new sink helper holding one delegate and its
 * cookie. Each remove_ call unadvises the first sink whose delegate equals the argument, and
 * removing the last sink releases the connection point, so the next add_ starts again with Init;
 * every add and remove locks on the provider instance.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg {


    /// <summary>
    /// Event provider for _IOrganizeFavoritesDlgEvents
    /// </summary>
    internal sealed partial class _IOrganizeFavoritesDlgEvents_EventProvider : _IOrganizeFavoritesDlgEvents_Event, System.IDisposable {

        // Provides support for event handling.
        // Fields
        System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Holds every advised sink helper for OnOK, OnCancel and OnInitDialog together in one
        /// list; it is null before the first add and after the last removal, and is always created
        /// and cleared together with m_ConnectionPoint.
        /// </summary>
        System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Obtained by Init; a null value is what tells the add_ methods that Init must run again.
        /// </summary>
        System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Expects m_wkConnectionPointContainer to still point at a live object, because
        /// WeakReference.Target returns null once the COM object has been collected. Init replaces
        /// both the connection point and the list, so the add_ methods call it only while
        /// m_ConnectionPoint is null.
        /// </summary>
        void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            // These sixteen bytes build the ID of the outgoing event interface that
            // FindConnectionPoint is asked for; each provider class uses its own array.
            System.Guid tempGuid = new System.Guid(new byte[]{183, 127, 111, 213, 18, 253, 211, 67, 137, 106, 49, 153, 155, 114, 123, 185});
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(
                ref tempGuid, out tempConnectionPoint);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tempConnectionPoint;
            // A fresh, empty list goes with each newly found connection point, so cookies from a
            // released connection point are never carried over.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Gives every OnOK handler its own sink, so adding the same delegate twice advises two
        /// sinks with two cookies, and it takes two remove_OnOK calls to unadvise both.
        /// </summary>
        public void add_OnOK (_IOrganizeFavoritesDlgEvents_OnOKEventHandler A_1) {
            lock(this) {
                // The first subscription to any of the three events, or the first one after all
                // sinks were removed, sets up the connection point and the list.
                if (m_ConnectionPoint == null) Init();
                _IOrganizeFavoritesDlgEvents_SinkHelper tempSinkHelper = new _IOrganizeFavoritesDlgEvents_SinkHelper();
                int cookie;
                // Advise runs before the sink is put in the list, so if it throws, nothing is
                // added and the list stays as it was.
                m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
                // The cookie returned by Advise is the only key Unadvise accepts later, so it is
                // kept on the sink itself.
                tempSinkHelper.m_dwCookie = cookie;
                tempSinkHelper.m_OnOKDelegate = A_1;
                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        /// <summary>
        /// Removes at most one sink per call: the first one in list order whose OnOK delegate
        /// equals A_1. If the list is null or nothing matches, the call does nothing.
        /// </summary>
        public void remove_OnOK (_IOrganizeFavoritesDlgEvents_OnOKEventHandler A_1) {
            lock(this) {
                if (m_aEventSinkHelpers != null) {
                    // cnt is the count before removal; it is only valid until RemoveAt, which is
                    // why the loop breaks right after a match.
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _IOrganizeFavoritesDlgEvents_SinkHelper sinkHelper = (_IOrganizeFavoritesDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // The list is shared by all three events, and sinks added for OnCancel or
                        // OnInitDialog have their own delegate field set instead of this one,
                        // hence the null check before Equals.
                        if (sinkHelper.m_OnOKDelegate != null && sinkHelper.m_OnOKDelegate.Equals(A_1)) {
                            // The sink leaves the list before Unadvise runs, so if Unadvise
                            // throws, the list no longer holds that sink.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Example: with an OnOK sink and an OnCancel sink in the list,
                            // removing OnOK sees cnt 2 and keeps the connection point; removing
                            // OnCancel afterwards sees cnt 1, so this branch releases it, nulls
                            // both fields, and the next add_ call runs Init again.
                            if (cnt <= 1) {
                                // Drops the runtime wrapper's reference to the connection point;
                                // the null assignments that follow are what the add_ methods
                                // check.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // RemoveAt shifted later items down and left cnt stale, so the scan
                            // must stop here rather than go on indexing.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like add_OnOK but stores the handler in the sink's OnCancel field, sharing the
        /// same list and connection point.
        /// </summary>
        public void add_OnCancel (_IOrganizeFavoritesDlgEvents_OnCancelEventHandler A_1) {
            lock(this) {
                if (m_ConnectionPoint == null) Init();
                _IOrganizeFavoritesDlgEvents_SinkHelper tempSinkHelper = new _IOrganizeFavoritesDlgEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
                tempSinkHelper.m_dwCookie = cookie;
                tempSinkHelper.m_OnCancelDelegate = A_1;
                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        /// <summary>
        /// Matches only sinks whose OnCancel delegate equals A_1; removing the last sink of any
        /// event kind releases the shared connection point.
        /// </summary>
        public void remove_OnCancel (_IOrganizeFavoritesDlgEvents_OnCancelEventHandler A_1) {
            lock(this) {
                if (m_aEventSinkHelpers != null) {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _IOrganizeFavoritesDlgEvents_SinkHelper sinkHelper = (_IOrganizeFavoritesDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnCancelDelegate != null && sinkHelper.m_OnCancelDelegate.Equals(A_1)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt <= 1) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like add_OnOK but stores the handler in the sink's OnInitDialog field; one Advise
        /// call and one cookie per handler.
        /// </summary>
        public void add_OnInitDialog (_IOrganizeFavoritesDlgEvents_OnInitDialogEventHandler A_1) {
            lock(this) {
                if (m_ConnectionPoint == null) Init();
                _IOrganizeFavoritesDlgEvents_SinkHelper tempSinkHelper = new _IOrganizeFavoritesDlgEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
                tempSinkHelper.m_dwCookie = cookie;
                tempSinkHelper.m_OnInitDialogDelegate = A_1;
                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        /// <summary>
        /// Same single-match removal as remove_OnOK, keyed on the OnInitDialog delegate.
        /// </summary>
        public void remove_OnInitDialog (_IOrganizeFavoritesDlgEvents_OnInitDialogEventHandler A_1) {
            lock(this) {
                if (m_aEventSinkHelpers != null) {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _IOrganizeFavoritesDlgEvents_SinkHelper sinkHelper = (_IOrganizeFavoritesDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnInitDialogDelegate != null && sinkHelper.m_OnInitDialogDelegate.Equals(A_1)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt <= 1) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        // Constructor
        public _IOrganizeFavoritesDlgEvents_EventProvider(object A_1) {
            // Only a weak reference is kept, so the provider does not keep the COM object alive.
            // The cast throws InvalidCastException at once if A_1 does not implement
            // IConnectionPointContainer.
            m_wkConnectionPointContainer = new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)A_1, false);
        }

        /// <summary>
        /// Calls this class's Finalize method directly, then GC.SuppressFinalize so the runtime
        /// does not finalize the object a second time.
        /// </summary>
        public void Dispose() {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Event provider for _ISaveEmailDlgEvents
    /// </summary>
    internal sealed partial class _ISaveEmailDlgEvents_EventProvider : _ISaveEmailDlgEvents_Event, System.IDisposable {

        // Provides support for event handling.
        // Fields
        System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// One list for the sinks of all three save-email events, null whenever m_ConnectionPoint
        /// is null.
        /// </summary>
        System.Collections.ArrayList m_aEventSinkHelpers;
        System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Runs lazily from the first add_ call; it needs the weakly referenced container to still
        /// be alive when it is called.
        /// </summary>
        void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            // The interface ID for this dialog's event interface, built from the bytes exactly as
            // written.
            System.Guid tempGuid = new System.Guid(new byte[]{219, 192, 89, 106, 78, 161, 212, 17, 185, 105, 0, 192, 79, 9, 61, 35});
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(
                ref tempGuid, out tempConnectionPoint);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tempConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each call advises a separate sink, so one delegate added twice ends up with two cookies
        /// in the list.
        /// </summary>
        public void add_OnOK (_ISaveEmailDlgEvents_OnOKEventHandler A_1) {
            lock(this) {
                if (m_ConnectionPoint == null) Init();
                _ISaveEmailDlgEvents_SinkHelper tempSinkHelper = new _ISaveEmailDlgEvents_SinkHelper();
                int cookie;
                // The cookie is written out by Advise and stored on the sink before the sink joins
                // the list, so Unadvise can use it later.
                m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
                tempSinkHelper.m_dwCookie = cookie;
                tempSinkHelper.m_OnOKDelegate = A_1;
                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        /// <summary>
        /// If the list is null, because nothing was added or everything was removed, the call
        /// returns without touching the connection point.
        /// </summary>
        public void remove_OnOK (_ISaveEmailDlgEvents_OnOKEventHandler A_1) {
            lock(this) {
                if (m_aEventSinkHelpers != null) {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _ISaveEmailDlgEvents_SinkHelper sinkHelper = (_ISaveEmailDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnOKDelegate != null && sinkHelper.m_OnOKDelegate.Equals(A_1)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // cnt was read before RemoveAt, so 1 here means the list is now empty
                            // and the connection point can be released.
                            if (cnt <= 1) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shares the single connection point with the other two events; only the OnCancel field of
        /// the new sink is set.
        /// </summary>
        public void add_OnCancel (_ISaveEmailDlgEvents_OnCancelEventHandler A_1) {
            lock(this) {
                if (m_ConnectionPoint == null) Init();
                _ISaveEmailDlgEvents_SinkHelper tempSinkHelper = new _ISaveEmailDlgEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
                tempSinkHelper.m_dwCookie = cookie;
                tempSinkHelper.m_OnCancelDelegate = A_1;
                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        /// <summary>
        /// Finds the first sink with an equal OnCancel delegate, unadvises its cookie and stops.
        /// </summary>
        public void remove_OnCancel (_ISaveEmailDlgEvents_OnCancelEventHandler A_1) {
            lock(this) {
                if (m_aEventSinkHelpers != null) {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _ISaveEmailDlgEvents_SinkHelper sinkHelper = (_ISaveEmailDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnCancelDelegate != null && sinkHelper.m_OnCancelDelegate.Equals(A_1)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt <= 1) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an OnInitDialog handler through its own advised sink.
        /// </summary>
        public void add_OnInitDialog (_ISaveEmailDlgEvents_OnInitDialogEventHandler A_1) {
            lock(this) {
                if (m_ConnectionPoint == null) Init();
                _ISaveEmailDlgEvents_SinkHelper tempSinkHelper = new _ISaveEmailDlgEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
                tempSinkHelper.m_dwCookie = cookie;
                tempSinkHelper.m_OnInitDialogDelegate = A_1;
                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        /// <summary>
        /// Handlers never added, or already removed, find no match and leave the list unchanged.
        /// </summary>
        public void remove_OnInitDialog (_ISaveEmailDlgEvents_OnInitDialogEventHandler A_1) {
            lock(this) {
                if (m_aEventSinkHelpers != null) {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _ISaveEmailDlgEvents_SinkHelper sinkHelper = (_ISaveEmailDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnInitDialogDelegate != null && sinkHelper.m_OnInitDialogDelegate.Equals(A_1)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt <= 1) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        // Constructor
        public _ISaveEmailDlgEvents_EventProvider(object A_1) {
            // Wraps the COM object in a weak reference; the cast to IConnectionPointContainer
            // happens here, before any event is used.
            m_wkConnectionPointContainer = new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)A_1, false);
        }

        /// <summary>
        /// Finalize runs first, then the finalizer is suppressed so it does not run again.
        /// </summary>
        public void Dispose() {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Event provider for _IImportLinksDlgEvents
    /// </summary>
    internal sealed partial class _IImportLinksDlgEvents_EventProvider : _IImportLinksDlgEvents_Event, System.IDisposable {

        // Provides support for event handling.
        // Fields
        System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Sinks for the import-links events, shared by OnOK, OnCancel and OnInitDialog.
        /// </summary>
        System.Collections.ArrayList m_aEventSinkHelpers;
        System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Same lazy setup as the other providers, looking up this dialog's own interface ID.
        /// </summary>
        void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            // Interface ID bytes passed by reference to FindConnectionPoint.
            System.Guid tempGuid = new System.Guid(new byte[]{185, 238, 255, 56, 208, 255, 213, 17, 187, 154, 0, 192, 79, 97, 13, 122});
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(
                ref tempGuid, out tempConnectionPoint);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tempConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Lock, set up on first use, advise a new sink, then store its cookie and the OnOK
        /// delegate and add it to the list.
        /// </summary>
        public void add_OnOK (_IImportLinksDlgEvents_OnOKEventHandler A_1) {
            lock(this) {
                if (m_ConnectionPoint == null) Init();
                _IImportLinksDlgEvents_SinkHelper tempSinkHelper = new _IImportLinksDlgEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
                tempSinkHelper.m_dwCookie = cookie;
                tempSinkHelper.m_OnOKDelegate = A_1;
                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        /// <summary>
        /// Each call removes only one matching sink, even if the same delegate was added several
        /// times.
        /// </summary>
        public void remove_OnOK (_IImportLinksDlgEvents_OnOKEventHandler A_1) {
            lock(this) {
                if (m_aEventSinkHelpers != null) {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _IImportLinksDlgEvents_SinkHelper sinkHelper = (_IImportLinksDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnOKDelegate != null && sinkHelper.m_OnOKDelegate.Equals(A_1)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Releasing only when the last sink goes keeps the connection point
                            // alive while any of the three events still has a handler.
                            if (cnt <= 1) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A separate sink and cookie for each OnCancel handler.
        /// </summary>
        public void add_OnCancel (_IImportLinksDlgEvents_OnCancelEventHandler A_1) {
            lock(this) {
                if (m_ConnectionPoint == null) Init();
                _IImportLinksDlgEvents_SinkHelper tempSinkHelper = new _IImportLinksDlgEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
                tempSinkHelper.m_dwCookie = cookie;
                tempSinkHelper.m_OnCancelDelegate = A_1;
                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        /// <summary>
        /// The list is scanned in insertion order, so the earliest matching OnCancel sink is the
        /// one removed.
        /// </summary>
        public void remove_OnCancel (_IImportLinksDlgEvents_OnCancelEventHandler A_1) {
            lock(this) {
                if (m_aEventSinkHelpers != null) {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _IImportLinksDlgEvents_SinkHelper sinkHelper = (_IImportLinksDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnCancelDelegate != null && sinkHelper.m_OnCancelDelegate.Equals(A_1)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt <= 1) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The OnInitDialog handler is stored on a new sink advised on the shared connection point.
        /// </summary>
        public void add_OnInitDialog (_IImportLinksDlgEvents_OnInitDialogEventHandler A_1) {
            lock(this) {
                if (m_ConnectionPoint == null) Init();
                _IImportLinksDlgEvents_SinkHelper tempSinkHelper = new _IImportLinksDlgEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(tempSinkHelper, out cookie);
                tempSinkHelper.m_dwCookie = cookie;
                tempSinkHelper.m_OnInitDialogDelegate = A_1;
                m_aEventSinkHelpers.Add(tempSinkHelper);
            }
        }

        /// <summary>
        /// After the last sink is released, m_aEventSinkHelpers is null, so later remove_ calls
        /// return at once until an add_ runs Init again.
        /// </summary>
        public void remove_OnInitDialog (_IImportLinksDlgEvents_OnInitDialogEventHandler A_1) {
            lock(this) {
                if (m_aEventSinkHelpers != null) {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; index++) {
                        _IImportLinksDlgEvents_SinkHelper sinkHelper = (_IImportLinksDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnInitDialogDelegate != null && sinkHelper.m_OnInitDialogDelegate.Equals(A_1)) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Example: a single OnInitDialog sink gives cnt 1, so its removal
                            // releases the connection point and resets both fields.
                            if (cnt <= 1) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        // Constructor
        public _IImportLinksDlgEvents_EventProvider(object A_1) {
            // Weak reference only; the COM object's lifetime stays with whoever else holds it.
            m_wkConnectionPointContainer = new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)A_1, false);
        }

        /// <summary>
        /// Calls Finalize directly and then asks the GC not to finalize this instance.
        /// </summary>
        public void Dispose() {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
