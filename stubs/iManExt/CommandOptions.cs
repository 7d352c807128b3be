// Stand-in for the DMS desktop client's command-host type library: the options a command hands to the
// host's built-in commands (ICommand.Options).
namespace Com.Jaldenex.Worksite.iManExt
{
    public enum CommandOptions
    {
        ciCommandOptionsNone = 0
    }
}
