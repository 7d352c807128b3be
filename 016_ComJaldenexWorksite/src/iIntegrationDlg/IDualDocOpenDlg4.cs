/*
 * Declares version 4 of a dual COM interface for a document open dialog, building on
 * IDualDocOpenDlg3. Every member is an extern InternalCall, so the runtime sends each call to the
 * COM object. Early-bound calls use vtable slots and late-bound calls use DispIds, so member order
 * and DispId values must match the COM object. Members with DispIds 1 to 10 are redeclared with
 * new. DispIds 11 to 14 add Caption, FilterAppType, IManContentList and DefaultLocation.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	/// <summary>
	/// The Guid is the interface ID used in QueryInterface when a COM object is cast to this type.
	/// Changing it makes that cast fail.
	/// </summary>
	[ComImport]
	[Guid("9B8B9506-D145-4E02-9B39-86DD58AF415F")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IDualDocOpenDlg4 : IDualDocOpenDlg3
    {
        /// <summary>
        /// In COM interop, a ComImport interface's slot table holds only the members declared on
        /// that interface. Keeping the redeclared members in this order keeps early-bound calls in
        /// their slots.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Show(int hParentWnd);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new int Window();
        /// <summary>
        /// A bool with no MarshalAs crosses COM as VARIANT_BOOL, the default for interface members.
        /// </summary>
        [DispId(3)]
        new bool CloseOnOK { get; set; }
        [DispId(4)]
        new object NRTDMS {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        [DispId(5)]
        new object DocumentList {
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        [DispId(6)]
        new bool SingleSel { get; set; }
        [DispId(7)]
        new object CommandList {
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        /// <summary>
        /// On this interface, CommandSelected is a plain int. On IPortableDualDocOpenDlg it is a
        /// VARIANT.
        /// </summary>
        [DispId(8)]
        new int CommandSelected { get; set; }
        [DispId(9)]
        new object ShowContainedDocuments {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        [DispId(10)]
        new object AdvancedOptions {
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        [DispId(11)]
        string Caption {
            [param: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set; }
        /// <summary>
        /// FilterAppType is write-only, like Caption.
        /// </summary>
        [DispId(12)]
        string FilterAppType {
            [param: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set; }
        [DispId(13)]
        object IManContentList {
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        [DispId(14)]
        string DefaultLocation {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
    }
}
