/*
 * Holds three event providers, each connecting a COM connection-point source to .NET delegates.
 * Each provider takes a weak reference to the source in its constructor. Init, run when first
 * needed, finds the connection point for that provider's event interface and starts an empty list
 * of sink helpers. In the command and dialog providers, each add_ call advises a new helper that
 * carries one delegate and its cookie, and each remove_ call unadvises the first helper holding an
 * equal delegate. When the list empties, the connection point is released; add_ and remove_ calls
 * lock on the provider instance, and Dispose calls Finalize and then suppresses finalization.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using Com.Jaldenex.Worksite;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    // This class implements the strongly typed event provider for ICommandEvents
    [EditorBrowsable(EditorBrowsableState.Never), ComVisible(false)]
    internal sealed partial class _ICommandEvents_EventProvider : _ICommandEvents_Event, IDisposable
    {
        // Variable storing the reference to the container
        private System.WeakReference m_wkConnectionPointContainer;

        // Variable storing the array list to sinks
        private System.Collections.ArrayList m_aEventSinkHelpers;

        // Variable storing the connection point
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Runs only from the add_ methods, under the instance lock and while m_ConnectionPoint is
        /// null. If the weakly held container has been collected, Target is null and this throws
        /// before any state changes.
        /// </summary>
        [DebuggerStepThrough()]
        private void Init()
        {
            IConnectionPoint tmp_ConnectionPoint = null;
            // The sixteen bytes form the identifier of the command event interface and are passed
            // by ref to FindConnectionPoint. Interop turns a failed lookup into an exception, and
            // m_ConnectionPoint then stays null.
            Guid tmp_EventGuid = new Guid(new byte[] {
                    0x4,
                    0x9F,
                    0x67,
                    0x31,
                    0xBD,
                    0x3E,
                    0xD2,
                    0x11,
                    0xA6,
                    0xDD,
                    0x0,
                    0x60,
                    0x8,
                    0x3A,
                    0x94,
                    0x2D});
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tmp_EventGuid, out tmp_ConnectionPoint);
            // Set only after a lookup that succeeded; until then, every add_ call enters Init
            // again.
            m_ConnectionPoint = tmp_ConnectionPoint;
            // A fresh, empty helper list. The remove_ methods and Dispose paths null it only
            // together with the connection point, so the two stay paired.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        // Implementation of the method to add a delegate to the invocation list for event
        public void add_PreOnOK(_ICommandEvents_PreOnOKEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                // The lock on this instance serialises every add_ and remove_ call. Because
                // tmp_LockTaken is set by Enter, the finally block exits the lock only when it was
                // actually acquired.
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                // Null means no sink is attached at the moment, either because this is the first
                // add_ or because the last handler was removed.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // Each delegate gets its own helper and its own Advise registration, so adding the
                // same delegate twice produces two independent registrations.
                _ICommandEvents_SinkHelper tmp_EventSinkHelper = new _ICommandEvents_SinkHelper();
                int tmp_Cookie = 0;
                // Advise makes the connection point call back into this helper and yields a
                // cookie; that cookie is the only key Unadvise accepts later.
                m_ConnectionPoint.Advise(tmp_EventSinkHelper, out tmp_Cookie);
                tmp_EventSinkHelper.m_dwCookie = tmp_Cookie;
                // Only the PreOnOK slot is filled, which is how remove_PreOnOK finds this helper
                // and the other remove_ methods skip it.
                tmp_EventSinkHelper.m_PreOnOKDelegate = A_1;
                // The entry is recorded only after Advise has returned, so the list never holds a
                // helper without a cookie.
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
        public void remove_PreOnOK(_ICommandEvents_PreOnOKEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                // A null list means nothing is attached, so the call returns without touching COM.
                if ((this.m_aEventSinkHelpers != null))
                {
                    int tmp_Count = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < tmp_Count))
                    {
                        for (; (i < tmp_Count); i = (i + 1))
                        {
                            _ICommandEvents_SinkHelper tmp_SinkHelper = ((_ICommandEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // Matching uses Delegate.Equals, which compares target and method
                            // rather than object identity. Helpers whose PreOnOK slot is empty
                            // belong to other events and are passed over.
                            if (((tmp_SinkHelper.m_PreOnOKDelegate != null) 
                                        && (tmp_SinkHelper.m_PreOnOKDelegate.Equals(A_1) == true)))
                            {
                                // Removing shifts later entries down by one, which is harmless
                                // because the loop ends at the break below.
                                m_aEventSinkHelpers.RemoveAt(i);
                                // Ends the COM registration for this one helper; other helpers
                                // keep their own registrations.
                                m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
                                // Compares the count taken before removal, so a value of 1 means
                                // the list is now empty. Example: with helpers for PreOnOK,
                                // PostOnOK and OnCancel the count is 3, and only the third removal
                                // reaches this branch.
                                if ((tmp_Count <= 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Stops after the first match, so duplicates registered by
                                // repeated add_ calls are removed one per call.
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
        public void add_PostOnOK(_ICommandEvents_PostOnOKEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ICommandEvents_SinkHelper tmp_EventSinkHelper = new _ICommandEvents_SinkHelper();
                int tmp_Cookie = 0;
                m_ConnectionPoint.Advise(tmp_EventSinkHelper, out tmp_Cookie);
                tmp_EventSinkHelper.m_dwCookie = tmp_Cookie;
                // Same steps as add_PreOnOK, but the delegate goes into the PostOnOK slot. Both
                // events share the single connection point and helper list.
                tmp_EventSinkHelper.m_PostOnOKDelegate = A_1;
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
        public void remove_PostOnOK(_ICommandEvents_PostOnOKEventHandler A_1)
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
                            _ICommandEvents_SinkHelper tmp_SinkHelper = ((_ICommandEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // Only PostOnOK slots are compared, so an equal delegate added for
                            // PreOnOK is not affected by this call.
                            if (((tmp_SinkHelper.m_PostOnOKDelegate != null) 
                                        && (tmp_SinkHelper.m_PostOnOKDelegate.Equals(A_1) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
                                // The connection point is released as soon as the last helper of
                                // any command event is gone, not just the last PostOnOK helper.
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
        public void add_OnCancel(_ICommandEvents_OnCancelEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ICommandEvents_SinkHelper tmp_EventSinkHelper = new _ICommandEvents_SinkHelper();
                int tmp_Cookie = 0;
                m_ConnectionPoint.Advise(tmp_EventSinkHelper, out tmp_Cookie);
                tmp_EventSinkHelper.m_dwCookie = tmp_Cookie;
                // Stored in the OnCancel slot; the helper is what the connection point calls, and
                // this slot is what remove_OnCancel searches.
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
        public void remove_OnCancel(_ICommandEvents_OnCancelEventHandler A_1)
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
                            _ICommandEvents_SinkHelper tmp_SinkHelper = ((_ICommandEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // The null check comes first because helpers created for the other
                            // three events leave this slot empty.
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
        public void add_OnInitDialog(_ICommandEvents_OnInitDialogEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ICommandEvents_SinkHelper tmp_EventSinkHelper = new _ICommandEvents_SinkHelper();
                int tmp_Cookie = 0;
                m_ConnectionPoint.Advise(tmp_EventSinkHelper, out tmp_Cookie);
                tmp_EventSinkHelper.m_dwCookie = tmp_Cookie;
                // This is the fourth event that shares this provider's connection point and helper
                // list.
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
        public void remove_OnInitDialog(_ICommandEvents_OnInitDialogEventHandler A_1)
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
                            _ICommandEvents_SinkHelper tmp_SinkHelper = ((_ICommandEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((tmp_SinkHelper.m_OnInitDialogDelegate != null) 
                                        && (tmp_SinkHelper.m_OnInitDialogDelegate.Equals(A_1) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
                                // After this branch both fields are null, and the next add_ of any
                                // event starts again from Init.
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
        public _ICommandEvents_EventProvider(object A_1)
        {
            // Casting here makes an argument without IConnectionPointContainer fail at once. The
            // weak reference lets the source be collected while this provider still exists, and no
            // COM work happens until an add_ call.
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }

        /// <summary>
        /// Calls Finalize on this instance, then SuppressFinalize so that the garbage collector
        /// does not run the finalizer for it a second time.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    // This class implements the strongly typed event provider for IDialogEvents
    [EditorBrowsable(EditorBrowsableState.Never), ComVisible(false)]
    internal sealed partial class _IDialogEvents_EventProvider : _IDialogEvents_Event, IDisposable
    {
        // Variable storing the reference to the container
        private System.WeakReference m_wkConnectionPointContainer;

        // Variable storing the array list to sinks
        private System.Collections.ArrayList m_aEventSinkHelpers;

        // Variable storing the connection point
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Lazy setup for the dialog events, entered from the add_ methods under the lock while no
        /// connection point is held. It depends on the weakly referenced container still being
        /// alive.
        /// </summary>
        [DebuggerStepThrough()]
        private void Init()
        {
            IConnectionPoint tmp_ConnectionPoint = null;
            // Identifier of the dialog event interface, a different one from the command
            // provider's. FindConnectionPoint receives it by ref and returns the point for that
            // interface.
            Guid tmp_EventGuid = new Guid(new byte[] {
                    0x74,
                    0x52,
                    0xB0,
                    0xFA,
                    0x51,
                    0xEC,
                    0xD2,
                    0x11,
                    0xAD,
                    0x20,
                    0x0,
                    0xC0,
                    0x4F,
                    0x68,
                    0x3,
                    0xD0});
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tmp_EventGuid, out tmp_ConnectionPoint);
            // Left unset if FindConnectionPoint throws, so the next add_ call repeats the lookup.
            m_ConnectionPoint = tmp_ConnectionPoint;
            // Always created together with the connection point assignment, so a non-null
            // m_ConnectionPoint comes with a list to add helpers to.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        // Implementation of the method to add a delegate to the invocation list for event
        public void add_OnOK(_IDialogEvents_OnOKEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IDialogEvents_SinkHelper tmp_EventSinkHelper = new _IDialogEvents_SinkHelper();
                int tmp_Cookie = 0;
                // The cookie returned by Advise is kept on the helper, because it is needed for
                // the matching Unadvise in the remove_ methods.
                m_ConnectionPoint.Advise(tmp_EventSinkHelper, out tmp_Cookie);
                tmp_EventSinkHelper.m_dwCookie = tmp_Cookie;
                // Only the OnOK slot is set. The four dialog events share this provider, and the
                // filled slot decides which remove_ method can find the helper.
                tmp_EventSinkHelper.m_OnOKDelegate = A_1;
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
        public void remove_OnOK(_IDialogEvents_OnOKEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                // When nothing has been added, or everything has been removed, the list is null
                // and the call is a no-op.
                if ((this.m_aEventSinkHelpers != null))
                {
                    int tmp_Count = m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < tmp_Count))
                    {
                        for (; (i < tmp_Count); i = (i + 1))
                        {
                            _IDialogEvents_SinkHelper tmp_SinkHelper = ((_IDialogEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // The slot is checked for null first because helpers for OnCancel,
                            // OnInitDialog and OnChange leave it empty. A delegate equal in target
                            // and method counts as a match.
                            if (((tmp_SinkHelper.m_OnOKDelegate != null) 
                                        && (tmp_SinkHelper.m_OnOKDelegate.Equals(A_1) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
                                // This holds only when the helper just removed was the sole entry,
                                // because tmp_Count was read before RemoveAt.
                                if ((tmp_Count <= 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Exits after one removal, which keeps the stale tmp_Count from
                                // being used against the shortened list.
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
        public void add_OnCancel(_IDialogEvents_OnCancelEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IDialogEvents_SinkHelper tmp_EventSinkHelper = new _IDialogEvents_SinkHelper();
                int tmp_Cookie = 0;
                m_ConnectionPoint.Advise(tmp_EventSinkHelper, out tmp_Cookie);
                tmp_EventSinkHelper.m_dwCookie = tmp_Cookie;
                // The OnCancel slot is filled, so remove_OnCancel is the only removal path for
                // this helper.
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
        public void remove_OnCancel(_IDialogEvents_OnCancelEventHandler A_1)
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
                            _IDialogEvents_SinkHelper tmp_SinkHelper = ((_IDialogEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // Compares only against OnCancel slots; delegates registered for other
                            // dialog events are never touched here.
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
        public void add_OnInitDialog(_IDialogEvents_OnInitDialogEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IDialogEvents_SinkHelper tmp_EventSinkHelper = new _IDialogEvents_SinkHelper();
                int tmp_Cookie = 0;
                m_ConnectionPoint.Advise(tmp_EventSinkHelper, out tmp_Cookie);
                tmp_EventSinkHelper.m_dwCookie = tmp_Cookie;
                // Stored in the OnInitDialog slot; otherwise the same advise-and-record sequence
                // as the other add_ methods.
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
        public void remove_OnInitDialog(_IDialogEvents_OnInitDialogEventHandler A_1)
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
                            _IDialogEvents_SinkHelper tmp_SinkHelper = ((_IDialogEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if (((tmp_SinkHelper.m_OnInitDialogDelegate != null) 
                                        && (tmp_SinkHelper.m_OnInitDialogDelegate.Equals(A_1) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
                                // Once the list has gone from one entry to none, the connection
                                // point is released and both fields reset, regardless of which
                                // event emptied it.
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
        public void add_OnChange(_IDialogEvents_OnChangeEventHandler A_1)
        {
            bool tmp_LockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref tmp_LockTaken);
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IDialogEvents_SinkHelper tmp_EventSinkHelper = new _IDialogEvents_SinkHelper();
                int tmp_Cookie = 0;
                m_ConnectionPoint.Advise(tmp_EventSinkHelper, out tmp_Cookie);
                tmp_EventSinkHelper.m_dwCookie = tmp_Cookie;
                // Stored in the OnChange slot, the event that only this dialog provider among the
                // three carries.
                tmp_EventSinkHelper.m_OnChangeDelegate = A_1;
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
        public void remove_OnChange(_IDialogEvents_OnChangeEventHandler A_1)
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
                            _IDialogEvents_SinkHelper tmp_SinkHelper = ((_IDialogEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // Only OnChange slots are searched, using Delegate.Equals, which
                            // compares target and method.
                            if (((tmp_SinkHelper.m_OnChangeDelegate != null) 
                                        && (tmp_SinkHelper.m_OnChangeDelegate.Equals(A_1) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
                                // With one OnChange helper and one OnOK helper the count is 2 and
                                // this is skipped; removing the remaining helper later sees 1 and
                                // releases the point.
                                if ((tmp_Count <= 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // A handler added twice stays registered once after one call here.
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
        public _IDialogEvents_EventProvider(object A_1)
        {
            // The cast rejects a source without IConnectionPointContainer immediately. Holding it
            // weakly means the provider never extends the source's lifetime.
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }

        public void Dispose()
        {
            // Runs Finalize directly, and SuppressFinalize then keeps the collector from calling
            // it again for this instance.
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    // This class implements the strongly typed event provider for ISimpleDocListDlgEvents
    [EditorBrowsable(EditorBrowsableState.Never), ComVisible(false)]
    internal sealed partial class _ISimpleDocListDlgEvents_EventProvider : _ISimpleDocListDlgEvents_Event, IDisposable
    {
        // Variable storing the reference to the container
        private System.WeakReference m_wkConnectionPointContainer;

        // Variable storing the array list to sinks
        private System.Collections.ArrayList m_aEventSinkHelpers;

        // Variable storing the connection point
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for this provider's event interface and prepares an empty
        /// helper list. Like the other Init methods, it needs the weakly held container to still be
        /// alive.
        /// </summary>
        [DebuggerStepThrough()]
        private void Init()
        {
            IConnectionPoint tmp_ConnectionPoint = null;
            // Identifier of this provider's event interface, passed by ref to FindConnectionPoint.
            Guid tmp_EventGuid = new Guid(new byte[] {
                    0xD9,
                    0x61,
                    0x6F,
                    0x73,
                    0xEA,
                    0xD4,
                    0x6B,
                    0x4C,
                    0x89,
                    0x3B,
                    0xA4,
                    0x67,
                    0x47,
                    0x87,
                    0x57,
                    0x62});
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tmp_EventGuid, out tmp_ConnectionPoint);
            // Assigned only after a lookup that succeeded.
            m_ConnectionPoint = tmp_ConnectionPoint;
            // The helper list starts empty and is created together with the connection point.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        [DebuggerStepThrough()]
        public _ISimpleDocListDlgEvents_EventProvider(object A_1)
        {
            // Stores only a weak reference, after casting the argument to
            // IConnectionPointContainer; the cast throws at once for an object that does not
            // implement it.
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }

        public void Dispose()
        {
            // Same disposal sequence as the other two providers: Finalize is called directly, then
            // SuppressFinalize.
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
