/*
 * Routes .NET handlers for a send-options dialog's OK, Cancel and InitDialog events through a COM
 * connection point. Adding a handler creates a dedicated sink helper, advises it, and stores it
 * with its cookie in a shared list. Removing a handler unadvises and discards the first helper
 * whose delegate for that event equals it. The connection point is acquired on the first add and
 * released when the last helper is removed, and a later add acquires it anew. Every add and remove
 * runs under a lock on this instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using System.Reflection;

namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    internal sealed partial class _ISendOptionsDlgEvents_EventProvider : 
        _ISendOptionsDlgEvents_Event, IDisposable
    {
        #region Constructor

        /// <summary>
        /// The weak reference lets the container be collected even while this provider exists. A
        /// non-container argument fails the cast with InvalidCastException immediately.
        /// </summary>
        public _ISendOptionsDlgEvents_EventProvider(object container)
        {
#pragma warning disable 6504
            // This WeakReference construction cast really is OK! Don't complain!
            m_wkConnectionPointContainer =
                 new WeakReference(
                    (IConnectionPointContainer)container, 
                    false);
#pragma warning restore 6504
        }
        #endregion

        #region Private methods
		
        /// <summary>
        /// Finds the connection point whose interface ID is the GUID below and starts a fresh list.
        /// It reads the weak target directly, so it assumes the container has not been collected.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            Guid tmpEventSinkGuid =
				new Guid(0xB961C8D8, 0x01F5, 0x4C41, 0x86, 0xC1, 0xC0, 0x29, 0x9D, 0x13, 0xC1, 0x4C);
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tmpEventSinkGuid, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
		
        #endregion

        #region _ISendOptionsDlgEvents's Members

        /// <summary>
        /// A new helper and cookie are made on every call, even for a handler that is already
        /// subscribed.
        /// </summary>
        public void add_OnOK(_ISendOptionsDlgEvents_OnOKEventHandler handler)
        {
            lock(this)
            {
                // True on the very first add and on any add after the list was emptied, since the
                // last removal nulls this field.
                if (m_ConnectionPoint == null)
                    Init();

                _ISendOptionsDlgEvents_SinkHelper
                    tmpSinkHelper = new _ISendOptionsDlgEvents_SinkHelper();
                int tmpCookie = 0;
                // Only this cookie can detach the helper later, so it is stored on the helper kept
                // in the list.
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnOKDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Nothing happens if the list is null or if no helper's OnOK delegate equals the handler.
        /// Helpers for the other two events hold a null OnOK delegate and are skipped.
        /// </summary>
        public void remove_OnOK(_ISendOptionsDlgEvents_OnOKEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    // Read before the helper is removed, so 1 signals that this removal leaves the
                    // list empty.
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for(int index = 0; index < tmpCount; ++index)
                    {
                        _ISendOptionsDlgEvents_SinkHelper tmpSinkHelper =
                            (_ISendOptionsDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_OnOKDelegate != null)
                        {
                            if (tmpSinkHelper.m_OnOKDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Example: with one OnOK and one Cancel helper, removing the OnOK
                                // handler sees a count of 2 and keeps the connection point.
                                // Removing the Cancel handler next sees 1 and releases it.
                                if (tmpCount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Ends the search at the first match, removing a single
                                // subscription and never indexing into the shortened list.
                                break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Repeats the add_OnOK steps, filling the helper's Cancel delegate.
        /// </summary>
        public void add_OnCancel(_ISendOptionsDlgEvents_OnCancelEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _ISendOptionsDlgEvents_SinkHelper
                    tmpSinkHelper = new _ISendOptionsDlgEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnCancelDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Looks only at Cancel delegates.
        /// </summary>
        public void remove_OnCancel(_ISendOptionsDlgEvents_OnCancelEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for(int index = 0; index < tmpCount; ++index)
                    {
                        _ISendOptionsDlgEvents_SinkHelper tmpSinkHelper =
                            (_ISendOptionsDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_OnCancelDelegate != null)
                        {
                            if (tmpSinkHelper.m_OnCancelDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                if (tmpCount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Repeats the add steps, filling the helper's InitDialog delegate.
        /// </summary>
        public void add_OnInitDialog(_ISendOptionsDlgEvents_OnInitDialogEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _ISendOptionsDlgEvents_SinkHelper
                    tmpSinkHelper = new _ISendOptionsDlgEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnInitDialogDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Looks only at InitDialog delegates.
        /// </summary>
        public void remove_OnInitDialog(_ISendOptionsDlgEvents_OnInitDialogEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for(int index = 0; index < tmpCount; ++index)
                    {
                        _ISendOptionsDlgEvents_SinkHelper tmpSinkHelper =
                            (_ISendOptionsDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_OnInitDialogDelegate != null)
                        {
                            if (tmpSinkHelper.m_OnInitDialogDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                if (tmpCount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region IDisposeable 

        /// <summary>
        /// Reflection calls Finalize with virtual dispatch, so any finalizer on this object runs
        /// now. SuppressFinalize then prevents the garbage collector from running it again.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private data members

        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Contains one helper per add, in the order added. It is null outside the span between the
        /// first add and the last removal.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        #endregion
     }
}
