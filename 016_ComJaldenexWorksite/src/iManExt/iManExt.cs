/*
 * Two sealed classes implement dialog event interfaces and pass each incoming callback on to a
 * matching public delegate field. Each callback method checks its field and, if a handler is
 * attached, invokes it with the same arguments; otherwise the event is dropped. The delegate
 * fields start out null and m_dwCookie starts at zero, so the code that creates an instance
 * through the internal constructor must assign them. Warning 1591, for missing XML documentation,
 * is suppressed for the file and restored at its end.
 */
#pragma warning disable 1591

namespace Com.Jaldenex.Worksite.iManExt
{
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// FHidden hides the type in type library browsing, and ClassInterfaceType.None generates no
    /// class interface for COM, so callers reach this class only through the event interface it
    /// implements.
    /// </summary>
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public sealed class _IUsrGrpSecurityDlgEvents_SinkHelper : _IUsrGrpSecurityDlgEvents
    {
        public _IUsrGrpSecurityDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _IUsrGrpSecurityDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IUsrGrpSecurityDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        /// <summary>
        /// Starts at zero; only code outside this class can give it another value.
        /// </summary>
        public int m_dwCookie;
        
        internal _IUsrGrpSecurityDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }
        
        /// <summary>
        /// With no handler attached, the call still returns normally and has no effect.
        /// </summary>
        public void OnOK(object A_1)
        {
            if ((this.m_OnOKDelegate != null))
            {
                this.m_OnOKDelegate(A_1);
                return;
            }
        }
        
        public void OnCancel(object A_1)
        {
            if ((this.m_OnCancelDelegate != null))
            {
                this.m_OnCancelDelegate(A_1);
                return;
            }
        }
        
        public void OnInitDialog(object A_1)
        {
            if ((this.m_OnInitDialogDelegate != null))
            {
                this.m_OnInitDialogDelegate(A_1);
                return;
            }
        }
    }
    
    /// <summary>
    /// Follows the same pattern as the class above, with a fourth event, OnChange, that also
    /// carries an AttributeID.
    /// </summary>
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public sealed class _INewVersionDlgEvents_SinkHelper : _INewVersionDlgEvents
    {
        public _INewVersionDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _INewVersionDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _INewVersionDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public _INewVersionDlgEvents_OnChangeEventHandler m_OnChangeDelegate;
        public int m_dwCookie;
        
        internal _INewVersionDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
            this.m_OnChangeDelegate = null;
        }
        
        public void OnOK(object A_1)
        {
            if ((this.m_OnOKDelegate != null))
            {
                this.m_OnOKDelegate(A_1);
                return;
            }
        }
        
        public void OnCancel(object A_1)
        {
            if ((this.m_OnCancelDelegate != null))
            {
                this.m_OnCancelDelegate(A_1);
                return;
            }
        }
        
        public void OnInitDialog(object A_1)
        {
            if ((this.m_OnInitDialogDelegate != null))
            {
                this.m_OnInitDialogDelegate(A_1);
                return;
            }
        }
        
        /// <summary>
        /// Both arguments go unchanged, in the same order, to the single OnChange handler.
        /// </summary>
        public void OnChange(object A_1, Com.Jaldenex.WorkSite.weldaVo.AttributeID A_2)
        {
            if ((this.m_OnChangeDelegate != null))
            {
                this.m_OnChangeDelegate(A_1, A_2);
                return;
            }
        }
    }
}
#pragma warning restore 1591
