/*
 * Adds trace logging around the local-save behavior inherited from WSLocalSave. Each override
 * below calls LogHelper.TraceEnter, delegates to the matching base member, passes the result to
 * TraceExit and returns that same value, so using this class in place of its base changes only the
 * log output.
 */
using Com.weldaVo.WorkSiteLib;
using Microsoft.Office.Core;

using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Every property and method shown is an override, so callers holding a WSLocalSave reference
    /// reach these logging versions through virtual dispatch.
    /// </summary>
    public class WSLocalSaveDebug : WSLocalSave
    {
        /// <summary>
        /// The base constructor runs before this body, so the enter/exit pair only marks that
        /// construction has already finished.
        /// </summary>
        public WSLocalSaveDebug() :
            base()
        {
            LogHelper.TraceEnter();
            LogHelper.TraceExit();
        }

        override public bool Enabled
        {
            get
            {
                LogHelper.TraceEnter();
                // Storing the value in a local lets the same result be both logged and returned
                // without reading base.Enabled twice.
                bool bResult = base.Enabled;
                LogHelper.TraceExit("return: " + bResult);
                return bResult;
            }
        }

        override protected int GetWord2010VisibleDocumentCount(Word.Application app)
        {
            LogHelper.TraceEnter();
            int iResult = base.GetWord2010VisibleDocumentCount(app);
            LogHelper.TraceExit("return: " + iResult);
            return iResult;
        }

        override protected int GetExcel2010VisibleWorkbookCount(Excel.Application app)
        {
            LogHelper.TraceEnter();
            int iResult = base.GetExcel2010VisibleWorkbookCount(app);
            LogHelper.TraceExit("return: " + iResult);
            return iResult;
        }

        override protected int GetPowerPoint2010VisiblePresentationCount(PowerPoint.Application app)
        {
            LogHelper.TraceEnter();
            int iResult = base.GetPowerPoint2010VisiblePresentationCount(app);
            LogHelper.TraceExit("return: " + iResult);
            return iResult;
        }

        override public bool Execute(ref bool Canceled)
        {
            // Canceled is logged on entry and again after the base call, so comparing the two
            // shows whether the base changed it; the ref passthrough hands that change back to the
            // caller.
            LogHelper.TraceEnter("ref Canceled: " + Canceled);
            bool bResult = base.Execute(ref Canceled);
            LogHelper.TraceExit("return: " + bResult + ", ref Canceled: " + Canceled);
            return bResult;
        }
 
        override protected bool IsOperatingInsideOtherContainer()
        {
            LogHelper.TraceEnter();
            bool bResult = base.IsOperatingInsideOtherContainer();
            LogHelper.TraceExit("return: " + bResult);
            return bResult;
        }

        override protected bool IsOperatingInsideOtherContainer(object document)
        {
            LogHelper.TraceEnter();
            // The document argument is passed on to the base but not logged; only the result
            // appears in the trace.
            bool bResult = base.IsOperatingInsideOtherContainer(document);
            LogHelper.TraceExit("return: " + bResult);
            return bResult;
        }

        override protected bool ShowLocalSaveDialog()
        {
            LogHelper.TraceEnter();
            bool bResult = base.ShowLocalSaveDialog();
            LogHelper.TraceExit("return: " + bResult);
            return bResult;
        }

        /// <summary>
        /// Internal, to match the base member's access; the dialog and extension are passed on to
        /// the base but not logged.
        /// </summary>
        internal override int GetPPFilterIndex(Microsoft.Office.Core.FileDialog dialog, string strExtension)
        {
            LogHelper.TraceEnter();
            int iResult = base.GetPPFilterIndex(dialog, strExtension);
            LogHelper.TraceExit("return: " + iResult);
            return iResult;
        }

        override protected string GetDefaultPowerPointSaveFormatExtension()
        {
            LogHelper.TraceEnter();
            string strResult = base.GetDefaultPowerPointSaveFormatExtension();
            // A null result concatenates as an empty string, so TraceExit receives "return: "
            // instead of throwing.
            LogHelper.TraceExit("return: " + strResult);
            return strResult;
        }
    }
}
