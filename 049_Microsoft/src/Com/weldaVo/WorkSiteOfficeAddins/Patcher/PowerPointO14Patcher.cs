/*
 * Checks and changes Protected View state on a PowerPoint application passed in as a plain object.
 * Each method throws ArgumentNullException when the argument is null or not the PowerPoint
 * Application interface. Activation is found by walking ProtectedViewWindows and reading each
 * window's tri-state Active value.
 */
using System;

namespace Com.weldaVo.WorkSiteOfficeAddins.Patcher
{
    using MsoTriState = Microsoft.Office.Core.MsoTriState;
    using ProtectedViewWindow = Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow;
    using Application = Microsoft.Office.Interop.PowerPoint.Application;

    public class PowerPointO14Patcher
    {
        public static int GetPresentationCount(object oApp)
        {
            var mApp = oApp as Application;
            if (mApp == null)
            {
                throw new ArgumentNullException();
            }

            // Adds open presentations to protected view windows; for example, 3 and 0 give 3.
            return mApp.Presentations.Count + mApp.ProtectedViewWindows.Count;
            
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
                // Only msoTrue (-1) counts as active; any other MsoTriState value is skipped.
                if (p.Active == MsoTriState.msoTrue)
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
                bool mBreak = false;
                try
                {
                    // An exception from Active or Edit is swallowed with mBreak still false, so
                    // the loop goes on to the next window; the first successful Edit with an empty
                    // modify password ends it.
                    if (pw.Active == MsoTriState.msoTrue)
                    {
                        pw.Edit(string.Empty);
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
