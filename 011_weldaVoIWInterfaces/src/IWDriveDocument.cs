/*
 * Wraps a profile that can be checked for validity and downloaded to a path, with an overwrite
 * flag.
 */
namespace weldaVo.IWInterfaces
{
    public interface IWDriveDocument
    {
        bool IsValid { get; }
        IWDocument DriveProfile { get; }
        bool DownloadFile(string targetPath, bool overwrite);
    }
}
