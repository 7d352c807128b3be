/*
 * Lets managed code handle OK, Cancel and init-dialog notifications that a COM object sends
 * through the dispatch interface _IImportLinksDlgEvents. Each notification carries one VARIANT,
 * which interop turns into an object. _IImportLinksDlgEvents_SinkHelper is the object that
 * receives these calls, and it relays each one to the delegate stored for it. A notification whose
 * delegate field is null has no effect.
 */
using System.Runtime.InteropServices;
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    /// <summary>
    ///  Dispinterface Interface _IImportLinksDlgEvents
    /// </summary>
    [Guid("97DA40B9-8C54-11D6-81F7-009027C607E9")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IImportLinksDlgEvents
    {
        /// <summary>
        /// _IImportLinksDlgEvents Interface, OnOK method
        /// </summary>
        [DispId(1)]
        void OnOK([In][MarshalAs(UnmanagedType.Struct)] object A_1);

        /// <summary>
        /// _IImportLinksDlgEvents Interface, OnCancel method
        /// </summary>
        [DispId(2)]
        void OnCancel([In][MarshalAs(UnmanagedType.Struct)] object A_1);

        /// <summary>
        /// _IImportLinksDlgEvents Interface, OnInitDialog method
        /// </summary>
        [DispId(3)]
        void OnInitDialog([In][MarshalAs(UnmanagedType.Struct)] object A_1);
    }

    /// <summary>
    ///  SourceInterface _IImportLinksDlgEvents_OnOKEventHandler, Delegate C# Interface of _IImportLinksDlgEvents_OnOKEvent
    /// </summary>
    public delegate void _IImportLinksDlgEvents_OnOKEventHandler(object A_1);

    /// <summary>
    ///  SourceInterface _IImportLinksDlgEvents_OnCancelEvent, Delegate C# Interface of _IImportLinksDlgEvents_OnCancelEvent
    /// </summary>
    public delegate void _IImportLinksDlgEvents_OnCancelEventHandler(object A_1);

    /// <summary>
    ///  SourceInterface _IImportLinksDlgEvents_OnInitDialogEvent, Delegate C# Interface of _IImportLinksDlgEvents_OnInitDialogEvent
    /// </summary>
    public delegate void _IImportLinksDlgEvents_OnInitDialogEventHandler(object A_1);

    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IImportLinksDlgEvents_SinkHelper : _IImportLinksDlgEvents
    {
        public _IImportLinksDlgEvents_OnOKEventHandler m_OnOKDelegate;

        /// <summary>
        /// Target for DispId 2 calls. Assigning a new delegate replaces any handler that was there
        /// before, while combining delegates makes every one of them run.
        /// </summary>
        public _IImportLinksDlgEvents_OnCancelEventHandler m_OnCancelDelegate;

        public _IImportLinksDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

        /// <summary>
        /// Initialised to 0 and otherwise untouched inside this class. Only outside code can give
        /// it a different value.
        /// </summary>
        public int m_dwCookie;

        public void OnOK(object A_1)
        {
            if(m_OnOKDelegate != null)
            {
                m_OnOKDelegate(A_1);
            }
        }

        public void OnCancel(object A_1)
        {
            if(m_OnCancelDelegate != null)
            {
                // If several handlers were combined into this field, they run in order, and an
                // exception from one of them stops the rest.
                m_OnCancelDelegate(A_1);
            }
        }

        public void OnInitDialog(object A_1)
        {
            if(m_OnInitDialogDelegate != null)
            {
                m_OnInitDialogDelegate(A_1);
            }
        }

        /// <summary>
        /// Only this assembly can construct the helper. It begins with cookie 0 and no handlers.
        /// </summary>
        internal _IImportLinksDlgEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
        }
    }
}
