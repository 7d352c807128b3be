/*
 * Bridges events from a COM object that exposes connection points to .NET delegates for three
 * dialog events: OnOK, OnCancel and OnInitDialog. The constructor only keeps a weak reference to
 * the source. The first add_ call runs Init, which looks up the connection point for the event
 * interface and creates the list of sink helpers. Each add_ call registers a fresh sink helper
 * with Advise and stores its cookie and delegate. Each remove_ call unadvises one matching helper
 * and, when it was the last, releases the connection point so a later add_ starts over; all of
 * these, and Cleanup through Dispose, lock on the instance.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    using Com.Jaldenex.Worksite;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    // This class implements the strongly typed event provider for IAddToFavoritesDlgEvents
    [EditorBrowsable(EditorBrowsableState.Never), ComVisible(false)]
    internal sealed partial class _IAddToFavoritesDlgEvents_EventProvider : _IAddToFavoritesDlgEvents_Event, IDisposable
    {
        // Variable storing the reference to the container
        private System.WeakReference m_wkConnectionPointContainer;

        // Variable storing the array list to sinks
        private System.Collections.ArrayList m_aEventSinkHelpers;

        // Variable storing the connection point
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Binds to the source lazily and is called only from the add_ methods, while the instance
        /// lock is held and m_ConnectionPoint is null. The weakly held container must still be
        /// alive: if it has been collected, Target is null and the call below throws a
        /// NullReferenceException.
        /// </summary>
        [DebuggerStepThrough()]
        private void Init()
        {
            IConnectionPoint tmp_ConnectionPoint = null;
            // These sixteen bytes are the identifier of the outgoing event interface.
            // FindConnectionPoint takes it by ref and returns the matching connection point; if
            // the source has no such point, interop raises a COMException.
            Guid tmp_EventGuid = new Guid(new byte[] {
                    0xE5,
                    0xB2,
                    0xD0,
                    0x85,
                    0xCE,
                    0x86,
                    0xEA,
                    0x49,
                    0x88,
                    0x9F,
                    0xC7,
                    0xB,
                    0x3C,
                    0x3A,
                    0x61,
                    0x28});
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tmp_EventGuid, out tmp_ConnectionPoint);
            // Assigned only after the lookup has succeeded. A failed lookup therefore leaves
            // m_ConnectionPoint null, and the next add_ call tries Init again.
            m_ConnectionPoint = tmp_ConnectionPoint;
            // Starts a new, empty list each time Init runs. Init runs only while m_ConnectionPoint
            // is null, and remove_ and Cleanup always null that field and this list together.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        // Implementation of the method to add a delegate to the invocation list for event
        public void add_OnOK(_IAddToFavoritesDlgEvents_OnOKEventHandler A_1)
        {
            // Monitor.Enter with the ref flag sets tmp_LockTaken only once the lock on this
            // instance is actually held. The finally block therefore releases the lock only when
            // it was taken.
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                // Null here means either that no handler was ever added or that the last one was
                // removed or cleaned up. Both cases need a fresh lookup.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // Each added delegate gets its own helper. Adding the same handler twice gives two
                // helpers, two Advise registrations and two cookies.
                _IAddToFavoritesDlgEvents_SinkHelper tmp_EventSinkHelper = new _IAddToFavoritesDlgEvents_SinkHelper();
                int tmp_Cookie = 0;
                // Advise registers the helper as a sink on the connection point and returns a
                // cookie that identifies this one registration for Unadvise.
                m_ConnectionPoint.Advise(tmp_EventSinkHelper, out tmp_Cookie);
                tmp_EventSinkHelper.m_dwCookie = tmp_Cookie;
                // Only the OnOK field of this helper is set and its other delegate fields stay as
                // created. The remove_ methods rely on this to tell helpers for different events
                // apart.
                tmp_EventSinkHelper.m_OnOKDelegate = A_1;
                // The helper is added to the list only after Advise has returned, so a failing
                // Advise leaves no entry behind.
                m_aEventSinkHelpers.Add(tmp_EventSinkHelper);
            }
            finally
            {
                if (tmp_LockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        // Implementation of the method to remove a delegate from the invocation list for event
        public void remove_OnOK(_IAddToFavoritesDlgEvents_OnOKEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                // This list is null if Init never ran, or after the last helper was removed or
                // Cleanup ran; in that case removing does nothing.
                if ((this.m_aEventSinkHelpers != null))
                {
                    int tmp_Count = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < tmp_Count))
                    {
                        for (; (i < tmp_Count); i = (i + 1))
                        {
                            _IAddToFavoritesDlgEvents_SinkHelper tmp_SinkHelper = ((_IAddToFavoritesDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // Delegate.Equals compares target and method, so a new delegate made
                            // from the same method on the same object still matches. Helpers
                            // registered for other events hold no OnOK delegate and are skipped.
                            if (((tmp_SinkHelper.m_OnOKDelegate != null) 
                                        && (tmp_SinkHelper.m_OnOKDelegate.Equals(A_1) == true)))
                            {
                                // tmp_Count still holds the count from before RemoveAt, but the
                                // loop breaks right after this, so the shifted indices are never
                                // read.
                                m_aEventSinkHelpers.RemoveAt(i);
                                // Drops the COM registration with the cookie that was stored when
                                // this helper was advised.
                                m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
                                // tmp_Count is the count before removal, so this is true only when
                                // the removed helper was the last one. Example: with one OnOK and
                                // one OnCancel helper the count is 2 and the connection point
                                // stays; removing the remaining helper later sees 1 and releases
                                // it.
                                if ((tmp_Count <= 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Only the first matching helper is removed, so a handler that was
                                // added twice needs two remove calls.
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (tmp_LockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        // Implementation of the method to add a delegate to the invocation list for event
        public void add_OnCancel(_IAddToFavoritesDlgEvents_OnCancelEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IAddToFavoritesDlgEvents_SinkHelper tmp_EventSinkHelper = new _IAddToFavoritesDlgEvents_SinkHelper();
                int tmp_Cookie = 0;
                m_ConnectionPoint.Advise(tmp_EventSinkHelper, out tmp_Cookie);
                tmp_EventSinkHelper.m_dwCookie = tmp_Cookie;
                // This follows the same path as add_OnOK, but the delegate goes into the OnCancel
                // field, so only remove_OnCancel can match this helper.
                tmp_EventSinkHelper.m_OnCancelDelegate = A_1;
                m_aEventSinkHelpers.Add(tmp_EventSinkHelper);
            }
            finally
            {
                if (tmp_LockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        // Implementation of the method to remove a delegate from the invocation list for event
        public void remove_OnCancel(_IAddToFavoritesDlgEvents_OnCancelEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                if ((this.m_aEventSinkHelpers != null))
                {
                    int tmp_Count = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < tmp_Count))
                    {
                        for (; (i < tmp_Count); i = (i + 1))
                        {
                            _IAddToFavoritesDlgEvents_SinkHelper tmp_SinkHelper = ((_IAddToFavoritesDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // Only the OnCancel field is checked here. A helper added through
                            // add_OnOK or add_OnInitDialog is never removed by this method, even
                            // if it holds an equal delegate.
                            if (((tmp_SinkHelper.m_OnCancelDelegate != null) 
                                        && (tmp_SinkHelper.m_OnCancelDelegate.Equals(A_1) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
                                if ((tmp_Count <= 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (tmp_LockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        // Implementation of the method to add a delegate to the invocation list for event
        public void add_OnInitDialog(_IAddToFavoritesDlgEvents_OnInitDialogEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IAddToFavoritesDlgEvents_SinkHelper tmp_EventSinkHelper = new _IAddToFavoritesDlgEvents_SinkHelper();
                int tmp_Cookie = 0;
                m_ConnectionPoint.Advise(tmp_EventSinkHelper, out tmp_Cookie);
                tmp_EventSinkHelper.m_dwCookie = tmp_Cookie;
                // All three add_ methods share one connection point and one helper list; the field
                // set on the helper is the only thing that tells them apart.
                tmp_EventSinkHelper.m_OnInitDialogDelegate = A_1;
                m_aEventSinkHelpers.Add(tmp_EventSinkHelper);
            }
            finally
            {
                if (tmp_LockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        // Implementation of the method to remove a delegate from the invocation list for event
        public void remove_OnInitDialog(_IAddToFavoritesDlgEvents_OnInitDialogEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                if ((this.m_aEventSinkHelpers != null))
                {
                    int tmp_Count = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < tmp_Count))
                    {
                        for (; (i < tmp_Count); i = (i + 1))
                        {
                            _IAddToFavoritesDlgEvents_SinkHelper tmp_SinkHelper = ((_IAddToFavoritesDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((tmp_SinkHelper.m_OnInitDialogDelegate != null) 
                                        && (tmp_SinkHelper.m_OnInitDialogDelegate.Equals(A_1) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
                                // The connection point is released once the list is empty,
                                // whichever event's remove_ method emptied it.
                                if ((tmp_Count <= 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (tmp_LockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        [DebuggerStepThrough()]
        public _IAddToFavoritesDlgEvents_EventProvider(object A_1)
        {
            // The cast throws if the argument does not implement IConnectionPointContainer, so an
            // unsuitable source is rejected at construction. With trackResurrection set to false,
            // the weak reference does not keep the source alive, and no COM calls are made until
            // the first add_.
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }

        /// <summary>
        /// Unadvises every remaining helper in list order and then releases the connection point.
        /// If m_ConnectionPoint is null, because no handler was added or all were removed, it does
        /// nothing.
        /// </summary>
        private void Cleanup()
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                if ((this.m_ConnectionPoint != null))
                {
                    // Relies on m_aEventSinkHelpers being non-null whenever m_ConnectionPoint is
                    // set; Init, the remove_ methods and this method always set or clear the two
                    // fields together.
                    int tmp_Count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp_Count); i = (i + 1))
                    {
                        _IAddToFavoritesDlgEvents_SinkHelper tmp_SinkHelper = ((_IAddToFavoritesDlgEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    // Restores the state from before the first add_, so any later add_ call runs
                    // Init again.
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                if (tmp_LockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unhooks all sinks now instead of leaving it to the garbage collector; SuppressFinalize
        /// then tells the runtime not to call a finalizer for this instance.
        /// </summary>
        public void Dispose()
        {
            this.Cleanup();
            System.GC.SuppressFinalize(this);
        }
    }
}
