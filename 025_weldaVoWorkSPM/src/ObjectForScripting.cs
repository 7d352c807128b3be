using System;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;

namespace weldaVo.Work.SPM
{
    /// <summary>
    /// COM object exposed to the dialog's script; input is passed in as JSON and the result comes
    /// back through OutputParameters.
    /// </summary>
    [ProgId("weldaVo.Work.SPM.ObjectForScripting"), Guid("02404377-5F05-4CEB-AD82-2D80693CF92F"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ObjectForScripting : IObjectForScripting
    {
        #region IObjectForScripting Members
        string _inputParameters = string.Empty;
        public ILogger Logger()
        {
            return new JSLogger();
        }

        public String InputParameters
        {
            set
            {
                _inputParameters = value;
            }
            get
            {
                return _inputParameters;
            }

        }

        /// <summary>
        /// Empty JSON object until script sets a result.
        /// </summary>
        object _returnParameters = "{}";
        /// <summary>
        /// Setting the output also requests that the dialog close, so script must set it last, and
        /// only once.
        /// </summary>
        public object OutputParameters { get { return _returnParameters; } set { _returnParameters = value; Close(); } }

        // This protocol defines a delegate that represents the event.
        public delegate void CloseRequest(object source, System.EventArgs e);
        // Declare the event.
        public event CloseRequest CloseRequestHandler;

        /// <summary>
        /// Raises CloseRequestHandler; nothing happens if no handler is attached.
        /// </summary>
        public void Close()
        {
            CloseRequested();
        }

        // Wrap event invocations into a protected virtual method
        // to allow derived classes to override the event invocation behavior
        protected virtual void CloseRequested()
        {
            // Raise the event by using the () operator.
            if (CloseRequestHandler != null)
                CloseRequestHandler(this, new EventArgs());
        }
        #endregion
    }
}
