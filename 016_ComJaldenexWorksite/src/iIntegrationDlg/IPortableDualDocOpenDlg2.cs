/*
 * Declares the second portable document open dialog interface under a new ID. It redeclares Show
 * and Window with new, keeping DispIds 1 and 2 from the base.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[ComImport]
	[Guid("5C079309-A56A-11D6-ABF8-00C04F6803D1")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IPortableDualDocOpenDlg2 : IPortableDualDocOpenDlg
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Show(int ParentWnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        new int Window();
    }
}
