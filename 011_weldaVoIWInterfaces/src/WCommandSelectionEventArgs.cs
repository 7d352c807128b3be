/*
 * Event data for a selection change in a command list: the command, the UI object, a callback
 * status, and the selection. The selection arrives in one of two forms, an ArrayList or an
 * IWObjects collection, and each constructor fills only one of them, so a handler should check
 * both SelectedObjects and SelectedWObjects. All properties are virtual and settable.
 */
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Arguments for SelectionChanged event of ICommandList.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("EE5BB1EA-BC62-40B3-AECC-53F89D2F291C")]
    public class WCommandSelectionEventArgs : System.EventArgs
    {
        #region "Local Variables"
        /// <summary>
        /// Selected IWCommand
        /// </summary>
        private IWCommand _WCommand;

        /// <summary>
        /// Command callback status
        /// </summary>
        private IWEnumCallbackStatusType _enumCallbackStatus;

        /// <summary>
        /// Handler object in Command List
        /// </summary>
        private object _objUI;

        /// <summary>
        /// Set only by the ArrayList constructor; it stays null when the IWObjects constructor is
        /// used.
        /// </summary>
        private System.Collections.ArrayList _selectedObjects;
        /// <summary>
        /// The IWObjects counterpart of the field above; no constructor sets both.
        /// </summary>
        private IWObjects _selectedWObjects;
        #endregion

        /// <summary>
        /// Leaves every field at its default, so both selection forms read null.
        /// </summary>
        public WCommandSelectionEventArgs() : base()
        {
            
        }

        /// <summary>
        /// Stores the caller's list reference itself, so later changes to that list show through
        /// SelectedObjects.
        /// </summary>
        public WCommandSelectionEventArgs(IWCommand command, object objUI, System.Collections.ArrayList objSelections, IWEnumCallbackStatusType CallbackStatus)
        {
            _WCommand = command;
            _objUI = objUI;
            _selectedObjects = objSelections;
            _enumCallbackStatus = CallbackStatus;
        }

        public WCommandSelectionEventArgs(IWCommand command, object objUI, IWObjects objSelections, IWEnumCallbackStatusType CallbackStatus)
        {
            _WCommand = command;
            _objUI = objUI;
            _selectedWObjects = objSelections;
            _enumCallbackStatus = CallbackStatus;
        }

        #region "New Commenter"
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

        virtual public System.Collections.ArrayList SelectedObjects


        {
            get
            {
                return _selectedObjects;
            }
            set
            {
                _selectedObjects = value;
            }
        }

          
        /// <summary>
        /// Setting this does not clear SelectedObjects, so both forms can end up set at once
        /// through the setters.
        /// </summary>
        virtual public IWObjects SelectedWObjects
        {
            get
            {
                return _selectedWObjects;
            }
            set
            {
                _selectedWObjects = value;
            }
        }
        #endregion
    }
}
