using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
	/// <summary>Implements the WSSession interface</summary>
	[Guid("C8579EA1-087B-40c7-B9A8-55E11C18351A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSSession : IWSBaseInterface
	{
		/// <summary>This property is used to retrieve the WorkSite session name</summary>
		string SessionName {get;}

		/// <summary>This propert is used to callout to determine what mode to start
		/// the session in.</summary>
		/// <remarks>weldaVo Application mode is used for already running programs
		/// like weldaVo WorkSite, weldaVo eProject, iBridge, weldaVo Desktop and for 3rd
		/// applications that have been designed to use weldaVo with an explicit session. 
		/// AddIn Application mode is used for the mode within Microsoft Word. 3Rd
		/// party application must implement an Add-In that provides an interface to weldaVo.
		/// This property should not be set by the client programmer, but rather by the 
		/// weldaVo applications that host the weldaVo location</remarks>
		EnumApplicationMode ApplicationMode { get; set;}

		/// <summary>This property is used to determine if the client is connected to
		/// the WorkSite Database</summary>
		bool IsConnected {get;}

		/// <summary>This property is used to callout whether the client should attempt
		/// to autoconnect to WorkSite if it is not connected.</summary>
		bool AutoDetectWSConnection {get; set;}

		/// <summary>This method is used to connect the client to the WorkSite server
		/// with the settings as specified by the client properties</summary>
		bool ConnectServer(bool NoUI, ref bool Canceled);

		/// <summary>This method is used to disconnect the client from the WorkSite Database.</summary>
		bool DisconnectServer(ref bool Canceled);
	}
}
