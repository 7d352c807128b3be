using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Flags stored in a ulong so they match IWCommand.Status (UInt64). iwActiveCommand is 0, so
    /// OR-ing it adds nothing, and a bitwise test for it always yields 0.
    /// </summary>
    [Flags]
    [ComVisible(true)]
    public enum IWCommandStatus : ulong
    {
        iwActiveCommand = 0x00000000, // Not used yet, reserved for future use
        iwGrayedCommand = 0x00000001, // keep here
        iwDisabledCommand = 0x00000002, // Not used yet, reserved for future use
        iwCheckedCommand = 0x00000004,  // keep here
        iwUnCheckedCommand = 0x00000008,  // keep here
        iwRadioCheckedCommand = 0x00000010, // keep here
        iwDefaultCommand = 0x00000020, // keep here
        iwInactiveCommand = 0x00000040, // keep here
        iwHiddenCommand = 0x00000080, // Not used yet, reserved for future use
        iwStatusUnknownCommand = 0x00000100, // Not used yet, reserved for future use

		/// <summary>
		/// Because the active bit is 0, this value equals iwCheckedCommand, 0x04.
		/// </summary>
		iwActiveCheckedCommand = iwActiveCommand | iwCheckedCommand,  // keep here
        iwActiveHiddenCommand = iwActiveCommand | iwHiddenCommand,
        iwActiveRadioCheckedCommand = iwActiveCommand | iwRadioCheckedCommand, // keep here
        iwDefaultActiveCommand = iwDefaultCommand | iwActiveCommand, // keep here
        /// <summary>
        /// 0x20 | 0x00 | 0x04 = 0x24.
        /// </summary>
        iwDefaultActiveCheckedCommand = iwDefaultCommand | iwActiveCommand | iwCheckedCommand, //  keep here
        iwDefaultActiveRadioCheckedCommand = iwDefaultCommand | iwActiveCommand | iwRadioCheckedCommand, // keep here
        /// <summary>
        /// 0x40 | 0x04 = 0x44.
        /// </summary>
        iwInactiveCheckedCommand = iwInactiveCommand | iwCheckedCommand, // keep here
        /// <summary>
        /// 0x40 | 0x01 = 0x41.
        /// </summary>
        iwInactiveGrayedCommand = iwInactiveCommand | iwGrayedCommand, // keep here
        iwInactiveHiddenCommand = iwInactiveCommand | iwHiddenCommand, // Not used yet, reserved for future use
        iwInactiveUnCheckedCommand = iwInactiveCommand | iwUnCheckedCommand, // keep here
    }

    /// <summary>
    /// Members after iwUnknown are numbered implicitly. Inserting a member shifts every later value
    /// seen by COM clients.
    /// </summary>
    [ComVisible(true)]
    public enum IWCommandExecuteStatus : int
    {
        // Undefined State. This should NOT be used, while it's not.
        iwUnknown = 0,
        /// <summary>
        /// Implicitly 1. iwProcessing is 5, iwSucceeded 6, iwFailed 7 and iwCanceled 8.
        /// </summary>
        iwAccepted,
        iwMissingContent,
        iwNotConnected,
        iwNotSupportedEnvironment,
        // When we start processing.
        iwProcessing,
        iwSucceeded,
        // Unrecoverable Failure
        iwFailed,
        iwCanceled,
        UserCancelled = iwCanceled
    }

    /// <summary>
    /// Values are implicit and sequential, so new types go at the end to keep the existing numbers.
    /// </summary>
    [ComVisible(true)]
    public enum IWCommandType : int
    {
        iwUnknownCommand = 0,
        iwNullCommand,
        iwStandardCommand,
        iwSeparatorCommand,
        iwSubmenuCommand,
        iwGroupCommand,
        iwButtonCommand,
        iwRibbonGroupCommand, // For Ribbon only.
        iwRibbonTabCommand,
        iwRibbonDropdownCommand
    }

    /// <summary>
    /// A command also handles exceptions, because it inherits IWCmdException. The Guid and member
    /// order fix its COM identity and layout.
    /// </summary>
    [ComVisible(true)]
    [Guid("EE3E5F1E-4847-46BB-B55F-F59B6D0D6431")]
    public interface IWCommand : IWCmdException
    {
        string Name { get; set; }
        string Description { get; set; }
        IWCommandType CommandType { get; set; }
        /// <summary>
        /// Holds IWCommandStatus flags as a raw UInt64.
        /// </summary>
        UInt64 Status { get; set; }
        bool Visible { get; }
        bool Enabled { get; }
        string MenuText { get; set; }
        string KeyTip { get; set; }
        string Label { get; set; }
        string Screentip { get; set; }
        string Supertip { get; set; }

        object Icon { get; set; }
        object Picture { get; set; }
        IWEnumImageSize iMageSize { get; set; }
        string HelpFile { get; set; }
        string HelpID { get; set; }
        IWContextItems ContextItems { get; set; }
        IWCommands SubCommands { get; set; }
        bool IsUIVisible { get; set; }
        IWEnumSelectionType SelectionType { get; set; }
        Object Tag { get; set; }

        IWOptions Options { get; set; }
        /// <summary>
        /// Returned as ArrayList, so the items are untyped objects.
        /// </summary>
        ArrayList AcceptedContextItems { get; }
        ArrayList ReturnedContextItems { get; }
        /// <summary>
        /// Set while a command runs. iwUnknown (0) is the starting default.
        /// </summary>
        IWCommandExecuteStatus CommandExecuteStatus { get; set; }

        //
        // Initialize will get the distribution options first.
        //
        Int64 Initialize(IWContextItems context);

        //
        // This, in turn, does some status processing and returns to the caller.
        //
        UInt64 Update();

        //
        // This is the base implementation for dispatching the "Execute" method
        // processing queue.
        //
        Int64 Execute();

        void Clear();

        //
		// this function is used to notify the TaldeTix command that Ribbon UI object has beeen initialized
        // It is a work around for the mishandling of selection and ribbon creation in VSTO Ribbon framework.
		//
		event OnInitUICallbackHandler OnInitializeUI;
		/// <summary>
		/// Each event has a Fire_ method below, and the status passed by ref lets a handler change
		/// how the command continues.
		/// </summary>
		event PreExecuteCallbackHandler PreExecute;
        event ExecuteSucceededCallbackHandler ExecuteSucceeded;
        event ExecuteFailedCallbackHandler ExecuteFailed;
        event OnObjectsSelectedHandler OnObjectsSelected;
        event EventHandler OnCancel;
		event EventHandler OnRefresh;

        //
		// Fire the OnInitializeUI event.
		//
		void Fire_OnInitilizeUI(ref Object objUI, 
                              ref IWEnumCallbackStatusType callbackStatus);

        //
        // Fire PreExecute event.
        //
		void Fire_PreExecute(ref Object objUI,
                             ref IWEnumCallbackStatusType callbackStatus);

        //
        // Fire ExecuteSucceeded event, there are five virtual version of this event
        // the only one you'll need to over ride is the first one.
        //
		void Fire_ExecuteSucceeded(ref IWEnumCallbackStatusType callbackStatus);


        /// <summary>
        /// Several Fire_ExecuteSucceeded overloads differ only in the out value returned: a
        /// follow-up command, a command list, or a task configuration file name.
        /// </summary>
        void Fire_ExecuteSucceeded(ref Object objUI,
                                   ref IWEnumCallbackStatusType callbackStatus);

        void Fire_ExecuteSucceeded(ref Object objUI, 
                                   ref IWEnumCallbackStatusType callbackStatus,
                                   out IWCommand cmd);


        void Fire_ExecuteSucceeded(ref Object objUI, 
                                   ref IWEnumCallbackStatusType callbackStatus,
                                   out ArrayList cmdList);

        void Fire_ExecuteSucceeded(ref Object objUI, 
                                   ref IWEnumCallbackStatusType callbackStatus,
                                   out string taskConfigFile);

        //
        // Fire ExecuteFailed event.
        //
        void Fire_ExecuteFailed(Exception e, 
                                ref Object objUI,
                                ref IWEnumCallbackStatusType callbackStatus);

        //
		// Fire OnObjectsSelected event
		//
        void Fire_OnObjectsSelected(ref Object objUI,
                                    ref ArrayList objSelections,
                                    ref IWEnumCallbackStatusType callbackStatus);

        /// <summary>
        /// Same as Fire_OnObjectsSelected, but the selection is passed as IWObjects instead of an
        /// ArrayList.
        /// </summary>
        void Fire_OnObjectsSelected2(ref Object objUI,
                                    ref IWObjects objSelections,
                                    ref IWEnumCallbackStatusType callbackStatus);

        //
		// Fire OnCancel event
		//
		void Fire_OnCancel();

		//
		// Fire OnRefresh event
		//
		void Fire_OnRefresh();
    }
}
