/*
 * COM-visible list of file operations numbered from 0 in declaration order. eWSFileCheckin is last
 * at 16, so any member added before it changes its value.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumFileOperation
    {
        imArchive,
        imCopy,
        imCreate_new_version,
        imDeclare,
        imDelete,
        imFreeze,
        imLock,
        imMove,
        imRelate,
        imReplace,
        imRestore,
        imSet_Security,
        imUndeclare,
        imUnFreeze,
        imUnlock,
        imUpdate,
        eWSFileCheckin
    }
}
