namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Kind of a weldaVo object. Names from the several naming schemes the callers use for the
    /// same kind share one value (e.g. OT_DOCUMENT, eWSTypeDocument and wstDocument), so that
    /// Filter(OT_DOCUMENT) finds objects typed eWSTypeDocument.
    /// </summary>
    [ComVisible(true)]
    public enum WSTypes
    {
        wstypeNone = 0,
        wstUnknown = wstypeNone,

        wstDocument = 1,
        eWSTypeDocument = wstDocument,
        OT_DOCUMENT = wstDocument,

        wstypeFolder = 2,
        OT_FOLDER = wstypeFolder,

        wstypeWorkspace = 3,
        OT_WORKSPACE = wstypeWorkspace,
        LIB_WORKSPACE = wstypeWorkspace,

        wstEmail = 4,
        eWSTypeEmail = wstEmail,
        WSEmail = wstEmail,

        eWSTypeDocumentShortcut = 5,
        WSShortcut = eWSTypeDocumentShortcut,

        wstypeFolderShortcut = 6,

        wstypeWorkspaceShortcut = 7,
        LIB_WORKSPACE_SHORTCUT = wstypeWorkspaceShortcut,

        wstypeTab = 8,

        wstypeDocSearchFolder = 9
    }
}
