/*
 * Hands out the current-user, local-machine and classes-root registry roots in the process's
 * default registry view. Each call wraps the root in a new IWorkRegistryKey through
 * IWorkRegistryKey.CreateInstance.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Microsoft.Win32;

    [ExcludeFromCodeCoverage]
    public class IWorkRegistry
    {
        public static Func<IfIWorkRegistryKey>
            CurrentUser = () => IWorkRegistryKey.CreateInstance(Registry.CurrentUser);

        public static Func<IfIWorkRegistryKey>
            LocalMachine = () => IWorkRegistryKey.CreateInstance(Registry.LocalMachine);

        public static Func<IfIWorkRegistryKey>
            ClassesRoot = () => IWorkRegistryKey.CreateInstance(Registry.ClassesRoot);
    }
}
