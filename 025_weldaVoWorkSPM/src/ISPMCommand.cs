/*
 * Implements the host's ICommand interface as a COM-visible command that opens the SPM editor
 * dialog. The host must call Initialize first to hand over its ContextItems, because Execute
 * passes those same items to a new SPMEditorDialog. Only if the dialog's Initialize returns true
 * does Execute attach the OK and Cancel handlers and show the dialog. Each handler reports the
 * outcome by writing a boolean refresh flag back into the shared context items. The remaining
 * interface properties return fixed values and discard any assignment.
 */
using Com.Jaldenex.Worksite.iManExt;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Media;
using System.Reflection;

namespace weldaVo.Work.SPM
{
    /// <summary>
    /// AutoDual exposes the class's members through a dual COM interface, and DefaultMember makes
    /// Name the default property for late-bound callers.
    /// </summary>
    [ProgId("weldaVo.Work.SPM.ISPMCommand"), ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual),
    DefaultMember("Name"),
    Guid("829641A3-34DE-4E2A-85FF-D581DDFB0727")]
    public class ISPMCommand : Com.Jaldenex.Worksite.iManExt.ICommand
    {
        private string _hostURL = string.Empty;
        public static string _userID = "";
        public static string _webAddress = "";
        public static string _token = "";
        /// <summary>
        /// Set only by Initialize and shared with the dialog and both handlers; it stays null until
        /// the host calls Initialize.
        /// </summary>
        private ContextItems _contextItems;
        public ContextItems Context
        {
            get { return _contextItems; }
        }

        public void Execute()
        {
            try
            {
                Log.Debug("Enter", "ISPMCommand.Execute");
                SPMEditorDialog editorDialog = new SPMEditorDialog();
                // When the dialog's Initialize returns false, no handlers are attached and nothing
                // is shown, so no refresh flag is written.
                if (editorDialog.Initialize(_contextItems))
                {
                    editorDialog.OnOK += OnSaveChanges;
                    editorDialog.OnCancel += OnCancel;
                    editorDialog.ShowEditorDialog();
                }
            }
            catch (Exception ex)
            {
                // Any exception from building, initializing or showing the dialog is logged at
                // error level and swallowed, so the host never sees it; the exit line below is
                // still written.
                Log.Error(ex.ToString(), "ISPMCommand.Execute");
            }
            Log.Debug("Exit", "ISPMCommand.Execute");
        }

        private void OnCancel(SPMDialogEventArgs e)
        {
            Log.Debug("Enter", "ISPMCommand.OnCancel");
            _contextItems.Add(Constants.Refresh, false);
            Log.Debug("Exit", "ISPMCommand.OnCancel");
        }

        private void OnSaveChanges(SPMDialogEventArgs e)
        {
            Log.Debug("Enter", "ISPMCommand.OnSaveChanges");
            // Only the flag is recorded; the trustees and default security carried in the event
            // args are not read here.
            _contextItems.Add(Constants.Refresh, true);
            Log.Debug("Exit", "ISPMCommand.OnSaveChanges");
        }

        public void Initialize(ContextItems Context)
        {
            // The reference is stored as given, so a null context is later passed unchanged to the
            // dialog's Initialize.
            _contextItems = Context;
        }

        public void Update()
        {
        }

        /// <summary>
        /// These interface properties return constants and their setters ignore the value, so host
        /// assignments have no effect on what is read back.
        /// </summary>
        public int Accelerator
        {
            get
            {
                return -1;
            }

            set
            {
            }
        }

        public object Bitmap
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        public string HelpFile
        {
            get
            {
                return string.Empty;
            }

            set
            {
            }
        }

        public int HelpID
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public string HelpText
        {
            get
            {
                return string.Empty;
            }

            set
            {
            }
        }

        public string MenuText
        {
            get
            {
                return "SPM Editor";
            }

            set
            {
            }
        }

        public string Name
        {
            get
            {
                // Returns the same string as the ProgId, and is the member that DefaultMember
                // names.
                return "weldaVo.Work.SPM.ISPMCommand";
            }

            set
            {
            }
        }

        public int Options
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public int Status
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public Commands SubCommands
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        public string Title
        {
            get
            {
                return "SPM";
            }

            set
            {
            }
        }

        public CommandType Type
        {
            get
            {
                return CommandType.nrStandardCommand;
            }

            set
            {
            }
        }
    }
}
