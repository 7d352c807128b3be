/*
 * Declares the dual COM interface of a favorites dialog. Its one member, Show, has DispId 1 and
 * takes the parent window as an int.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	[ComImport, Guid("3B4C3022-203A-41A0-9069-2FCB60737B82"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IDualFavoritesDlg
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Show(int ParentWnd);
    }
}
