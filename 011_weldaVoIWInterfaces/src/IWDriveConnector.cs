/*
 * Reports whether a drive service is running and which local REST URL it uses.
 */
namespace weldaVo.IWInterfaces
{
    public interface IWDriveConnector
    {
        bool IsDriveRunning { get; }
        string LocalRestUrl { get; }
    }
}
