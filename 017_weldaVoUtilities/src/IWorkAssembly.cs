/*
 * Wraps a System.Reflection.Assembly behind IfIWorkAssembly and forwards type and
 * manifest-resource queries to it. The static Load and LoadFrom delegates load an assembly by name
 * or by file path and return it already wrapped.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Reflection;

    [ExcludeFromCodeCoverage]
    public class IWorkAssembly : IfIWorkAssembly
    {
        Assembly Assembly { get; set; }

        public IWorkAssembly(Assembly o)
        {
            Assembly = o;
        }

        #region IfIWorkAssembly Members

        public Assembly Object => Assembly;

        public Type[] GetTypes()
        {
            return Assembly.GetTypes();
        }

        public string[] GetManifestResourceNames()
        {
            return Assembly.GetManifestResourceNames();
        }

        /// <summary>
        /// Returns whatever Assembly.GetManifestResourceStream gives, which is null when no
        /// resource has that name.
        /// </summary>
        public Stream GetManifestResourceStream(string name)
        {
            return Assembly.GetManifestResourceStream(name);
        }

        public static Func<AssemblyName, IfIWorkAssembly> Load = assemblyRef => new IWorkAssembly(Assembly.Load(assemblyRef));

        public static Func<string, IfIWorkAssembly> LoadFrom = assemblyFile =>
            new IWorkAssembly(Assembly.LoadFrom(assemblyFile));

        #endregion
    }
}
