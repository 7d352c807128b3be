/*
 * Declares the creatable COM class of the import links dialog. Constructing it makes the runtime
 * create the COM object by this class Guid. The extern Show and Window forward to that object
 * under DispIds 1 and 2, matching IImportLinksDlg.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	[ComImport, Guid("968F7685-FFD0-11D5-BB9A-00C04F610D7A"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iIntegrationDlg._IImportLinksDlgEvents")]
    public partial class ImportLinksDlgClass : IImportLinksDlg, ImportLinksDlg, _IImportLinksDlgEvents_Event
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Show(int hParentWnd);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Window();
    }
}
