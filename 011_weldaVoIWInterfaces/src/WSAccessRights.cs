namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Access rights to an object, ordered none, read, read/write, all (the server's 2 and 3 are
    /// read/write and full access). Names of the several naming schemes share a value.
    /// </summary>
    [ComVisible(true)]
    public enum WSAccessRights
    {
        wsacUnknown = -1,

        imWSAccessNone = 0,

        eWSAccessRightRead = 1,
        RightRead = eWSAccessRightRead,

        eWSAccessRightReadWrite = 2,
        iwsAccess_RW = eWSAccessRightReadWrite,

        eWSAccessRightAll = 3,
        wsarAll = eWSAccessRightAll
    }
}
