namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Attribute of a folder search parameter.
    /// </summary>
    [ComVisible(true)]
    public enum WFolderSearchAttributeID
    {
    }

    /// <summary>
    /// Attribute of a workspace search parameter.
    /// </summary>
    [ComVisible(true)]
    public enum WWorkspaceSearchAttributeID
    {
    }

    /// <summary>
    /// Filter of the recent documents request.
    /// </summary>
    [ComVisible(true)]
    public enum WSRecentDocumentTypes
    {
    }

    /// <summary>
    /// Kind of object a browse form starts at.
    /// </summary>
    [ComVisible(true)]
    public enum iwFormWstype
    {
    }
}
