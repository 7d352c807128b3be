/*
 * Status values written back through ref parameters by callbacks and exception checks;
 * iwContinueCommand is 0, so a status left at its default means continue.
 */
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    public enum IWEnumCallbackStatusType : int
    {
        iwContinueCommand = 0,
        iwExecuteCommandQueryWhenSucceeded = 1,
        iwReExecuteCommand = 2,
        iwReDisplayUI = 3,
        iwCancel = 4
    }
}
