/*
 * Subclasses AxHost to reach its protected GetIPictureDispFromPicture, converting a .NET Image
 * into an OLE IPictureDisp.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using stdole;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    class MyHost : AxHost
    {
        public MyHost() : base(null) {}

        public static IPictureDisp Convert(Image image)
        {
            return (IPictureDisp)GetIPictureDispFromPicture(image);
        }
    }
}
