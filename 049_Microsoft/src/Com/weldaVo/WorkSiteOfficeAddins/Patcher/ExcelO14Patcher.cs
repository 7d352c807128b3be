/*
 * Checks and changes Protected View state on an Excel application passed in as a plain object.
 * Each public method casts the argument to the Excel Application interface and throws
 * ArgumentNullException when it is null or of another type. It then reads the collections or the
 * active protected window and hands those COM wrappers to StaticComRelease before returning.
 */
using System;

namespace Com.weldaVo.WorkSiteOfficeAddins.Patcher
{
    using Application = Microsoft.Office.Interop.Excel.Application;
    using MsoTriState = Microsoft.Office.Core.MsoTriState;
    using ProtectedViewWindow = Microsoft.Office.Interop.Excel.ProtectedViewWindow;
    using Workbook = Microsoft.Office.Interop.Excel.Workbook;
    using Workbooks = Microsoft.Office.Interop.Excel.Workbooks;
    using ProtectedViewWindows = Microsoft.Office.Interop.Excel.ProtectedViewWindows;
    using System.Runtime.InteropServices;
    public class ExcelO14Patcher
    {
        /// <summary>
        /// Sums open workbooks and protected view windows; for example, 2 workbooks and 1 protected
        /// window give 3.
        /// </summary>
        public static int GetWorkbookCount(object oApp)
        {
            var mApp = oApp as Application;
            if (!(oApp is Application))
            {
                throw new ArgumentNullException();
            }
            Microsoft.Office.Interop.Excel.Workbooks mWorkbooks = mApp.Workbooks;
            Microsoft.Office.Interop.Excel.ProtectedViewWindows mPVWindows = mApp.ProtectedViewWindows;
            int mCount = mWorkbooks.Count + mPVWindows.Count;

            StaticComRelease(mWorkbooks);
            StaticComRelease(mPVWindows);

            return mCount;
        }

        public static bool IsProtectedViewActivated(object oApp)
        {
            var mApp = oApp as Application;
            if (!(oApp is Application))
            {
                throw new ArgumentNullException();
            }

            bool mAct = false;
            // Non-null only while a protected view window is active, and that alone decides the
            // result.
            Microsoft.Office.Interop.Excel.ProtectedViewWindow mPVWindow = mApp.ActiveProtectedViewWindow;
            if (mPVWindow!=null)
            {
                mAct = true;
            }

            StaticComRelease(mPVWindow);
            return mAct;
        }

        public static bool EnableSaving(object oApp)
        {
            var mApp = oApp as Application;
            if(!(oApp is Application))
            {
                throw new ArgumentNullException();
            }

            bool mSucc = false;
            Microsoft.Office.Interop.Excel.ProtectedViewWindow mPVWindow = mApp.ActiveProtectedViewWindow;
            if (mPVWindow != null)
            {
                try
                {
                    object mMissVal = System.Reflection.Missing.Value;
                    // Missing.Value leaves both optional arguments unspecified so Excel uses its
                    // defaults; any exception leaves mSucc false.
                    mPVWindow.Edit(mMissVal, mMissVal);
                    mSucc = true;
                }
                catch
                {
                }
            }
            StaticComRelease(mPVWindow);
            return mSucc;
        }

        /// <summary>
        /// Calls Marshal.ReleaseComObject on a non-null wrapper and swallows any exception, such as
        /// ArgumentException for a non-COM object, so cleanup never changes the caller's result.
        /// </summary>
        static private void StaticComRelease(object o)
        {
            try
            {
                if (o != null)
                    Marshal.ReleaseComObject(o);
            }
            catch { }
            finally
            {
                o = null;
            }
        }
    }
}
