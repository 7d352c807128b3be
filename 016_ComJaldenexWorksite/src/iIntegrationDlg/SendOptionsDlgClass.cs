/*
 * Declares the creatable COM class of the send options dialog. Constructing it creates the COM
 * object by its Guid. The extern Show and Window forward under DispIds 1 and 2, matching
 * ISendOptionsDlg.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	[ComImport, Guid("FCA03F43-07D2-4CA6-A427-1037C8355D90"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iIntegrationDlg._ISendOptionsDlgEvents")]
    public class SendOptionsDlgClass : ISendOptionsDlg, SendOptionsDlg, _ISendOptionsDlgEvents_Event
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Show(int hParentWnd);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Window();
    }
}
