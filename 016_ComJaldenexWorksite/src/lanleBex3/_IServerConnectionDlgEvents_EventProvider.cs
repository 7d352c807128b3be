/*
 * Connects .NET handlers for OnOK, OnCancel and OnInitDialog to a COM object through one
 * connection point. Each add creates its own sink helper, advises it and keeps the cookie and the
 * handler in a shared list. Each remove unadvises and drops the first helper holding that handler.
 * Init looks up the connection point lazily on the first add, and it is released when the last
 * helper of any event goes, so a later add looks it up again. Every add and remove locks the
 * provider.
 */
namespace Com.Jaldenex.Worksite.iManExt3
{

    #region _IServerConnectionDlgEvents_EventProvider class


    internal sealed partial class _IServerConnectionDlgEvents_EventProvider :
    _IServerConnectionDlgEvents_Event, System.IDisposable
    {

        #region Private member data


        /// <summary>
        /// Weak so that subscribing does not keep the event source alive. Init reads Target and
        /// needs the source still reachable.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;

        /// <summary>
        /// One helper per subscribed handler across all three events. It is null until the first
        /// add and null again after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null before first use and after release; the add methods test it to decide whether to
        /// call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;


        #endregion

        #region Private methods

        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint = null;
            System.Guid guidConnectionPointIID =
                new System.Guid(new byte[] { 179, 67, 137, 143, 179, 247, 234, 70, 183, 23, 181, 35, 254, 84, 0, 10 });

            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_wkConnectionPointContainer.Target
                ).FindConnectionPoint(
                ref guidConnectionPointIID,
                out pConnectionPoint
            );

            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)pConnectionPoint;

            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        #endregion

        #region Event add/remove methods

        public void add_OnOK(_IServerConnectionDlgEvents_OnOKEventHandler handler)
        {
            // Locking keeps Init, Advise and the list update together, so two threads adding at
            // once do not both run Init or interleave on the ArrayList.
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                // A new helper is made on each call, even for a handler already added, so adding
                // the same handler twice makes two connections and needs two removes.
                _IServerConnectionDlgEvents_SinkHelper aEventSinkHelper = new _IServerConnectionDlgEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(aEventSinkHelper, out dwCookie);
                // Unadvise later needs this cookie to cut this one connection.
                aEventSinkHelper.m_dwCookie = dwCookie;
                aEventSinkHelper.m_OnOKDelegate = handler;
                m_aEventSinkHelpers.Add(aEventSinkHelper);
            }
        }


        public void remove_OnOK(_IServerConnectionDlgEvents_OnOKEventHandler handler)
        {
            lock (this)
            {
                // Null when nothing was added or the last helper was already removed; in that case
                // removing does nothing.
                if (m_aEventSinkHelpers == null)
                    return;

                // The count is taken before RemoveAt, so it still includes the helper being
                // removed.
                int numItems = m_aEventSinkHelpers.Count;

                for (int i = 0; i < numItems; i++)
                {
                    _IServerConnectionDlgEvents_SinkHelper aEventSinkHelper =
						(_IServerConnectionDlgEvents_SinkHelper)m_aEventSinkHelpers[i];
    
                    // Only the OnOK slot is compared, so helpers added for the other events are
                    // never taken here. Delegate Equals matches the same target and method.
                    if (aEventSinkHelper.m_OnOKDelegate != null &&
                        aEventSinkHelper.m_OnOKDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);

                        // numItems counts helpers of all three events. With one OnOK and one
                        // OnCancel helper, removing OnOK sees 2 and keeps the connection point.
                        // Removing the remaining helper sees 1 and releases it, and the next add
                        // then runs Init again.
                        if (numItems <= 1)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        // The loop stops at the first match, so only one of several identical
                        // subscriptions is removed.
                        break;
                    }
                }
            }
        }

        public void add_OnCancel(_IServerConnectionDlgEvents_OnCancelEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IServerConnectionDlgEvents_SinkHelper aEventSinkHelper = new _IServerConnectionDlgEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(aEventSinkHelper, out dwCookie);
                aEventSinkHelper.m_dwCookie = dwCookie;
                aEventSinkHelper.m_OnCancelDelegate = handler;
                m_aEventSinkHelpers.Add(aEventSinkHelper);
            }
        }


        public void remove_OnCancel(_IServerConnectionDlgEvents_OnCancelEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                int numItems = m_aEventSinkHelpers.Count;

                for (int i = 0; i < numItems; i++)
                {
                    _IServerConnectionDlgEvents_SinkHelper aEventSinkHelper =
						(_IServerConnectionDlgEvents_SinkHelper)m_aEventSinkHelpers[i];
    
                    if (aEventSinkHelper.m_OnCancelDelegate != null &&
                        aEventSinkHelper.m_OnCancelDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);

                        if (numItems <= 1)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        public void add_OnInitDialog(_IServerConnectionDlgEvents_OnInitDialogEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IServerConnectionDlgEvents_SinkHelper aEventSinkHelper = new _IServerConnectionDlgEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(aEventSinkHelper, out dwCookie);
                aEventSinkHelper.m_dwCookie = dwCookie;
                aEventSinkHelper.m_OnInitDialogDelegate = handler;
                m_aEventSinkHelpers.Add(aEventSinkHelper);
            }
        }


        public void remove_OnInitDialog(_IServerConnectionDlgEvents_OnInitDialogEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                int numItems = m_aEventSinkHelpers.Count;

                for (int i = 0; i < numItems; i++)
                {
                    _IServerConnectionDlgEvents_SinkHelper aEventSinkHelper =
						(_IServerConnectionDlgEvents_SinkHelper)m_aEventSinkHelpers[i];
    
                    // Matches only the OnInitDialog slot; the shared count decides release exactly
                    // as for OnOK.
                    if (aEventSinkHelper.m_OnInitDialogDelegate != null &&
                        aEventSinkHelper.m_OnInitDialogDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);

                        if (numItems <= 1)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        #endregion

        #region _IServerConnectionDlgEvents_EventProvider constructor

        /// <summary>
        /// No COM call is made here; the connection point is looked up only when the first handler
        /// is added.
        /// </summary>
        public _IServerConnectionDlgEvents_EventProvider(object pUnk)
        {
            //Save off a weak reference to the connection point container.
            m_wkConnectionPointContainer =
                new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pUnk, false);
        }
        #endregion
        #region IDisposable Implmentation

        public void Dispose()
        {
            // Finalize runs the cleanup now, and SuppressFinalize keeps the garbage collector from
            // running it a second time.
            Finalize();
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
    #endregion

}
