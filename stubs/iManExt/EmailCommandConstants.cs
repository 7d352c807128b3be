// Stand-in for names of the DMS desktop client's command-host type library that the Outlook add-in (005) compares a
// command's status and its filing-toolbar setting with.
namespace Com.Jaldenex.Worksite.iManExt
{
    /// <summary>A command's status values under this library's other name.</summary>
    public static class ACommand
    {
        public static class Status
        {
            /// <summary>The command can run (the enabled status Update reports).</summary>
            public const int CMD_OK = (int)CommandStatus.nrActiveCommand;
        }
    }

    /// <summary>Update's result: the command can run.</summary>
    public enum imUpdateStatus
    {
        imUpdateStatusOK = (int)CommandStatus.nrActiveCommand
    }

    /// <summary>Where the filing toolbar files a new mail (the client's FileToLocation setting).</summary>
    public enum UserSelectLocations
    {
        Desktop_File = 1
    }
}
