/*
 * Forwards the OK, Cancel and InitDialog events of _IPortableDocOpenDlgEvents to delegates held in
 * public fields, handing each the event's object argument unchanged. Each method checks its field
 * for null first, so an event with no handler assigned is dropped instead of throwing.
 */
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    /// <summary>
    /// ClassInterfaceType.None stops COM from generating a class interface, so COM clients reach
    /// the object only through the event interface it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IPortableDocOpenDlgEvents_SinkHelper : _IPortableDocOpenDlgEvents
    {
        public _IPortableDocOpenDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public int m_dwCookie;
        public _IPortableDocOpenDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IPortableDocOpenDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

        internal _IPortableDocOpenDlgEvents_SinkHelper()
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
