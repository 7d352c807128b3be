/*
 * Turns an Icon or Bitmap resource object into a Bitmap at the system's small or large icon size,
 * giving plain bitmaps a transparent background. It also holds process-wide static values shared
 * by all callers: two IManStrings collections created when the type is first used, and a date flag
 * that defaults to true.
 */
using System.Drawing;
using System.Windows.Forms;
using Xceed.Grid;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Windows
{
    class Common
    {
        public static IManStrings defaultDatabases = new ManStringsClass();
        public static IManStrings imanRecentDatabases = new ManStringsClass();

        public static bool m_bUseSystemDates = true;
        
        /// <summary>
        /// returns a small bitmap for icons and makes other images transparent
        /// </summary>
        public static Bitmap GetBitmapFromResource(object Image)
        {
            object oBitmap = Image;
            Bitmap bitmapImage = null;

            if (oBitmap != null)
            {
                // An icon is redrawn at SystemInformation.SmallIconSize, so the image in the icon
                // closest to that size is used before it is converted.
                if (oBitmap is Icon)
                {
                    bitmapImage = new Icon((oBitmap as Icon), SystemInformation.SmallIconSize).ToBitmap();
                }
                else
                {
                    // Any non-null input that is not an Icon must be a Bitmap, or this cast throws
                    // InvalidCastException.
                    Bitmap bImage = (Bitmap)oBitmap;
                    // This changes the caller's bitmap in place, because the same object is
                    // returned and no copy is made.
                    bImage.MakeTransparent();
                    bitmapImage = bImage;

                }
            }
            // A null input gives null.
            return bitmapImage;
        }
        /// <summary>
        /// Works like GetBitmapFromResource but sizes icons to SystemInformation.IconSize instead
        /// of the small icon size.
        /// </summary>
        public static Bitmap GetLargeBitmapFromResource(object Image)
        {
            object oBitmap = Image;
            Bitmap bitmapImage = null;

            if (oBitmap != null)
            {
                if (oBitmap is Icon)
                {
                    bitmapImage = new Icon((oBitmap as Icon), SystemInformation.IconSize).ToBitmap();
                }
                else
                {
                    Bitmap bImage = (Bitmap)oBitmap;
                    bImage.MakeTransparent();
                    bitmapImage = bImage;

                }
            }
            return bitmapImage;
        }
    }
}
