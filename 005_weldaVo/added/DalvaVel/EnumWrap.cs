// The bulk loader's command types, which the filing pane names EnumWrap.CommandType (through the pane's
// `using cmdBulkLoader;`, a library that is not here) and casts to the command manager's types: EM_BUTTON a command,
// EM_SEPARATOR a command with sub-commands, which the pane's toolbar makes a menu of (FilingToolbar.cs:119), the
// command manager's popup (IX_CMD_TYPE_POPUP), as AddSubMenusEx takes it one level down.
namespace EnumWrap
{
    public enum CommandType
    {
        EM_BUTTON = Com.Jaldenex.Worksite.iManExt.CommandType.EM_BUTTON,
        EM_SEPARATOR = Com.Jaldenex.Worksite.iManExt.CommandType.IX_CMD_TYPE_POPUP,
    }
}
