/*
 * Lists the features that are subject to checkpoints, numbered 0 to 10 in declaration order, so
 * each value is a fixed integer code for one feature.
 */
namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Features that are subject to checkpoints.
    /// </summary>
    public enum EnumCheckpointEnabledFeature
    {
        SyncOfflineOnStartup = 0,
        ShowOfflinePane = 1,
        GetFolders = 2,
        GetMyCheckedoutFiles = 3,
        GetMyMatters = 4,
        GetMyFavorites = 5,
        GetRecentFiles = 6,
        GetRecentMatters = 7,
        GetRecentOfflineFiles = 8,
        GetRecentOfflineMatters = 9,
        SwitchServer = 10
    }
}
