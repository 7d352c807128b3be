/*
 * Gives script code a COM-visible ILogger whose every level writes the message unchanged to the
 * Windows debug output through OutputDebugString. No level is filtered or labelled, and nothing
 * reaches the file kept by Log. isJSLogger always returns true.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.Work.SPM
{
    [ProgId("weldaVo.Work.SPM.JSLogger"), Guid("5022724E-816F-44B8-8E27-ED00B49AE508"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class JSLogger : ILogger
    {
        #region ILogger Members

        public void Debug(string value)
        {
            NativeMethods.OutputDebugString(value);
            return;
        }

        public void Error(string value)
        {
            NativeMethods.OutputDebugString(value);
            return;
        }

        public void Warn(string value)
        {
            NativeMethods.OutputDebugString(value);
            return;
        }

        public void Info(string value)
        {
            NativeMethods.OutputDebugString(value);
            return;
        }

        public void Fatal(string value)
        {
            NativeMethods.OutputDebugString(value);
            return;
        }

        public bool isJSLogger()
        {
            return true;
        }
        #endregion
    }
}
