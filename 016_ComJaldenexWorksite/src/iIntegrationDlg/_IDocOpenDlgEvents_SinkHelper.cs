/*
 * Receives three dialog events through the _IDocOpenDlgEvents interface and passes each event's
 * argument to the delegate stored in the matching public field. A null field turns that event into
 * a no-op, so callers attach handlers by assigning the fields after construction.
 */
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IDocOpenDlgEvents_SinkHelper : _IDocOpenDlgEvents
    {
        public _IDocOpenDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public int m_dwCookie;
        public _IDocOpenDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IDocOpenDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

        /// <summary>
        /// Internal, so only code in this assembly can create a sink; every delegate starts null
        /// and the cookie starts at 0.
        /// </summary>
        internal _IDocOpenDlgEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
        }

        public void OnOK(object A_1)
        {
            if (m_OnOKDelegate != null)
            {
                m_OnOKDelegate(A_1);
            }
        }

        public void OnCancel(object A_1)
        {
            if (m_OnCancelDelegate != null)
            {
                m_OnCancelDelegate(A_1);
            }
        }

        public void OnInitDialog(object A_1)
        {
            if (m_OnInitDialogDelegate != null)
            {
                m_OnInitDialogDelegate(A_1);
            }
        }
    }
}
