/*
 * Subclasses AxHost only to reach its protected static converter and turn a .NET Image into an OLE
 * IPictureDisp.
 */
using System;
using System.Windows.Forms;
using stdole;
using System.Drawing;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    internal class MyHost : AxHost
   {
       public MyHost()
          : base(null)
       { }

       public static IPictureDisp Convert(Image image)
       {
           return (IPictureDisp)GetIPictureDispFromPicture(image);
       }
   }
}
