/*
 * Wraps a single Office host application object (Word, Excel, PowerPoint or Visio) and routes
 * add-in requests to that host or to a per-host connector object. The constructor only records
 * which host interface the object implements. SetupAppConnector then builds the matching connector
 * through AddinsFactory, and most later calls check the four connector fields in a fixed Word,
 * Excel, PowerPoint, Visio order. Some methods read the host application fields directly instead.
 * OnApplicatoinStartup, OnBeginShutdown and OnDisconnection mark the lifecycle, and
 * OnDisconnection clears the connectors. Connector-based methods therefore fall back to fixed
 * defaults before setup and after disconnection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteLib;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Visio = Microsoft.Office.Interop.Visio;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Holds two parallel sets of state: typed host references filled at construction, and
    /// connector objects filled by SetupAppConnector. Methods that test connectors return a default
    /// (null, 0, false, true or -1, depending on the method) whenever no connector is set. Methods
    /// that test host fields work from the moment of construction. Else-if chains stop at the first
    /// match in Word, Excel, PowerPoint, Visio order. Plain if sequences call every connector that
    /// is set.
    /// </summary>
    class ApplicationHelper
    {
        #region Private ivars
        /// <summary>
        /// Each host reference is assigned only when the constructor argument implements that
        /// host's Application interface, and stays null otherwise. These fields are never cleared,
        /// so the Is*Available properties keep reporting the host even after OnDisconnection.
        /// </summary>
        private Word.Application wordApplication;
        private Excel.Application excelApplication;
        private PowerPoint.Application powerPointApplication;
        private Visio.Application visioApplication;

        /// <summary>
        /// A connector is created only by the matching Setup*Connector method and only when its
        /// host field is non-null. OnDisconnection sets all four back to null, so connector-based
        /// dispatch methods return their defaults before setup and after disconnection.
        /// </summary>
        private ConnectWord _ConnectWord = null;
        private ConnectExcel _ConnectExcel = null;
        private ConnectPowerPoint _ConnectPowerPoint = null;
        private ConnectVisio _ConnectVisio = null;
        /// <summary>
        /// Receives the command manager passed to SetupAppConnector, the same instance handed to
        /// each connector factory call.
        /// </summary>
        private WSCommandManager _wsCmdMgr;

        /// <summary>
        /// The extension has no leading dot and is the single entry placed in the extensions array
        /// by GetDocumentExportAsFixedFormatTypes.
        /// </summary>
        private const string EXTENSION_PDF = "pdf";
        /// <summary>
        /// This is the position of the PDF entry in the one-element list that
        /// GetDocumentExportAsFixedFormatTypes returns, so it is always 0.
        /// </summary>
        private const int PDFSAVEFORMAT_INDEX = 0;
        #endregion

        #region Constructor
        /// <summary>
        /// Only classifies the host object; no connector exists until SetupAppConnector is called.
        /// </summary>
        public ApplicationHelper(object application)
        {
            // This is a virtual call made from the constructor, so an override in a subclass runs
            // before that subclass's own constructor body.
            InitializeApplication(application);
        }
        #endregion

        #region Intialization methods
        /// <summary>
        /// All four initializers run unconditionally, and each one tests the type itself, so their
        /// order has no effect. An object that is none of the four hosts leaves every host field
        /// null, and every Is*Available property then returns false.
        /// </summary>
        protected virtual void InitializeApplication(object application)
        {
            InitializeWordApplication(application);
            InitializeExcelApplication(application);
            InitializePowerPointApplication(application);
            InitializeVisioApplication(application);
        }

        /// <summary>
        /// The field is left untouched (null) when the object is not a Word Application; the `as`
        /// cast repeats the `is` test, so it cannot yield null inside this branch.
        /// </summary>
        protected virtual void InitializeWordApplication(object application)
        {
            if (application is Word.Application)
            {
                wordApplication = application as Word.Application;
            }
        }

        /// <summary>
        /// Same pattern as the Word initializer: a non-Excel object leaves excelApplication null.
        /// </summary>
        protected virtual void InitializeExcelApplication(object application)
        {
            if (application is Excel.Application)
            {
                excelApplication = application as Excel.Application;
            }

        }

        /// <summary>
        /// Same pattern for PowerPoint: assignment happens only when the interface test succeeds.
        /// </summary>
        protected virtual void InitializePowerPointApplication(object application)
        {
            if (application is PowerPoint.Application)
            {
                powerPointApplication = application as PowerPoint.Application;
            }
        }

        /// <summary>
        /// Same pattern for Visio: assignment happens only when the interface test succeeds.
        /// </summary>
        protected virtual void InitializeVisioApplication(object application)
        {
            if (application is Visio.Application)
            {
                visioApplication = application as Visio.Application;
            }
        }

        /// <summary>
        /// Returns true unless three things hold together: Excel is the host, the current thread
        /// culture is not en-US, and reading Excel's Version property fails. The property read is
        /// only a probe whose value is discarded. A COMException with one specific error code shows
        /// the language-pack warning. Any other non-COM exception is logged and shown in the
        /// detailed error dialog. Word, PowerPoint and Visio hosts always get true.
        /// </summary>
        internal virtual bool checkIfMUIinstalledForNon_EN_US_CultureInExcel()
        {
            bool result = true;

            if (excelApplication != null)
            {
                // The thread's formatting culture is checked here, not CurrentUICulture.
                var ci = Thread.CurrentThread.CurrentCulture;
                // The comparison is an exact, case-sensitive match on the culture name, so only
                // en-US skips the probe.
                if (ci.Name != "en-US")
                {
                    try
                    {
                        // The local variable is never used; only whether the COM call throws
                        // matters.
                        string nOpenEmb = excelApplication.Version;
                    }
                    catch (System.Runtime.InteropServices.COMException ex)
                    {
                        // A COMException carrying any other code is still caught by this clause
                        // and silently ignored, so result stays true and the generic handler below
                        // is not reached.
                        if (ex.ErrorCode == -2147319784)
                        {
                            // result is set to false before the dialog is shown, so the caller
                            // gets false even after the user dismisses it.
                            result = false;
                            // The resource text holds literal backslash-n sequences, which are
                            // turned into real line breaks; %1 becomes the culture's DisplayName.
                            string warnMsg = LocalizableResources.XL_MUI_WARNING.Replace("\\n",
                                Environment.NewLine).Replace("%1", ci.DisplayName);
                            // The dialog uses the plain WinForms MessageBox with an OK button and
                            // an error icon, titled with the product resource string.
                            MessageBox.Show(warnMsg, LocalizableResources._WORKSITE,
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    catch (Exception ex)
                    {
                        //Someother unknown error occured
                        result = false;

                        // The exception is logged first, so it is recorded even if showing the
                        // dialog fails.
                        LogHelper.PublishException(ExceptionType.Error, ex);
                        // The detailed dialog is shown inside an EnableThemingInScope block, which
                        // is disposed as soon as WSMessageBox.Show returns.
                        using (new EnableThemingInScope(true))
                        {
                            String sMsg = LocalizableResources.ERROR_VERSIONPROPERTY;
                            // The dialog receives the resource message, then the exception type
                            // and message on separate lines, then the full stack trace.
                            WSMessageBox.Show(sMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                        }
                    }
                }
            }

            // The default of true also covers a non-Excel host and an en-US thread culture.
            return result;
        }
        #endregion

        /// <summary>
        /// Call this once, after construction. Each Setup*Connector checks its own host field, so
        /// only the connector for the detected host is created. A failure in one is caught inside
        /// that method and does not stop the others. OnDisconnection only reaches the connectors
        /// that are currently held in the fields.
        /// </summary>
        public virtual void SetupAppConnector(WSCommandManager commandManager)
        {
            // The manager is stored before any connector is built, so the field is set even if
            // every setup step fails.
            _wsCmdMgr = commandManager;
            //Setup Word Connector
            SetupWordConnector(commandManager);
            //Setup Excel Connector
            SetupExcelConnector(commandManager);
            //Setup PowerPoint Connector
            SetupPowerPointConnector(commandManager);
            //Setup Visio Connector
            SetupVisioConnector(commandManager);
        }

        /// <summary>
        /// Creates the Word connector in two steps: the factory builds it, then SetupConnection
        /// attaches it to the host. Exceptions are logged and reported, not rethrown.
        /// </summary>
        protected virtual void SetupWordConnector(WSCommandManager commandManager)
        {
            //Setup WORD's connection point
            try
            {
                if (wordApplication != null)
                {
                    // The field is assigned before SetupConnection runs. If SetupConnection then
                    // throws, _ConnectWord stays set and later dispatch methods still route to it.
                    _ConnectWord = AddinsFactory.NewConnectWord(commandManager);
                    _ConnectWord.SetupConnection(wordApplication);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex);
                using (new EnableThemingInScope(true))
                {
                    // %1 in the resource message is replaced with the host's Name property.
                    String message = LocalizableResources.ERROR_CONNECTIONPOINT.Replace("%1", wordApplication.Name);
                                  WSMessageBox.Show(message + Environment.NewLine, 
                                            ex.GetType().ToString() + Environment.NewLine + ex.Message,
                                            ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
        }

        /// <summary>
        /// Same two-step setup as Word, with one extra flag that is set on the connector before it
        /// is attached to Excel.
        /// </summary>
        protected virtual void SetupExcelConnector(WSCommandManager commandManager)
        {
            //Setup EXCEL's connection point
            try
            {
                if (excelApplication != null)
                {
                    // Here too the field is assigned before SetupConnection, so a failed
                    // connection still leaves the connector in place.
                    _ConnectExcel = AddinsFactory.NewConnectExcel(commandManager);
                    // The flag is assigned before SetupConnection, so SetupConnection already sees
                    // it. Moving this line after that call would let the connection be made with
                    // the flag's default value.
                    _ConnectExcel.DisableEventsIfEmbedded = true;
                    _ConnectExcel.SetupConnection(excelApplication);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex);
                using (new EnableThemingInScope(true))
                {
                    // The error text names the host through excelApplication.Name, with the same
                    // %1 substitution as Word.
                    String message = LocalizableResources.ERROR_CONNECTIONPOINT.Replace("%1", excelApplication.Name);
                                  WSMessageBox.Show(message + Environment.NewLine, 
                                            ex.GetType().ToString() + Environment.NewLine + ex.Message,
                                            ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
        }

        /// <summary>
        /// Same pattern as Word: the factory call is followed by SetupConnection with the
        /// PowerPoint host.
        /// </summary>
        protected virtual void SetupPowerPointConnector(WSCommandManager commandManager)
        {
            //Setup POWERPOINT's connection point
            try
            {
                if (powerPointApplication != null)
                {
                    // Assigned before SetupConnection, so a failure there still leaves the
                    // connector set.
                    _ConnectPowerPoint = AddinsFactory.NewConnectPowerPoint(commandManager);
                    _ConnectPowerPoint.SetupConnection(powerPointApplication);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex);
                using (new EnableThemingInScope(true))
                {
                    // %1 becomes PowerPoint's Name property in the reported error.
                    String message = LocalizableResources.ERROR_CONNECTIONPOINT.Replace("%1", powerPointApplication.Name);
                                  WSMessageBox.Show(message + Environment.NewLine, 
                                            ex.GetType().ToString() + Environment.NewLine + ex.Message,
                                            ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
        }

        /// <summary>
        /// Visio differs from the other three: the factory receives the host directly, and no
        /// separate SetupConnection call follows.
        /// </summary>
        protected virtual void SetupVisioConnector(WSCommandManager commandManager)
        {
            //Setup VISIO's connection point
            try
            {
                if (visioApplication != null)
                {
                    // If the factory throws, _ConnectVisio stays null and every Visio dispatch
                    // falls to its default.
                    _ConnectVisio = AddinsFactory.NewConnectVisio(visioApplication, commandManager);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex);
                using (new EnableThemingInScope(true))
                {
                    // %1 becomes Visio's Name property in the reported error.
                    String message = LocalizableResources.ERROR_CONNECTIONPOINT.Replace("%1", visioApplication.Name);
                                  WSMessageBox.Show(message + Environment.NewLine, 
                                            ex.GetType().ToString() + Environment.NewLine + ex.Message,
                                            ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
        }

        /// <summary>
        /// Only a Word host gets the startup-complete notification; for any other host this does
        /// nothing. Both the connector and the host field must be set.
        /// </summary>
        internal virtual void OnApplicatoinStartup()
        {
            if ((_ConnectWord != null) && (wordApplication != null))
            {
                _ConnectWord.OnStartupComplete();
            }
        }

        /// <summary>
        /// Marshal.ReleaseComObject decrements the runtime callable wrapper's reference count and
        /// returns the new count. The empty-bodied loop repeats until it reaches 0. Example: a
        /// count of 3 returns 2, 1, then 0, so three calls are made. Null input is skipped, and any
        /// exception, such as passing a non-COM object, is swallowed so the caller continues.
        /// </summary>
        internal virtual void RecursiveComRelease(Object o)
        {
            try
            {
                if (o != null)
                {
                    do
                    {

                    } while (Marshal.ReleaseComObject(o) > 0);
                }
            }
            catch { }
            finally
            {
                o = null;
            }
        }

        /// <summary>
        /// The order matters. Connectors are told to disconnect first, then the host objects are
        /// released, and only then are the connector fields cleared. ComRelease picks a connector
        /// to do the release, so clearing the fields first would turn three of these four release
        /// calls into no-ops.
        /// </summary>
        internal virtual void OnDisconnection()
        {
            //Inform the event handler to disconnect
            if (_ConnectWord != null)
            {
                // Each set connector is notified, not just the first one, unlike the else-if
                // dispatch methods.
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
            if (_ConnectVisio != null)
            {
                _ConnectVisio.OnDisconnection();
            }

            //Do Clean-up
            ComRelease(wordApplication);
            // Excel's host is released directly through the reference-count loop rather than
            // through a connector, so it does not depend on which connector is set.
            RecursiveComRelease(excelApplication);
            // This goes through ComRelease, which uses the first set connector among Word, Excel
            // and PowerPoint.
            ComRelease(powerPointApplication);
            // ComRelease has no Visio branch, so with only the Visio connector set this line
            // performs no release.
            ComRelease(visioApplication);

            // The host fields are not cleared here, so the Is*Available properties still report
            // true afterwards.
            _ConnectWord = null;
            _ConnectExcel = null;
            _ConnectPowerPoint = null;
            _ConnectVisio = null;
        }

        #region Internal Methods & Properties

        /// <summary>
        /// Reflects only whether the host field was set at construction; it is true even before
        /// SetupAppConnector and after OnDisconnection.
        /// </summary>
        internal bool IsWordAvailable
        {
            get
            {
                if (wordApplication == null)
                    return false;
                else
                    return true;
            }
        }
        /// <summary>
        /// Same rule as IsWordAvailable, for the Excel host field.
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
        /// Same rule as IsWordAvailable, for the PowerPoint host field.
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
        /// Same rule as IsWordAvailable, for the Visio host field.
        /// </summary>
        internal bool IsVisioAvailable
        {
            get
            {
                if (visioApplication == null)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Asks the first set connector, in Word, Excel, PowerPoint, Visio order. With no connector
        /// the file is reported as read-only.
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
            else if (_ConnectVisio != null)
            {
                return _ConnectVisio.FileReadOnly(filename);
            }
            // The true default means that, before setup or after disconnection, callers that fill
            // WSFile.ReadOnly mark the file read-only.
            return true;
        }

        /// <summary>
        /// Returns the active document, workbook or presentation object exposed by the first set
        /// connector, or null when none is set.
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
            else if (_ConnectVisio != null)
            {
                return _ConnectVisio.GetActiveDocument;
            }
            return null;
        }

        /// <summary>
        /// The lookup by file name goes to the first set connector; null is returned when no
        /// connector exists.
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
            else if (_ConnectVisio != null)
            {
                return _ConnectVisio.GetOfficeObjectByFileName(fileName);
            }
            return null;
        }

        /// <summary>
        /// Hands the object to the first set connector among Word, Excel and PowerPoint for
        /// release. Visio is not consulted, and with no connector the call does nothing.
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
        /// Returns the first set connector's result; with none, 0 is returned, named FileNotOpened
        /// here.
        /// </summary>
        internal virtual int EnableSaveActiveFile()
        {
            int FileNotOpened = 0;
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
            else if (_ConnectVisio != null)
            {
                return _ConnectVisio.EnableSaveActiveDocument();
            }
            return FileNotOpened;
        }

        /// <summary>
        /// Unlike the else-if dispatchers, every set connector is called in turn. CancelDefault is
        /// passed by reference to each, so a later connector sees, and may overwrite, the value
        /// left by an earlier one.
        /// </summary>
        internal virtual void OpenFileInApplication(IWSFiles saFiles, EnumFileOpenType wsOpenType,
                                            ref bool CancelDefault)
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
            if (_ConnectVisio != null)
            {
                _ConnectVisio.OpenFiles(saFiles, wsOpenType, ref CancelDefault);
            }
        }

        /// <summary>
        /// Reads the host directly and returns a host-specific numeric format. Word gives the
        /// active document's SaveFormat. Excel gives the workbook's XlFileFormat as an int.
        /// PowerPoint gives the ppSaveAsDefault constant without inspecting the presentation. Visio
        /// always gives 0. A result of 0 therefore means either no accessible document or a Visio
        /// host.
        /// </summary>
        internal virtual int GetActiveDocumentFileFormat()
        {
            if (wordApplication != null)
            {
                // The accessibility check keeps ActiveDocument from being read when no document
                // can be reached.
                if (MiscUtils.IsActiveDocumentAccessible(wordApplication))
                    return wordApplication.ActiveDocument.SaveFormat;
                else
                    return 0;
            }
            if (excelApplication != null)
            {
                if (MiscUtils.IsActiveWorkbookAccessible(excelApplication))
                {
                    // The initial xlWorkbookNormal value is overwritten on the next line, so it
                    // never reaches the caller.
                    Excel.XlFileFormat fileFormat = Excel.XlFileFormat.xlWorkbookNormal;
                    fileFormat = excelApplication.ActiveWorkbook.FileFormat;
                    // Convert.ChangeType turns the enum into its underlying integer value.
                    return ((int)Convert.ChangeType(fileFormat, typeof(int)));
                }
                else
                    return 0;
            }
            if (powerPointApplication != null)
            {
                if (MiscUtils.IsActivePresentationAccessible(powerPointApplication))
                {
                    // The constant is returned for any accessible presentation, whatever format it
                    // was actually opened in.
                    return ((int)Convert.ChangeType(PowerPoint.PpSaveAsFileType.ppSaveAsDefault, typeof(int)));
                }
                else
                    return 0;
            }
            if (visioApplication != null) {
                //From the offical doc, seem only Word has getter SaveFormat, others only have setter for SaveFormat
                ///http://msdn.microsoft.com/en-us/library/microsoft.office.interop.visio.application_members_ws(v=office.14).aspx
                MiscUtils.IsActiveDocumentAccessible(visioApplication);
                // The accessibility call's result is discarded, so a Visio host always yields 0
                // here.
                return 0;
            }
            return 0;
        }
        /// <summary>
        /// oFile is set to null first so the out parameter is assigned even when no connector
        /// exists. Every set connector is called in order, and a later one overwrites both
        /// strFileName and oFile. With none set, strFileName keeps the caller's value.
        /// </summary>
        internal virtual void GetActiveDocumentFullName(ref string strFileName, out object oFile)
        {
            oFile = null;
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
            if (_ConnectVisio != null)
            {
                _ConnectVisio.GetActiveDocumentFullName(ref strFileName, out oFile);
            }
        }

        /// <summary>
        /// Only Word takes part; for other hosts this does nothing.
        /// </summary>
        internal void CloseCompareSourceDocuments()
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.CloseShowSourceDocuments();
            }
        }

        /// <summary>
        /// Fills the given WSFile from the active document, creating a new WSFile if null is
        /// passed. Work is done only when FullName or Path is null or empty, so a fully populated
        /// WSFile is returned unchanged. FullName, Object and ReadOnly are set only when the
        /// resolved name is non-empty.
        /// </summary>
        internal virtual void GetActiveDocumentFullName(ref WSFile wsFile)
        {
            if (wsFile == null)
                wsFile = new WSFile();
            if ((wsFile.FullName == null) || (wsFile.FullName.Length == 0) ||
                (wsFile.Path == null) || (wsFile.Path.Length == 0))
            {
                // Starting from null means strFileName keeps that value unless a connector
                // supplies a name.
                string strFileName = null;
                object oFile;
                GetActiveDocumentFullName(ref strFileName, out oFile);
                if (strFileName.Length > 0)
                {
                    wsFile.FullName = strFileName;
                    wsFile.Object = oFile;
                    // ReadOnly is asked separately by name through FileReadOnly, using the same
                    // connector order as the name lookup.
                    wsFile.ReadOnly = FileReadOnly(strFileName);
                }
            }
        }

        /// <summary>
        /// Word, Excel and PowerPoint form an else-if chain, but Visio is tested with a separate
        /// if. If Visio's connector is set, its result replaces any earlier one. With no connector
        /// the result is false.
        /// </summary>
        internal virtual bool GetDocumentCopy(object file, string strFileName)
        {
            bool fRC = false;

            if (_ConnectWord != null)
                fRC = _ConnectWord.SaveDocumentCopyAs(file, strFileName);
            else if (_ConnectExcel != null)
                fRC = _ConnectExcel.SaveWorkbookCopyAs(file, strFileName);
            else if (_ConnectPowerPoint != null)
                fRC = _ConnectPowerPoint.SavePresentationCopyAs(file, strFileName);
            if (_ConnectVisio != null)
                fRC = _ConnectVisio.SaveDocumentCopyAs(file, strFileName);
            return fRC;

        }

        /// <summary>
        /// Like the WSFile overload above, but it also saves a copy of the active document to a
        /// temporary path. The copy path is the directory from
        /// MiscUtils.GetNetRightCopyDirectoryPath joined with the document's file name. Example:
        /// Report.docx with directory X gives X\Report.docx. If the copy fails, false is returned
        /// before Object, FullName or ReadOnly are set.
        /// </summary>
        internal virtual bool GetActiveDocumentCopyAndFullName(ref WSFile wsFile)
        {
            if (wsFile == null)
                wsFile = new WSFile();
            if ((string.IsNullOrEmpty(wsFile.FullName)) ||
                (string.IsNullOrEmpty(wsFile.Path)))
            {
                string strFileName = null;
                object oFile;
                GetActiveDocumentFullName(ref strFileName, out oFile);
                if (strFileName.Length > 0)
                {
                    // Path.GetFileName drops the original folder, so two open documents with the
                    // same file name map to the same temporary path.
                    string strTempPath = System.IO.Path.Combine(MiscUtils.GetNetRightCopyDirectoryPath(),
                        System.IO.Path.GetFileName(strFileName));
                    if (!string.IsNullOrEmpty(strTempPath))
                    {
                        // TempFileFullName is set only after a successful copy.
                        if (GetDocumentCopy(oFile, strTempPath))
                            wsFile.TempFileFullName = strTempPath;
                        else
                            return (false);
                    }

                    wsFile.Object = oFile;
                    wsFile.FullName = strFileName;
                    wsFile.ReadOnly = FileReadOnly(strFileName);
                }
            }
            // True is also returned when wsFile was already populated or when no active name was
            // found; false comes only from a failed copy.
            return (true);
        }

        /// <summary>
        /// Reads the host's active document directly, but only when at least one document is open.
        /// PowerPoint's tri-state counts as saved only when it equals msoTrue. No host, or no open
        /// document, reports false, the same answer as an unsaved document.
        /// </summary>
        internal virtual bool IsActiveFileSaved()
        {
            if ((wordApplication != null) && (wordApplication.Documents.Count > 0))
            {
                return (wordApplication.ActiveDocument.Saved);
            }
            else if ((excelApplication != null) && (excelApplication.Workbooks.Count > 0))
            {
                return (excelApplication.ActiveWorkbook.Saved);
            }
            else if ((powerPointApplication != null) && (powerPointApplication.Presentations.Count > 0))
            {
                // Any tri-state value other than msoTrue, including mixed values, is treated as
                // not saved.
                if (powerPointApplication.ActivePresentation.Saved != Microsoft.Office.Core.MsoTriState.msoTrue)
                    return false;
                else
                    return true;
            }
            else if ((visioApplication != null) && (visioApplication.Documents.Count > 0))
            {
                return visioApplication.ActiveDocument.Saved;
            }
            return false;
        }
        internal virtual void SetActiveFileSaved(bool bSaved)
        {
            //Set to true only if there is a valid active document.
            //Don't set even for the case of bSaved=false because 
            //newly opened (but still not saved) documents will have
            //active document path & name as empty strings.
            if (wordApplication != null)
            {
                // The Path test is what skips new, never-saved documents, whose Path is empty.
                if ((wordApplication.Documents.Count > 0) &&
                    (!string.IsNullOrEmpty(wordApplication.ActiveDocument.Path)))
                {
                    wordApplication.ActiveDocument.Saved = bSaved;
                }
            }
            else if (excelApplication != null)
            {
                if ((excelApplication.Workbooks.Count > 0) &&
                    (!string.IsNullOrEmpty(excelApplication.ActiveWorkbook.Path)))
                {
                    excelApplication.ActiveWorkbook.Saved = bSaved;
                }
            }
            else if (powerPointApplication != null)
            {
                if ((powerPointApplication.Presentations.Count > 0) &&
                    (!string.IsNullOrEmpty(powerPointApplication.ActivePresentation.Path)))
                {
                    // msoTrue is -1 and msoFalse is 0, so true maps to -1 and false to 0.
                    powerPointApplication.ActivePresentation.Saved
                        = (Microsoft.Office.Core.MsoTriState)(bSaved ? -1 : 0);
                }
            }
            else if (visioApplication != null)
            {
                if ((visioApplication.Documents.Count > 0) &&
                    (!string.IsNullOrEmpty(visioApplication.ActiveDocument.Path)))
                {
                    visioApplication.ActiveDocument.Saved = bSaved;
                }
            }
        }

        /// <summary>
        /// Every set connector is notified, in Word, Excel, PowerPoint, Visio order.
        /// </summary>
        internal virtual void OnBeginShutdown()
        {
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
            if (_ConnectVisio != null)
            {
                _ConnectVisio.OnBeginShutdown();
            }
        }

        /// <summary>
        /// The first set connector fills the extensions array, the selected index and the enable
        /// flag through the ref parameters, and returns the display names. With no connector, null
        /// is returned and the ref arguments are left as they were.
        /// </summary>
        internal virtual string[] GetDocumentSaveAsTypes(string FileFullName,
            ref string[] extensions, ref int lSaveAsTypesIndex, ref bool bEnableSaveAsType)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.GetWordDocumentSaveAsTypes(FileFullName,
                    ref extensions, ref lSaveAsTypesIndex, ref bEnableSaveAsType);
            }
            if (_ConnectExcel != null)
            {
                return _ConnectExcel.GetExcelWorkbookSaveAsTypes(FileFullName,
                    ref extensions, ref lSaveAsTypesIndex, ref bEnableSaveAsType);
            }
            if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.GetPowerPointPresentationSaveTypes(FileFullName, ref extensions, ref lSaveAsTypesIndex, ref bEnableSaveAsType);
            }
            if (_ConnectVisio != null)
            {
                return _ConnectVisio.GetVisioDocumentSaveTypes(FileFullName, ref extensions, ref lSaveAsTypesIndex, ref bEnableSaveAsType);
            }
            return null;
        }

        /// <summary>
        /// Independent of the host and the connectors: it always returns one entry. Example: it
        /// returns the localized SAVE_AS_PDF text, sets extensions to a new array holding "pdf",
        /// and sets the index to 0. The caller's previous extensions array is replaced, not
        /// modified.
        /// </summary>
        internal virtual string[] GetDocumentExportAsFixedFormatTypes(
            ref string[] extensions, ref int lExportFixedFormatArrayIndex)
        {
            string[] strSaveAsTypes = new string[1];
            extensions = new String[1];
            strSaveAsTypes[0] = LocalizableResources.SAVE_AS_PDF;
            extensions[0] = EXTENSION_PDF;
            lExportFixedFormatArrayIndex = ApplicationHelper.PDFSAVEFORMAT_INDEX;
            return strSaveAsTypes;
        }

        /// <summary>
        /// Maps a save-as list index and file type to a host-specific format number through the
        /// first set connector. FormatID is not passed to any connector and is left untouched. With
        /// no connector, 0 is returned.
        /// </summary>
        internal virtual int GetFileSaveAsType(int lSaveAsTypesIndex, string fileType, ref string FormatID)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.GetWordFileSaveFormat(lSaveAsTypesIndex, fileType);
            }
            if (_ConnectExcel != null)
            {
                return _ConnectExcel.GetExcelWorkBookSaveFormat(lSaveAsTypesIndex, fileType);
            }
            if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.GetPowerPointPresentationSaveFormat(lSaveAsTypesIndex, fileType);
            }
            if (_ConnectVisio != null)
            {
                return _ConnectVisio.GetVisioFileSaveFormat(lSaveAsTypesIndex, fileType);
            }
            return 0;
        }

        /// <summary>
        /// Only the Excel connector can veto a save in a non-native format; every other host gets
        /// false, meaning the save is not cancelled.
        /// </summary>
        internal virtual bool CancelNoneNativeFileTypeSave(int FileSaveAsType, string strFileName)
        {
            if (_ConnectExcel != null)
            {
                return (_ConnectExcel.CancelNoneNativeFileTypeSave(FileSaveAsType, strFileName));
            }
            return false;
        }

        /// <summary>
        /// The message text goes to the connector along with the request, and the connector returns
        /// its own count. With no connector the count is 0.
        /// </summary>
        internal virtual int GetDocumentCount(string NoDocumentOpenedMeg)
        {
            if (_ConnectWord != null)
            {
                return (_ConnectWord.GetWordDocumentCount(NoDocumentOpenedMeg));
            }
            if (_ConnectExcel != null)
            {
                return (_ConnectExcel.GetWorkbooksCount(NoDocumentOpenedMeg));
            }
            if (_ConnectPowerPoint != null)
            {
                return (_ConnectPowerPoint.GetPresentationCount(NoDocumentOpenedMeg));
            }
            if (_ConnectVisio != null)
            {
                return (_ConnectVisio.GetVisioDocumentCount(NoDocumentOpenedMeg));
            }
            return 0;
        }

        /// <summary>
        /// Only Word decides on clipboard reset; other hosts always get false.
        /// </summary>
        internal virtual bool RequestResetClipboardOnFileClose(string FileFullName)
        {
            if (_ConnectWord != null)
            {
                return (_ConnectWord.RequestResetClipboardOnFileClose(FileFullName));
            }
            return false;
        }

        /// <summary>
        /// Only Word returns a value; every other host, or no connector, returns null.
        /// </summary>
        internal virtual object ReleaseOldDocumentFileHandle(object activeFile, object strSavedFileName)
        {
            if (_ConnectWord != null)
            {
                return (_ConnectWord.ReleaseOldDocumentFileHandle(activeFile, strSavedFileName));
            }
            return null;
        }

        /// <summary>
        /// Picks the active object from the first set connector, then resolves its name through
        /// GetFileFullName, which uses the same connector order. No connector, or a null active
        /// object, gives an empty string.
        /// </summary>
        internal virtual string GetActiveDocumentFullName()
        {
            object fileobj = null;
            if (_ConnectWord != null)
            {
                fileobj = _ConnectWord.GetActiveDocument;
            }
            else if (_ConnectExcel != null)
            {
                fileobj = _ConnectExcel.GetActiveWorkbook;
            }
            else if (_ConnectPowerPoint != null)
            {
                fileobj = _ConnectPowerPoint.GetActivePresentation;
            }
            else if (_ConnectVisio != null)
            {
                fileobj = _ConnectVisio.GetActiveDocument;
            }
            return GetFileFullName(fileobj);
        }      

        /// <summary>
        /// Casts oFile to the document type of the first set connector. An object belonging to a
        /// different host makes the cast throw InvalidCastException. Null input returns an empty
        /// string before any cast is attempted.
        /// </summary>
        internal virtual string GetFileFullName(object oFile)
        {
            if (oFile == null)
                return "";

            if (_ConnectWord != null)
            {
                Word._Document wordFile = (Word._Document)oFile;
                return wordFile.FullName;
            }
            if (_ConnectExcel != null)
            {
                Excel._Workbook xlFile = (Excel._Workbook)oFile;
                return xlFile.FullName;
            }
            if (_ConnectPowerPoint != null)
            {
                PowerPoint._Presentation pptFile = (PowerPoint._Presentation)oFile;
                return pptFile.FullName;
            }
            if (_ConnectVisio != null)
            {
                Visio.Document visioFile = (Visio.Document)oFile;
                return visioFile.FullName;
            }
            return "";
        }

        /// <summary>
        /// Word reports its application-wide background-printing option. PowerPoint reports the
        /// active presentation's PrintInBackground, which counts as true only when it equals
        /// msoTrue. Excel and Visio hosts always return false.
        /// </summary>
        internal virtual bool IsBackgroundPrint()
        {
            if (wordApplication != null)
            {
                return (wordApplication.Options.PrintBackground);
            }
            if (powerPointApplication != null)
            {
                if(powerPointApplication.ActivePresentation.PrintOptions.PrintInBackground != Microsoft.Office.Core.MsoTriState.msoTrue)
                    return false;
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first set connector's answer, or false when none is set.
        /// </summary>
        internal virtual bool IsOperatingInsideOtherContainer()
        {
            if (_ConnectWord != null)
            {
                return (_ConnectWord.IsOperatingInsideOtherContainer());
            }
            if (_ConnectExcel != null)
            {
                return (_ConnectExcel.IsOperatingInsideOtherContainer());
            }
            if (_ConnectPowerPoint != null)
            {
                return (_ConnectPowerPoint.IsOperatingInsideOtherContainer());
            }
            if (_ConnectVisio != null)
            {
                return (_ConnectVisio.IsOperatingInsideOtherContainer());
            }
            return false;
        }

        /// <summary>
        /// The object is cast to the host's document type before being passed on, so it must belong
        /// to the connected host or an InvalidCastException is thrown. With no connector, false is
        /// returned without a cast.
        /// </summary>
        internal virtual bool IsOperatingInsideOtherContainer(object doc)
        {
            if (_ConnectWord != null)
            {
                Word.Document currentDoc = (Word.Document)doc;
                return (_ConnectWord.IsOperatingInsideOtherContainer(currentDoc));
            }
            if (_ConnectExcel != null)
            {
                Excel.Workbook currentDoc = (Excel.Workbook)doc;
                return (_ConnectExcel.IsOperatingInsideOtherContainer(currentDoc));
            }
            if (_ConnectPowerPoint != null)
            {
                PowerPoint.Presentation currentDoc = (PowerPoint.Presentation)doc;
                return (_ConnectPowerPoint.IsOperatingInsideOtherContainer(currentDoc));
            }
            if (_ConnectVisio != null)
            {
                Visio.Document currentDoc = (Visio.Document)doc;
                return (_ConnectVisio.IsOperatingInsideOtherContainer(currentDoc));
            }
            return false;
        }

        /// <summary>
        /// Reads the host's Visible property directly; PowerPoint's tri-state counts as visible
        /// only when it equals msoTrue. No host gives false.
        /// </summary>
        public virtual bool IsApplicationVisible()
        {
            if (wordApplication != null)
            {
                return (wordApplication.Visible);
            }
            if (excelApplication != null)
            {
                return (excelApplication.Visible);
            }
            if (powerPointApplication != null)
            {
                if(powerPointApplication.Visible != Microsoft.Office.Core.MsoTriState.msoTrue)
                    return false;
                else
                    return true;
            }
            if (visioApplication != null)
            {
                return (visioApplication.Visible);
            }
            return false;
        }

        /// <summary>
        /// Returns a fixed short tag for Word, Excel or PowerPoint. Visio, or no host, gives an
        /// empty string.
        /// </summary>
        internal virtual string GetRefreshWindowName()
        {
            if (wordApplication != null)
            {
                return ("WORD");
            }
            if (excelApplication != null)
            {
                return ("EXCEL");
            }
            if (powerPointApplication != null)
            {
                return ("PPT");
            }
            return (string.Empty);
        }
        
        /// <summary>
        /// Comparison is done only by Word. A set Excel, Visio or PowerPoint connector instead gets
        /// an information message saying the feature is unavailable. Every non-Word path, including
        /// no connector, returns false.
        /// </summary>
        internal virtual bool CompareDocument(ICompareWSOptions options)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.CompareDocument(options);
            }
            else if ((_ConnectExcel != null) || (_ConnectVisio != null) || (_ConnectPowerPoint != null))
            {
                MessageBox.Show(LocalizableResources.IDS_NOT_AVAILABLE_IN_CURRENT_APP,
                    LocalizableResources._WORKSITE, MessageBoxButtons.OK, 
                    MessageBoxIcon.Information);
            }
            return (false);
        }

        /// <summary>
        /// Only Word combines documents. Excel or Visio get the unavailable message. With only
        /// PowerPoint connected, false is returned without a message.
        /// </summary>
        internal virtual bool CombineDocument(ICompareWSOptions options)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.CombineDocument(options);
            }
            else if ((_ConnectExcel != null) || (_ConnectVisio != null))
            {
                MessageBox.Show(LocalizableResources.IDS_NOT_AVAILABLE_IN_CURRENT_APP,
                    LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return (false);
        }

        /// <summary>
        /// Word and PowerPoint each handle compare-merge. Excel or Visio get the unavailable
        /// message, and false is returned when neither Word nor PowerPoint handled it.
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
            else if ((_ConnectExcel != null) || (_ConnectVisio != null))
            {
                MessageBox.Show(LocalizableResources.IDS_NOT_AVAILABLE_IN_CURRENT_APP,
                    LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return (false);
        }

        /// <summary>
        /// Every set connector among Word, Excel and PowerPoint is called in turn. Visio is not
        /// called, so a Visio host does nothing.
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
        /// Same dispatch as EditLinks: Word, Excel and PowerPoint each run if set, and Visio is
        /// skipped.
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
        /// Same dispatch as EditLinks: each set connector among Word, Excel and PowerPoint runs.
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
        /// Same dispatch as EditLinks: each set connector among Word, Excel and PowerPoint runs.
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
        /// Same dispatch as EditLinks: each set connector among Word, Excel and PowerPoint runs.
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
        /// Only Word inserts a whole file; other hosts do nothing.
        /// </summary>
        internal virtual void InsertFile(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.InsertFile(wsFile, enumAttemptFileOperation);
            }
        }

        /// <summary>
        /// Each set connector among Word, Excel and PowerPoint is called; Visio is not.
        /// </summary>
        internal virtual void InsertLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.InsertLink(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectExcel != null)
            {
                _ConnectExcel.InsertLink(wsFile, enumAttemptFileOperation);
            }
            if (_ConnectPowerPoint != null)
            {
                _ConnectPowerPoint.InsertLink(wsFile, enumAttemptFileOperation);
            }
        }

        /// <summary>
        /// The only insert operation that also reaches the Visio connector; each set connector is
        /// called in order.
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
            if (_ConnectVisio != null)
            {
                _ConnectVisio.InsertPicture(wsFile, enumAttemptFileOperation);
            }
        }

        /// <summary>
        /// Footer insertion is done only through Word.
        /// </summary>
        internal virtual void InsertFooter(string sFooter)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.InsertFooter(sFooter);
            }
        }

        /// <summary>
        /// Mail merge is done only through Word.
        /// </summary>
        internal virtual void HandleMailMerge(WSMailMerge mmMerge)
        {
            if (_ConnectWord != null)
            {
                _ConnectWord.HandleMailMerge(mmMerge);
            }
        }

        /// <summary>
        /// Saves through the first set connector. FormatID is not forwarded. Visio receives one
        /// extra fixed argument, 2, labelled "to install" in the call. With no connector, false is
        /// returned.
        /// </summary>
        internal virtual bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat, string FormatID)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.SaveDocumentWatchFormatInstalled(NewFileName,fileFormat);
            }
            if (_ConnectExcel != null)
            {
                return _ConnectExcel.SaveDocumentWatchFormatInstalled(NewFileName,fileFormat);
            }
            if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.SavePresentationWatchFormatInstalled(NewFileName, fileFormat);
            }
            if (_ConnectVisio != null)
            {
                return _ConnectVisio.SaveDocumentWatchFormatInstalled(NewFileName, fileFormat, /*to install*/2);
            }

            return (false);
        }

        /// <summary>
        /// Returns the name the first set connector derives from the object, or an empty string
        /// when none is set.
        /// </summary>
        internal virtual string GetDocumentFullNameFromObject(object doc)
        {
            if (_ConnectWord != null)
            {
                return (_ConnectWord.GetDocumentFullNameFromObject(doc));
            }
            if (_ConnectExcel != null)
            {
                return (_ConnectExcel.GetDocumentFullNameFromObject(doc));
            }
            if (_ConnectPowerPoint != null)
            {
                return (_ConnectPowerPoint.GetDocumentFullNameFromObject(doc));
            }
            if (_ConnectVisio != null)
            {
                return (_ConnectVisio.GetDocumentFullNameFromObject(doc));
            }
            return ("");
        }

        /// <summary>
        /// pagePrinted is reset to 0 first. For Word, the dialog values are read only if UpdateTOC
        /// succeeds. The pages are then counted right away, and true is returned. If that Word path
        /// does not return, an Excel connector still yields true without filling anything.
        /// Otherwise false is returned.
        /// </summary>
        internal virtual bool GetFilePrintDialogInfo(ref int pagePrinted, ref bool CancelDefault)
        {
            pagePrinted = 0;
            if (_ConnectWord != null)
            {
                if (_ConnectWord.UpdateTOC())
                {
                    int pagePrintedByRanges = 0;
                    int activeDocNoOfCopies = 0;
                    string strActivePrintPages = string.Empty;
                    // The four ref values start at zero or empty and are filled by the connector
                    // before the page count uses them.
                    if (_ConnectWord.GetFilePrintDialogInfo(ref pagePrintedByRanges,
                        ref activeDocNoOfCopies, ref strActivePrintPages,
                        ref pagePrinted, ref CancelDefault) == true)
                    {
                        //Logging done directly not thru the usual event handler path as TOC update needs explicit delay
                        _ConnectWord.CountWDPagesPrinted(Convert.ToInt32(strActivePrintPages), pagePrintedByRanges,
                            ref pagePrinted, activeDocNoOfCopies);
                        // Convert.ToInt32 above requires strActivePrintPages to hold a whole
                        // number; any other text throws.
                        return true;
                    }
                }
            }
            if (_ConnectExcel != null)//We need to log print after  OnPrintComplete().
                return true;
            return false;
        }

        /// <summary>
        /// Getter: Word's flag if Word is connected, otherwise Excel's, otherwise true. Setter:
        /// writes to every set connector among Word and Excel, and does nothing for other hosts.
        /// </summary>
        internal virtual bool LogPrintHistoryFromDialogThisTime
        {
            get
            {
                if (_ConnectWord != null)
                    return _ConnectWord.LogPrintHistoryFromDialogThisTime;
                return (_ConnectExcel == null ? true : _ConnectExcel.LogPrintHistoryFromDialogThisTime);
            }
            set
            {
                if (_ConnectWord != null)
                    _ConnectWord.LogPrintHistoryFromDialogThisTime = value;
                if (_ConnectExcel != null)
                    _ConnectExcel.LogPrintHistoryFromDialogThisTime = value;
            }
        }

        /// <summary>
        /// Returns the first set connector's answer, or null when none is set.
        /// </summary>
        internal virtual string GetFirstOpenWorkSiteDocumentName()
        {
            if (_ConnectWord != null)
            {
                return (_ConnectWord.GetFirstOpenWorkSiteDocumentName());
            }
            if (_ConnectExcel != null)
            {
                return (_ConnectExcel.GetFirstOpenWorkSiteWorkbookName());
            }
            if (_ConnectPowerPoint != null)
            {
                return (_ConnectPowerPoint.GetFirstOpenWorkSitePresentationName());
            }
            if (_ConnectVisio != null)
            {
                return (_ConnectVisio.GetFirstOpenWorkSiteDocumentName());
            }
            return (null);
        }

        /// <summary>
        /// Returns the host's Name for Word, Excel and PowerPoint. Visio uses ProductName, prefixed
        /// with "Microsoft " when that word is missing. Example: "Visio Viewer" becomes "Microsoft
        /// Visio Viewer", and "Microsoft Visio" is returned as is. The check is case-sensitive. No
        /// host gives an empty string.
        /// </summary>
        internal virtual string GetApplicationName()
        {
            if (wordApplication != null)
            {
                return (wordApplication.Name);
            }
            if (excelApplication != null)
            {
                return (excelApplication.Name);
            }
            if (powerPointApplication != null)
            {
                return (powerPointApplication.Name);
            }
            if (visioApplication != null)
            {
                //Visio TH1: product name: Visio Viewer/Visio
                //Microsoft Visio Viewer/Microsoft Visio
                if (!visioApplication.ProductName.Contains("Microsoft"))
                    return ("Microsoft " + visioApplication.ProductName);
                else
                    return visioApplication.ProductName;
            }
            return ("");
        }

        /// <summary>
        /// Decided by the host's version check through MiscUtils; no host gives false.
        /// </summary>
        public virtual bool IsRibbonControl()
        {
            if (wordApplication != null)
            {
                return (MiscUtils.IsWord2007OrLater(wordApplication));
            }
            if (excelApplication != null)
            {
                return (MiscUtils.IsExcel2007OrLater(excelApplication));
            }
            if (powerPointApplication != null)
            {
                return (MiscUtils.IsPowerPoint2007OrLater(powerPointApplication));
            }
            if (visioApplication != null)
            {
                return (MiscUtils.IsVisio2007OrLater(visioApplication));
            }
            return (false);
        }

        /// <summary>
        /// Uses exactly the same version checks as IsRibbonControl, so the two always agree.
        /// </summary>
        internal virtual bool IsAddinSupported()
        {
            if (wordApplication != null)
            {
                return (MiscUtils.IsWord2007OrLater(wordApplication));
            }
            if (excelApplication != null)
            {
                return (MiscUtils.IsExcel2007OrLater(excelApplication));
            }
            if (powerPointApplication != null)
            {
                return (MiscUtils.IsPowerPoint2007OrLater(powerPointApplication));
            }
            if (visioApplication != null)
            {
                return (MiscUtils.IsVisio2007OrLater(visioApplication));
            }
            return (false);
        }

        /// <summary>
        /// Tests the host field but calls the connector. SetupAppConnector must therefore have
        /// created the connector for that host; otherwise the call dereferences a null field. No
        /// host gives null.
        /// </summary>
        internal virtual string GetActiveDocumentDefaultDescription()
        {
            if (wordApplication != null)
            {
                return _ConnectWord.GetActiveDocumentDefaultDescription();
            }
            if (excelApplication != null)
            {
                return _ConnectExcel.GetActiveDocumentDefaultDescription();
            }
            if (powerPointApplication != null)
            {
                return _ConnectPowerPoint.GetActiveDocumentDefaultDescription();
            }
            if (visioApplication != null)
            {
                return _ConnectVisio.GetActiveDocumentDefaultDescription();
            }
            return (null);
        }

        /// <summary>
        /// Only Word and Excel refresh the caption, and each needs its connector to exist, because
        /// the test is on the host field.
        /// </summary>
        internal virtual void UpdateWindowCaption()
        {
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
        /// Collects the FullName of every document open in the host, picked by the first set
        /// connector, with no filtering. With no connector the list is empty but not null.
        /// </summary>
        internal virtual List<string> GetOpenedDocumentFullNames()
        {
            List<string> openedWorkSiteDocFullNames = new List<string>();
            if (_ConnectWord != null)
            {
                foreach (Word.Document document in wordApplication.Documents)
                {
                    openedWorkSiteDocFullNames.Add(document.FullName);
                }
            }
            else if (_ConnectExcel != null)
            {
                foreach (Excel.Workbook workbook in excelApplication.Workbooks)
                {
                    openedWorkSiteDocFullNames.Add(workbook.FullName);
                }
            }
            else if (_ConnectPowerPoint != null)
            {
                foreach (PowerPoint.Presentation doc in powerPointApplication.Presentations)
                {
                    openedWorkSiteDocFullNames.Add(doc.FullName);
                }
            }
            else if (_ConnectVisio != null)
            {
                foreach (Visio.Document doc in visioApplication.Documents)
                {
                    openedWorkSiteDocFullNames.Add(doc.FullName);
                }
            }
            return (openedWorkSiteDocFullNames);
        }

        /// <summary>
        /// Returns the host's active window only when at least one window exists; otherwise null.
        /// </summary>
        internal virtual object GetActiveWindow()
        {
            if ((wordApplication != null) && (wordApplication.Windows.Count > 0))
                return (wordApplication.ActiveWindow);
            if ((excelApplication != null) && (excelApplication.Windows.Count > 0))
                return (excelApplication.ActiveWindow);
            if ((powerPointApplication != null) && (powerPointApplication.Windows.Count > 0))
                return (powerPointApplication.ActiveWindow);
            if ((visioApplication != null) && (visioApplication.Windows.Count > 0))
                return (visioApplication.ActiveWindow);
            return (null);
        }

        /// <summary>
        /// The first set connector decides. With no connector the document is assumed to be in the
        /// newer format.
        /// </summary>
        internal virtual bool IsActiveDocumentIn2007Format()
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.IsActiveDocumentIn2007Format();
            }

            if (_ConnectExcel != null)
            {
                return _ConnectExcel.IsActiveDocumentIn2007Format();
            }

            if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.IsActiveDocumentIn2007Format();
            }

            if (_ConnectVisio != null)
            {
                return _ConnectVisio.IsActiveDocumentIn2007Format();
            }
            return true;
        }

        /// <summary>
        /// Only Excel takes part in print preview; for any other host, CancelDefault is left as the
        /// caller set it.
        /// </summary>
        internal virtual void OnPrintPreview(ref bool CancelDefault)
        {
            if (_ConnectExcel != null)
                _ConnectExcel.OnPrintPreview(ref CancelDefault);
            return;
        }

        /// <summary>
        /// The first set connector decides; with no connector, saving is allowed.
        /// </summary>
        internal virtual bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.IsSaveAllowed(msgNoDocumentOpened, promptEnableEditing);
            }
            if (_ConnectExcel != null)
            {
                return _ConnectExcel.IsSaveAllowed(msgNoDocumentOpened, promptEnableEditing);
            }
            if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.IsSaveAllowed(msgNoDocumentOpened, promptEnableEditing);
            }
            if (_ConnectVisio != null)
            {
                return _ConnectVisio.IsSaveAllowed(msgNoDocumentOpened, promptEnableEditing);
            }
            return (true);
        }

        /// <summary>
        /// Same as the name-only overload, but the target document object is passed on as well.
        /// When no connector is set, it falls back to the name-only overload, which checks the same
        /// connectors and so returns false.
        /// </summary>
        internal virtual bool SaveDocumentWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat, string FormatID)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.SaveDocumentWatchFormatInstalled(objDocument, NewFileName, fileFormat);
            }
            if (_ConnectExcel != null)
            {
                return _ConnectExcel.SaveDocumentWatchFormatInstalled(objDocument, NewFileName, fileFormat);
            }
            if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.SavePresentationWatchFormatInstalled(objDocument, NewFileName, fileFormat);
            }
            if (_ConnectVisio != null)
            {
                return _ConnectVisio.SaveDocumentWatchFormatInstalled(objDocument, NewFileName, fileFormat, /*to install*/2);
            }

            return (SaveDocumentWatchFormatInstalled(NewFileName, fileFormat, FormatID));
        }

        /// <summary>
        /// Returns the first set connector's integer answer, or -1 when none is set.
        /// </summary>
        internal virtual int IsActiveDocument(object objDocument)
        {
            if (_ConnectWord != null)
            {
                return _ConnectWord.IsActiveDocument(objDocument);
            }
            if (_ConnectExcel != null)
            {
                return _ConnectExcel.IsActiveDocument(objDocument);
            }
            if (_ConnectPowerPoint != null)
            {
                return _ConnectPowerPoint.IsActiveDocument(objDocument);
            }
            if (_ConnectVisio != null)
            {
                return _ConnectVisio.IsActiveDocument(objDocument);
            }
            return (-1);
        }

        /// <summary>
        /// Word needs at least one open document and a Word.Document argument, and returns 0
        /// otherwise. For Excel, an argument that is not a workbook still gives xlWorkbookNormal's
        /// value rather than 0. PowerPoint returns the ppSaveAsDefault constant whenever any
        /// presentation is open. Visio always returns 0.
        /// </summary>
        internal virtual int GetDocumentFileFormat(object oFile)
        {
            if (wordApplication != null)
            {
                if (wordApplication.Documents.Count > 0)
                {
                    Word.Document wordFile = (oFile as Word.Document);
                    if (wordFile != null)
                        return wordFile.SaveFormat;
                }
                return (0);
            }
            if (excelApplication != null)
            {
                Excel.XlFileFormat fileFormat = Excel.XlFileFormat.xlWorkbookNormal;
                Excel.Workbook xlFile = (oFile as Excel.Workbook);
                if (xlFile != null)
                    fileFormat = xlFile.FileFormat;
                // Convert.ChangeType turns the XlFileFormat enum into its integer value.
                return ((int)Convert.ChangeType(fileFormat, typeof(int)));
            }
            if (powerPointApplication != null)
            {
                if (powerPointApplication.Presentations.Count > 0)
                {
                    return ((int)Convert.ChangeType(PowerPoint.PpSaveAsFileType.ppSaveAsDefault, typeof(int)));
                }
                return (0);
            }
            if (visioApplication != null) {
                ///There is Document.SaveFormat property, but does not specify what format
                ///http://msdn.microsoft.com/en-us/library/microsoft.office.interop.visio.document_members_ws(v=office.14).aspx
                return 0;
            }
            return (0);
        }

        /// <summary>
        /// Visio substitutes its own default save-as format. Every other host gets the index back
        /// unchanged; for example, 3 returns 3.
        /// </summary>
        internal virtual int GetDocumentSaveAsFileFormat(int iAsTypeIndex)
        {
            if (_ConnectVisio != null)
            {
                return _ConnectVisio.GetVisioDefaultSaveAsFileFormat();
            }

            return iAsTypeIndex;
        }

        /// <summary>
        /// Acts only when the host has at least one open document and oFile is that host's document
        /// type; anything else is silently ignored. The else-if chain picks the first host field
        /// set.
        /// </summary>
        internal virtual void SetDocumentFileSaved(object oFile, bool bSaved)
        {
            if ((wordApplication != null) && (wordApplication.Documents.Count > 0))
            {
                Word.Document wordFile = (oFile as Word.Document);
                if (wordFile != null)
                    wordFile.Saved = bSaved;
            }
            else if ((excelApplication != null) && (excelApplication.Workbooks.Count > 0))
            {
                Excel.Workbook xlFile = (oFile as Excel.Workbook);
                if (xlFile != null)
                    xlFile.Saved = bSaved;
            }
            else if ((powerPointApplication != null) && (powerPointApplication.Presentations.Count > 0))
            {
                PowerPoint.Presentation pptFile = (oFile as PowerPoint.Presentation);
                // The bool is mapped to msoTrue or msoFalse, the only two tri-state values written
                // here.
                if (pptFile != null)
                    pptFile.Saved = (bSaved)?Microsoft.Office.Core.MsoTriState.msoTrue:Microsoft.Office.Core.MsoTriState.msoFalse;
            }
            else if ((visioApplication != null) && (visioApplication.Documents.Count > 0))
            {
                Visio.Document visioFile = (oFile as Visio.Document);
                if (visioFile != null)
                    visioFile.Saved = bSaved;
            }
        }

        /// <summary>
        /// Returns the object's Saved state under the same host and type rules as
        /// SetDocumentFileSaved. A mismatched object or an empty host gives false.
        /// </summary>
        internal virtual bool IsDocumentFileSaved(object oFile)
        {
            if ((wordApplication != null) && (wordApplication.Documents.Count > 0))
            {
                Word.Document wordFile = (oFile as Word.Document);
                if (wordFile != null)
                    return(wordFile.Saved);
            }
            else if ((excelApplication != null) && (excelApplication.Workbooks.Count > 0))
            {
                Excel.Workbook xlFile = (oFile as Excel.Workbook);
                if (xlFile != null)
                    return (xlFile.Saved);
            }
            else if ((powerPointApplication != null) && (powerPointApplication.Presentations.Count > 0))
            {
                PowerPoint.Presentation pptFile = (oFile as PowerPoint.Presentation);
                if (pptFile != null)
                {
                    if(pptFile.Saved != Microsoft.Office.Core.MsoTriState.msoTrue)
                        return false;
                    else
                        return true;
                }
            }
            else if ((visioApplication != null) && (visioApplication.Documents.Count > 0))
            {
                Visio.Document visioFile = (oFile as Visio.Document);
                if (visioFile != null)
                    return (visioFile.Saved);
            }
            return (false);
        }

        /// <summary>
        /// Saves the given object only when it matches the host's document type and the host has an
        /// open document; otherwise nothing happens.
        /// </summary>
        internal virtual void SaveDocument(object oFile)
        {
            if ((wordApplication != null) && (wordApplication.Documents.Count > 0))
            {
                Word.Document wordFile = (oFile as Word.Document);
                if (wordFile != null)
                    wordFile.Save();
            }
            else if ((excelApplication != null) && (excelApplication.Workbooks.Count > 0))
            {
                Excel.Workbook xlFile = (oFile as Excel.Workbook);
                if (xlFile != null)
                    xlFile.Save();
            }
            else if ((powerPointApplication != null) && (powerPointApplication.Presentations.Count > 0))
            {
                PowerPoint.Presentation pptFile = (oFile as PowerPoint.Presentation);
                if (pptFile != null)
                    pptFile.Save();
            }
            else if ((visioApplication != null) && (visioApplication.Documents.Count > 0))
            {
                Visio.Document visioFile = (oFile as Visio.Document);
                if (visioFile != null)
                    visioFile.Save();
            }
        }

        /// <summary>
        /// Closes the first open document whose FullName exactly equals fileName; the comparison is
        /// ordinal and case-sensitive. The result is true whenever a host exists, even if nothing
        /// matched. It is false with no host or when an exception is caught, logged and shown.
        /// </summary>
        internal virtual bool CloseProtectedFile(string fileName)
        {
            bool fRC = false;
            try
            {
                if (wordApplication != null)
                {
                    foreach (Word._Document doc in wordApplication.Documents)
                    {
                        if (doc.FullName == fileName)
                        {
                            // Type.Missing is passed for Word's three optional Close parameters,
                            // so Word uses its own defaults.
                            object o = Type.Missing;
                            doc.Close(ref o, ref o, ref o);
                            break;
                        }
                    }
                    // Set after the loop, so true does not mean a document was actually found.
                    fRC = true;
                }
                else if (excelApplication != null)
                {
                    foreach (Excel._Workbook book in excelApplication.Workbooks)
                    {
                        if (book.FullName == fileName)
                        {
                            // The workbook is closed with all three optional arguments omitted
                            // through Type.Missing.
                            book.Close(Type.Missing, Type.Missing, Type.Missing);
                            break;
                        }
                    }
                    //Excel2010
                    foreach (Excel.ProtectedViewWindow protectedWindow in excelApplication.ProtectedViewWindows)
                    {
                        // Both loops always run, so a matching ordinary workbook and a matching
                        // protected-view window are each closed.
                        if (protectedWindow.Workbook.FullName == fileName)
                        {
                            protectedWindow.Close();
                            break;
                        }
                    }
                    fRC = true;
                }
                else if (powerPointApplication != null)
                {
                    foreach (PowerPoint.Presentation presentation in powerPointApplication.Presentations)
                    {
                        if (presentation.FullName == fileName)
                        {
                            presentation.Close();
                            break;
                        }
                    }
                    fRC = true;
                }
                else if (visioApplication != null)
                {
                    foreach (Visio.Document document in visioApplication.Documents)
                    {
                        if (document.FullName == fileName)
                        {
                            document.Close();
                            break;
                        }
                    }
                    fRC = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex);
                using (new EnableThemingInScope(true))
                {
                    // %1 in the resource message is replaced by the file name that was being
                    // closed.
                    String message = LocalizableResources.ERROR_DOCCLOSE.Replace("%1", fileName);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(message + Environment.NewLine,
                                                    ex.GetType().ToString() + Environment.NewLine + ex.Message,
                                                    ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
            return (fRC);
        }
        /// <summary>
        /// Handle Backstate Hide Event (eg. Instead of cancel in WORD's Backstage, click another document in the "Recent Documents")
        /// </summary>
        /// <param name="contextObject"></param>
        internal virtual void HandleBackStageHide(object contextObject)
        {
            // The caption refresh goes through the Word connector, so it must exist when a Word
            // host is present; contextObject is not read.
            if (wordApplication != null)
            {
                _ConnectWord.UpdateWindowCaption(null);                
            }
            
        }

        internal virtual void OnEndReview()
        {
            if (powerPointApplication != null)
            {
                // PowerPoint only; its connector must exist whenever the PowerPoint host field is
                // set.
                _ConnectPowerPoint.OnEndReview();
            }
        }

        /// <summary>
        /// The first set connector among Word, Excel and PowerPoint handles the save. Visio is not
        /// included, so both ref flags keep the caller's values for a Visio host.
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
        /// Same dispatch as OnFileSave: Visio is not included, and the ref flags pass through to
        /// the chosen connector.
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
        /// Notifies only the first set connector among Word, Excel and PowerPoint; Visio gets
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

        #endregion
    }
}
