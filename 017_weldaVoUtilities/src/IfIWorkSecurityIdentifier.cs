using System;
using System.CodeDom.Compiler;
using System.Security.Principal;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkSecurityIdentifier" class.
    //
    public interface IfIWorkSecurityIdentifier
    {
        // [property name="Identifier"]
        // [property type="System.Security.Principal.SecurityIdentifier"]
        // [property required="true"]
        // [property description="The actual object being wrapped by the broker."]
        //
        SecurityIdentifier Identifier { get; }

        // [property name="Value"]
        // [property type="String"]
        // [property required="true"]
        // [property description="Gets the security identifier (SID) in SDDL (Security Descriptor Definition Language) format."]
        //
        String Value { get; }
    } // IfIWorkSecurityIdentifier
}
