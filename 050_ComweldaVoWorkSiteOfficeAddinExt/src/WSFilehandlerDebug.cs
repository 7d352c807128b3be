/*
 * Adds trace logging around a WSFilehandler without changing what it does. Each override shown
 * calls the matching base member with the same arguments and returns its result unchanged. The
 * base call is bracketed with LogHelper.TraceEnter and TraceExit, which record ref Cancel on entry
 * and again after the base call, along with the returned value. A log therefore shows where in the
 * save, close and check-in sequence the base logic set Cancel or failed. The class adds no state,
 * and calls reach the base in whatever order the base logic or the host drives them.
 */
using Com.Jaldenex.WorkSite.weldaVo;
using Com.weldaVo.WorkSiteLib;
using MiscUtil = Com.weldaVo.WorkSiteOfficeAddinExt.MiscUtil;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
   public class WSFilehandlerDebug:WSFilehandler
   {
      /// <summary>
      /// Only traces construction; the base constructor has already run by the time TraceEnter is
      /// logged.
      /// </summary>
      public WSFilehandlerDebug()
      {
         LogHelper.TraceEnter();
         LogHelper.TraceExit();
      }

      public override bool Enabled
      {
         get
         {
            LogHelper.TraceEnter();
            // The local shares the property's name; reading base once means the value logged is
            // exactly the value returned.
            bool Enabled = base.Enabled;
            LogHelper.TraceExit("return: " + Enabled);
            return Enabled;
         }
      }

      public override bool Execute(ref bool Cancel)
      {
         // Cancel is logged before and after so the trace shows whether the base call flipped it;
         // the caller receives whatever value the base left in it.
         LogHelper.TraceEnter("ref Cancel: " + Cancel);
         bool bSuccess = base.Execute(ref Cancel);
         LogHelper.TraceExit("return: " + bSuccess + ", ref Cancel: " + Cancel);
         return bSuccess;

      }

     protected override bool PortableFileClose()
      {
         LogHelper.TraceEnter();
         bool bSuccess = base.PortableFileClose();
         LogHelper.TraceExit("return: " + bSuccess);
         return bSuccess;
      }

     protected override bool OnlineFileClose(ref bool Cancel)
      {
         LogHelper.TraceEnter("ref Cancel: " + Cancel);
         bool bSuccess = base.OnlineFileClose(ref Cancel);
         LogHelper.TraceExit("return: " + bSuccess + ", ref Cancel: " + Cancel);
         return bSuccess;
      }

      protected override void CheckinAsReplaceOriginal(ref bool Cancel)
      {
         LogHelper.TraceEnter("ref Cancel: "+Cancel);
         base.CheckinAsReplaceOriginal(ref Cancel);
         LogHelper.TraceExit("ref Cancel: " + Cancel);
      }

      protected override bool HandleAutoVersioning(ref bool Cancel)
      {
         LogHelper.TraceEnter("ref Cancel: " + Cancel);
         bool bSuccess = base.HandleAutoVersioning(ref Cancel);
         LogHelper.TraceExit("return: " + bSuccess + ", ref Cancel: " + Cancel);
         return bSuccess;
      }

      protected override bool SaveAsAutoversion(bool boolNewDocument, ref bool Cancel)
      {
         LogHelper.TraceEnter("ref Cancel: " + Cancel);
         bool bSuccess = base.SaveAsAutoversion(boolNewDocument, ref Cancel);
         LogHelper.TraceExit("return: " + bSuccess + ", ref Cancel: " + Cancel);
         return bSuccess;
      }

      protected override bool SynchFileTime(ref IManDocument manDoc)
      {
         // manDoc becomes text through string concatenation, so a null document logs as an empty
         // string, and the exit trace shows whether the base replaced the reference.
         LogHelper.TraceEnter("ref manDoc: " + manDoc);
         bool bSuccess = base.SynchFileTime(ref manDoc);
         LogHelper.TraceExit("return: " + bSuccess + ", ref manDoc: " + manDoc);
         return bSuccess;
      }

      public override bool GetFilePathForCheckin(ref bool Cancel)
      {
         LogHelper.TraceEnter("ref Cancel: " + Cancel);
         bool bSuccess = base.GetFilePathForCheckin(ref Cancel);
         LogHelper.TraceExit("return: " + bSuccess + ", ref Cancel: " + Cancel);
         return bSuccess;
      }

      public override int GetDocumentVersionControlInfo(string strFileName)
      {
         // The file name is not written to the entry trace; only the returned integer is logged.
         LogHelper.TraceEnter();
         int ret = base.GetDocumentVersionControlInfo(strFileName);
         LogHelper.TraceExit("return: " + ret);
         return ret;
         
      }

      public override bool CheckinNewVersion(ref bool Cancel)
      {
         // Unlike the other Cancel overrides, Cancel appears only in the exit trace.
         LogHelper.TraceEnter();
         bool bSuccess = base.CheckinNewVersion(ref Cancel);
         LogHelper.TraceExit("return: " + bSuccess + ", ref Cancel: " + Cancel);
         return bSuccess;
      }

   }
}
