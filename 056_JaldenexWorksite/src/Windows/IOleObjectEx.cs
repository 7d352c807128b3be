/*
 * Imports a dual COM interface by its GUID and exposes an object's ambiguity flag, description,
 * ID, alias and show flags as paired get_/put_ methods, with display text readable only. Strings
 * cross as BSTRs and flags as VARIANT_BOOLs. Because none of the methods uses PreserveSig, a
 * failing HRESULT surfaces as a thrown exception rather than a return value.
 */
using System.Runtime.InteropServices;
namespace Jaldenex.Worksite.Windows
{
	[ComImport]
	[Guid("177F81FB-1D7D-4388-8E4F-692136670D57")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IOleObjectEx
	{
		/// <summary>
		/// For a ComImport interface, declaration order sets the vtable slots, so reordering or
		/// inserting members would call the wrong native entries.
		/// </summary>
		void get_Ambiguous([MarshalAs(UnmanagedType.VariantBool)] out bool ambiguous);

		void put_Ambiguous([MarshalAs(UnmanagedType.VariantBool), In] bool ambiguous);

		void get_Description([MarshalAs(UnmanagedType.BStr)] out string description);

		void put_Description([MarshalAs(UnmanagedType.BStr), In] string description);

		void get_ID([MarshalAs(UnmanagedType.BStr)] out string id);

		void put_ID([MarshalAs(UnmanagedType.BStr), In] string id);

		void get_Alias([MarshalAs(UnmanagedType.BStr)] out string @alias);

		void put_Alias([MarshalAs(UnmanagedType.BStr), In] string @alias);

		void get_DisplayText([MarshalAs(UnmanagedType.BStr)] out string displayText);

		void get_ShowAlias([MarshalAs(UnmanagedType.VariantBool)] out bool showAlias);

		void put_ShowAlias([MarshalAs(UnmanagedType.VariantBool), In] bool showAlias);

		void get_ShowDescription([MarshalAs(UnmanagedType.VariantBool)] out bool showDescription);

		void put_ShowDescription([MarshalAs(UnmanagedType.VariantBool), In] bool showDescription);

		void get_ShowAmbiguousDefaultItem([MarshalAs(UnmanagedType.VariantBool)] out bool showAmbiguousDefaultItem);

		void put_ShowAmbiguousDefaultItem([MarshalAs(UnmanagedType.VariantBool), In] bool showAmbiguousDefaultItem);

	}

}
