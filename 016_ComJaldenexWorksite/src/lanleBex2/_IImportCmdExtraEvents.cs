/*
 * Declares a dispatch-only event interface with a single event, PostOnInitDialog, delivered by
 * DispId 1 with the dialog as IDispatch. No delegate type is declared for it here.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
    [Guid("4C313A44-2ECF-46B2-B502-E29BA79AFF19"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
	public interface _IImportCmdExtraEvents
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void PostOnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
	}
	
}
