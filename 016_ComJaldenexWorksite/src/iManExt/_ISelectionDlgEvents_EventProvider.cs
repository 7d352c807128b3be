/*
 * Routes dialog events OnOK, OnCancel and OnInitDialog from a COM source to .NET handlers through
 * connection points. The source is held only weakly, and its connection point is looked up on the
 * first subscription. Every handler gets its own sink helper and advise cookie, and all the
 * helpers share one list. Removing the last helper of any event type unadvises it, releases the
 * connection point and clears the list, so the next add starts over. The add and remove methods
 * hold a lock on the provider instance while they change this shared state.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Com.Jaldenex.Worksite.iManExt;

    internal sealed partial class _ISelectionDlgEvents_EventProvider : _ISelectionDlgEvents_Event, IDisposable
    {
        
        /// <summary>
        /// Weak reference to the source, so subscribing does not extend the source's lifetime. A
        /// collected source makes Init throw.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Sink helpers for all events together, each holding one cookie and one handler. It is
        /// non-null only while m_ConnectionPoint is non-null.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// The connection point shared by every event here. It is reset to null when the last
        /// helper is removed.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Builds the event interface id, asks the source for its connection point, and starts an
        /// empty helper list. Add methods call it under the lock when m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmp = default(IConnectionPoint);
            // Exactly 16 bytes, as the Guid(byte[]) constructor requires. They form the event
            // interface id requested below.
            byte[] _Guid = new byte[16];
            _Guid[0] = 63;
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
            // When the weak reference's Target is null, the FindConnectionPoint call that follows
            // throws NullReferenceException before anything is stored.
            tmpguid = new Guid(_Guid);
            ((IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmpguid, out tmp);
            this.m_ConnectionPoint = (IConnectionPoint)tmp;
            // The list is assigned only after the lookup succeeds, so both fields become non-null
            // together.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Advises a newly created helper for this handler. Repeated adds of one delegate produce
        /// separate helpers and cookies.
        /// </summary>
        public void add_OnOK(_ISelectionDlgEvents_OnOKEventHandler A_1)
        {
            try
            {
                // Taking the lock inside try lets the finally release it even if Init or Advise
                // throws.
                System.Threading.Monitor.Enter(this);
                // The lookup is deferred until a handler is first attached, and repeated after
                // every full release.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ISelectionDlgEvents_SinkHelper _SinkHelper = new _ISelectionDlgEvents_SinkHelper();
                int dwCookie = 0;
                // The cookie returned here is what the remove methods later pass to Unadvise. If
                // Advise throws, the helper is never listed.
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
        /// Unsubscribes the first helper whose OnOK delegate equals A_1. With no list, or no match,
        /// it has no effect.
        /// </summary>
        public void remove_OnOK(_ISelectionDlgEvents_OnOKEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                // Null here means nothing is subscribed, either because no add has run yet or
                // because the last remove already released everything.
                if (this.m_aEventSinkHelpers != null)
                {
                    // This is the count before removal, and it is compared with 1 below to
                    // recognise the last remaining helper.
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _ISelectionDlgEvents_SinkHelper _SinkHelper = (_ISelectionDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // The null check passes over helpers that hold handlers for the other
                        // events.
                        if (!ReferenceEquals(_SinkHelper.m_OnOKDelegate, null) && _SinkHelper.m_OnOKDelegate.Equals(A_1))
                        {
                            // The list entry is dropped and then unadvised by its cookie, and the
                            // break right after prevents reading shifted indices.
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                            // Example: with helpers for OnOK and OnCancel, removing OnOK sees
                            // count 2 and keeps the connection point. Removing OnCancel then sees
                            // 1 and releases it.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }

                            // Exits after one match, so each remove undoes a single add.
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
        /// Same as add_OnOK, except the handler goes into the helper's OnCancel field.
        /// </summary>
        public void add_OnCancel(_ISelectionDlgEvents_OnCancelEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ISelectionDlgEvents_SinkHelper _SinkHelper = new _ISelectionDlgEvents_SinkHelper();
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
        /// Same as remove_OnOK, except it compares the OnCancel field.
        /// </summary>
        public void remove_OnCancel(_ISelectionDlgEvents_OnCancelEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _ISelectionDlgEvents_SinkHelper _SinkHelper = (_ISelectionDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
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
        /// Same as add_OnOK, except the handler goes into the OnInitDialog field.
        /// </summary>
        public void add_OnInitDialog(_ISelectionDlgEvents_OnInitDialogEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ISelectionDlgEvents_SinkHelper _SinkHelper = new _ISelectionDlgEvents_SinkHelper();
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
        /// Same as remove_OnOK, comparing OnInitDialog. It releases only when the list held one
        /// helper of any kind.
        /// </summary>
        public void remove_OnInitDialog(_ISelectionDlgEvents_OnInitDialogEventHandler A_1)
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _ISelectionDlgEvents_SinkHelper _SinkHelper = (_ISelectionDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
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
        /// The cast throws InvalidCastException for an object that does not implement
        /// IConnectionPointContainer. The weak reference does not track resurrection.
        /// </summary>
        public _ISelectionDlgEvents_EventProvider(object A_1)
        {
            m_wkConnectionPointContainer = new System.WeakReference((IConnectionPointContainer)A_1, false);
        }
        /// <summary>
        /// Runs Finalize now and then suppresses the pending finalizer call for this object.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
