/*
 * Event data passed to command callbacks: the command, the UI object handling it, a callback
 * status, and either a list of task commands or a task configuration file name. The task list is
 * created by the first non-null addition, so it stays null until then. TaskCommand and both
 * AddToTaskList overloads share that one list: the TaskCommand getter reads its first entry, while
 * the setter and the overloads append to it.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    #region WCommandCallbackEventArgs
    /// <summary>
    /// Event argument for WCommandCallbackEventHandler.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("BD10563F-8AD1-408C-A58C-66E89C86E4AC")]
    public class WCommandCallbackEventArgs : System.EventArgs
    {
        #region Local Variables
        private IWCommand _WCommand;
        private IWEnumCallbackStatusType _enumCallbackStatus;
        private object _objUI;
        /// <summary>
        /// Stays null until something non-null is added, so anything reading TaskList must handle
        /// null.
        /// </summary>
        private ArrayList _taskList;
        private String _taskConfigFile;
        #endregion

        /// <summary>
        /// Leaves every field at its default, so all properties read null except
        /// CommandCallbackStatus, which reads the enum's zero value.
        /// </summary>
        public WCommandCallbackEventArgs() : base()
		{
        }

        public WCommandCallbackEventArgs(IWCommand command, object objUI, IWEnumCallbackStatusType CallbackStatus)
        {
            _WCommand = command;
            _objUI = objUI;
            _enumCallbackStatus = CallbackStatus;
        }

        /// <summary>
        /// The extra cmd goes through AddToTaskList, so a null cmd leaves the task list null, while
        /// a non-null one becomes its single entry.
        /// </summary>
        public WCommandCallbackEventArgs(IWCommand command, object objUI, IWEnumCallbackStatusType CallbackStatus, IWCommand cmd)
        {
            _WCommand = command;
            _objUI = objUI;
            _enumCallbackStatus = CallbackStatus;
            AddToTaskList(cmd);
        }

        /// <summary>
        /// A null or empty cmdArrayList leaves the task list null; otherwise its elements are
        /// copied into a new list owned by this object, so later additions to the caller's list do
        /// not show here.
        /// </summary>
        public WCommandCallbackEventArgs(IWCommand command, object objUI, IWEnumCallbackStatusType CallbackStatus, ArrayList cmdArrayList)
        {
            _WCommand = command;
            _objUI = objUI;
            _enumCallbackStatus = CallbackStatus;
            AddToTaskList(cmdArrayList);
        }

        /// <summary>
        /// Only this overload sets TaskConfigFile; the task list stays null.
        /// </summary>
        public WCommandCallbackEventArgs(IWCommand command, object objUI, IWEnumCallbackStatusType CallbackStatus, string taskConfigFile)
        {
            _WCommand = command;
            _objUI = objUI;
            _enumCallbackStatus = CallbackStatus;
            _taskConfigFile = taskConfigFile;
        }

        #region New Commenter
        public IWCommand IWCommand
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

        public IWEnumCallbackStatusType CommandCallbackStatus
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

        public object UI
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
        /// The getter returns only the first entry, or null when the list is missing or empty;
        /// because of the as cast, a first entry that is not an IWCommand also reads null.
        /// </summary>
        public IWCommand TaskCommand
        {
            get
            {
                if (_taskList == null || _taskList.Count == 0)
                {
                    return null;
                }
                return _taskList[0] as IWCommand;
            }
            // Setting appends rather than replaces: assigning A and then B leaves A first, so the
            // getter still returns A. Null assignments are ignored.
            set
            {
                if (value == null)
                {
                    return;
                }
                if (_taskList == null)
                {
                    _taskList = new ArrayList();
                }
                _taskList.Add(value);
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers can change its contents; only the
        /// reference itself cannot be replaced from outside.
        /// </summary>
        public ArrayList TaskList
        {
            get
            {
                return _taskList;
            }
        }

        /// <summary>
        /// Gets or sets Configuration file name for the task
        /// </summary>
        public String TaskConfigFile
        {
            get
            {
                return _taskConfigFile;
            }
            set
            {
                _taskConfigFile = value;
            }
        }

        public void AddToTaskList(IWCommand wCommand)
        {
            if (wCommand == null)
            {
                return;
            }
            if (_taskList == null)
            {
                _taskList = new ArrayList();
            }
            _taskList.Add(wCommand);
        }

        /// <summary>
        /// Elements are added as they are, with no type check; the cast in TaskCommand then decides
        /// what reads back as a command.
        /// </summary>
        public void AddToTaskList(ArrayList cmdList)
        {
            if (cmdList == null || cmdList.Count == 0)
            {
                return;
            }
            if (_taskList == null)
            {
                _taskList = new ArrayList();
            }
            _taskList.AddRange(cmdList);
        }
        #endregion
    }
    #endregion
}
