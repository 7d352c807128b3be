/*
 * Event data for a failed command: the command, the UI object handling it, a callback status, and
 * the exception raised. Every property is virtual, with a plain getter and setter over its field,
 * so subclasses can override any of them and a handler can replace values after construction.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Event arg for WCommandCallbackEventHandler.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("656B319F-7EDB-4257-9B83-28F1007751CB")]
    public class WCommandExceptionCallbackEventArgs : System.EventArgs
    {
        #region Local Variables
        /// <summary>
        /// The WCommand associated with the argument.
        /// </summary>
        private IWCommand _WCommand;
        /// <summary>
        /// The callback status associated with the provided command..
        /// </summary>
        private IWEnumCallbackStatusType _enumCallbackStatus;
        /// <summary>
        /// Handler object in the ICommandList
        /// </summary>
        private object _objUI;
        /// <summary>
        /// The exception returned by the command.
        /// </summary>
        private System.Exception _err;
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves all fields at their defaults: references read null and the status reads the
        /// enum's zero value.
        /// </summary>
        public WCommandExceptionCallbackEventArgs() : base()
		{ 
        }


        /// <summary>
        /// The exception comes second, before objUI and the status, so callers passing arguments by
        /// position must keep that order.
        /// </summary>
        public WCommandExceptionCallbackEventArgs(IWCommand command, System.Exception e, object objUI , IWEnumCallbackStatusType CallbackStatus)
        {
            _WCommand = command;
			_objUI = objUI;
			_enumCallbackStatus = CallbackStatus;
			_err = e;
            
        }
        #endregion

        #region New Commenter
        virtual public IWCommand IWCommand
        {
            get
            {
                return _WCommand;
            }
            set
            {
                _WCommand = value;
            }
        }

        virtual public IWEnumCallbackStatusType CommandCallbackStatus
        {
            get
            {
                return _enumCallbackStatus;
            }
            set
            {
                _enumCallbackStatus = value;
            }
        }
            
        virtual public object UI
        {
            get
            {
                return _objUI;
            }
            set
            {
                _objUI = value;
            }
        }
            /// <summary>
            /// Holds whatever exception was passed in or set later; nothing here checks it for
            /// null.
            /// </summary>
            virtual public System.Exception error
        {
            get
            {
                return _err;
            }
            set
            {
                _err = value;
            }
        }
        #endregion
    }
}
