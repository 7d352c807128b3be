/*
 * Reads the screen's horizontal DPI in Init and scales pixel sizes as a percentage of 96 DPI.
 */
using System;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    public class DPI
    {
        public void Init()
        {
            int iScaleFactor = 0;
            IntPtr hDC = WIN32.GetDC(IntPtr.Zero);
            iScaleFactor = WIN32.GetDeviceCaps(hDC, (int)WIN32.DeviceCap.LOGPIXELSX);
            WIN32.ReleaseDC(IntPtr.Zero, hDC);
            SetScale(iScaleFactor);
        }

        public int Scale(int x)
        {
            // Before Init runs the factor is 100, so values come back unchanged.
            return WIN32.MulDiv(x, m_nScaleFactor, 100); 
        }

        #region Helper Functions
        int m_nScaleFactor = 100;

        void SetScale(int iDPI)
        {
            // At 144 DPI the factor is 150, so Scale(16) gives 24.
            m_nScaleFactor = WIN32.MulDiv(iDPI, 100, 96);
        }
        #endregion
    }
}
