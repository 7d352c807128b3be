using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Event Argument for the ContextItemRemovedCallbackHandler.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("FF85627C-C7A8-4416-8401-39FB4A0F6000")]
    public class ContextItemRemovedCallback : System.EventArgs
    {
        #region Local Variables

        /// <summary>
        /// The name, value and reason are fixed at construction and are read-only afterwards;
        /// unlike the before-remove args, there is no Cancel.
        /// </summary>
        private String _name;
        private Object _objValue;
        private IWEnumRemoveContextItemReason _reason;

        #endregion

        #region Constructor
        
        /// <summary>
        /// Creates a new instance of <see cref="T:ContextItemRemovedCallback"/>.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="reason"></param>
        public ContextItemRemovedCallback(String name, Object value, IWEnumRemoveContextItemReason reason)
        {
            _name = name;
            _objValue = value;
            _reason = reason;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of the context item being removed.
        /// </summary>
        public String Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the value of the context item being removed.
        /// </summary>
        public Object Value
        {
            get
            {
                return _objValue;
            }
        }

        /// <summary>
        /// Gets the reason for the context item being removed.
        /// </summary>
        public IWEnumRemoveContextItemReason Reason
        {
            get
            {
                return _reason;
            }
        }

        #endregion
    }
}
