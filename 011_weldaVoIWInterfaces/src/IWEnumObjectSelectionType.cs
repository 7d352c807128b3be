/*
 * COM-visible bit flags over ulong, so kinds combine with OR; for example, iwFolderType |
 * iwDocumentType is 12, and 0 is iwUnknownType.
 */
namespace weldaVo.IWInterfaces
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Flags]
    public enum IWEnumObjectSelectionType : ulong
    {
        iwUnknownType = 0,
        iwWorkspaceType = 1,
        iwTabType = 2,
        iwFolderType = 4,
        iwDocumentType = 8,
        iwEmailType = 16
    }
}
