/*
 * Declares the creatable COM class of the save email dialog. Constructing it creates the COM
 * object by its Guid. The extern Show and Window forward under DispIds 1 and 2, matching
 * ISaveEmailDlg.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	[ComImport, ClassInterface(ClassInterfaceType.None), Guid("6A59C0DA-A14E-11D4-B969-00C04F093D23"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iIntegrationDlg._ISaveEmailDlgEvents")]
    public class SaveEmailDlgClass : ISaveEmailDlg, SaveEmailDlg, _ISaveEmailDlgEvents_Event
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Show(int hParentWnd);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Window();
    }
}
