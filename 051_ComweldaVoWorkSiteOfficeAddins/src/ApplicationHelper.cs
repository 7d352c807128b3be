/*
 * Connects an add-in to whichever Office host loaded it (Word, Excel or PowerPoint) and forwards
 * the add-in's file, save, print, link and lifecycle requests to that host. The constructor sorts
 * the host object into one of three typed fields. SetupAppConnector then creates a matching
 * connector through AddinsFactory and hooks it to the host's events. After that, most methods test
 * the connectors in Word, Excel, PowerPoint order and delegate to the first non-null one, while
 * others read the interop objects directly. OnDisconnection tells each connector to disconnect,
 * releases the host COM objects and clears the connectors, so connector-based calls made before
 * setup or after teardown fall back to fixed defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using System.Globalization;
using System.Threading;
using Com.weldaVo.WorkSiteAddinInterfaces;
using System.Resources;
using System.Reflection;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Keeps the host application and its connector in paired fields: an application field is set
    /// by the constructor, and its connector is set only by SetupAppConnector. Some members branch
    /// on the application fields and others on the connector fields, so the two groups can disagree
    /// when setup has not run or has failed.
    /// </summary>
    internal class ApplicationHelper
    {
        #region Enclosed Class Variables

        // Office Applications
        private Word.Application wordApplication = null;
        /// <summary>
        /// Set only when the host object passed to the constructor is an Excel application; it
        /// stays null for Word and PowerPoint hosts.
        /// </summary>
        private Excel.Application excelApplication = null;
        /// <summary>
        /// Set only when the host object is a PowerPoint application; PowerPoint returns
        /// MsoTriState rather than bool for its flags, so code reading it converts with comparisons
        /// against msoTrue.
        /// </summary>
        private PowerPoint.Application powerPointApplication = null;

        /// <summary>
        /// Connector for a Word host, created in SetupWordConnector; it is null before
        /// SetupAppConnector runs and again after OnDisconnection.
        /// </summary>
        ConnectWord _ConnectWord = null;
        /// <summary>
        /// Connector for an Excel host; it gets DisableEventsIfEmbedded set before its connection
        /// is established.
        /// </summary>
        ConnectExcel _ConnectExcel = null;
        /// <summary>
        /// Connector for a PowerPoint host; like the other two, it is cleared by OnDisconnection.
        /// </summary>
        ConnectPowerPoint _ConnectPowerPoint = null;
        /// <summary>
        /// Holds the command manager last passed to SetupAppConnector; the per-host connectors
        /// receive the same manager through the factory.
        /// </summary>
        WSCommandManager _wsCmdMgr;

        /// <summary>
        /// This constant string is the the extension to be mentioned in
        /// the exported fixed format save as file by diferent WS2007 Office Applications 
        /// </summary>
        private const string EXTENSION_PDF = "pdf";

        /// <summary>
        /// This index is the save as type index in the array returned for different
        /// Office Applications telling about the fixed format save as file
        /// </summary>
        private const int PDFSAVEFORMAT_INDEX = 0;
        #endregion

        #region Constructors

        /// <summary>
        /// Classifies the host immediately, so the Is*Available properties and the direct interop
        /// methods work right after construction, before any connector exists. Because
        /// InitializeApplication is virtual and is called from here, an override in a derived class
        /// runs before that class's own constructor body.
        /// </summary>
        public ApplicationHelper(object application)
        {
            // Every later dispatch depends on which application field this call fills in.
            InitializeApplication(application);
        }

        #endregion

        #region Connection funtions

        /// <summary>
        /// Tries all three type checks rather than stopping at the first match; an object of none
        /// of these types leaves every field null, so each Is*Available property reports false.
        /// </summary>
        protected virtual void InitializeApplication(object application)
        {
            // Each initializer tests its own type independently of the other two.
            InitializeWordApplication(application);
            InitializeExcelApplication(application);
            InitializePowerPointApplication(application);
        }

        /// <summary>
        /// The `as` cast after a successful `is` test cannot yield null, so the field is assigned a
        /// live reference whenever the check passes.
        /// </summary>
        protected virtual void InitializeWordApplication(object application)
        {
            // A non-Word object leaves wordApplication unchanged, which is null from the field
            // initializer.
            if (application is Word.Application)
            {
                wordApplication = application as Word.Application;
            }
        }

        /// <summary>
        /// Same pattern as the Word initializer, for Excel.
        /// </summary>
        protected virtual void InitializeExcelApplication(object application)
        {
            if (application is Excel.Application)
            {
                excelApplication = application as Excel.Application;
            }
        }

        /// <summary>
        /// Same pattern as the Word initializer, for PowerPoint.
        /// </summary>
        protected virtual void InitializePowerPointApplication(object application)
        {
            if (application is PowerPoint.Application)
            {
                powerPointApplication = application as PowerPoint.Application;
            }
        }

        /// <summary>
        /// 1 => EN_US culture && MUI_Excel && MUI_Office installed, since the localized Excel MUI Version property returns error
        /// 2 => other culture && MUI_Excel && MUI_Office installed, since the localized Excel MUI Version property returns error
        /// 3 => other culture && MUI_Excel && No MUI_Office installed
        /// 4 => any culture && No MUI_Excel && any MUI_Office installed
        /// </summary>
        /// <returns>Whether it is okay to perform MUI checking</returns>
        internal virtual bool checkIfMUIinstalledForNon_EN_US_CultureInExcel()
        {
            // Starts as true, so every path that neither hits the specific COM error nor a non-COM
            // exception reports that the check may proceed.
            bool initiateMUICheck = true;

            // Word and PowerPoint hosts skip the probe entirely and get true.
            if (excelApplication != null)
            {
                // Issue 50703-50704: Undefined name Error when opening Excel 2007 MUI in other languages.
                CultureInfo liveCulture = Thread.CurrentThread.CurrentCulture;
                // The culture name is compared exactly, so any culture other than en-US, including
                // en-GB, goes through the Version probe below.
                if (liveCulture.Name != "en-US")
                {
                    // Reading excelApplication.Version is used purely as a probe; the value itself
                    // is discarded and only whether the read throws matters.
                    try
                    {
                        //case 1: English MUI Excel, Fails in all culture settings due to 
                        //runtime error encountered while Fetching 'Version' Property.
                        //case 2: local MUI Excel, LP.Name is our local culture. In all other culture settings. Data of case 2 provide error in strange way,
                        //due to invalid casting while Fetching 'Version' Property.
                        string excelVersion = excelApplication.Version;
                    }
                    catch (COMException COMExceptionObject)
                    {
                        // Only this one error code turns the check off and shows the warning; a
                        // COMException with any other code is swallowed and leaves
                        // initiateMUICheck true.
                        if (COMExceptionObject.ErrorCode == -2147319784) // CURRENT_CULTURE != installed MUI
                        {
                            initiateMUICheck = false;
                            //Issue 68234 - Proper warning message to notify you that the WorkSite Addin will not work for Excel MUI in Other cultures.
                            string msg = LocalizableResources.XL_MUI_WARNING.Replace("\\n", Environment.NewLine).Replace("%1",
                                          liveCulture.DisplayName);
                            // The warning text comes from resources, with literal "\n" sequences
                            // replaced by real line breaks and %1 replaced by the culture's
                            // display name, for example "French (France)".
                            MessageBox.Show(msg, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    catch (Exception Except)
                    {
                        // Any non-COM failure also disables the check, but unlike the COM case it
                        // is logged and shown with the exception type, message and full stack
                        // trace.
                        initiateMUICheck = false;
                        // Logged before the dialog appears, so the record exists even if the user
                        // leaves the dialog open.
                        LogHelper.PublishException(ExceptionType.Error, Except, string.Empty);
                        // The themed scope wraps only the dialog, so the message box is drawn with
                        // visual styles and the scope ends when it closes.
                        using (new EnableThemingInScope(true))
                        {
                            string wmsg = LocalizableResources.ERROR_VERSIONPROPERTY;
                            // The dialog receives a localized headline, the exception type and
                            // message as details, and the complete stack trace.
                            WSMessageBox.Show(wmsg, Except.GetType().ToString() + Environment.NewLine + Except.Message, ExceptionHelper.GetCompleteStackTrace(Except));
                        }
                    }
                }// if (liveCulture.Name != "en-US")
            }//if (excelApplication != null)
            // Example: on an Excel host under de-DE, if the Version read throws a COMException
            // with the matched code, the user sees the warning and the caller gets false.
            return initiateMUICheck;
        }//checkIfMUIinstalledForNon_EN_US_Culture()

        /// <summary>
        /// Must run before any connector-based member is used; until it does, those members return
        /// their no-connector defaults, such as true from FileReadOnly or null from GetActiveFile.
        /// </summary>
        public virtual void SetupAppConnector(WSCommandManager commandManager)
        {
            // The manager is stored before the connectors are built, so it is kept even if every
            // connector setup fails.
            _wsCmdMgr = commandManager;
            // The three setups run in a fixed order, and each catches its own exceptions, so a
            // failure for one host cannot stop the others.
            SetupWordConnector(commandManager);
            SetupExcelConnector(commandManager);
            SetupPowerPointConnector(commandManager);
        }

        /// <summary>
        /// Setting up the Word Connection Point to receive events from Word Application
        /// </summary>
        protected virtual void SetupWordConnector(WSCommandManager commandManager)
        {
            // Any exception from the factory or from SetupConnection is logged and reported here
            // instead of reaching SetupAppConnector.
            try
            {
                // Word Application - connect to the events being fired by it (if available)
                if (wordApplication != null)
                {
                    // The connector is assigned before SetupConnection runs, so if SetupConnection
                    // throws, _ConnectWord stays non-null and later dispatch methods still route
                    // to it.
                    _ConnectWord = AddinsFactory.NewConnectWord(commandManager);
                    // Hooks the connector to the Word application so it can receive that
                    // application's events.
                    _ConnectWord.SetupConnection(wordApplication);
                }
            }
            catch (System.Exception Except)
            {
                // The error is logged first, then shown to the user.
                LogHelper.PublishException(ExceptionType.Error, Except, string.Empty);
                using (new EnableThemingInScope(true))
                {

                    // The %1 placeholder in the connection-point error text is replaced with the
                    // host's Name, as reported by the application object.
                    string errorInfo = LocalizableResources.ERROR_CONNECTIONPOINT.Replace("%1", wordApplication.Name);

                    // The dialog shows the headline plus a newline, the exception type and
                    // message, and the full stack trace, the same layout the other connector
                    // setups use.
                    WSMessageBox.Show(errorInfo + Environment.NewLine,
                           Except.GetType().ToString() + Environment.NewLine +
                           Except.Message, ExceptionHelper.GetCompleteStackTrace(Except));
                }
            }
        }

        /// <summary>
        /// Setting up the Excel Connection Point to receive events from Excel Application
        /// </summary>
        protected virtual void SetupExcelConnector(WSCommandManager commandManager)
        {
            // Mirrors SetupWordConnector, adding one flag that must be set before the connection
            // exists.
            try
            {
                if (excelApplication != null)
                {
                    // As with Word, the connector field is filled before SetupConnection, so a
                    // failed connection still leaves a non-null _ConnectExcel.
                    _ConnectExcel = AddinsFactory.NewConnectExcel(commandManager);
                    // Set before SetupConnection so that the event suppression for embedded
                    // workbooks is already in effect when the connection is made.
                    _ConnectExcel.DisableEventsIfEmbedded = true; //PR_7_4_2_10 - Prints dummy prints in Micro Edition.
                    // Events start arriving only after this call, which is why the flag above
                    // comes first.
                    _ConnectExcel.SetupConnection(excelApplication);
                }
            }
            catch (System.Exception Except)
            {
                // Logged, then reported with the host name substituted into the connection error
                // text.
                LogHelper.PublishException(ExceptionType.Error, Except, string.Empty);
                using (new EnableThemingInScope(true))
                {

                    // The host name for the message is read from excelApplication inside the catch
                    // block.
                    string errorInfo = LocalizableResources.ERROR_CONNECTIONPOINT.Replace("%1", excelApplication.Name);

                    // Same dialog layout as the Word and PowerPoint handlers.
                    WSMessageBox.Show(errorInfo + Environment.NewLine,
                           Except.GetType().ToString() + Environment.NewLine +
                           Except.Message, ExceptionHelper.GetCompleteStackTrace(Except));
                }
            }
        }

        /// <summary>
        /// Setting up the PowerPoint Connection Point to receive events from PowerPoint Application
        /// </summary>
        protected virtual void SetupPowerPointConnector(WSCommandManager commandManager)
        {
            // Mirrors SetupWordConnector for a PowerPoint host.
            try
            {
                if (powerPointApplication != null)
                {
                    // Assigned before SetupConnection, so a connection failure still leaves the
                    // connector in place for dispatch.
                    _ConnectPowerPoint = AddinsFactory.NewConnectPowerPoint(commandManager);
                    // Hooks the connector to the PowerPoint application's events.
                    _ConnectPowerPoint.SetupConnection(powerPointApplication);
                }
            }
            catch (System.Exception Except)
            {
                // Logged before the dialog appears.
                LogHelper.PublishException(ExceptionType.Error, Except, string.Empty);
                using (new EnableThemingInScope(true))
                {

                    // The PowerPoint application's Name fills %1 in the connection error text.
                    string errorInfo = LocalizableResources.ERROR_CONNECTIONPOINT.Replace("%1", powerPointApplication.Name);
                    // Same three-part dialog as the other connector handlers.
                    WSMessageBox.Show(errorInfo + Environment.NewLine,
                           Except.GetType().ToString() + Environment.NewLine +
                           Except.Message, ExceptionHelper.GetCompleteStackTrace(Except));

                }
            }
        }

        #endregion

        /// <summary>
        /// This will notify our Add-in for Application's Startup being complete
        /// </summary>
        internal virtual void OnApplicatoinStartup()
        {
            // Only Word connectors receive a startup-complete notice; Excel and PowerPoint hosts
            // make this call a no-op.
            if (_ConnectWord != null && wordApplication != null)
            {
                // Both checks must pass, so calling this before SetupAppConnector does nothing.
                _ConnectWord.OnStartupComplete();
            }
        }

        #region Object Release Functions

        /// <summary>
        /// Release object un-conditionally by setting to zero the ref counters for the object
        /// </summary>
        /// <param name="o">object to be released</param>
        internal virtual void RecursiveComRelease(object o)
        {
            // Marshal.ReleaseComObject returns the runtime callable wrapper's remaining reference
            // count, so looping until it reaches 0 drops every reference the process holds through
            // this wrapper. Any other managed variable that still points to the same wrapper
            // becomes unusable afterwards.
            try
            {
                // A null argument skips the release loop and returns quietly.
                if (o != null)
                {
                    while (Marshal.ReleaseComObject(o) > 0) ;
                }
            }
            catch { }
            finally
            {
                // This clears only the local parameter; the caller's own variable or field still
                // holds the released wrapper.
                o = null;
            }
        }

        #endregion




        #region Disconnection functions

        /// <summary>
        /// Teardown order matters: connectors are told to disconnect while the host objects are
        /// still valid, then the host objects are released, and the connector fields are cleared
        /// last.
        /// </summary>
        internal virtual void OnDisconnection()
        {
            // Each connector is notified independently, so all connectors that exist get the call.
            if (_ConnectWord != null)
            {
                _ConnectWord.OnDisconnection();
            }

            if (_ConnectExcel != null)
            {
                _ConnectExcel.OnDisconnection();
            }

            if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.OnDisconnection();
            }

            // Call ComRelease for objects (to kill the COM server)
            ComRelease(wordApplication);
            // Excel is released completely with the counting loop, while Word and PowerPoint go
            // through ComRelease, which delegates to a connector.
            RecursiveComRelease(excelApplication);
            // ComRelease finds its connector through the _Connect fields, so these release calls
            // must stay above the lines that null those fields, or they would do nothing.
            ComRelease(powerPointApplication);

            // GC the COM connectors
            _ConnectWord = null;
            // Clearing the connectors returns every connector-based member to its no-connector
            // default.
            _ConnectExcel = null;
            // After this line, GetActiveFile returns null and FileReadOnly returns true until
            // SetupAppConnector runs again.
            _ConnectPowerPoint = null;
        }

        #endregion

        //WorkSiteAddin GET/SET properties functions
        internal bool IsWordAvailable
        {
            // Reflects only the constructor's classification, not whether a connector was set up.
            get
            {
                if (wordApplication == null)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// True only for an Excel host; it is read from the application field and does not depend
        /// on SetupAppConnector.
        /// </summary>
        internal bool IsExcelAvailable
        {
            get
            {
                if (excelApplication == null)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// True only for a PowerPoint host.
        /// </summary>
        internal bool IsPowerPointAvailable
        {
            get
            {
                if (powerPointApplication == null)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Asks the first non-null connector, in Word, Excel, PowerPoint order; with no connector
        /// the file is treated as read-only.
        /// </summary>
        internal virtual bool FileReadOnly(string filename)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.FileReadOnly(filename);
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.FileReadOnly(filename);
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.FileReadOnly(filename);
            }
            // This default of true keeps callers from writing when no connector can answer.
            return true;
        }

        /// <summary>
        /// Returns the host's active Document, Workbook or Presentation typed as object; callers
        /// must cast to the type that matches the host.
        /// </summary>
        internal virtual object GetActiveFile()
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.GetActiveDocument;
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.GetActiveWorkbook;
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.GetActivePresentation;
            }
            // Null means no connector exists, not necessarily that no file is open.
            return null;
        }

        /// <summary>
        /// Looks up an open file by name through the host's connector; null when no connector
        /// exists.
        /// </summary>
        internal virtual object GetOfficeObjectByFileName(string fileName)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.GetOfficeObjectByFileName(fileName);
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.GetOfficeObjectByFileName(fileName);
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.GetOfficeObjectByFileName(fileName);
            }
            return null;
        }

        /// <summary>
        /// Delegates the release to the first non-null connector; with no connector, the object is
        /// not released at all.
        /// </summary>
        internal virtual void ComRelease(object o)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.ComRelease(o);
            }
            else if (_ConnectExcel != null)
            {
                _ConnectExcel.ComRelease(o);
            }
            else if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.ComRelease(o);
            }
        }

        /// <summary>
        /// Returns the connector's result for enabling save on the active file, or 0 when no
        /// connector exists.
        /// </summary>
        internal virtual int EnableSaveActiveFile()
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.EnableSaveActiveDocument();
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.EnableSaveActiveWorkbook();
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.EnableSaveActivePresentation();
            }
            return 0;
        }

        /// <summary>
        /// Unlike most dispatchers, this calls every non-null connector in turn. All of them share
        /// the same CancelDefault by reference, so a later connector sees the value an earlier one
        /// left.
        /// </summary>
        internal virtual void OpenFileInApplication(IWSFiles saFiles, EnumFileOpenType wsOpenType, ref bool CancelDefault)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.OpenFiles(saFiles, wsOpenType, ref CancelDefault);
            }
            if (_ConnectExcel != null)
            {
                _ConnectExcel.OpenFiles(saFiles, wsOpenType, ref CancelDefault);
            }
            if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.OpenFiles(saFiles, wsOpenType, ref CancelDefault);
            }
        }

        /// <summary>
        /// Reads the active file's format straight from the interop objects, so it works even
        /// before SetupAppConnector; it returns 0 when the active file cannot be reached.
        /// </summary>
        internal virtual int GetActiveDocumentFileFormat()
        {
            if (wordApplication != null)
            {
                // The MiscUtils check guards the ActiveDocument access, and an inaccessible
                // document yields 0.
                if (MiscUtils.IsActiveDocumentAccessible(wordApplication))
                    return wordApplication.ActiveDocument.SaveFormat;
                else
                    return 0;
            }
            else if (excelApplication != null)
            {
                if (MiscUtils.IsActiveWorkbookAccessible(excelApplication))
                {
                    // The xlWorkbookNormal start value is always overwritten on the next line; it
                    // only gives the variable a definite value.
                    Excel.XlFileFormat excelWorkbookFileFormat = Excel.XlFileFormat.xlWorkbookNormal;
                    excelWorkbookFileFormat = excelApplication.ActiveWorkbook.FileFormat;
                    // Convert.ChangeType of an enum to int yields the enum's underlying numeric
                    // value.
                    return (int)Convert.ChangeType(excelWorkbookFileFormat, typeof(int));
                }
                else
                    return 0;
            }
            else if (powerPointApplication != null)
            {
                // PowerPoint does not report the active file's real format; the constant
                // ppSaveAsDefault value is returned whenever a presentation is reachable.
                if (MiscUtils.IsActivePresentationAccessible(powerPointApplication))
                    return (int)Convert.ChangeType(PowerPoint.PpSaveAsFileType.ppSaveAsDefault, typeof(int));
                else
                    return 0;
            }
            return 0;
        }

        internal virtual void GetActiveDocumentFullName(ref string strFileName, out object oFile)
        {
            // The out parameter is set to null first so it is assigned even when no connector
            // exists.
            oFile = null;
            // Every non-null connector is called without else, so if more than one existed, the
            // last connector's name and object would win.
            if (_ConnectWord != null)
            {
                _ConnectWord.GetActiveDocumentFullName(ref strFileName, out oFile);
            }
            if (_ConnectExcel != null)
            {
                _ConnectExcel.GetActiveDocumentFullName(ref strFileName, out oFile);
            }
            if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.GetActiveDocumentFullName(ref strFileName, out oFile);
            }
        }

        /// <summary>
        /// This function closes the source file(s) opened for making comaprison
        /// </summary>
        internal void CloseCompareSourceDocuments()
        {
            // Only Word has compare source documents to close; other hosts make this a no-op.
            if (_ConnectWord != null)
            {
                _ConnectWord.CloseShowSourceDocuments();
            }
        }

        /// <summary>
        /// Fills in the name, object and read-only flag of the active file for a WSFile that lacks
        /// a FullName or Path, creating the WSFile when the caller passes null.
        /// </summary>
        internal virtual void GetActiveDocumentFullName(ref WSFile wsFile)
        {
            // Because wsFile is passed by reference, a newly created instance reaches the caller.
            if (wsFile == null)
                wsFile = new WSFile();

            // A WSFile that already has both FullName and Path is returned untouched, with no
            // query to the host.
            if (wsFile.FullName == null || wsFile.FullName.Length == 0
                || wsFile.Path == null || wsFile.Path.Length == 0)
            {
                // The name starts null and is filled in by the connector through the ref
                // parameter.
                string strFileName = null;
                object oFile;
                GetActiveDocumentFullName(ref strFileName, out oFile);
                // A non-empty name from the connector fills in the WSFile; an empty name leaves it
                // as it was.
                if (strFileName.Length > 0)
                {
                    // Prompt appropriately
                    wsFile.FullName = strFileName;
                    wsFile.Object = oFile;
                    // The read-only flag comes from FileReadOnly, which returns true when no
                    // connector exists.
                    wsFile.ReadOnly = this.FileReadOnly(strFileName);
                }
            }
        }

        /// <summary>
        /// Saves a copy of the given open file to strFileName through the first non-null connector;
        /// false when none exists or the save fails.
        /// </summary>
        internal virtual bool GetDocumentCopy(object file, string strFileName)
        {
            bool bSuccess = false;
            if (_ConnectWord != null)
            {
                bSuccess = _ConnectWord.SaveDocumentCopyAs(file, strFileName);
            }
            else if (_ConnectExcel != null)
            {
                bSuccess = _ConnectExcel.SaveWorkbookCopyAs(file, strFileName);
            }
            else if (_ConnectPowerPoint != null)
            {
                bSuccess = _ConnectPowerPoint.SavePresentationCopyAs(file, strFileName);
            }
            return bSuccess;
        }

        /// <summary>
        /// Like the other GetActiveDocumentFullName overload, but it also saves a copy of the
        /// active file into the directory from MiscUtils and records that copy as TempFileFullName.
        /// </summary>
        internal virtual bool GetActiveDocumentCopyAndFullName(ref WSFile wsFile)
        {
            if (wsFile == null)
                wsFile = new WSFile();

            // String.IsNullOrEmpty covers both null and "" for each property, so a WSFile that
            // already has both values skips all work and returns true.
            if (String.IsNullOrEmpty(wsFile.FullName) || String.IsNullOrEmpty(wsFile.Path))
            {
                string strFileName = null;
                object oFile;
                GetActiveDocumentFullName(ref strFileName, out oFile);

                // An empty name skips copying and still returns true, leaving wsFile unfilled.
                if (strFileName.Length > 0)
                {
                    // Only the file name part is kept, so for example "C:\Docs\memo.docx" is
                    // copied to "memo.docx" inside the copy directory.
                    string tempFilePath = Path.Combine(MiscUtils.GetNetRightCopyDirectoryPath(), Path.GetFileName(strFileName));
                    if (!String.IsNullOrEmpty(tempFilePath))
                    {
                        // If the copy fails, the method returns false before FullName, Object or
                        // ReadOnly are set.
                        if (GetDocumentCopy(oFile, tempFilePath))
                        {
                            wsFile.TempFileFullName = tempFilePath;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    // These fields are set only after a successful copy, so a true result with a
                    // non-empty name means TempFileFullName points at a saved copy.
                    wsFile.Object = oFile;
                    wsFile.FullName = strFileName;
                    wsFile.ReadOnly = this.FileReadOnly(strFileName);
                }
            }

            // True is returned on every path except a failed copy.
            return true;
        }

        /// <summary>
        /// Reads the Saved flag of the host's active file directly; it returns false when no file
        /// is open or no host is known.
        /// </summary>
        internal virtual bool IsActiveFileSaved()
        {
            bool bActiveFileSaved = false;
            // Each branch first checks that the collection is non-empty before touching the active
            // item.
            if (wordApplication != null && wordApplication.Documents.Count > 0)
            {
                bActiveFileSaved = wordApplication.ActiveDocument.Saved;
            }
            else if (excelApplication != null && excelApplication.Workbooks.Count > 0)
            {
                bActiveFileSaved = excelApplication.ActiveWorkbook.Saved;
            }
            else if (powerPointApplication != null && powerPointApplication.Presentations.Count > 0)
            {
                // PowerPoint's tri-state flag counts as saved only when it equals msoTrue; any
                // other value means not saved.
                bActiveFileSaved = (powerPointApplication.ActivePresentation.Saved == Microsoft.Office.Core.MsoTriState.msoTrue) ? true : false;
            }
            return bActiveFileSaved;
        }

        /// <summary>
        /// Marks the active file saved or dirty, but only when it already has a disk path; a new
        /// file that has never been saved keeps its own flag.
        /// </summary>
        internal virtual void SetActiveFileSaved(bool bSaved)
        {
            if (wordApplication != null)
            {
                // An empty Path identifies a file that has never been saved, and such files are
                // skipped.
                if (wordApplication.Documents.Count > 0 && (!String.IsNullOrEmpty((wordApplication.ActiveDocument as Word.Document).Path)))
                {
                    // Setting Saved changes only the dirty flag; nothing is written to disk.
                    wordApplication.ActiveDocument.Saved = bSaved;// required for smoother auto save
                    return;
                }
            }
            else if (excelApplication != null)
            {
                if (excelApplication.Workbooks.Count > 0 && (!String.IsNullOrEmpty((excelApplication.ActiveWorkbook as Excel.Workbook).Path)))
                {
                    excelApplication.ActiveWorkbook.Saved = bSaved;// required for smoother auto save
                    return;
                }
            }
            else if (powerPointApplication != null)
            {
                if (powerPointApplication.Presentations.Count > 0
                    && (!String.IsNullOrEmpty((powerPointApplication.ActivePresentation as PowerPoint.Presentation).Path)))
                {
                    // The bool is mapped to msoTrue or msoFalse because PowerPoint's Saved
                    // property is tri-state.
                    powerPointApplication.ActivePresentation.Saved = bSaved ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
                }
            }
        }

        /// <summary>
        /// Every non-null connector receives the shutdown notice, not just the first.
        /// </summary>
        internal virtual void OnBeginShutdown()
        {
            // free the local cache of Addins for this session
            if (_ConnectWord != null)
            {
                _ConnectWord.OnBeginShutdown();
            }
            if (_ConnectExcel != null)
            {
                _ConnectExcel.OnBeginShutdown();
            }
            if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.OnBeginShutdown();
            }
        }

        /// <summary>
        /// Gets the save-as type names from the host's connector, which also fills the extension
        /// list, the selected index and the enable flag through the ref parameters. With no
        /// connector it returns null and leaves the ref arguments unchanged.
        /// </summary>
        internal virtual string[] GetDocumentSaveAsTypes(string FileFullName, ref string[] extensions, ref int lSaveAsTypesIndex, ref bool bEnableSaveAsType)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.GetWordDocumentSaveAsTypes(FileFullName, ref extensions, ref lSaveAsTypesIndex, ref bEnableSaveAsType);
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.GetExcelWorkbookSaveAsTypes(FileFullName, ref extensions, ref lSaveAsTypesIndex, ref bEnableSaveAsType);
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.GetPowerPointPresentationSaveTypes(FileFullName, ref extensions, ref lSaveAsTypesIndex, ref bEnableSaveAsType);
            }
            return null;
        }

        /// <summary>
        /// Independent of the host: it always offers exactly one fixed format, PDF. The extensions
        /// array passed in is replaced rather than filled.
        /// </summary>
        internal virtual string[] GetDocumentExportAsFixedFormatTypes(ref string[] extensions, ref int lExportFixedFormatArrayIndex)
        {
            // Both arrays have length 1 so that index 0, PDFSAVEFORMAT_INDEX, names the single
            // entry in each.
            string[] exportFixedFormatTypes = new string[1];
            extensions = new string[1];

            // Write the localized name of the format for the Save As Dialog Type
            exportFixedFormatTypes[0] = LocalizableResources.SAVE_AS_PDF;

            // Write out the extension to be associated with this fixed format type
            extensions[0] = EXTENSION_PDF;

            // The returned index matches the position where the PDF name and extension were just
            // written.
            lExportFixedFormatArrayIndex = ApplicationHelper.PDFSAVEFORMAT_INDEX;
            return exportFixedFormatTypes;
        }

        /// <summary>
        /// Converts a save-as list index and file type into the host's save-format number through
        /// the first non-null connector; 0 when none exists.
        /// </summary>
        internal virtual int GetFileSaveAsType(int lSaveAsTypesIndex, string fileType, ref string FormatID)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.GetWordFileSaveFormat(lSaveAsTypesIndex, fileType);
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.GetExcelWorkBookSaveFormat(lSaveAsTypesIndex, fileType);
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.GetPowerPointPresentationSaveFormat(lSaveAsTypesIndex, fileType);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Only Excel can cancel a save in a non-native format; for any other host the result is
        /// false, so the save goes ahead.
        /// </summary>
        internal virtual bool CancelNoneNativeFileTypeSave(Int32 FileSaveAsType, string strFileName)
        {
            bool bCancelOperation = false;
            if (_ConnectExcel != null)
            {
                bCancelOperation = _ConnectExcel.CancelNoneNativeFileTypeSave(FileSaveAsType, strFileName);
            }
            return bCancelOperation;
        }

        /// <summary>
        /// Passes the no-document message to the connector together with the count request; 0 when
        /// no connector exists.
        /// </summary>
        internal virtual int GetDocumentCount(string NoDocumentOpenedMeg)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.GetWordDocumentCount(NoDocumentOpenedMeg);
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.GetWorkbooksCount(NoDocumentOpenedMeg);
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.GetPresentationCount(NoDocumentOpenedMeg);
            }
            return 0;
        }

        /// <summary>
        /// Only Word takes part in resetting the clipboard on close; other hosts get false.
        /// </summary>
        internal virtual bool RequestResetClipboardOnFileClose(string FileFullName)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.RequestResetClipboardOnFileClose(FileFullName);
            }
            return false;
        }

        /// <summary>
        /// Only Word handles old file handles; other hosts get null.
        /// </summary>
        internal virtual object ReleaseOldDocumentFileHandle(object activeFile, object strSavedFileName)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.ReleaseOldDocumentFileHandle(activeFile, strSavedFileName);
            }
            return null;
        }

        /// <summary>
        /// Resolves the active file through the connector, then reads its FullName; "" when no
        /// connector exists or nothing is active.
        /// </summary>
        internal virtual string GetActiveDocumentFullName()
        {
            object oFile = null;
            if (_ConnectWord != null)
            {
                oFile = _ConnectWord.GetActiveDocument;
            }
            else if (_ConnectExcel != null)
            {
                oFile = _ConnectExcel.GetActiveWorkbook;
            }
            else if (_ConnectPowerPoint != null)
            {
                oFile = _ConnectPowerPoint.GetActivePresentation;
            }

            return this.GetFileFullName(oFile);
        }

        /// <summary>
        /// Casts according to which connector exists, so oFile must match the host type; an
        /// explicit cast of the wrong type throws InvalidCastException.
        /// </summary>
        internal virtual string GetFileFullName(object oFile)
        {
            // A null file returns "" rather than null, so callers can test Length safely.
            if (oFile == null)
            {
                return "";
            }
            if (_ConnectWord != null)
            {
                Word.Document doc = (Word.Document)oFile;
                return doc.FullName;
            }
            else if (_ConnectExcel != null)
            {
                Excel.Workbook wb = (Excel.Workbook)oFile;
                return wb.FullName;
            }
            else if (_ConnectPowerPoint != null)
            {
                PowerPoint.Presentation pr = (PowerPoint.Presentation)oFile;
                return pr.FullName;
            }
            return "";
        }

        /// <summary>
        /// Word reads the application-wide background printing option, while PowerPoint reads it
        /// from the active presentation's print options. Excel and unknown hosts get false.
        /// </summary>
        internal virtual bool IsBackgroundPrint()
        {
            if (wordApplication != null)
            {
                return wordApplication.Options.PrintBackground;
            }
            else if (powerPointApplication != null)
            {
                // The tri-state value counts as true only when it is msoTrue.
                return (powerPointApplication.ActivePresentation.PrintOptions.PrintInBackground == Microsoft.Office.Core.MsoTriState.msoTrue) ? true : false;
            }
            return false;
        }

        /// <summary>
        /// This function check whether the Application document is operating
        /// inside a container.
        /// 
        /// If operating from Arper, then the Parent will be there
        /// inside the Document, so no need to prompt the save as dialog
        /// for it.
        /// 
        /// If operating from Saveason Dialog, then parent will be empty
        /// and we need to prompt a save as dialog for the parent for confirmation
        /// from the user.
        /// </summary>
        /// <returns>whether the operation is inside a container</returns>
        internal virtual bool IsOperatingInsideOtherContainer()
        {
            // Delegates to the active-file form of the container check on the first non-null
            // connector; false with no connector.
            if (_ConnectWord != null)
            {
                return _ConnectWord.IsOperatingInsideOtherContainer();
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.IsOperatingInsideOtherContainer();
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.IsOperatingInsideOtherContainer();
            }
            return false;
        }

        /// <summary>
        /// This function check whether the Application document is operating
        /// inside a container.
        /// 
        /// If operating from Arper, then the Parent will be there
        /// inside the Document, so no need to prompt the save as dialog
        /// for it.
        /// 
        /// If operating from Saveason Dialog, then parent will be empty
        /// and we need to prompt a save as dialog for the parent for confirmation
        /// from the user.
        /// </summary>
        /// <returns>whether the operation is inside a container</returns>
        internal virtual bool IsOperatingInsideOtherContainer(object doc)
        {
            // This overload checks the given file rather than the active one, casting it to the
            // host's file type first, so a mismatched object throws.
            if (_ConnectWord != null)
            {
                return _ConnectWord.IsOperatingInsideOtherContainer((Word.Document)doc);
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.IsOperatingInsideOtherContainer((Excel.Workbook)doc);
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.IsOperatingInsideOtherContainer((PowerPoint.Presentation)doc);
            }
            return false;
        }

        /// <summary>
        /// Reads visibility straight from the host, so it works without a connector; false when no
        /// host is known.
        /// </summary>
        public virtual bool IsApplicationVisible()
        {
            if (wordApplication != null)
            {
                return wordApplication.Visible;
            }
            else if (excelApplication != null)
            {
                return excelApplication.Visible;
            }
            else if (powerPointApplication != null)
            {
                // PowerPoint reports visibility as tri-state and counts as visible only when the
                // value is msoTrue.
                return (powerPointApplication.Visible == Microsoft.Office.Core.MsoTriState.msoTrue) ? true : false;
            }
            return false;
        }

        /// <summary>
        /// This function returns the name of the window to be refreshed on autosave
        /// </summary>
        /// <returns></returns>
        internal virtual string GetRefreshWindowName()
        {
            // Fixed tags that identify the host's window for refresh on autosave; "" when no host
            // is known.
            if (wordApplication != null)
            {
                return "WORD";
            }
            else if (excelApplication != null)
            {
                return "EXCEL";
            }
            else if (powerPointApplication != null)
            {
                return "PPT";
            }
            return string.Empty;
        }

        /// <summary>
        /// This function provides interface to Compare Document functionality of Word App
        /// </summary>
        /// <returns></returns>
        internal virtual bool CompareDocument(ICompareWSOptions options)
        {
            // Compare exists only for Word; other hosts report that nothing was started.
            bool bCompareInitiated = false;
            if (_ConnectWord != null)
            {
                bCompareInitiated = _ConnectWord.CompareDocument(options);
            }
            return bCompareInitiated;
        }

        /// <summary>
        /// This function provides interface to Combine Document functionality of Word App
        /// </summary>
        /// <returns></returns>
        internal virtual bool CombineDocument(ICompareWSOptions options)
        {
            // Combine likewise exists only for Word.
            bool bCombineInitiated = false;
            if (_ConnectWord != null)
            {
                bCombineInitiated = _ConnectWord.CombineDocument(options);
            }
            return bCombineInitiated;
        }

        /// <summary>
        /// Word and PowerPoint support compare-merge, each through its own connector method; an
        /// Excel host gets false.
        /// </summary>
        internal virtual bool CompareMergeDocument(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.CompareMergeDocument(wsFile, enumAttemptFileOperation);
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.CompareMergePresentation(wsFile, enumAttemptFileOperation);
            }
            return false;
        }

        /// <summary>
        /// Every non-null connector receives the link-editing request, not just the first.
        /// </summary>
        internal virtual void EditLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.EditLinks(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectExcel != null)
            {
                _ConnectExcel.EditLinks(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.EditLinks(wsFile, enumAttemptFileOperation);
            }
        }

        /// <summary>
        /// Same all-connectors pattern as EditLinks, for importing links.
        /// </summary>
        internal virtual void ImportLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.ImportLinks(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectExcel != null)
            {
                _ConnectExcel.ImportLinks(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.ImportLinks(wsFile, enumAttemptFileOperation);
            }
        }

        /// <summary>
        /// Same all-connectors pattern, for replacing links.
        /// </summary>
        internal virtual void ReplaceLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.ReplaceLinks(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectExcel != null)
            {
                _ConnectExcel.ReplaceLinks(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.ReplaceLinks(wsFile, enumAttemptFileOperation);
            }
        }

        /// <summary>
        /// Same all-connectors pattern, for inserting a hyperlink to the file.
        /// </summary>
        internal virtual void InsertHyperLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.InsertHyperLink(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectExcel != null)
            {
                _ConnectExcel.InsertHyperLink(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.InsertHyperLink(wsFile, enumAttemptFileOperation);
            }
        }

        /// <summary>
        /// Same all-connectors pattern, for inserting a link shown as an icon.
        /// </summary>
        internal virtual void InsertLinkAsIcon(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.InsertLinkAsIcon(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectExcel != null)
            {
                _ConnectExcel.InsertLinkAsIcon(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.InsertLinkAsIcon(wsFile, enumAttemptFileOperation);
            }
        }

        /// <summary>
        /// This function triggers insert embedded file into active and open documents
        /// </summary>
        /// <param name="wsFile">File Object for content embedding</param>
        /// <param name="enumAttemptFileOperation">Default No, Default Yes, None, Checkout, Pop up</param>
        internal virtual void InsertFile(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            //PR_7_3_3_10_Start
            if (_ConnectWord != null)
            {
                // Only Word supports embedding a file; for Excel and PowerPoint hosts this call
                // does nothing.
                _ConnectWord.InsertFile(wsFile, enumAttemptFileOperation);
            }
            //PR_7_3_3_10_End
        }

        /// <summary>
        /// Insert the Link as XL.Insert instead of XL.Copy functionlity that downloads
        /// file in WD.TEMP location - at the location where the parent file is.
        /// </summary>
        /// <param name="wsFile"></param>
        /// <param name="enumAttemptFileOperation"></param>
        internal virtual void InsertLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            // Issue 44045 start :  Implemented Insert Linked File feature for word and excel.
            //PR_7_3_3_10_Start
            if (_ConnectWord != null)
            {
                // Unlike InsertFile, linked insertion goes to every non-null connector, including
                // Excel and PowerPoint.
                _ConnectWord.InsertLink(wsFile, enumAttemptFileOperation);
            }
            //Issue 50323: Implemented Insert Linked files feature for PPT.
            if (_ConnectExcel != null)
            {
                _ConnectExcel.InsertLink(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.InsertLink(wsFile, enumAttemptFileOperation);
            }
            //PR_7_3_3_10_End
            // Issue 44045 : End
        }

        /// <summary>
        /// Every non-null connector receives the picture insertion request.
        /// </summary>
        internal virtual void InsertPicture(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.InsertPicture(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectExcel != null)
            {
                _ConnectExcel.InsertPicture(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.InsertPicture(wsFile, enumAttemptFileOperation);
            }
        }

        /// <summary>
        /// Footers are inserted only in Word.
        /// </summary>
        internal virtual void InsertFooter(String sFooter)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.InsertFooter(sFooter);
            }
        }

        /// <summary>
        /// Mail merge is handled only by the Word connector.
        /// </summary>
        internal virtual void HandleMailMerge(WSMailMerge mmMerge)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.HandleMailMerge(mmMerge);
            }
        }

        /// <summary>
        /// Saves the active file under NewFileName in the given format number through the first
        /// non-null connector; false when none exists.
        /// </summary>
        internal virtual bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat, string FormatID)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.SaveDocumentWatchFormatInstalled(NewFileName, fileFormat);
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.SaveDocumentWatchFormatInstalled(NewFileName, fileFormat);
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.SavePresentationWatchFormatInstalled(NewFileName, fileFormat);
            }
            return false;
        }

        /// <summary>
        /// Plain if statements with early returns behave like the else-if chains elsewhere: the
        /// first non-null connector answers, and "" is the default.
        /// </summary>
        internal virtual string GetDocumentFullNameFromObject(object doc)
        {
            if (_ConnectWord != null)
                return _ConnectWord.GetDocumentFullNameFromObject(doc);

            if (_ConnectExcel != null)
                return _ConnectExcel.GetDocumentFullNameFromObject(doc);

            if (_ConnectPowerPoint != null)
                return _ConnectPowerPoint.GetDocumentFullNameFromObject(doc);

            return "";
        }

        /// <summary>
        /// Collects print dialog details for Word and computes how many pages will be printed; for
        /// Excel it reports success without collecting anything.
        /// </summary>
        internal virtual bool GetFilePrintDialogInfo(ref int pagePrinted, ref bool CancelDefault)
        {
            bool bSuccess = false;
            // pagePrinted is reset to 0 first, so callers see 0 whenever the Word path does not
            // complete.
            pagePrinted = 0;
            // The Word path runs only if UpdateTOC returns true; a false result skips the dialog
            // and keeps bSuccess false.
            if (_ConnectWord != null && _ConnectWord.UpdateTOC())
            {
                // These locals receive the dialog's page range type, copy count and page selection
                // through the ref calls below.
                int Print_PageRangeType = 0;
                int Print_CopyCount = 0;
                string Print_PagesToBePrinted = String.Empty;

                // True from the connector means the dialog details were filled in; CancelDefault
                // is passed along so the connector can cancel the default print.
                if (_ConnectWord.GetFilePrintDialogInfo(ref Print_PageRangeType,
                                                        ref Print_CopyCount,
                                                        ref Print_PagesToBePrinted,
                                                        ref pagePrinted,
                                                        ref CancelDefault))
                {
                    // The page selection string is converted to an int before counting, so it must
                    // hold a number: for example "3" becomes 3. CountWDPagesPrinted then updates
                    // pagePrinted from that number, the range type and the copy count.
                    _ConnectWord.CountWDPagesPrinted((int)Convert.ChangeType(Print_PagesToBePrinted, typeof(int)), Print_PageRangeType, ref pagePrinted, Print_CopyCount);
                    bSuccess = true;
                }
            }
            if (_ConnectExcel != null)
            {
                // An Excel host always reports success and leaves pagePrinted at 0.
                bSuccess = true;
            }
            return bSuccess;
        }

        /// <summary>
        /// This function reads whether if Application Is Printing and -
        /// 
        /// the eventual print action is from the PrintDlg, then
        /// if so, then IPrintIntegrationsAddin needs to do nothing more
        /// as to prompt for the Dialog.
        /// 
        /// And incase of other Control Menu, Printing is being initiated
        /// without any prompt, like thru add-in, then IPrintIntegratoinsAddin
        /// need to make sure that it needs to prompt regardless of YES/NO 
        /// for the Confirm Print Action.
        /// </summary>
        internal virtual bool LogPrintHistoryFromDialogThisTime
        {
            // Defaults to true, which is what PowerPoint and unknown hosts report because only
            // Word and Excel connectors track this flag.
            get
            {
                bool bLogPrintHistoryFromDialogThisTime = true;
                if (_ConnectWord != null)
                {
                    // Word takes precedence; Excel is consulted only when no Word connector
                    // exists.
                    bLogPrintHistoryFromDialogThisTime = _ConnectWord.LogPrintHistoryFromDialogThisTime;
                }
                else if (_ConnectExcel != null)
                {
                    bLogPrintHistoryFromDialogThisTime = _ConnectExcel.LogPrintHistoryFromDialogThisTime;
                }
                return bLogPrintHistoryFromDialogThisTime;
            }
            // The setter writes to both connectors when present, and a PowerPoint-only host
            // silently ignores the value.
            set
            {
                if (_ConnectWord != null)
                {
                    _ConnectWord.LogPrintHistoryFromDialogThisTime = value;
                }
                if (_ConnectExcel != null)
                {
                    _ConnectExcel.LogPrintHistoryFromDialogThisTime = value;
                }
            }
        }

        /// <summary>
        /// This function gets the file name of active documentfile name
        /// in the Application
        /// </summary>
        /// <returns>File Name of the open and active document in the Application</returns>
        internal virtual string GetFirstOpenWorkSiteDocumentName()
        {
            // Null means no connector exists; otherwise the connector's own answer is returned.
            string FileName = null;

            if (_ConnectWord != null)
            {
                // GetFirstOpenWorkSiteDocumentName must be checked 1st (Common User Interface Guidelines prompt upon SendTo)
                FileName = _ConnectWord.GetFirstOpenWorkSiteDocumentName();
            }
            else if (_ConnectExcel != null)
            {
                FileName = _ConnectExcel.GetFirstOpenWorkSiteWorkbookName();
            }
            else if (_ConnectPowerPoint != null)
            {
                FileName = _ConnectPowerPoint.GetFirstOpenWorkSitePresentationName();
            }

            return FileName;
        }

        /// <summary>
        /// This function gets the name of the current Application
        /// </summary>
        /// <returns>Name of the Application</returns>
        internal virtual string GetApplicationName()
        {
            // Reads Name straight from the host object; "" when no host is known.
            if (wordApplication != null)
            {
                return wordApplication.Name;
            }
            if (excelApplication != null)
            {
                return excelApplication.Name;
            }
            if (powerPointApplication != null)
            {
                return powerPointApplication.Name;
            }
            return "";
        }

        /// <summary>
        /// This detrmines Ribbon Plugins or Old Plugins
        /// true=Ribbon
        /// false=Old
        /// </summary>
        /// <returns></returns>
        public virtual bool IsRibbonControl()
        {
            // Uses the same version test as IsAddinSupported, so the ribbon interface is chosen
            // exactly when the add-in is supported.
            if (wordApplication != null)
            {
                return MiscUtils.IsWord2007OrLater(wordApplication);
            }
            else if (excelApplication != null)
            {
                return MiscUtils.IsExcel2007OrLater(excelApplication);
            }
            else if (powerPointApplication != null)
            {
                return MiscUtils.IsPowerPoint2007OrLater(powerPointApplication);
            }
            return false;
        }

        /// <summary>
        /// Answers whether Add-in is supported by the office application or not
        /// </summary>
        /// <returns></returns>
        internal virtual bool IsAddinSupported()
        {
            // Each host is tested with its own MiscUtils version check; an unknown host is
            // unsupported.
            if (wordApplication != null)
            {
                return MiscUtils.IsWord2007OrLater(wordApplication);
            }
            else if (excelApplication != null)
            {
                return MiscUtils.IsExcel2007OrLater(excelApplication);
            }
            else if (powerPointApplication != null)
            {
                return MiscUtils.IsPowerPoint2007OrLater(powerPointApplication);
            }
            return false;
        }

        /// <summary>
        /// This function gets the Default Description of the Document
        /// </summary>
        /// <returns>Default Description Name</returns>
        internal virtual string GetActiveDocumentDefaultDescription()
        {
            // Branches on the application fields but calls the connectors, so SetupAppConnector
            // must have created the matching connector before this runs; with no host it returns
            // null.
            if (wordApplication != null)
            {
                return _ConnectWord.GetActiveDocumentDefaultDescription();
            }
            else if (excelApplication != null)
            {
                return _ConnectExcel.GetActiveDocumentDefaultDescription();
            }
            else if (powerPointApplication != null)
            {
                return _ConnectPowerPoint.GetActiveDocumentDefaultDescription();
            }
            return null;
        }

        internal virtual void UpdateWindowCaption()
        {
            // Refreshes the caption for Word and Excel hosts, passing null to the connector;
            // PowerPoint is not refreshed here. It needs the connector from SetupAppConnector.
            if (wordApplication != null)
            {
                _ConnectWord.UpdateWindowCaption(null);
            }
            if (excelApplication != null)
            {
                _ConnectExcel.UpdateWindowCaption(null);
            }
        }

        /// <summary>
        /// This function returns back a List of dump path names of all the Opened
        /// documents
        /// </summary>
        /// <returns>List of Full Names</returns>
        internal virtual List<string> GetOpenedDocumentFullNames()
        {
            // Starts empty and stays empty when no connector exists, because the check is on the
            // connectors even though the names come from the application collections.
            List<string> docPaths = new List<string>();
            if (_ConnectWord != null)
            {
                // Every open Word document is listed, not just the active one, in the collection's
                // own order.
                foreach (Word.Document w in wordApplication.Documents)
                {
                    docPaths.Add(w.FullName);
                }
            }
            else if (_ConnectExcel != null)
            {
                foreach (Excel.Workbook wb in excelApplication.Workbooks)
                {
                    docPaths.Add(wb.FullName);
                }
            }
            else if (_ConnectPowerPoint != null)
            {
                foreach (PowerPoint.Presentation p in powerPointApplication.Presentations)
                {
                    docPaths.Add(p.FullName);
                }
            }
            return docPaths;
        }

        internal virtual object GetActiveWindow()
        {
            // Each host is asked for its active window only when it has at least one window;
            // otherwise the method returns null.
            if (wordApplication != null && wordApplication.Windows.Count > 0)
            {
                return (object)wordApplication.ActiveWindow;
            }
            else if (excelApplication != null && excelApplication.Windows.Count > 0)
            {
                return (object)excelApplication.ActiveWindow;
            }
            else if (powerPointApplication != null && powerPointApplication.Windows.Count > 0)
            {
                return (object)powerPointApplication.ActiveWindow;
            }
            return null;
        }

        /// <summary>
        /// Defaults to true when no connector exists, so callers treat the file as already in the
        /// newer format.
        /// </summary>
        internal virtual bool IsActiveDocumentIn2007Format()
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.IsActiveDocumentIn2007Format();
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.IsActiveDocumentIn2007Format();
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.IsActiveDocumentIn2007Format();
            }
            return true;
        }

        /// <summary>
        /// Print preview handling exists only for Excel; other hosts leave CancelDefault unchanged.
        /// </summary>
        internal virtual void OnPrintPreview(ref bool CancelDefault)
        {
            if (_ConnectExcel != null)
            {
                _ConnectExcel.OnPrintPreview(ref CancelDefault);
            }
        }

        /// <summary>
        /// This function checks and answers whether SAVE as followed by SEND TO is enabled or 
        /// denied based on the WORK SITE POLICY "PreventSaveAsFollowedBySendTo"
        /// </summary>
        /// <param name="msgNoDocumentOpened"></param>
        /// <returns></returns>
        internal virtual bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.IsSaveAllowed(msgNoDocumentOpened, promptEnableEditing);
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.IsSaveAllowed(msgNoDocumentOpened, promptEnableEditing);
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.IsSaveAllowed(msgNoDocumentOpened, promptEnableEditing);
            }
            return true;
        }

        /// <summary>
        /// Saves a specific file object rather than the active one. With no connector it falls
        /// through to the name-only overload, which also finds no connector and returns false.
        /// </summary>
        internal virtual bool SaveDocumentWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat, string FormatID)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.SaveDocumentWatchFormatInstalled(objDocument, NewFileName, fileFormat);
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.SaveDocumentWatchFormatInstalled(objDocument, NewFileName, fileFormat);
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.SavePresentationWatchFormatInstalled(objDocument, NewFileName, fileFormat);
            }
            return SaveDocumentWatchFormatInstalled(NewFileName, fileFormat, FormatID);
        }

        /// <summary>
        /// Returns -1 when no connector exists; any other value comes from the connector's own
        /// check.
        /// </summary>
        internal virtual int IsActiveDocument(object objDocument)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.IsActiveDocument(objDocument);
            }
            else if (_ConnectExcel != null)
            {
                return _ConnectExcel.IsActiveDocument(objDocument);
            }
            else if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.IsActiveDocument(objDocument);
            }
            return -1;
        }

        /// <summary>
        /// Reads the given file's format directly from the interop objects; each host treats a
        /// missing or mismatched file differently, as noted in the branches below.
        /// </summary>
        internal virtual int GetDocumentFileFormat(object oFile)
        {
            if (wordApplication != null)
            {
                // For Word, 0 comes back when no document is open or oFile is not a Document.
                if (wordApplication.Documents.Count > 0)
                {
                    Word.Document doc = oFile as Word.Document;
                    if (doc != null)
                    {
                        return doc.SaveFormat;
                    }
                }
                return 0;
            }
            else if (excelApplication != null)
            {
                // For Excel there is no document-count check: a null or non-workbook oFile yields
                // the numeric value of xlWorkbookNormal rather than 0.
                Excel.XlFileFormat excelWorkbookFileFormat = Excel.XlFileFormat.xlWorkbookNormal;
                Excel.Workbook wb = oFile as Excel.Workbook;
                if (wb != null)
                {
                    excelWorkbookFileFormat = wb.FileFormat;
                }
                return (int)Convert.ChangeType(excelWorkbookFileFormat, typeof(int));
            }
            else if (powerPointApplication != null)
            {
                // For PowerPoint, oFile is ignored and the constant ppSaveAsDefault value comes
                // back whenever any presentation is open.
                if (powerPointApplication.Presentations.Count > 0)
                    return (int)Convert.ChangeType(PowerPoint.PpSaveAsFileType.ppSaveAsDefault, typeof(int));
                else
                    return 0;
            }
            return 0;
        }

        /// <summary>
        /// This function returns back the file format type from the dialog box.
        /// 
        /// For Word, there is no option in the save dialog to change the format, instead
        /// the save as dialog box shows a read only text box with category of file name suggested
        /// 
        /// for Excel we like the own behavior which returns the File Format Type from the
        /// available list present in the combo style list box.
        /// 
        /// This otherbehavior by Excel and broken Word makes, for - to check and force the 
        /// "save to clipboard" response in Excel if the file open in XLApplication is an XLsnotsave"able"
        /// to the "Preferred Folder Workspace" based on the policy "SALTaskpaneAllowSaveas"
        /// 
        /// For PowerPoint, there is no option in the save dialog to change the format, instead
        /// the save as dialog box shows a read only text box with category of file name suggested
        /// </summary>
        /// <param name="iAsTypeIndex">File Format Type from the available combo list box style</param>
        /// <returns>File format type based on the Application instance type</returns>
        internal virtual int GetDocumentSaveAsFileFormat(int iAsTypeIndex)
        {
            // The index is returned unchanged for every host, so for example 12 in gives 12 out.
            return iAsTypeIndex;
        }

        /// <summary>
        /// Sets the Saved flag of a given file object, but only when its host has files open and
        /// the object is of that host's file type; otherwise nothing changes.
        /// </summary>
        internal virtual void SetDocumentFileSaved(object oFile, bool bSaved)
        {
            if (wordApplication != null)
            {
                if (wordApplication.Documents.Count > 0)
                {
                    Word.Document doc = oFile as Word.Document;
                    if (doc != null)
                    {
                        // Setting Saved changes only the dirty flag; nothing is written to disk.
                        doc.Saved = bSaved;
                        return;
                    }
                }
            }
            else if (excelApplication != null)
            {
                if (excelApplication.Workbooks.Count > 0)
                {
                    Excel.Workbook wb = oFile as Excel.Workbook;
                    if (wb != null)
                    {
                        wb.Saved = bSaved;
                        return;
                    }
                }
            }
            else if (powerPointApplication != null)
            {
                if (powerPointApplication.Presentations.Count > 0)
                {
                    PowerPoint.Presentation pr = oFile as PowerPoint.Presentation;
                    if (pr != null)
                    {
                        // The bool is mapped to msoTrue or msoFalse for PowerPoint's tri-state
                        // flag.
                        pr.Saved = bSaved == true ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the given file's Saved flag, or false when the host has no files open, the
        /// object is of the wrong type or no host is known.
        /// </summary>
        internal virtual bool IsDocumentFileSaved(object oFile)
        {
            if (wordApplication != null)
            {
                if (wordApplication.Documents.Count > 0)
                {
                    Word.Document doc = oFile as Word.Document;
                    if (doc != null)
                    {
                        return doc.Saved;
                    }
                }
            }
            else if (excelApplication != null)
            {
                if (excelApplication.Workbooks.Count > 0)
                {
                    Excel.Workbook wb = oFile as Excel.Workbook;
                    if (wb != null)
                    {
                        return wb.Saved;
                    }
                }
            }
            else if (powerPointApplication != null)
            {
                if (powerPointApplication.Presentations.Count > 0)
                {
                    PowerPoint.Presentation pr = oFile as PowerPoint.Presentation;
                    if (pr != null)
                    {
                        // Only msoTrue counts as saved.
                        return (pr.Saved == Microsoft.Office.Core.MsoTriState.msoTrue) ? true : false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Calls Save on the given file object when its type matches the host and the host has
        /// files open; otherwise it does nothing.
        /// </summary>
        internal virtual void SaveDocument(object oFile)
        {
            if (wordApplication != null)
            {
                if (wordApplication.Documents.Count > 0)
                {
                    Word.Document doc = oFile as Word.Document;
                    if (doc != null)
                    {
                        // Save writes to the file's current location and name.
                        doc.Save();
                        return;
                    }
                }
            }
            else if (excelApplication != null)
            {
                if (excelApplication.Workbooks.Count > 0)
                {
                    Excel.Workbook wb = oFile as Excel.Workbook;
                    if (wb != null)
                    {
                        wb.Save();
                        return;
                    }
                }
            }
            else if (powerPointApplication != null)
            {
                if (powerPointApplication.Presentations.Count > 0)
                {
                    PowerPoint.Presentation pr = oFile as PowerPoint.Presentation;
                    if (pr != null)
                    {
                        pr.Save();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Close opened file instance if user didn't entered right password
        /// and failed to checkout the file in the first attempt
        /// </summary>
        /// <param name="fileName">File Name which needs to be closed</param>
        /// <returns>true if sccessfully closed, false otherwise</returns>
        internal virtual bool CloseProtectedFile(string fileName)
        {
            // retVal becomes true as soon as a known host has been scanned, even if no open file
            // matched fileName; it stays false only with no host or when an exception is caught.
            bool retVal = false;
            try
            {
                if (wordApplication != null)
                {
                    // Names are compared with exact, case-sensitive string equality, and only the
                    // first match is closed.
                    foreach (Word.Document w in wordApplication.Documents)
                    {
                        if (w.FullName == fileName)
                        {
                            // Missing.Value fills the three optional parameters of Close, so the
                            // document closes with Word's defaults for saving, format and routing.
                            object dummy = System.Reflection.Missing.Value;
                            w.Close(ref dummy, ref dummy, ref dummy);
                            break;
                        }
                    }
                    retVal = true;
                }
                else if (excelApplication != null)
                {
                    foreach (Excel.Workbook wb in excelApplication.Workbooks)
                    {
                        if (wb.FullName == fileName)
                        {
                            // Workbook.Close also takes its three optional parameters as
                            // Missing.Value.
                            wb.Close(System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                            break;
                        }
                    }
                    // A workbook opened in Protected View is reached through ProtectedViewWindows
                    // rather than the Workbooks list, so both are scanned and a match in each can
                    // be closed.
                    foreach (Excel.ProtectedViewWindow pvWindow in excelApplication.ProtectedViewWindows)
                    {
                        if (pvWindow.Workbook.FullName == fileName)
                        {
                            // Closing the protected view window closes the workbook shown in it.
                            pvWindow.Close();
                            break;
                        }
                    }
                    retVal = true;
                }
                else if (powerPointApplication != null)
                {
                    foreach (PowerPoint.Presentation pr in powerPointApplication.Presentations)
                    {
                        if (pr.FullName == fileName)
                        {
                            // PowerPoint's Close takes no arguments.
                            pr.Close();
                            break;
                        }
                    }
                    retVal = true;
                }
            }
            catch (Exception Except)
            {
                // Errors are logged and shown, and the method then returns false.
                LogHelper.PublishException(ExceptionType.Error, Except, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    // The file name fills %1 in the close error text.
                    string errorInfo = LocalizableResources.ERROR_DOCCLOSE.Replace("%1", fileName);
                    using (new EnableThemingInScope(true))
                    {
                        // The dialog is wrapped in two theming scopes, the inner one nested in the
                        // outer.
                        WSMessageBox.Show(errorInfo + Environment.NewLine,
                           Except.GetType().ToString() + Environment.NewLine +
                           Except.Message, ExceptionHelper.GetCompleteStackTrace(Except));
                    }
                }
            }
            return retVal;
        }

        internal virtual void HandleBackStageHide(object contextObject)
        {
            // For a Word host, hiding the backstage view refreshes the window caption whatever
            // contextObject holds; other hosts do nothing. It needs the Word connector from
            // SetupAppConnector.
            if (wordApplication != null)
            {
                _ConnectWord.UpdateWindowCaption(null);
            }
        }

        internal virtual void OnEndReview()
        {
            // End of review is passed on only for PowerPoint, and it needs the PowerPoint
            // connector to exist.
            if (powerPointApplication != null)
            {
                _ConnectPowerPoint.OnEndReview();
            }
        }

        /// <summary>
        /// Only the first non-null connector handles the save command; CancelDefault and handled
        /// return its decisions to the caller.
        /// </summary>
        internal virtual void OnFileSave(ref bool CancelDefault, ref bool handled)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.OnFileSave(ref CancelDefault, ref handled);
            }
            else if (_ConnectExcel != null)
            {
                _ConnectExcel.OnFileSave(ref CancelDefault, ref handled);
            }
            else if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.OnFileSave(ref CancelDefault, ref handled);
            }
        }

        /// <summary>
        /// Same single-connector dispatch as OnFileSave, for Save As.
        /// </summary>
        internal virtual void OnFileSaveAs(ref bool CancelDefault, ref bool handled)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.OnFileSaveAs(ref CancelDefault, ref handled);
            }
            else if (_ConnectExcel != null)
            {
                _ConnectExcel.OnFileSaveAs(ref CancelDefault, ref handled);
            }
            else if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.OnFileSaveAs(ref CancelDefault, ref handled);
            }
        }

        /// <summary>
        /// Runs the first non-null connector's post-convert handling; with no connector it does
        /// nothing.
        /// </summary>
        internal virtual void OnPostActionConvert()
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.OnPostActionConvert();
            }
            else if (_ConnectExcel != null)
            {
                _ConnectExcel.OnPostActionConvert();
            }
            else if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.OnPostActionConvert();
            }
        }
    }
}
