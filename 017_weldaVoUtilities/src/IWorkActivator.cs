/*
 * Wraps Activator object creation in public static delegates that any code can reassign. They
 * create an instance by type, by type with constructor arguments, or by assembly file and type
 * name. The last returns its ObjectHandle wrapped through IWorkObjectHandle.CreateInstance.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class IWorkActivator
    {
        public static Func<Type, object>
            CreateInstance = type => Activator.CreateInstance(type);

        public static Func<Type, object[], object>
            CreateInstanceWithArgs = (type, args) => Activator.CreateInstance(type, args);

        public static Func<string, string, IfIWorkObjectHandle>
            CreateInstanceFrom = (assemblyFile, typeName) =>
                IWorkObjectHandle.CreateInstance(Activator.CreateInstanceFrom(assemblyFile, typeName));
    }
}
