/*
 * Wraps COM progress and dialog objects as ComImport classes whose extern members forward to COM.
 * CancelableClass exposes Start and End. The three dialog classes each expose Show with dispatch
 * id 1, list a COM event source interface, and implement INRTHelp.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt;

[ComImport]
[ClassInterface(ClassInterfaceType.None)]
[Guid("99C7044C-CE1F-11D5-8185-00C04F610E2C")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public partial class CancelableClass : ICancelable, Cancelable
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    public virtual extern void Start();

    /// <summary>
    /// Succeeded is a bool, which COM interop marshals as VARIANT_BOOL by default, so true arrives
    /// on the COM side as -1.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    public virtual extern void End([In] bool Succeeded);
}

[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICheckedoutInfoDlgEvents\0")]
[Guid("714A4B93-1849-11D3-AD2D-00C04F6803D0")]
public partial class CheckedoutInfoDlgClass : ICheckedoutInfoDlg, CheckedoutInfoDlg, _ICheckedoutInfoDlgEvents_Event, INRTHelp
{
    /// <summary>
    /// The parent window is passed as a 32-bit int rather than IntPtr, so callers convert the
    /// window handle to int before calling.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    public virtual extern void Show([In] int ParentWindow);
}

[ComImport]
[Guid("740C51BE-4837-11D2-A6DD-0060083A942D")]
[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICheckinDlgEvents\0")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
public partial class CheckinDlgClass : ICheckinDlg, CheckinDlg, _ICheckinDlgEvents_Event, INRTHelp, ICheckinDlgSaveAsFormat
{
    /// <summary>
    /// Besides the members shared with the other dialogs, this class also implements
    /// ICheckinDlgSaveAsFormat.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    public virtual extern void Show([In] int ParentWindow);
}

[ComImport]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[Guid("740C51B6-4837-11D2-A6DD-0060083A942D")]
[ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICheckoutDlgEvents\0")]
public partial class CheckoutDlgClass : ICheckoutDlg, CheckoutDlg, _ICheckoutDlgEvents_Event, INRTHelp
{
    /// <summary>
    /// Events come from _ICheckoutDlgEvents, named in ComSourceInterfaces; each dialog class names
    /// its own events interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    public virtual extern void Show([In] int ParentWindow);
}
