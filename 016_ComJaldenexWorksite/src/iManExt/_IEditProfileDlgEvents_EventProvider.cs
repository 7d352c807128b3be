/*
 * Bridges the .NET add/remove event pattern for the four dialog events OnOK, OnCancel,
 * OnInitDialog and OnChange onto COM connection-point advise and unadvise calls. The constructor
 * stores the source object only as a weak reference. The first add call looks up the connection
 * point. Each later add wraps its handler in a new sink helper, advises it, and records the
 * returned cookie. Remove finds the helper, unadvises it by cookie, and releases the connection
 * point once no helpers of any event type remain. All four event pairs share one connection point
 * and one helper list, and every add and remove locks on the provider instance.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Com.Jaldenex.Worksite.iManExt;

    internal sealed partial class _IEditProfileDlgEvents_EventProvider : _IEditProfileDlgEvents_Event, IDisposable
    {
        
        /// <summary>
        /// Weak, so this provider does not keep the COM source alive. Init reads its Target each
        /// time a connection point has to be found.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Holds the sink helpers for every event type together. It is null before the first add
        /// and again after the last remove, and it is non-null exactly when m_ConnectionPoint is.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// The one connection point shared by all four events. Null means Init must run before the
        /// next Advise.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Asks the source for the connection point of the event interface and creates an empty
        /// helper list. It is called only under the lock, and only while m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmp = default(IConnectionPoint);
            // These 16 bytes are passed to the Guid(byte[]) constructor, which requires exactly
            // 16, to name the event interface whose connection point is requested.
            byte[] _Guid = new byte[16];
            _Guid[0] = 63;
            _Guid[1] = 136;
            _Guid[2] = 106;
            _Guid[3] = 30;
            _Guid[4] = 200;
            _Guid[5] = 84;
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
            // The resulting id is passed by ref to FindConnectionPoint on the weak reference's
            // target. If the source has been collected, Target is null and that call throws
            // NullReferenceException, leaving both fields unset.
            tmpguid = new Guid(_Guid);
            ((IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmpguid, out tmp);
            this.m_ConnectionPoint = (IConnectionPoint)tmp;
            // The list is created after the connection point is found. A failed lookup therefore
            // leaves the provider in its uninitialised state, and the next add retries.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Subscribes one OnOK handler by advising a fresh sink helper. Adding the same delegate
        /// twice advises two helpers with two cookies.
        /// </summary>
        public void add_OnOK(_IEditProfileDlgEvents_OnOKEventHandler A_1)
        {
            try
            {
                // Enter sits inside try, so the finally releases the lock on every path, including
                // an exception from Init or Advise.
                System.Threading.Monitor.Enter(this);
                // Lazy setup: the connection point is looked up on the first subscription of any
                // event, or on the first one after a full release.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                // One helper per subscription, so each handler can later be unadvised by its own
                // cookie without touching the others.
                _IEditProfileDlgEvents_SinkHelper _SinkHelper = new _IEditProfileDlgEvents_SinkHelper();
                int dwCookie = 0;
                // If Advise throws, the helper is never added to the list, so the list only
                // contains helpers that hold a valid cookie.
                m_ConnectionPoint.Advise(_SinkHelper, out dwCookie);
                _SinkHelper.m_dwCookie = dwCookie;
                // Only this helper's OnOK field is set. Remove methods for the other events skip
                // it because their own delegate field on it is null.
                _SinkHelper.m_OnOKDelegate = A_1;
                this.m_aEventSinkHelpers.Add(_SinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes the first helper whose OnOK delegate equals A_1, by delegate equality
        /// rather than reference identity. A delegate that was never added, or a call made before
        /// any add, changes nothing.
        /// </summary>
        public void remove_OnOK(_IEditProfileDlgEvents_OnOKEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                // The list is null before any add and after the last remove, and in both cases
                // there is nothing to unadvise.
                if (this.m_aEventSinkHelpers != null)
                {
                    // The count is taken before removal, so it still includes the matched helper
                    // when the code checks whether this was the last one.
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _IEditProfileDlgEvents_SinkHelper _SinkHelper = (_IEditProfileDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // The null check skips helpers that were registered for other events,
                        // because their OnOK field is unset.
                        if (!ReferenceEquals(_SinkHelper.m_OnOKDelegate, null) && _SinkHelper.m_OnOKDelegate.Equals(A_1))
                        {
                            // The entry is removed first and the loop breaks right after, so no
                            // shifted index is read again.
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                            // Example: with two helpers, the first remove sees count 2 and keeps
                            // the connection point. The second sees count 1, releases it, and
                            // nulls both fields, so a later add runs Init again.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }

                            // Only one match is removed per call. A handler added twice needs two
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
        /// Works like add_OnOK, but stores the handler in the helper's OnCancel field.
        /// </summary>
        public void add_OnCancel(_IEditProfileDlgEvents_OnCancelEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IEditProfileDlgEvents_SinkHelper _SinkHelper = new _IEditProfileDlgEvents_SinkHelper();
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
        /// Works like remove_OnOK, but matches on OnCancel. The last-helper check counts helpers of
        /// every event type.
        /// </summary>
        public void remove_OnCancel(_IEditProfileDlgEvents_OnCancelEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _IEditProfileDlgEvents_SinkHelper _SinkHelper = (_IEditProfileDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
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
        /// Works like add_OnOK, but for OnInitDialog, and shares the same connection point and
        /// list.
        /// </summary>
        public void add_OnInitDialog(_IEditProfileDlgEvents_OnInitDialogEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IEditProfileDlgEvents_SinkHelper _SinkHelper = new _IEditProfileDlgEvents_SinkHelper();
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
        /// Works like remove_OnOK, but matches on the OnInitDialog field.
        /// </summary>
        public void remove_OnInitDialog(_IEditProfileDlgEvents_OnInitDialogEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _IEditProfileDlgEvents_SinkHelper _SinkHelper = (_IEditProfileDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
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
        /// Works like add_OnOK, but for OnChange, the event only this provider exposes among the
        /// three.
        /// </summary>
        public void add_OnChange(_IEditProfileDlgEvents_OnChangeEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IEditProfileDlgEvents_SinkHelper _SinkHelper = new _IEditProfileDlgEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(_SinkHelper, out dwCookie);
                _SinkHelper.m_dwCookie = dwCookie;
                _SinkHelper.m_OnChangeDelegate = A_1;
                this.m_aEventSinkHelpers.Add(_SinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Works like remove_OnOK, but matches on OnChange. It releases the shared connection point
        /// only when the list held a single helper.
        /// </summary>
        public void remove_OnChange(_IEditProfileDlgEvents_OnChangeEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _IEditProfileDlgEvents_SinkHelper _SinkHelper = (_IEditProfileDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (!ReferenceEquals(_SinkHelper.m_OnChangeDelegate, null) && _SinkHelper.m_OnChangeDelegate.Equals(A_1))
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
        /// Casting A_1 to IConnectionPointContainer throws InvalidCastException if the object does
        /// not implement it. A null A_1 passes the cast and fails later in Init.
        /// </summary>
        public _IEditProfileDlgEvents_EventProvider(object A_1)
        {
            m_wkConnectionPointContainer = new System.WeakReference((IConnectionPointContainer)A_1, false);
        }
        /// <summary>
        /// Runs Finalize, then tells the GC not to call the finalizer again for this object.
        /// </summary>
        public void Dispose()
        {
            // Finalize is called directly here, so the cleanup happens now rather than waiting for
            // collection.
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
