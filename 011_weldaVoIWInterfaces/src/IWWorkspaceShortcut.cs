using System.Runtime.InteropServices;


namespace weldaVo.IWInterfaces
{
	/// <summary>
	/// Summary description for IWWorkspace.
	/// </summary>
#if INTERNAL
    internal interface IWWorkspaceShortcut : IWWorkspace
#else
    [Guid("434DEC05-4BED-492A-8EC1-6529E1B6363B")]
	[ComVisible(true)]
	public interface IWWorkspaceShortcut : IWWorkspace
#endif
    {
        IWWorkspace Resolve();
        string TargetDatabase { get; }
        string TargetID { get; }
        string TargetSubType { get; }
        WSTypes TargetWStype { get; }
	}
}
