/*
 * Event data holding a width and height, set once by the constructor and exposed only through
 * read-only properties.
 */
using System;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Windows
{
    public class QueryBuilderSizeArgs : EventArgs
    {

        int nWidth;
        /// <summary>
        /// Values are stored as given with no range check, so zero or negative sizes reach handlers
        /// unchanged.
        /// </summary>
        public QueryBuilderSizeArgs(int width, int height)
        {
            nWidth = width;
            nHeight = height;
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>The width.</value>
        public int Width
        {
            get
            {
                return nWidth;
            }
        }

        int nHeight;
        public int Height
        {
            get
            {
                return nHeight;
            }
        }
    }
}
