/*
 * Receives the three dialog events that a COM source raises through the IDispatch-based
 * _IConfigCommonDlgEvents interface and passes them on to managed code. Each call arrives under
 * DispId 1, 2 or 3 with one VARIANT argument, which is marshaled to an object. The sink helper
 * implements the interface and forwards each call to the matching delegate held in its public
 * fields. An event that arrives while its field is null is dropped.
 */
using System.Runtime.InteropServices;
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    /// <summary>
    ///  Dispinterface Interface _IConfigCommonDlgEvents
    /// </summary>
    [Guid("50181FC8-A9F3-11D6-81F7-009027C607E9")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IConfigCommonDlgEvents
    {
        /// <summary>
        /// _IConfigCommonDlgEvents Interface, OnOK method
        /// </summary>
        [DispId(1)]
        void OnOK([In][MarshalAs(UnmanagedType.Struct)] object A_1);

        /// <summary>
        /// _IConfigCommonDlgEvents Interface, OnCancel method
        /// </summary>
        [DispId(2)]
        void OnCancel([In][MarshalAs(UnmanagedType.Struct)] object A_1);

        /// <summary>
        /// _IConfigCommonDlgEvents Interface, OnInitDialog method
        /// </summary>
        [DispId(3)]
        void OnInitDialog([In][MarshalAs(UnmanagedType.Struct)] object A_1);
    }

    /// <summary>
    ///  SourceInterface _IConfigCommonDlgEvents_OnOKEventHandler, Delegate C# Interface of _IConfigCommonDlgEvents_OnOKEvent
    /// </summary>
    public delegate void _IConfigCommonDlgEvents_OnOKEventHandler(object A_1);

    /// <summary>
    ///  SourceInterface _IConfigCommonDlgEvents_OnCancelEvent, Delegate C# Interface of _IConfigCommonDlgEvents_OnCancelEvent
    /// </summary>
    public delegate void _IConfigCommonDlgEvents_OnCancelEventHandler(object A_1);

    /// <summary>
    ///  SourceInterface _IConfigCommonDlgEvents_OnInitDialogEvent, Delegate C# Interface of _IConfigCommonDlgEvents_OnInitDialogEvent
    /// </summary>
    public delegate void _IConfigCommonDlgEvents_OnInitDialogEventHandler(object A_1);

    /// <summary>
    /// FHidden keeps the class out of type-library browsing. ClassInterfaceType.None means COM sees
    /// no generated class interface, only the event interface this class implements.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IConfigCommonDlgEvents_SinkHelper : _IConfigCommonDlgEvents
    {
        /// <summary>
        /// Handler for DispId 1. It is public so outside code can assign it, and while it is null
        /// OnOK does nothing.
        /// </summary>
        public _IConfigCommonDlgEvents_OnOKEventHandler m_OnOKDelegate;

        public _IConfigCommonDlgEvents_OnCancelEventHandler m_OnCancelDelegate;

        public _IConfigCommonDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

        /// <summary>
        /// The constructor sets this to 0, and this class never reads or changes it afterwards, so
        /// any other value is assigned from outside the class.
        /// </summary>
        public int m_dwCookie;

        public void OnOK(object A_1)
        {
            // With no handler set, the call returns quietly instead of throwing
            // NullReferenceException back to the COM caller.
            if(m_OnOKDelegate != null)
            {
                m_OnOKDelegate(A_1);
            }
        }

        public void OnCancel(object A_1)
        {
            if(m_OnCancelDelegate != null)
            {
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
        /// Internal, so only code in this assembly can create a sink. The sink starts with every
        /// handler empty.
        /// </summary>
        internal _IConfigCommonDlgEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
        }
    }
}
