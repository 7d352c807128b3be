// Stand-in for the add-in extensibility "plus" object (the coclass brameZaensibilityClass of the add-in extensibility type
// library, part 030) that the Office add-in creates with `new` and hands to other add-ins as its COMAddIn.Object: it
// forwards each call to the sink the add-in sets (its own managed extensibility object, part 042).
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.weldaVo.WorkSiteAddinInterfacesEx;

namespace ComActivation
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ExtensibilityPlusStandIn : _brameZaensibility, brameZaensibility, brameZaensibility1
    {
        private object sink;

        public void SetSink(object source) { sink = source; }

        public void UnSetSink() { sink = null; }

        public NRTDocument GetDocumentFromPath(string strDocFilename) => (NRTDocument)Forward("GetDocumentFromPath", strDocFilename);

        public void Connect() => Forward("Connect");

        public string PreventModeSwitch() => (string)Forward("PreventModeSwitch");

        public void PreventModeSwitch2() => Forward("PreventModeSwitch2");

        public void AllowModeSwitch(string strOperationToken) => Forward("AllowModeSwitch", strOperationToken);

        public void AllowModeSwitch2() => Forward("AllowModeSwitch2");

        /// <summary>Calls the sink's method of that name; without a sink the object is not connected to an add-in.</summary>
        private object Forward(string name, params object[] args)
        {
            if (sink == null)
                throw new COMException("The extensibility object has no sink.", unchecked((int)0x80040202));
            try
            {
                foreach (MethodInfo method in sink.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (method.Name == name && method.GetParameters().Length == args.Length)
                        return method.Invoke(sink, args);
                }
                throw new MissingMethodException(sink.GetType().FullName, name);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
