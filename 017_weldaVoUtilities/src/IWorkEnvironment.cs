/*
 * Reads the machine name, the user name, special-folder paths and environment-variable expansion
 * from System.Environment through static delegates. ExpandEnvironmentVariables accepts any string
 * and replaces each %NAME% token in it.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class IWorkEnvironment
    {
        public static Func<string> MachineName = () => Environment.MachineName;

        public static Func<string> UserName = () => Environment.UserName;

        public static Func<Environment.SpecialFolder, string>
            GetFolderPath = folder => Environment.GetFolderPath(folder);

        public static Func<string, string>
            ExpandEnvironmentVariables = envName => Environment.ExpandEnvironmentVariables(envName);
    }
}
