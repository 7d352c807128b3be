/*
 * Declares the dual COM interface of an organize favorites dialog. Its one member, Show with
 * DispId 1, is routed by the runtime to the COM object.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	[ComImport, Guid("2660FC53-4370-4E83-B45C-1516E677A0F0"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IDualOrganizeFavoritesDlg
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Show(int ParentWnd);
    }
}
