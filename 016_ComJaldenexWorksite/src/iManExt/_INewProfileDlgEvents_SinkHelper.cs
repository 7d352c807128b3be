#pragma warning disable 1591
namespace Com.Jaldenex.Worksite.iManExt
{
    using Com.Jaldenex.WorkSite.weldaVo;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ClassInterfaceType.None exposes only the event interface to COM, and FHidden hides the type
    /// in type library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _INewProfileDlgEvents_SinkHelper : _INewProfileDlgEvents
    {
        public _INewProfileDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _INewProfileDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _INewProfileDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public _INewProfileDlgEvents_OnChangeEventHandler m_OnChangeDelegate;
        public _INewProfileDlgEvents_PostOnInitDialogEventHandler m_PostOnInitDialogDelegate;
        /// <summary>
        /// The constructor sets this to zero, and no member of this class reads it.
        /// </summary>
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
        
        public void OnChange(object A_1, AttributeID A_2)
        {
            if (this.m_OnChangeDelegate != null)
            {
                this.m_OnChangeDelegate(A_1, A_2);
                return;
            }
        }
        
        /// <summary>
        /// This is separate from OnInitDialog, so a handler can be attached to either callback or
        /// to both on its own.
        /// </summary>
        public void PostOnInitDialog(object A_1)
        {
            if (this.m_PostOnInitDialogDelegate != null)
            {
                this.m_PostOnInitDialogDelegate(A_1);
                return;
            }
        }
        
        /// <summary>
        /// The constructor is internal, so only this assembly can create the sink, and all five
        /// delegates start null.
        /// </summary>
        internal _INewProfileDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
            this.m_OnChangeDelegate = null;
            this.m_PostOnInitDialogDelegate = null;
        }
    }
}
#pragma warning restore 1591
