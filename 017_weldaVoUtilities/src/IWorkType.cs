/*
 * Resolves a Type from a COM ProgID, a COM class id or a type name through replaceable static
 * delegates. The ProgID and type-name lookups return null when nothing matches.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class IWorkType
    {
        public static Func<string, Type>
            GetTypeFromProgID = progID => Type.GetTypeFromProgID(progID);

        public static Func<Guid, Type>
            GetTypeFromCLSID = clsid => Type.GetTypeFromCLSID(clsid);

        public static Func<string, Type>
            GetTypeFromTypeName = typeName => Type.GetType(typeName);
    }
}
