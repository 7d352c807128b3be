/*
 * Declares a dual COM interface whose one member, Show with DispId 1, takes the parent window
 * handle as an int.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	[ComImport, Guid("57457701-A41C-4A3B-B56B-1F6D94C60FCE"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITreeViewOptionsDlgObj
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Show(int hParentWnd);
    }
}
