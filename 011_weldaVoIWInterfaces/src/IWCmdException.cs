/*
 * Declares exception checks for web and general errors, each with an optional user message and a
 * showMessage flag that defaults to true. IWCommand inherits this contract.
 */
using System;

namespace weldaVo.IWInterfaces
{
    public interface IWCmdException
    {
        void CheckWebException(System.Net.WebException e);
        void CheckWebException(System.Net.WebException e, string userMessage, bool showMessage = true);
        /// <summary>
        /// callbackStatus is passed by ref, so the check can write an IWEnumCallbackStatusType back
        /// to the caller.
        /// </summary>
        void CheckWebException(System.Net.WebException e, ref IWEnumCallbackStatusType callbackStatus, string userMessage = null, bool showMessage = true);
        void CheckCommonException(Exception e);
        void CheckCommonException(Exception e, string userMessage, bool showMessage = true);
        /// <summary>
        /// Takes a JSON string and returns a message string.
        /// </summary>
        string GetErrorMessage(string json);
    }
}
