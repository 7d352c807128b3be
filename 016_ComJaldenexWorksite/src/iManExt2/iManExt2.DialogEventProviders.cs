/*
 * Connects .NET event handlers to the COM connection points of several dialog event interfaces,
 * with one provider class per interface. Each provider holds its COM source object through a weak
 * reference. On the first handler added it looks up the connection point for its interface and
 * creates a list of sink helpers. Each add registers a fresh sink helper with the connection point
 * and records the cookie returned. Each remove finds the matching helper, unregisters it by
 * cookie, and releases the connection point once the last registered helper is gone, so a later
 * add starts over from Init.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace Com.Jaldenex.Worksite.iManExt2
{


    internal sealed partial class _IPickOneDateDlgEvents_EventProvider : _IPickOneDateDlgEvents_Event, IDisposable
    {
        /// <summary>
        /// Holds the source object only weakly, so this provider does not keep the COM object
        /// alive; Init reads Target, which is null once the object has been collected.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Sink helpers currently registered with the connection point, one per added handler; null
        /// until Init runs.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Connection point found by Init; null means no lookup has been done yet, and add
        /// accessors use that to decide when to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for this provider's event interface on the source object
        /// and starts an empty helper list; the source must still be reachable when this runs.
        /// </summary>
        private void Init()
        {
            IConnectionPoint connectionPoint = null;
            // Interface ID of the event interface whose connection point is requested; the
            // Guid(byte[]) constructor requires exactly 16 bytes.
            byte[] iidBytes = new byte[]
            {
                230,
                145,
                23,
                62,
                187,
                32,
                185,
                78,
                172,
                84,
                12,
                37,
                234,
                63,
                205,
                77
            };
            Guid iid = new Guid(iidBytes);
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out connectionPoint);
            // Stored here so later add and remove calls reuse the same connection point instead of
            // repeating the lookup.
            m_ConnectionPoint = (IConnectionPoint)connectionPoint;
            // Replaces any previous list, so Init must only run while no helpers are registered,
            // which the null check on the connection point ensures.
            m_aEventSinkHelpers = new ArrayList();
        }
        /// <summary>
        /// Casting to IConnectionPointContainer makes construction fail with InvalidCastException
        /// if the object does not support connection points; the weak reference is created with
        /// trackResurrection false.
        /// </summary>
        public _IPickOneDateDlgEvents_EventProvider(object obj)
        {
            m_wkConnectionPointContainer = new System.WeakReference((IConnectionPointContainer)obj, false);
        }

        /// <summary>
        /// Runs this class's Finalize logic directly, then tells the garbage collector not to run
        /// the finalizer again for this instance.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class _IPickTwoDatesDlgEvents_EventProvider : _IPickTwoDatesDlgEvents_Event, IDisposable
    {
        /// <summary>
        /// Same field roles as in the one-date provider: weak source reference, registered sink
        /// helpers, and the lazily found connection point.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Same lazy lookup as the one-date provider, but for the two-dates event interface, whose
        /// 16-byte ID is built into the array below.
        /// </summary>
        private void Init()
        {
            IConnectionPoint connectionPoint = null;
            byte[] iidBytes = new byte[]
            {
                38,
                96,
                231,
                38,
                154,
                62,
                202,
                67,
                131,
                120,
                14,
                16,
                45,
                135,
                166,
                75
            };
            Guid iid = new Guid(iidBytes);
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out connectionPoint);
            m_ConnectionPoint = (IConnectionPoint)connectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }
        /// <summary>
        /// Throws InvalidCastException right away if obj does not implement
        /// IConnectionPointContainer; no connection point is looked up until Init runs.
        /// </summary>
        public _IPickTwoDatesDlgEvents_EventProvider(object obj)
        {
            m_wkConnectionPointContainer = new System.WeakReference((IConnectionPointContainer)obj, false);
        }

        /// <summary>
        /// Runs Finalize and then suppresses GC finalization so the cleanup is not repeated.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class _IServerSelectionDlgEvents_EventProvider : _IServerSelectionDlgEvents_Event, IDisposable
    {
        /// <summary>
        /// Weak source reference, helper list and connection point, with the same
        /// null-means-not-initialised rule used by the event accessors below.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Finds the server-selection event connection point and resets the helper list; called
        /// only from add accessors when the connection point is null.
        /// </summary>
        private void Init()
        {
            IConnectionPoint connectionPoint = null;
            byte[] iidBytes = new byte[]
            {
                76,
                174,
                27,
                249,
                92,
                173,
                16,
                64,
                153,
                158,
                43,
                79,
                125,
                111,
                123,
                73
            };
            Guid iid = new Guid(iidBytes);
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out connectionPoint);
            m_ConnectionPoint = (IConnectionPoint)connectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }
        /// <summary>
        /// Each OnOK subscription gets its own sink helper and its own Advise cookie, so adding the
        /// same delegate twice registers two separate sinks.
        /// </summary>
        public event _IServerSelectionDlgEvents_OnOKEventHandler OnOK
        {
            add
            {
                // Locking on this serialises every add and remove across all three events, because
                // they share the list and the connection point.
                lock (this)
                {
                    // Lazy start: the first handler added, or the first after the last was
                    // removed, triggers the connection point lookup.
                    if (m_ConnectionPoint == null) Init();
                    // Each helper carries only the delegate of the event it was created for; its
                    // other delegate fields stay null.
                    _IServerSelectionDlgEvents_SinkHelper sinkHelper = new _IServerSelectionDlgEvents_SinkHelper();
                    int cookie = 0;
                    // Advise registers the helper as a sink and returns the cookie that identifies
                    // this registration when it is later unregistered.
                    m_ConnectionPoint.Advise((object)sinkHelper, out cookie);
                    // The cookie is kept on the helper because remove must pass it to Unadvise.
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnOKDelegate = value;
                    // The helper is added to the list only after Advise returns; if Advise throws,
                    // the list is left unchanged.
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            // Removes the first registered helper whose OnOK delegate equals value; removing a
            // handler that was never added, or removing when no list exists, changes nothing.
            remove
            {
                lock (this)
                {
                    // The list is null before the first add and again after the last helper has
                    // been removed, and in both cases there is nothing to unregister.
                    if (m_aEventSinkHelpers != null)
                    {
                        // Count is read before any removal, so the later count <= 1 test means
                        // this was the only helper left in the list.
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IServerSelectionDlgEvents_SinkHelper sinkHelper = (_IServerSelectionDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                                // Helpers created for OnCancel or OnInitDialog have a null OnOK
                                // delegate and are skipped, so one list can hold helpers of all
                                // three events.
                                if (((sinkHelper.m_OnOKDelegate != null) && (sinkHelper.m_OnOKDelegate.Equals(value) == true)))
                                {
                                    // Only one matching helper is removed per call; a delegate
                                    // added twice needs two removes to stop receiving events.
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    // Unregisters this helper's sink by its cookie; the list entry
                                    // is already gone at this point.
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // Example: with two helpers, removing one reads count 2 and
                                    // keeps the connection point; removing the other reads count
                                    // 1, releases it and clears both fields, so the next add calls
                                    // Init again.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    // Stops after the first match, which also prevents reading
                                    // past the end of the list that just shrank.
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same add and remove rules as OnOK, but the helper stores and matches the OnCancel
        /// delegate.
        /// </summary>
        public event _IServerSelectionDlgEvents_OnCancelEventHandler OnCancel
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    _IServerSelectionDlgEvents_SinkHelper sinkHelper = new _IServerSelectionDlgEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnCancelDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IServerSelectionDlgEvents_SinkHelper sinkHelper = (_IServerSelectionDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                                // Only helpers created by OnCancel add have a non-null OnCancel
                                // delegate, so helpers of the other events never match here.
                                if (((sinkHelper.m_OnCancelDelegate != null) && (sinkHelper.m_OnCancelDelegate.Equals(value) == true)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern again for OnInitDialog; its helpers share the list and connection point
        /// with OnOK and OnCancel.
        /// </summary>
        public event _IServerSelectionDlgEvents_OnInitDialogEventHandler OnInitDialog
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    _IServerSelectionDlgEvents_SinkHelper sinkHelper = new _IServerSelectionDlgEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnInitDialogDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IServerSelectionDlgEvents_SinkHelper sinkHelper = (_IServerSelectionDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                                // Matches on the OnInitDialog delegate only; the first equal entry
                                // is unregistered and removed.
                                if (((sinkHelper.m_OnInitDialogDelegate != null) && (sinkHelper.m_OnInitDialogDelegate.Equals(value) == true)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Stores only a weak reference; the cast rejects objects that do not implement
        /// IConnectionPointContainer.
        /// </summary>
        public _IServerSelectionDlgEvents_EventProvider(object obj)
        {
            m_wkConnectionPointContainer = new System.WeakReference((IConnectionPointContainer)obj, false);
        }
        /// <summary>
        /// Runs Finalize directly, then GC.SuppressFinalize keeps the collector from running it a
        /// second time.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class _IDbSelectionDlgEvents_EventProvider : _IDbSelectionDlgEvents_Event, IDisposable
    {
        private WeakReference m_wkConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point of the database-selection event interface, given by the 16
        /// bytes below, and starts a new empty helper list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint connectionPoint = null;
            byte[] iidBytes = new byte[]
            {
                114,
                235,
                105,
                109,
                32,
                28,
                137,
                74,
                157,
                123,
                142,
                137,
                47,
                17,
                97,
                32
            };
            Guid iid = new Guid(iidBytes);
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out connectionPoint);
            m_ConnectionPoint = (IConnectionPoint)connectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Adds create one sink helper and one Advise cookie per call; the lock and the lazy Init
        /// follow the same rules as the server-selection provider.
        /// </summary>
        public event _IDbSelectionDlgEvents_OnOKEventHandler OnOK
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    _IDbSelectionDlgEvents_SinkHelper sinkHelper = new _IDbSelectionDlgEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnOKDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            // Unregisters and removes the first helper whose OnOK delegate equals value, and
            // releases the connection point when that helper was the only one in the list.
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IDbSelectionDlgEvents_SinkHelper sinkHelper = (_IDbSelectionDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                                if (((sinkHelper.m_OnOKDelegate != null) && (sinkHelper.m_OnOKDelegate.Equals(value) == true)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// OnCancel subscriptions share the helper list and connection point with OnOK and
        /// OnInitDialog, so releasing happens only when no helper of any of the three remains.
        /// </summary>
        public event _IDbSelectionDlgEvents_OnCancelEventHandler OnCancel
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    _IDbSelectionDlgEvents_SinkHelper sinkHelper = new _IDbSelectionDlgEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnCancelDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IDbSelectionDlgEvents_SinkHelper sinkHelper = (_IDbSelectionDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                                if (((sinkHelper.m_OnCancelDelegate != null) && (sinkHelper.m_OnCancelDelegate.Equals(value) == true)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // count was read before RemoveAt, so a value of 1 means the
                                    // list is now empty.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same subscription scheme for OnInitDialog: a new helper and cookie for every add.
        /// </summary>
        public event _IDbSelectionDlgEvents_OnInitDialogEventHandler OnInitDialog
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    _IDbSelectionDlgEvents_SinkHelper sinkHelper = new _IDbSelectionDlgEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnInitDialogDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IDbSelectionDlgEvents_SinkHelper sinkHelper = (_IDbSelectionDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                                if (((sinkHelper.m_OnInitDialogDelegate != null) && (sinkHelper.m_OnInitDialogDelegate.Equals(value) == true)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only the weak reference is stored here; no COM call is made until the first handler is
        /// added.
        /// </summary>
        public _IDbSelectionDlgEvents_EventProvider(object obj)
        {
            m_wkConnectionPointContainer = new System.WeakReference((IConnectionPointContainer)obj, false);
        }
        /// <summary>
        /// Runs Finalize explicitly, then suppresses the finalizer so it does not run again later.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class _IPortableDbSelDlgEvents_EventProvider : _IPortableDbSelDlgEvents_Event, IDisposable
    {
        private WeakReference m_wkConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Finds the connection point of the portable database-selection event interface named by
        /// the 16 bytes below and resets the helper list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint connectionPoint = null;
            byte[] iidBytes = new byte[]
            {
                55,
                138,
                36,
                147,
                86,
                215,
                66,
                71,
                147,
                252,
                11,
                117,
                149,
                181,
                122,
                170
            };
            Guid iid = new Guid(iidBytes);
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out connectionPoint);
            m_ConnectionPoint = (IConnectionPoint)connectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }
        /// <summary>
        /// Adding OnOK calls Init when needed, registers a new sink helper through Advise and keeps
        /// its cookie for removal.
        /// </summary>
        public event _IPortableDbSelDlgEvents_OnOKEventHandler OnOK
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    _IPortableDbSelDlgEvents_SinkHelper sinkHelper = new _IPortableDbSelDlgEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnOKDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            // Removal walks the list from the start and stops at the first helper whose OnOK
            // delegate equals value.
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IPortableDbSelDlgEvents_SinkHelper sinkHelper = (_IPortableDbSelDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                                if (((sinkHelper.m_OnOKDelegate != null) && (sinkHelper.m_OnOKDelegate.Equals(value) == true)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // When the removed helper was the last one, the connection
                                    // point's runtime wrapper is released and both fields are
                                    // cleared.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// OnCancel follows the same add and remove rules, with the delegate kept in the helper's
        /// OnCancel field.
        /// </summary>
        public event _IPortableDbSelDlgEvents_OnCancelEventHandler OnCancel
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    _IPortableDbSelDlgEvents_SinkHelper sinkHelper = new _IPortableDbSelDlgEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnCancelDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IPortableDbSelDlgEvents_SinkHelper sinkHelper = (_IPortableDbSelDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                                if (((sinkHelper.m_OnCancelDelegate != null) && (sinkHelper.m_OnCancelDelegate.Equals(value) == true)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// OnInitDialog follows the same add and remove rules, with the delegate kept in the
        /// helper's OnInitDialog field.
        /// </summary>
        public event _IPortableDbSelDlgEvents_OnInitDialogEventHandler OnInitDialog
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null) Init();
                    _IPortableDbSelDlgEvents_SinkHelper sinkHelper = new _IPortableDbSelDlgEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_OnInitDialogDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            // Does nothing when no list exists; otherwise unregisters at most one matching helper.
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _IPortableDbSelDlgEvents_SinkHelper sinkHelper = (_IPortableDbSelDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                                if (((sinkHelper.m_OnInitDialogDelegate != null) && (sinkHelper.m_OnInitDialogDelegate.Equals(value) == true)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The cast makes construction fail for any object that is not a connection point
        /// container.
        /// </summary>
        public _IPortableDbSelDlgEvents_EventProvider(object obj)
        {
            m_wkConnectionPointContainer = new System.WeakReference((IConnectionPointContainer)obj, false);
        }
        /// <summary>
        /// Explicit Finalize call, then SuppressFinalize, so cleanup runs once when Dispose is
        /// used.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
