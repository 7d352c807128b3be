/*
 * A COM-visible command that runs the fixed-format save-as dialog and reports the outcome through
 * the host's context items. Initialize stores the context. Execute reads the title, application
 * type, selected document and any prior save option, and loads saved preferences from the registry
 * into a SaveAsFixedFormatDlg before showing it. It then writes the result into the context and
 * stores the preferences again. Only Options, Status and Type keep assigned values, and Execute
 * traces and swallows errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

using Com.Jaldenex.Worksite.iManExt;

using Microsoft.Win32;
using Jaldenex.Worksite.Common;
using iManExtInterfaces;
using System.Diagnostics;

namespace obdaDex
{
    [Guid("6A36FE30-DB5B-47b2-9843-60B7B4ECB9C6")]
    [ComVisible(true)]
    [ProgId("obdaDex.SaveAsFixedFormatDocCommand")]
    public class SaveAsFixedFormatDocCommand : ICommand
    {
        #region ICommand Members

        /// <summary>
        /// This value is fixed and assignments are ignored. Bitmap, HelpFile, HelpID, HelpText,
        /// MenuText, Name, SubCommands and Title behave the same way.
        /// </summary>
        public int Accelerator
        {
            get
            {
                return 0;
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

        public Com.Jaldenex.Worksite.iManExt.ContextItems Context
        {

            get { return contextItems; }
        }

        public void Execute()
        {
            try
            {
                // Cleared at the start so an option from an earlier Execute is never reused.
                _enumSaveAsOption = SaveAsDisposition.saveAsOptionInvalid;

                /* Retrieve data from context */
                long ulParentWindowHandle = (long)GetContextValue(contextItems, "ParentWindow", (Int64)0);
                bool bEnableNewVersion = true;
                bool bEnableNewDocument = true;
                // Each read falls back to its default when the item is missing or the lookup
                // throws. Both buttons therefore stay enabled unless the context says otherwise.
                bEnableNewVersion = (bool)GetContextValue(contextItems, WSContextItems.g_bstrCheckInEnableNewVersion, true);
                bEnableNewDocument = (bool)GetContextValue(contextItems, WSContextItems.g_bstrCheckInEnableNewDocument, true);
                string strTitle = "";
                strTitle = (string)GetContextValue(contextItems, "iManExt.SetWindowTitle", "");
                ExportApplicationType applicationName = (ExportApplicationType)GetContextValue(contextItems, "ApplicationName", (ExportApplicationType)ExportApplicationType.enUNDEFINED);
                // Without a known application type there is no options control to show. The
                // command stops here, writes nothing to the context and stores no preferences.
                if (applicationName == ExportApplicationType.enUNDEFINED)
                {
                    System.Windows.Forms.MessageBox.Show("UnKnown Application. Application ID passed is Incorrect. PreDefined Worksite Application ID needs to be passed ");
                    return;
                }

                // Get only one document
                Com.Jaldenex.WorkSite.weldaVo.NRTDocument currentDocument = null;
                object[] retDocumentArray = GetContextArrayValue(contextItems, "SelectedNRTDocuments");
                // The length is computed from the array bounds, and an empty or missing array
                // leaves currentDocument null.
                if (retDocumentArray != null && (retDocumentArray.GetUpperBound(0) - retDocumentArray.GetLowerBound(0) + 1) > 0)
                {
                    // Only the first selected document is used.
                    currentDocument = (Com.Jaldenex.WorkSite.weldaVo.NRTDocument)retDocumentArray[0];
                }
                string docId = "";
                string docVersion = "";
                string description = "";
                string database = "";
                if (currentDocument != null)
                {                    
                    Int64 lID = currentDocument.Number;
                    // Negative numbers get an MH_ prefix and lose their sign, so -42 becomes
                    // "MH_42" while 42 stays "42".
                    if (lID < 0)
                    {
                        StringBuilder builder = new StringBuilder();
                        lID = -lID;
                        builder.AppendFormat("MH_{0}", lID);
                        docId = builder.ToString();
                    }
                    else
                    {
                        docId = lID.ToString();
                    }
                    docVersion = currentDocument.Version.ToString();
                    description = currentDocument.Description;
                    database = currentDocument.Database.Name;
                }
                else
                {
                    // With no selected document, only the description can be prefilled, taken from
                    // the import context item.
                    description = (string)GetContextValue(contextItems, "IManExt.Import.DocDescription", "");
                }
                /* Retrieve data from context */
                SaveAsDisposition saveAsOptionContext ;
                saveAsOptionContext = (SaveAsDisposition)GetContextValue(contextItems, WSContextItems.g_bstrSaveAsOptionCmdSaveAsOption, SaveAsDisposition.saveAsOptionInvalid);
                // An option already in the context overrides the default. Otherwise the dialog
                // starts at saveAsOptionNew.
                if (saveAsOptionContext != SaveAsDisposition.saveAsOptionInvalid)
                {
                    _enumSaveAsOption = saveAsOptionContext;
                }
                object ActiveDocument = GetContextValue(contextItems, "ActiveDocument");
                ExportCommonOptionsDataAccess commonOptionRegistry = new ExportCommonOptionsDataAccess();
                ISaveAsOptionsDlg saveAsOptionDialog = new SaveAsFixedFormatDlg();
                // The dialog implements ICommonOptions, so the saved preferences load straight
                // into it before it is shown.
                commonOptionRegistry.GetOptions(saveAsOptionDialog);
                saveAsOptionDialog.EnableNewDocument = bEnableNewDocument;
                saveAsOptionDialog.EnableNewVersion = bEnableNewVersion;
                saveAsOptionDialog.Database = database;
                saveAsOptionDialog.Description = description;
                saveAsOptionDialog.Number = docId;
                if (_enumSaveAsOption != SaveAsDisposition.saveAsOptionInvalid)
                {
                    saveAsOptionDialog.SaveAsOption = _enumSaveAsOption;
                }
                else
                {
                    saveAsOptionDialog.SaveAsOption = SaveAsDisposition.saveAsOptionNew;
                }
                saveAsOptionDialog.Version = docVersion;
                /* Graphic user interface */
                saveAsOptionDialog.Title = strTitle;
                saveAsOptionDialog.ActiveDocument = ActiveDocument;
                saveAsOptionDialog.ApplicationType = applicationName;
                /* Graphic user interface */

                saveAsOptionDialog.Show(0);
                // Show sets saveAsOptionInvalid on cancel, or when the application type has no
                // options control.
                _enumSaveAsOption = saveAsOptionDialog.SaveAsOption;

                /* Write the result into context */
                if (_enumSaveAsOption != SaveAsDisposition.saveAsOptionInvalid)
                {
                    // On success the context receives three items: the disposition, the export
                    // parameters chosen in the dialog, and the relate flag.
                    IExportAsFixedFormatParams exportParams = saveAsOptionDialog.GetExportParameters();
                    contextItems.Add(WSContextItems.g_bstrSaveAsOptionCmdSaveAsOption, _enumSaveAsOption);
                    contextItems.Add("ExportAsFixedParams", exportParams);
                    ISaveAsDocumentOptions cmdSaveAsOption = saveAsOptionDialog;
                    contextItems.Add("ExportAsFixedRelate", cmdSaveAsOption.Relate);
                }
                else
                {
                    // Any earlier option is removed before the invalid value is added, so the
                    // context ends in the cancelled state. The preferences are stored in both
                    // branches, including the values loaded at the start.
                    contextItems.Remove(WSContextItems.g_bstrSaveAsOptionCmdSaveAsOption);
                    contextItems.Add(WSContextItems.g_bstrSaveAsOptionCmdSaveAsOption, _enumSaveAsOption);
                }
                /* Write the result into context */

                commonOptionRegistry.StoreOptions(saveAsOptionDialog);
            }
            catch
            {
                // Any failure is only traced, so the host sees Execute return normally.
                Trace.WriteLine("Exception occurred");
            }
        }

        public string HelpFile
        {
            get
            {
                return null;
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
                return null;
            }
            set
            {
            }
        }

        public void Initialize(ContextItems Context)
        {
            try
            {
                // This only stores the context, and Execute depends on it having been called
                // first.
                contextItems = Context;

            }
            catch
            {
                return;
            }

        }

        public string MenuText
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public string Name
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public int Options
        {
            get
            {
                return commandOptions;
            }
            set
            {
                commandOptions = value;
            }
        }

        public int Status
        {
            get
            {
                return commandStatus;
            }
            set
            {
                commandStatus = value;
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
                return null;
            }
            set
            {
            }
        }

        public Com.Jaldenex.Worksite.iManExt.CommandType Type
        {
            get
            {
                return m_enCommandType;
            }
            set
            {
                m_enCommandType = value;
            }
        }

        public void Update()
        {
        }

        #endregion

        #region private methods 
        /// <summary>
        /// Lookup failures become null instead of propagating.
        /// </summary>
        private object GetContextValue(ContextItems contextItems, string name)
        {
            object retValue = null;
            try
            {
                retValue = contextItems.Item(name);
            }
            catch
            {
                retValue = null;
            }
            return retValue;                
        }

        private object[] GetContextArrayValue(ContextItems contextItems, string name)
        {
            object[] retValue = null;
            try
            {
                // The cast is inside the try, so a non-array item also yields null.
                retValue = (object[])contextItems.Item(name);
            }
            catch
            {
                retValue = null;
            }
            return retValue;                
        }

        /// <summary>
        /// Both a null stored value and a missing item give the default. The result is returned as
        /// object, and callers unbox it to the type they expect.
        /// </summary>
        private object GetContextValue(ContextItems contextItems, string name, object defaultvalue)
        {
            object retValue = GetContextValue(contextItems, name);
            if (retValue == null)
            {
                retValue = defaultvalue;
            }
            return retValue;
        }
        #endregion

        #region private data members 
		/// <summary>
		/// Type returns this until the host assigns another value.
		/// </summary>
		CommandType m_enCommandType = CommandType.ciCommandTypeSingleDocument;

        ContextItems contextItems;
        int commandStatus;
        int commandOptions = (int)CommandOptions.ciCommandOptionsNone;

        /// <summary>
        /// Holds the disposition during Execute: first the context value, then the dialog's result.
        /// </summary>
        SaveAsDisposition _enumSaveAsOption;
        #endregion
    }

}
