/*
 * Forwards each _IFindListDlgEvents call, with its one argument, to the matching public delegate
 * field. An event whose delegate is null is dropped. ClassInterface None gives COM only the
 * implemented interface, and FHidden hides the type in type libraries.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System.Runtime.InteropServices;

    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IFindListDlgEvents_SinkHelper : _IFindListDlgEvents
    {
        public _IFindListDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _IFindListDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IFindListDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public int m_dwCookie;

        public void OnOK(object A_1)
        {
            // The call is synchronous, so any exception thrown by the handler reaches the caller
            // of OnOK.
            if (this.m_OnOKDelegate != null)
            {
                this.m_OnOKDelegate(A_1);
            }
        }

        public void OnCancel(object A_1)
        {
            if (this.m_OnCancelDelegate != null)
            {
                this.m_OnCancelDelegate(A_1);
            }
        }

        public void OnInitDialog(object A_1)
        {
            if (this.m_OnInitDialogDelegate != null)
            {
                this.m_OnInitDialogDelegate(A_1);
            }
        }

        /// <summary>
        /// Being internal, only this assembly can create a sink; it starts with no handlers.
        /// </summary>
        internal _IFindListDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }
    }
}
