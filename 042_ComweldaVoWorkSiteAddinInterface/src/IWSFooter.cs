using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
	/// <summary>Implements the WSFooter interface</summary>
    [Guid("201B844D-19E2-41cf-AC04-CE9026F5E4AD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSFooter : IWSBaseInterface
	{
		/// <summary>This property is used to provide the IWSFile object to this interface object
		/// which represents this file. The IWSFile object should be acquired from the IWSFiles
		/// interface object.
		/// object from the IActiveFiles object.</summary>
		/// <remarks>In contrast to the IWSFilesHandler.ActiveFiles property, which is provided
		/// in the case where multiple files were selected by the user at both selection time and
		/// execution time.</remarks>
		IWSFile ActiveFile { set;}

		/// <summary>
		/// This property is called to retrieve the footer string that is to be
		/// printed as part of the footer on documents that are printed.
		/// </summary>
		/// <remarks>The use of this property to provide a dynamic footer string
		/// is disabled until we complete our user security interface implementation
		/// and we have the capability of providing the user with a user interface to
		/// enable the printing of footers.</remarks>
		string FooterString { get;}

		/// <summary>This property is used to callout the various attempt operations that should be performed on the 
		/// file.</summary>
		/// <remarks>When the DMS Server is opened, by default all operations are allowed and the DMS Server
		/// will attempt each operation. The first operation that is performed successfully will cause the 
		/// operation sequence to stop. 
		/// For example, if you pass in AttemptExistingCheckout, and attempt it and it succeeds, we will leave the 
		/// file check out to you and stop processing the command. If this operation fails, then we will continue
		/// on to the AttemptNonExistingCheckout operation. If it fails, we will continue on to the next operation
		/// sequence until the last operation, where we will just download the file for you. The enumerations are
		/// bit position enumerations, so you can pass in any combination of operations that you want to try and the
		/// DMS Server will attempt the bit positions set that you give it.</remarks>
		EnumAttemptFileOperation AttemptFileOperation {get; set;}
	}
}
