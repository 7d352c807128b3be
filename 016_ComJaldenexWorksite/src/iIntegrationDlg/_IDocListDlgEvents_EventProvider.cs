/*
 * Maps .NET subscriptions to the OK, Cancel and InitDialog events onto a COM connection point for
 * a document-list dialog. An add_ call creates one sink helper per handler, advises it, and
 * records it with its cookie in a shared list. A remove_ call finds the first helper whose
 * delegate for that event equals the handler, unadvises it by cookie and removes it. The
 * connection point is fetched on the first add and released once the list empties, after which the
 * next add fetches it again. All add and remove calls lock this instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using System.Reflection;

namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    internal sealed partial class _IDocListDlgEvents_EventProvider : 
        _IDocListDlgEvents_Event, IDisposable
    {
        #region Constructor

        /// <summary>
        /// A short weak reference keeps this provider from holding the container alive. Passing an
        /// object that is not an IConnectionPointContainer throws InvalidCastException at
        /// construction.
        /// </summary>
        public _IDocListDlgEvents_EventProvider(object container)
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
        /// Uses the GUID below as the interface ID for FindConnectionPoint and creates the helper
        /// list. Nothing checks whether the weak target is still alive, so the container must still
        /// exist when the first handler is added.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            Guid tmpEventSinkGuid =
				new Guid(0xF2D22C07, 0x0AD0, 0x11D6, 0xBB, 0xA1, 0x00, 0xC0, 0x4F, 0x61, 0x0D, 0x7A);
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tmpEventSinkGuid, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
		
        #endregion

        #region _IDocListDlgEvents's Members

        /// <summary>
        /// Each call advises a separate helper, so duplicate subscriptions of the same handler are
        /// independent and each needs its own removal.
        /// </summary>
        public void add_OnOK(_IDocListDlgEvents_OnOKEventHandler handler)
        {
            lock(this)
            {
                // A null connection point means there are no live subscriptions yet, or none
                // remain, so the lookup is repeated.
                if (m_ConnectionPoint == null)
                    Init();

                _IDocListDlgEvents_SinkHelper
                    tmpSinkHelper = new _IDocListDlgEvents_SinkHelper();
                int tmpCookie = 0;
                // Unadvise later needs exactly this cookie, which is why it is saved on the helper
                // before the helper is listed.
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnOKDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Returns quietly if the list is null or no helper's OnOK delegate matches. Helpers
        /// advised for Cancel or InitDialog leave this delegate null and are passed over.
        /// </summary>
        public void remove_OnOK(_IDocListDlgEvents_OnOKEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    // Captured before removal, so a value of 1 means the list is about to become
                    // empty.
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for(int index = 0; index < tmpCount; ++index)
                    {
                        _IDocListDlgEvents_SinkHelper tmpSinkHelper =
                            (_IDocListDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_OnOKDelegate != null)
                        {
                            if (tmpSinkHelper.m_OnOKDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Example: after three adds, the removals see counts 3, 2 and then
                                // 1. Only the last releases the COM connection point and clears
                                // both fields, so a later add calls Init again.
                                if (tmpCount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Only the first equal delegate is removed. Leaving the loop also
                                // avoids reading past the list that RemoveAt just shortened.
                                break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Same steps as add_OnOK, with the handler stored in the Cancel delegate.
        /// </summary>
        public void add_OnCancel(_IDocListDlgEvents_OnCancelEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IDocListDlgEvents_SinkHelper
                    tmpSinkHelper = new _IDocListDlgEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnCancelDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Compares only each helper's Cancel delegate.
        /// </summary>
        public void remove_OnCancel(_IDocListDlgEvents_OnCancelEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for(int index = 0; index < tmpCount; ++index)
                    {
                        _IDocListDlgEvents_SinkHelper tmpSinkHelper =
                            (_IDocListDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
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
        /// Same steps again, with the handler stored in the InitDialog delegate.
        /// </summary>
        public void add_OnInitDialog(_IDocListDlgEvents_OnInitDialogEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IDocListDlgEvents_SinkHelper
                    tmpSinkHelper = new _IDocListDlgEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnInitDialogDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Compares only each helper's InitDialog delegate.
        /// </summary>
        public void remove_OnInitDialog(_IDocListDlgEvents_OnInitDialogEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for(int index = 0; index < tmpCount; ++index)
                    {
                        _IDocListDlgEvents_SinkHelper tmpSinkHelper =
                            (_IDocListDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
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
        /// Calls Finalize by reflection. Virtual dispatch means any finalizer on this object runs
        /// immediately, and SuppressFinalize then keeps the garbage collector from calling it
        /// again.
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
        /// Holds the sink helpers in the order they were added. It is null before the first add and
        /// after the last removal.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        #endregion
     }
}
