using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Implicit custom comparer is necessary for when the image tag
    /// is a string (!= null) and when the image tag is null to compare by
    /// tag type (!= null)
    /// </summary>
    public class WSImageSorting : Comparer<Bitmap>
    {
        public override int Compare(Bitmap x, Bitmap y)
        {
            // A tag that is not a string counts the same as a missing tag.
            string tagX = x.Tag as string;
            string tagY = y.Tag as string;

            // Bitmaps with no string tag sort before tagged ones and compare equal to each other.
            if (tagX == null && tagY == null) return 0;
            if (tagX != null && tagY == null) return 1;
            if (tagX == null && tagY != null) return -1;

            // Tagged bitmaps are ordered by String.CompareTo, which is culture-sensitive.
            return tagX.CompareTo(tagY);
        }

        /// <summary>
        /// A null or non-Bitmap argument becomes null here, and the typed overload then throws on
        /// x.Tag.
        /// </summary>
        public int Compare(Object x, Object y)
        {
            return Compare(x as Bitmap,	y as Bitmap);
        }
    }
}
