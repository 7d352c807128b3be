using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
	/// <summary>
	/// Summary description for IWWorkspace.
	/// </summary>
#if INTERNAL
    internal interface IWWorkspace : IWFolder
#else
    [Guid("D0E1FC04-57C1-4399-A295-8B6C044C0A2B")]
	[ComVisible(true)]
	public interface IWWorkspace : IWFolder
#endif
    {
		string Author { get; set; }
		string Class { get; set; }
		DateTime CreateDate { get; set; }
		string Custom1 { get; set; }
		string Custom2 { get; set; }
		string Custom3 { get; set; }
		string DocType { get; set; }
		long DocNum { get; set; }
		DateTime FileCreateDate { get; set; }
		DateTime FileEditDate { get; set; }
		bool HasAttachment { get; set; }
		bool InUse { get; set; }
		bool IsCheckedOut { get; set; }
		bool IsExternal { get; set; }
		bool IsHiPaa { get; set; }
		string IWL { get; set; }
		string LastUser { get; set; }
		string Location { get; set; }
		string Operator { get; set; }
		long Size { get; set; }
		long VersionNumber { get; set; }
		long RetainDays { get; set; }
	}
}
