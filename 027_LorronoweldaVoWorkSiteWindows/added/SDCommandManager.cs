// The command menu manager ElmeVelControl hands to its grid (CommandManager property). Missing from
// this assembly in the first commit; nothing here calls a member of it, so it carries none (the
// search library's menu manager, 056's Jaldenex.Worksite.Search.SDCommandManager, is another assembly's).
namespace Lorrono.weldaVo.WorkSite.Windows
{
    public class SDCommandManager
    {
    }
}
