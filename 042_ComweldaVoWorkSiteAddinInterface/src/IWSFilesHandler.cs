using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
	/// <summary>Implements the WSFilesHandler interface</summary>
    [Guid("4A8498CE-24EB-4f86-B072-557FA3D8EBE3")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IWSFilesHandler : IWSBaseInterface
	{
		/// <summary>
		/// Use this property to return the current WorkSite active file to WorkSite
		/// </summary>
		IWSFile ActiveFile {set;}

		/// <summary>
		/// Use this property to return a collection of all WorkSite active files to your application. 
		/// This property is used, when the user opens more than one document at once from within WorkSite
		/// when UI is turned off. If more than one file is selected when UI is turned off, 
		/// then the normal ActiveFile Property is not set, but rather, as needed the SelectedFiles 
		/// property is set.
		/// </summary>
		IWSFiles SelectedFiles {get;}

		/// <summary>This property is used to callout to the DMS Server which operation(s) should be
		/// attempted when opening a file for edit.</summary>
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
