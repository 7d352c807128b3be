/*
 * Connects .NET event subscriptions for the OK, Cancel and InitDialog events to a COM connection
 * point. Each add_ call wraps one handler in its own sink helper, advises that helper on the
 * connection point, and keeps it in a shared list with its cookie. Each remove_ call unadvises and
 * drops the first helper whose delegate for that event equals the handler. The connection point is
 * looked up on the first add and released when the last helper goes, so a later add looks it up
 * again. Every add and remove locks this instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using System.Reflection;

namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    internal sealed partial class _IConfigCommonDlgEvents_EventProvider : 
        _IConfigCommonDlgEvents_Event, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Holds the container only through a short weak reference, so this provider does not keep
        /// it alive. The cast throws InvalidCastException right here if the object is not an
        /// IConnectionPointContainer.
        /// </summary>
        public _IConfigCommonDlgEvents_EventProvider(object container)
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
        /// Asks the container for the connection point whose interface ID is the GUID below, then
        /// starts an empty helper list. The container must still be reachable, because the weak
        /// reference's target is cast and used without a check.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            Guid tmpEventSinkGuid =
				new Guid(0x6529C8CD, 0x8A89, 0x11D5, 0xAB, 0x6D, 0x00, 0xC0, 0x4F, 0x68, 0x03, 0xD1);
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tmpEventSinkGuid, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
		
        #endregion

        #region _IConfigCommonDlgEvents's Members

        /// <summary>
        /// Every call advises a new helper with its own cookie, so adding the same handler twice
        /// means it takes two removals to detach it fully.
        /// </summary>
        public void add_OnOK(_IConfigCommonDlgEvents_OnOKEventHandler handler)
        {
            lock(this)
            {
                // The connection point is null before the first subscription and again after the
                // last removal, and either case triggers a fresh lookup.
                if (m_ConnectionPoint == null)
                    Init();

                _IConfigCommonDlgEvents_SinkHelper
                    tmpSinkHelper = new _IConfigCommonDlgEvents_SinkHelper();
                int tmpCookie = 0;
                // The cookie returned here is the only key Unadvise accepts, so it is stored on
                // the helper that the list keeps.
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnOKDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Does nothing when the list is null (no subscriptions) or when no helper matches. Helpers
        /// created for other events have a null OnOK delegate and are skipped.
        /// </summary>
        public void remove_OnOK(_IConfigCommonDlgEvents_OnOKEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    // The count is read before RemoveAt, so a count of 1 means this removal
                    // empties the list.
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for(int index = 0; index < tmpCount; ++index)
                    {
                        _IConfigCommonDlgEvents_SinkHelper tmpSinkHelper =
                            (_IConfigCommonDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_OnOKDelegate != null)
                        {
                            if (tmpSinkHelper.m_OnOKDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Example: with two helpers, the first removal sees a count of 2
                                // and keeps the connection point. The second sees 1, releases the
                                // COM object and nulls both fields, so the next add runs Init
                                // again.
                                if (tmpCount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Stops after the first match, so only one subscription is
                                // removed, and the loop never indexes past the shortened list.
                                break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Follows the same steps as add_OnOK, but stores the handler in the helper's Cancel
        /// delegate.
        /// </summary>
        public void add_OnCancel(_IConfigCommonDlgEvents_OnCancelEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IConfigCommonDlgEvents_SinkHelper
                    tmpSinkHelper = new _IConfigCommonDlgEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnCancelDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Matches only against each helper's Cancel delegate.
        /// </summary>
        public void remove_OnCancel(_IConfigCommonDlgEvents_OnCancelEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for(int index = 0; index < tmpCount; ++index)
                    {
                        _IConfigCommonDlgEvents_SinkHelper tmpSinkHelper =
                            (_IConfigCommonDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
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
        /// Follows the same advise-and-store steps for the InitDialog delegate.
        /// </summary>
        public void add_OnInitDialog(_IConfigCommonDlgEvents_OnInitDialogEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IConfigCommonDlgEvents_SinkHelper
                    tmpSinkHelper = new _IConfigCommonDlgEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnInitDialogDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Matches only against each helper's InitDialog delegate.
        /// </summary>
        public void remove_OnInitDialog(_IConfigCommonDlgEvents_OnInitDialogEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for(int index = 0; index < tmpCount; ++index)
                    {
                        _IConfigCommonDlgEvents_SinkHelper tmpSinkHelper =
                            (_IConfigCommonDlgEvents_SinkHelper)m_aEventSinkHelpers[index];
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
        /// Invokes Finalize through reflection, which dispatches virtually, so any finalizer on
        /// this object runs now. SuppressFinalize then stops the garbage collector from running it
        /// a second time.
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
        /// One helper per add call, in subscription order. It is null until the first add and again
        /// after the last removal.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        #endregion
     }
}
