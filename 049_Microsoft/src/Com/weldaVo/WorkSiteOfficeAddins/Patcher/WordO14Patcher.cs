/*
 * Checks and changes Protected View state on a Word application passed in as a plain object. Each
 * method throws ArgumentNullException when the argument is null or not the Word Application
 * interface. Word exposes Active as a plain bool, so the loops test it directly while walking
 * ProtectedViewWindows.
 */
using System;

namespace Com.weldaVo.WorkSiteOfficeAddins.Patcher
{
    using Application = Microsoft.Office.Interop.Word.Application;
    using MsoTriState = Microsoft.Office.Core.MsoTriState;
    using ProtectedViewWindow = Microsoft.Office.Interop.Word.ProtectedViewWindow;

    public class WordO14Patcher
    {
         public static int GetDocumentCount(object oApp)
        {
            var mApp = oApp as Application;
            if (mApp == null)
            {
                throw new ArgumentNullException();
            }

            // Adds open documents to protected view windows; for example, 1 and 2 give 3.
            return mApp.Documents.Count + mApp.ProtectedViewWindows.Count;
            
        }

        public static bool IsProtectedViewActivated(object oApp)
        {
            var mApp = oApp as Application;
            if(!(oApp is Application))
            {
                throw new ArgumentNullException();
            }

            bool mActivated = false;
            foreach(ProtectedViewWindow p in mApp.ProtectedViewWindows)
            {
                if (p.Active)
                {
                    mActivated = true;
                    break;
                }
            }

            return mActivated;
        }

        public static bool EnableSaving(object oApp)
        {
            var mApp = oApp as Application;
            if(!(oApp is Application))
            {
                throw new ArgumentNullException();
            }
            bool mSucc = false;

            foreach(ProtectedViewWindow pw in mApp.ProtectedViewWindows)
            {
                // Set only after Edit returns, so a window whose Active or Edit throws lets the
                // loop try the next one.
                bool mBreak = false;
                try
                {
                    if (pw.Active)
                    {
                        // One Type.Missing variable is passed by reference for all three optional
                        // password arguments, leaving each unspecified.
                        object mMissVal = System.Type.Missing;
                        pw.Edit(ref mMissVal, ref mMissVal, ref mMissVal);
                        mSucc = true;
                        mBreak = true;
                    }
                }
                catch
                {

                }

                if(mBreak)
                {
                    break;
                }
            }
            return mSucc;
        }
    }
}
