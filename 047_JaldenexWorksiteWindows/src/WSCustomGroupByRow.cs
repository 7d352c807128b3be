/*
 * A group-by row that paints each group cell itself and keeps an optional ToolStrip pinned to the
 * row's right edge. For each cell it fills the background, draws the title inset by 2 px, outlines
 * the cell and adds a hollow triangle near the right edge for the sort direction of the cell's
 * grid column. The strip comes in through a write-only property that also replaces its renderer.
 * Its position is worked out again on every paint, and its visibility follows the row's. The
 * template constructor copies no strip, so clones made by CreateInstance start without one.
 */
using System;
using Xceed.Grid;
using Xceed.Editors;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Jaldenex.Worksite.Windows
{
    public class WSCustomGroupByRow : GroupByRow
    {
        /// <summary>
        /// Stays null until GroupToolStrip is set, and the paint and visibility code skip the strip
        /// while it is null.
        /// </summary>
        ToolStrip _toolStrip = null;

        public WSCustomGroupByRow()
        {
        }
        protected WSCustomGroupByRow(WSCustomGroupByRow template)
            : base(template)
        {
        }

        protected override Xceed.Grid.Row CreateInstance()
        {
            return new WSCustomGroupByRow(this);
        }

        /// <summary>
        /// The value must not be null, because its Renderer is set at once.
        /// </summary>
        public ToolStrip GroupToolStrip
        {
            set
            {
                _toolStrip = value;
                _toolStrip.Renderer = new WSToolStripRender(true);
            }
        }

        #region Override

        protected override void OnPaint(GridPaintEventArgs e)
        {
            // The base row paints first, and the loop then paints over each cell area, so the
            // cells show only this drawing.
            base.OnPaint(e);

            SolidBrush sbBackground = new SolidBrush(this.BackColor);
            foreach (GroupByRow.GroupByCell cell in GetCells())
            {
                e.Graphics.FillRectangle(sbBackground, cell.DisplayRectangle);
                System.Drawing.Rectangle newRectangle = new Rectangle(cell.DisplayRectangle.Location, cell.DisplayRectangle.Size);
                newRectangle.X += 2;
                e.Graphics.DrawString(cell.Title, this.Font, SystemBrushes.WindowText, newRectangle);

                e.Graphics.DrawRectangle(SystemPens.ControlDark, cell.DisplayRectangle);

                int iRightMargin = 4;
                int iSize = 6; //arrow width

                // The column is looked up by the cell's field name, and a column with neither
                // direction set gets no arrow.
                SortDirection sortDirection = cell.RelatedGrid.Columns[cell.FieldName].SortDirection;

                if (sortDirection == SortDirection.Ascending)
                {
                    // Ascending sort arrow
                    int iArrowSize = iSize;
                    // Example with cell Right = 100, Top = 0 and Height = 20: the apex is at X =
                    // 100 - 4 - 6 - 1 = 89 and Y = 10 - 3 = 7, and the base corners are at X 84
                    // and 94 with Y 13, so the triangle points up.
                    int intArrowX = cell.DisplayRectangle.Right - iRightMargin - iArrowSize - 1;
                    int intArrowY = cell.DisplayRectangle.Top + cell.DisplayRectangle.Height / 2 - iArrowSize / 2;

                    System.Drawing.Point[] pts = new System.Drawing.Point[]
					{
						new System.Drawing.Point( intArrowX, intArrowY ),
						new System.Drawing.Point( intArrowX - iArrowSize + 1, intArrowY + iSize ),
						new System.Drawing.Point( intArrowX + iArrowSize - 1, intArrowY + iSize ),
						new System.Drawing.Point( intArrowX, intArrowY )
					};

                    // DrawPolygon draws only the outline, and the repeated first point closes it.
                    // A new pen is made and disposed for each cell.
                    using (Pen penWS = new Pen(Color.FromArgb(59, 105, 242)))
                    {
                        e.Graphics.DrawPolygon(penWS, pts);
                    }
                }
                else if (sortDirection == SortDirection.Descending)
                {
                    // Descending sort arrow
                    int iArrowSize = iSize;
                    int intArrowX = cell.DisplayRectangle.Right - iRightMargin - iArrowSize - 1;
                    // The apex is placed below the centre, at Y = 10 + 3 = 13 for the same cell,
                    // and the base is at Y 7, so this triangle points down.
                    int intArrowY = cell.DisplayRectangle.Top + cell.DisplayRectangle.Height / 2 + iArrowSize / 2;

                    System.Drawing.Point[] pts = new System.Drawing.Point[]
					{
						new System.Drawing.Point( intArrowX, intArrowY ),
						new System.Drawing.Point( intArrowX - iArrowSize + 1, intArrowY - iSize ),
						new System.Drawing.Point( intArrowX + iArrowSize - 1, intArrowY - iSize ),
						new System.Drawing.Point( intArrowX, intArrowY )
					};

                    using (Pen pen = new Pen(Color.FromArgb(59, 105, 242)))
                    {  
                        e.Graphics.DrawPolygon(pen, pts);
                    }
                }
            }
            // One brush serves every cell and is disposed once, after the loop.
            sbBackground.Dispose();

            if (_toolStrip != null)
            {
                // Example with a client rectangle at X 0 with width 300 and height 24, and a 60 x
                // 20 strip: y = 2 and x = 300 - 60 - 2 = 238, which leaves a 2 px right margin.
                int y = (e.ClientRectangle.Height - _toolStrip.Height) / 2;
                int x = e.ClientRectangle.X + e.ClientRectangle.Width - _toolStrip.Width-2;
                int locy = e.ClientRectangle.Y + y;
                _toolStrip.Location = new Point(x, locy);
            }
        }
        #endregion

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The strip is a separate control, so it is shown or hidden along with the row.
            if (_toolStrip != null)
                _toolStrip.Visible = this.Visible;
        }
    }
}
