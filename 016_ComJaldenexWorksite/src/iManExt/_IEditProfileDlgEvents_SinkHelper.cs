#pragma warning disable 1591
namespace Com.Jaldenex.Worksite.iManExt
{
    using Com.Jaldenex.WorkSite.weldaVo;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the implemented event interface, and FHidden
    /// keeps the type out of type library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IEditProfileDlgEvents_SinkHelper : _IEditProfileDlgEvents
    {
        public _IEditProfileDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _IEditProfileDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IEditProfileDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public _IEditProfileDlgEvents_OnChangeEventHandler m_OnChangeDelegate;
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
        /// The AttributeID arrives with the sender object and is passed on unchanged.
        /// </summary>
        public void OnChange(object A_1, AttributeID A_2)
        {
            if (this.m_OnChangeDelegate != null)
            {
                this.m_OnChangeDelegate(A_1, A_2);
                return;
            }
        }
        
        /// <summary>
        /// The constructor is internal, so only this assembly can create the sink, and every
        /// delegate starts null.
        /// </summary>
        internal _IEditProfileDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
            this.m_OnChangeDelegate = null;
        }
    }
}
#pragma warning restore 1591
