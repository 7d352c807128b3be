// The command menu manager ElmeVelControl hands to its grid (CommandManager property), this
// assembly's own; nothing here calls a member of it, so it carries none (the
// search library's menu manager, 056's Jaldenex.Worksite.Search.SDCommandManager, is another assembly's).
namespace Lorrono.weldaVo.WorkSite.Windows
{
    public class SDCommandManager
    {
    }
}
