// The member of WSLocalSave that Execute calls and neither copy of the class holds: the local Save As itself.
using System;
using Com.weldaVo.WorkSiteLib;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSLocalSave
    {
        /// <summary>
        /// Runs the host's own Save As dialog on the active document, starting (the first time) in the host's default
        /// folder, later in the folder last saved to, which is remembered afterwards. Returns true when the document
        /// was saved under a name the dialog gave. Host failures are logged, not rethrown.
        /// </summary>
        protected virtual bool ShowLocalSaveDialog()
        {
            PersistantOptions persistantOptions = new PersistantOptions(this._applicationObject);
            string defaultPath = null;
            if (this._wordApp != null)
                defaultPath = this._wordApp.Options[Microsoft.Office.Interop.Word.WdDefaultFilePath.wdDocumentsPath];
            else if (this._excelApp != null)
                defaultPath = this._excelApp.DefaultFilePath;

            string folder = null;
            if (!this.m_boolDefaultDirectoryUsed && !string.IsNullOrEmpty(defaultPath))
            {
                this.m_boolDefaultDirectoryUsed = true;
                folder = defaultPath;
            }
            if (string.IsNullOrEmpty(folder))
                folder = persistantOptions.LocalPath;
            if (!string.IsNullOrEmpty(folder) && System.IO.Directory.Exists(folder))
                System.IO.Directory.SetCurrentDirectory(folder);

            string before = null;
            string after = null;
            try
            {
                if (this._wordApp != null && this._wordApp.Documents.Count > 0)
                {
                    before = this._wordApp.ActiveDocument.FullName;
                    this._wordApp.CommandBars.ExecuteMso("FileSaveAs");
                    after = this._wordApp.ActiveDocument.FullName;
                }
                else if (this._excelApp != null && this._excelApp.ActiveWorkbook != null)
                {
                    this.FixDialogForNonEn();
                    before = this._excelApp.ActiveWorkbook.FullName;
                    this._excelApp.CommandBars.ExecuteMso("FileSaveAs");
                    after = this._excelApp.ActiveWorkbook.FullName;
                }
                else if (this._powerPointApp != null && this._powerPointApp.Presentations.Count > 0)
                {
                    before = this._powerPointApp.ActivePresentation.FullName;
                    this._powerPointApp.CommandBars.ExecuteMso("FileSaveAs");
                    after = this._powerPointApp.ActivePresentation.FullName;
                }
                else if (this._visioApp != null && this._visioApp.ActiveDocument != null)
                {
                    before = this._visioApp.ActiveDocument.FullName;
                    // Visio's Save As command (visCmdFileSaveAs).
                    this._visioApp.DoCmd(0x3ec);
                    after = this._visioApp.ActiveDocument.FullName;
                }
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.Error, exception, string.Empty);
                return false;
            }

            if (string.IsNullOrEmpty(after) || string.Equals(before, after, StringComparison.OrdinalIgnoreCase))
                return false;

            string savedFolder = System.IO.Path.GetDirectoryName(after);
            if (!string.IsNullOrEmpty(savedFolder))
                persistantOptions.LocalPath = savedFolder;
            return true;
        }
    }
}
