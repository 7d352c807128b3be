/*
 * Declares the dual COM interface of a send options dialog. Show with DispId 1 takes the parent
 * window as an int, and Window with DispId 2 returns an int.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	
	[ComImport, Guid("587B3A5D-5D38-4379-B2A0-6262F2EDF9C1"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ISendOptionsDlg
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Show(int hParentWnd);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Window();
    }
}
