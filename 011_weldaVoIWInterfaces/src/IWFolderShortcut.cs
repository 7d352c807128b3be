/*
 * Folder that points at another folder, where Resolve returns the target IWFolder and the Target
 * members describe it.
 */
namespace weldaVo.IWInterfaces
{
    public interface IWFolderShortcut : IWFolder
    {
        IWFolder Resolve();
        
        string TargetDatabase { get; set; }

        string TargetFolder_Type { get; set; }

        string TargetID { get; set; }

        string TargetSubType { get; set; }

        WSTypes TargetWStype { get; set; }
    }
}
