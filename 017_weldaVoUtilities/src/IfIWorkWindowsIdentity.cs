using System;
using System.CodeDom.Compiler;
using System.Security.Principal;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkWindowsIdentity" class.
    //
    public interface IfIWorkWindowsIdentity : IDisposable
    {
        // [property name="Groups"]
        // [property type="System.Security.Principal.IdentityReferenceCollection"]
        // [property required="true"]
        // [property description="Gets the groups the current Windows user belongs to."]
        //
        IdentityReferenceCollection Groups { get; }

        // [property name="User"]
        // [property type="IfIWorkSecurityIdentifier"]
        // [property required="true"]
        // [property description="Gets the User security identifier (SID) for the current Windows user."]
        //
        IfIWorkSecurityIdentifier User { get; }
    } // IfIWorkWindowsIdentity
}
