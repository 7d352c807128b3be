// The result grid's icon cache: one image per document extension
// (and per extension with the checked-out overlay), and the overlay drawn over checked-out documents.
using System.Collections;
using System.Windows.Forms;

namespace WSExpressSearch
{
    class Icons
    {
        private static readonly Hashtable iconCache = new Hashtable();

        /// <summary>The checked-out overlay, image 0.</summary>
        public static ImageList checkedoutImageList = CreateCheckedOutImageList();

        private static ImageList CreateCheckedOutImageList()
        {
            ImageList list = new ImageList();
            list.ImageSize = SystemInformation.SmallIconSize;
            list.ColorDepth = ColorDepth.Depth32Bit;
            System.Drawing.Icon overlay = WorkSiteExpressSearch.Properties.LocalizableResources.checkTh;
            if (overlay != null)
            {
                list.Images.Add(overlay);
            }
            return list;
        }

        public static bool IsIconPresentinCache(string key)
        {
            lock (iconCache)
            {
                return iconCache.ContainsKey(key);
            }
        }

        public static object GetValueForKey(string key)
        {
            lock (iconCache)
            {
                return iconCache[key];
            }
        }

        public static void AddToHashTable(string key, object value)
        {
            lock (iconCache)
            {
                iconCache[key] = value;
            }
        }
    }
}
