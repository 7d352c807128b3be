/*
 * Forwards the dialog events of the COM dispinterface _ISaveEmailDlgEvents to managed delegates.
 * The COM side calls OnOK, OnCancel or OnInitDialog by DispId 1, 2 or 3, passing one VARIANT that
 * arrives here as an object. _ISaveEmailDlgEvents_SinkHelper implements that interface, and each
 * of its methods invokes the delegate field of the same name when one is set. Events with no
 * delegate are ignored.
 */
using System.Runtime.InteropServices;
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    /// <summary>
    ///  Dispinterface Interface _ISaveEmailDlgEvents
    /// </summary>
    [Guid("95AC4A89-8C54-11D6-81F7-009027C607E9")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _ISaveEmailDlgEvents
    {
        /// <summary>
        /// _ISaveEmailDlgEvents Interface, OnOK method
        /// </summary>
        [DispId(1)]
        void OnOK([In][MarshalAs(UnmanagedType.Struct)] object A_1);

        /// <summary>
        /// _ISaveEmailDlgEvents Interface, OnCancel method
        /// </summary>
        [DispId(2)]
        void OnCancel([In][MarshalAs(UnmanagedType.Struct)] object A_1);

        /// <summary>
        /// _ISaveEmailDlgEvents Interface, OnInitDialog method
        /// </summary>
        [DispId(3)]
        void OnInitDialog([In][MarshalAs(UnmanagedType.Struct)] object A_1);
    }

    /// <summary>
    ///  SourceInterface _ISaveEmailDlgEvents_OnOKEventHandler, Delegate C# Interface of _ISaveEmailDlgEvents_OnOKEvent
    /// </summary>
    public delegate void _ISaveEmailDlgEvents_OnOKEventHandler(object A_1);

    /// <summary>
    ///  SourceInterface _ISaveEmailDlgEvents_OnCancelEvent, Delegate C# Interface of _ISaveEmailDlgEvents_OnCancelEvent
    /// </summary>
    public delegate void _ISaveEmailDlgEvents_OnCancelEventHandler(object A_1);

    /// <summary>
    ///  SourceInterface _ISaveEmailDlgEvents_OnInitDialogEvent, Delegate C# Interface of _ISaveEmailDlgEvents_OnInitDialogEvent
    /// </summary>
    public delegate void _ISaveEmailDlgEvents_OnInitDialogEventHandler(object A_1);

    /// <summary>
    /// Hidden from type-library browsers and given no class interface, so COM clients see only the
    /// _ISaveEmailDlgEvents implementation.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _ISaveEmailDlgEvents_SinkHelper : _ISaveEmailDlgEvents
    {
        public _ISaveEmailDlgEvents_OnOKEventHandler m_OnOKDelegate;

        public _ISaveEmailDlgEvents_OnCancelEventHandler m_OnCancelDelegate;

        /// <summary>
        /// Delegate for DispId 3. It stays null until outside code assigns it, and until then
        /// OnInitDialog ignores the event.
        /// </summary>
        public _ISaveEmailDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

        /// <summary>
        /// Holds 0 from construction. Nothing in this class uses it, so its meaning depends on the
        /// outside code that sets it.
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
            // Invokes the handler only when one is set. Otherwise the event ends here with no
            // effect.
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
        /// Internal constructor. Instances come only from this assembly, with every delegate
        /// cleared.
        /// </summary>
        internal _ISaveEmailDlgEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
        }
    }
}
