using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
	/// <summary>
	/// interface for IWRequestObjects
	///
	/// used to request objects of type IWObject from an weldaVo document server
	///
	/// some 'set' properties should be set before 'GetObjects()' is called
	/// </summary>
#if INTERNAL
    internal interface IWRequestObjects
#else
	[Guid("2458543A-0881-4817-ADF3-30E051996381")]
	[ComVisible(true)]
	public interface IWRequestObjects
#endif
    : IWRequestServer
    {
		IWEnumBrowseObjectType BrowseObjectType {  set; }
		ArrayList BrowseFilterTypes { set; }
		WSRecentDocumentTypes DocumentFileterTypes { set; }
		int NumberOfItems {  set; }
		int NumberOfDays { set; }
		int Offset { set; }
		IWObject SelectedDoc { set; }
		
		IWObjects ReturnedObjects { get; }
    }
}
