/*
 * Maps the OnOK, OnCancel and OnInitDialog events of a dialog onto COM connection-point
 * subscriptions. Each add wraps the handler in its own sink helper, advises it on a connection
 * point that is looked up lazily from a weakly held source, and keeps the helper with its cookie.
 * Each remove unadvises the first matching helper by cookie. When the last helper of any event
 * type goes, the connection point is released and the provider returns to its uninitialised state.
 * All adds and removes serialise on a lock on the provider instance.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Com.Jaldenex.Worksite.iManExt;

    internal sealed partial class _IFindListDlgEvents_EventProvider : _IFindListDlgEvents_Event, IDisposable
    {
        
        /// <summary>
        /// Weakly referenced COM source. Init dereferences it, so if the source has been collected,
        /// the next initialising add throws.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// A shared list of helpers for all three events. It is null outside the interval between
        /// the first add and the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Shared by all three events, and null whenever Init has to run before advising.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Looks up the connection point for this event interface and allocates the helper list.
        /// Callers invoke it only while holding the lock with m_ConnectionPoint null.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmp = default(IConnectionPoint);
            // The Guid(byte[]) constructor needs exactly 16 bytes. These identify the event
            // interface passed to FindConnectionPoint.
            byte[] _Guid = new byte[16];
            _Guid[0] = 59;
            _Guid[1] = 186;
            _Guid[2] = 180;
            _Guid[3] = 28;
            _Guid[4] = 238;
            _Guid[5] = 83;
            _Guid[6] = 210;
            _Guid[7] = 17;
            _Guid[8] = 166;
            _Guid[9] = 226;
            _Guid[10] = 0;
            _Guid[11] = 96;
            _Guid[12] = 8;
            _Guid[13] = 58;
            _Guid[14] = 148;
            _Guid[15] = 45;
            Guid tmpguid;
            // If the weak reference's Target is null, the following FindConnectionPoint call
            // throws NullReferenceException and neither field is assigned.
            tmpguid = new Guid(_Guid);
            ((IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmpguid, out tmp);
            this.m_ConnectionPoint = (IConnectionPoint)tmp;
            // Because the list is assigned last, a failed lookup leaves both fields null and a
            // later add retries the whole setup.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each call advises a new helper, even for a delegate already added, so duplicates get
        /// separate cookies.
        /// </summary>
        public void add_OnOK(_IFindListDlgEvents_OnOKEventHandler A_1)
        {
            try
            {
                // The lock on the instance is taken inside try, so the finally always releases it.
                System.Threading.Monitor.Enter(this);
                // The first add of any event type, or the first add after a full release, triggers
                // the lookup.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IFindListDlgEvents_SinkHelper _SinkHelper = new _IFindListDlgEvents_SinkHelper();
                int dwCookie = 0;
                // A helper is stored only after Advise returns its cookie. If Advise throws,
                // nothing is recorded.
                m_ConnectionPoint.Advise(_SinkHelper, out dwCookie);
                _SinkHelper.m_dwCookie = dwCookie;
                _SinkHelper.m_OnOKDelegate = A_1;
                this.m_aEventSinkHelpers.Add(_SinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one OnOK subscription, found by delegate equality. If nothing matches, or
        /// nothing was ever added, it does nothing.
        /// </summary>
        public void remove_OnOK(_IFindListDlgEvents_OnOKEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                // The list is null before any add and after the last remove, so the method returns
                // with nothing to undo.
                if (this.m_aEventSinkHelpers != null)
                {
                    // The count is read before RemoveAt, so count 1 means the matched helper was
                    // the only one left.
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _IFindListDlgEvents_SinkHelper _SinkHelper = (_IFindListDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // Helpers created for OnCancel or OnInitDialog have a null OnOK field and
                        // are skipped here.
                        if (!ReferenceEquals(_SinkHelper.m_OnOKDelegate, null) && _SinkHelper.m_OnOKDelegate.Equals(A_1))
                        {
                            // The loop breaks straight after this removal, so the index shift it
                            // causes is never observed.
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                            // Example: three helpers (one per event) give counts 3, 2 and 1 on
                            // successive removes, and only the third releases the connection
                            // point.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }

                            // Stops at the first match, so a doubly added handler needs two
                            // removes.
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnOK, with the handler stored in the helper's OnCancel field.
        /// </summary>
        public void add_OnCancel(_IFindListDlgEvents_OnCancelEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IFindListDlgEvents_SinkHelper _SinkHelper = new _IFindListDlgEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(_SinkHelper, out dwCookie);
                _SinkHelper.m_dwCookie = dwCookie;
                _SinkHelper.m_OnCancelDelegate = A_1;
                this.m_aEventSinkHelpers.Add(_SinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as remove_OnOK, matching the OnCancel field against A_1.
        /// </summary>
        public void remove_OnCancel(_IFindListDlgEvents_OnCancelEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _IFindListDlgEvents_SinkHelper _SinkHelper = (_IFindListDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (!ReferenceEquals(_SinkHelper.m_OnCancelDelegate, null) && _SinkHelper.m_OnCancelDelegate.Equals(A_1))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnOK, for OnInitDialog, on the shared connection point.
        /// </summary>
        public void add_OnInitDialog(_IFindListDlgEvents_OnInitDialogEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IFindListDlgEvents_SinkHelper _SinkHelper = new _IFindListDlgEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(_SinkHelper, out dwCookie);
                _SinkHelper.m_dwCookie = dwCookie;
                _SinkHelper.m_OnInitDialogDelegate = A_1;
                this.m_aEventSinkHelpers.Add(_SinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as remove_OnOK, matching OnInitDialog. The release test counts helpers of
        /// every event.
        /// </summary>
        public void remove_OnInitDialog(_IFindListDlgEvents_OnInitDialogEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _IFindListDlgEvents_SinkHelper _SinkHelper = (_IFindListDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (!ReferenceEquals(_SinkHelper.m_OnInitDialogDelegate, null) && _SinkHelper.m_OnInitDialogDelegate.Equals(A_1))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stores A_1 weakly after casting it to IConnectionPointContainer, which throws
        /// InvalidCastException when the object lacks that interface. No connection point is looked
        /// up until the first add.
        /// </summary>
        public _IFindListDlgEvents_EventProvider(object A_1)
        {
            m_wkConnectionPointContainer = new System.WeakReference((IConnectionPointContainer)A_1, false);
        }
        /// <summary>
        /// Calls Finalize immediately, then suppresses the GC's own finalizer call for this
        /// instance.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
