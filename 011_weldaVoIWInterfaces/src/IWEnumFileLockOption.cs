namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    // IDL Information:
    // [V1]
    // IDL uuid("3437BB9F-6120-4E22-97D6-148C6073831D")
    // IDL helpstring("Indicates if the file lock needs to be deleted.")

    [ComVisible(true)]
    [Guid("3437BB9F-6120-4E22-97D6-148C6073831D")]
    public enum IWEnumFileLockOption
    {
        iwDeleteLock,
        iwKeepLock
    }
}
