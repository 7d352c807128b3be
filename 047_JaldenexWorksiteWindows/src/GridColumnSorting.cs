using System;
using System.Collections;
using System.Collections.Generic;
using Xceed.Grid;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// summary description for ColumnSorting
    /// </summary>
    public class GridColumnSorting : Comparer<Column>
    {
        /// <summary>
        /// Used to compare the Grid columns
        /// </summary>
        /// <param name="x">First comuln</param>
        /// <param name="y">Second cloumn</param>
        /// <returns>Result of the comparision</returns>
        public override int Compare(Column x, Column y)
        {
            // Columns are ordered by on-screen position first, and the underlying Index only
            // breaks ties.
            if (x.VisibleIndex > y.VisibleIndex)
            {
                return 1;
            }

            if (x.VisibleIndex < y.VisibleIndex)
            {
                return -1;
            }

            // Two columns sharing a VisibleIndex, for example two hidden ones, still get a stable
            // order from Index.
            if (x.VisibleIndex == y.VisibleIndex)
            {
                if (x.Index > y.Index)
                {
                    return 1;
                }

                if (x.Index < y.Index)
                {
                    return -1;
                }
            }

            return 0;
        }

        /// <summary>
        /// A non-Column argument becomes null here, and the typed overload then throws on
        /// VisibleIndex.
        /// </summary>
        public int Compare(Object x, Object y)
        {
            return Compare(x as Column, y as Column);
        }
    }
}
