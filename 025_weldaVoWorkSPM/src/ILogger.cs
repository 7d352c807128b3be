using System.Runtime.InteropServices;

namespace weldaVo.Work.SPM
{
    /// <summary>
    /// Logger the editor page gets from IObjectForScripting.Logger(); one call per level.
    /// </summary>
    [ComVisible(true), Guid("7C0D7E2B-4C55-4F0E-9B3A-1E6D2B5A9C41"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILogger
    {
        void Debug(string value);
        void Error(string value);
        void Warn(string value);
        void Info(string value);
        void Fatal(string value);
        bool isJSLogger();
    }
}
