using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Event Argument for the ContextItemBeforeRemoveCallbackHandler.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("34D42F3E-FED1-4548-BE88-E718A56A02FC")]
    public class ContextItemBeforeRemoveCallback : System.EventArgs
    {
        #region Local Variables

        /// <summary>
        /// The name, value and reason are fixed at construction; only Cancel can change afterwards.
        /// </summary>
        private String _name;
        private Object _objValue;
        private IWEnumRemoveContextItemReason _reason;
        /// <summary>
        /// Starts false, so removal goes ahead unless a handler sets Cancel to true.
        /// </summary>
        private Boolean _cancel;

        #endregion

        #region Constructor
        
        /// <summary>
        /// Creates a new instance of <see cref="T:ContextItemBeforeRemoveCallback"/>.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="reason"></param>
        public ContextItemBeforeRemoveCallback(String name, Object value, IWEnumRemoveContextItemReason reason)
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

        /// <summary>
        /// Gets or sets whether the removal of the context item should be cancelled.
        /// </summary>
        public Boolean Cancel
        {
            get
            {
                return _cancel;
            }
            set
            {
                _cancel = value;
            }
        }

        #endregion
    }
}
