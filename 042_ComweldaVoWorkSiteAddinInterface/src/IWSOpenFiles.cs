using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
	/// <summary>Implements the WSOpenFiles interface</summary>
    [Guid("530B7813-3A49-4fc2-A02E-A87374B4FCED")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSOpenFiles : IWSBaseInterface
	{ 
		/// <summary>This property is used to retrieve an IWSFiles interface object which contains the
		/// files that WorkSite would like the module containing this interface to open.</summary>
		IWSFiles FilesToOpen {get;}

		/// <overloads>
		/// <summary>This property is used to callout if a certain DMS Server operation is 
		/// to be attempted when opening a file for edit.</summary>
		/// <returns>An EnumFileOpenType status value containing one of the following:
		/// NoOptionsSelected - No special weldaVo FileOpen Checkout Operation was selected. A standard open will occur.
		/// ServerOptionsCheckOut - Checkout the file in WorkSite
		/// ServerOptionsUndoCheckOut - Do not check out the file in WorkSite. Any files marked this way will be indicated with an extra annotation
		/// indicating that the file will not be checked out.
		/// ServerOptionsNewVersionDocument - A new version of the documnet will be made when the document is checked back in.</returns>
		/// </overloads>
		EnumFileOpenType FileOpenType {get;}
	}
}
