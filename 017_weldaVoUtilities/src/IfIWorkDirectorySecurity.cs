/*
 * Wraps a directory's access-control descriptor so callers can read or replace it and list its
 * access rules through an interface.
 */
using System.CodeDom.Compiler;
using System.Security.AccessControl;
using System.Security.Principal;

namespace weldaVo.Utilities
{
    public interface IfIWorkDirectorySecurity
    {
        DirectorySecurity DirSecurity { get; set; }

        AuthorizationRuleCollection GetAccessRules(bool includeExplicit,
                                                            bool includeInherited);
    }
}
