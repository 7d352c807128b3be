/*
 * Keeps the state needed to subscribe to a COM object's outgoing events: a weak reference to the
 * object's connection point container, the connection point for one event interface, and a list
 * for sink helpers. The constructor only stores the container. Init, which is not called from the
 * constructor, does the FindConnectionPoint lookup and creates the list. Dispose hands cleanup to
 * Finalize.
 */
namespace Com.Jaldenex.WorkSite
{

    #region _IExcelLinksDlgEvents_EventProvider class


    internal sealed partial class _IExcelLinksDlgEvents_EventProvider :
    _IExcelLinksDlgEvents_Event, System.IDisposable
    {

        #region Private member data


        /// <summary>
        /// Weak, with trackResurrection false, so this provider does not keep the COM object alive.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;

        private System.Collections.ArrayList m_aEventSinkHelpers;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;


        #endregion

        #region Private methods

        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint = null;
            // Interface ID of the event interface, passed to FindConnectionPoint to get its
            // connection point.
            System.Guid guidConnectionPointIID =
                new System.Guid(new byte[] { 45, 24, 112, 248, 95, 1, 214, 17, 159, 173, 0, 192, 79, 9, 60, 215 });

            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_wkConnectionPointContainer.Target
                ).FindConnectionPoint(
                ref guidConnectionPointIID,
                out pConnectionPoint
            );

            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)pConnectionPoint;

            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        #endregion

        #region _IExcelLinksDlgEvents_EventProvider constructor

        public _IExcelLinksDlgEvents_EventProvider(object pUnk)
        {
            //Save off a weak reference to the connection point container.
            m_wkConnectionPointContainer =
                new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pUnk, false);
        }
        #endregion
        #region IDisposable Implmentation

        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
    #endregion
}
