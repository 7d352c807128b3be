/*
 * Receives selection-dialog callbacks through _ISelectionDlgEvents and passes OK, Cancel and
 * InitDialog to the matching public delegate fields. Unlike the profile sinks, it has no OnChange
 * callback and imports no AttributeID type. A null field makes its callback do nothing.
 */
#pragma warning disable 1591
namespace Com.Jaldenex.Worksite.iManExt
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Only the event interface is exposed to COM, and the type is hidden from type library
    /// browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ISelectionDlgEvents_SinkHelper : _ISelectionDlgEvents
    {
        public _ISelectionDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _ISelectionDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _ISelectionDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public int m_dwCookie;
        
        public void OnOK(object A_1)
        {
            if (this.m_OnOKDelegate != null)
            {
                this.m_OnOKDelegate(A_1);
                return;
            }
        }
        
        public void OnCancel(object A_1)
        {
            if (this.m_OnCancelDelegate != null)
            {
                this.m_OnCancelDelegate(A_1);
                return;
            }
        }
        
        public void OnInitDialog(object A_1)
        {
            if (this.m_OnInitDialogDelegate != null)
            {
                this.m_OnInitDialogDelegate(A_1);
                return;
            }
        }
        
        /// <summary>
        /// All three delegates start null, so no callback does anything until a handler is
        /// assigned.
        /// </summary>
        internal _ISelectionDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }
    }
}
#pragma warning restore 1591
