/*
 * Wraps a ProcessModule to expose only its FileName, the full path of the module's file.
 * IWorkProcess.MainModule builds these through the replaceable CreateInstance delegate, which
 * wraps whatever module it is given.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class IWorkProcessModule : IfIWorkProcessModule
    {
        ProcessModule ProcessModule { get; set; }

        public IWorkProcessModule(ProcessModule module)
        {
            ProcessModule = module;
        }

        #region IfIWorkProcessModule Members

        public string FileName => ProcessModule.FileName;

        public static Func<ProcessModule, IfIWorkProcessModule> CreateInstance = module =>
            new IWorkProcessModule(module);

        #endregion
    }
}
