using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
	/// <summary>Implements the WSUpdateLinks interface</summary>
    [Guid("EDAA0FAD-BC36-44b3-A0B7-BC2873978725")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSUpdateLinks : IWSFileHandler
	{
		/// <summary>This property is used to indicate whether an update for the links
		/// in the word document is in progress, and can be queried anytime after the
		/// integration layer has accessed the Word document to udpate the links</summary>
		bool UpdateInProgress {get;}

		/// <summary>This property is used to indicate how the call to Update Links
		/// was initiated</summary>
		EnumUpdateFrom CalledFrom {set;}
	}
}
