/*
 * Draws the header row of each grouped section and handles its clicks: a one-pixel bottom line, an
 * expanded or collapsed icon, and the group title. A click inside the icon area toggles the parent
 * group's Collapsed flag. Xceed clones the row through CreateInstance and the protected copy
 * constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Grid;
using Jaldenex.Worksite.Windows.Properties;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Represents a row that has been customized to display the title of the group and a variety of information
    /// related to the group.    
    /// </summary>    
    internal class WSCustomGroupManagerRow : Xceed.Grid.GroupManagerRow
    {
        /// <summary>
        /// Hit area for the expand button, 15 wide and 36 high at the origin, compared with the
        /// click's X and Y as the event reports them.
        /// </summary>
        private Rectangle m_buttonRectangle = new Rectangle(0, 0, 15, 36);

        public WSCustomGroupManagerRow()
        {
            // The title joins the column title, the group title and the data-row count, followed
            // by the localized items word.
            this.TitleFormat = "%ColumnTitle% : %GroupTitle% - %DataRowCount% " + Properties.MinerLocalizableResources.IDS_GROUP_MANAGER_FORMAT_ITEMS;
        }

        protected WSCustomGroupManagerRow(WSCustomGroupManagerRow template)
            : base(template)
        {
            // This constructor is protected because instances of this row should always be cloned form another
        }

        protected override Xceed.Grid.Row CreateInstance()
        {
			return new WSCustomGroupManagerRow(this);
        }

        public override Xceed.Grid.Borders Borders
        {
            get
            {
                // Sets the bottom border thinkness to 1 pixel, to give a bottom line
                // to the GroupManagerRow.                
                return new Xceed.Grid.Borders(0, 0, 0, 1);
            }
        }

        /// <summary>
        /// Rows outside a group fall back to Xceed's painting, and without a grid nothing is drawn.
        /// </summary>
        protected override void PaintBorders(Xceed.Grid.GridPaintEventArgs e)
        {
            Xceed.Grid.GroupBase parentGroup = this.ParentGroup;
            if (parentGroup == null)
            {
                base.PaintBorders(e);
                return;
            }

            if (this.GridControl == null)
                return;

            Rectangle rect = e.DisplayRectangle;
            Borders borders = this.Borders;
            int nLeftEdgeX = e.ClientRectangle.Left;

            // The bottom border occupies the last rows inside the display rectangle.
            int nBottomBorderY = rect.Bottom - borders.Bottom;

            if (borders.Bottom > 0)
            {
                // The line starts at the client edge, so the width shrinks by the gap from the
                // display edge; for example, display left 0, client left 20 and border width 500
                // give a 480-pixel line starting at x 20.
                int nWidth = e.BottomBorderWidth - (nLeftEdgeX - rect.Left);

                if (nWidth > 0)
                {
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(165, 164, 189)))
                    {
                        e.Graphics.FillRectangle(brush, nLeftEdgeX, nBottomBorderY, nWidth, borders.Bottom);
                    }
                }
            }
            
        }

        protected override void PaintForeground(Xceed.Grid.GridPaintEventArgs e)
        {
            int uistate = 0;
            // The icon follows the parent group's Collapsed flag at paint time.
            if (!this.ParentGroup.Collapsed)
                uistate |= Xceed.UI.GroupUIState.Expanded;

            Icon sortIcon;
            if (new Xceed.UI.GroupUIState(uistate).IsExpanded)
                sortIcon = MinerLocalizableResources.IDI_EXPANDED;
            else
                sortIcon = MinerLocalizableResources.IDI_COLLAPSED;

            // Copies the resource icon at the system small-icon size; the copy is disposed right
            // after drawing.
            sortIcon = new Icon(sortIcon, SystemInformation.SmallIconSize);

            // First, draw the sort icon.
            int x = e.ClientRectangle.Left;
            // Centers the icon vertically in the client area.
            int y = e.ClientRectangle.Top + (e.ClientRectangle.Height - sortIcon.Height) / 2;

            e.Graphics.DrawIcon(sortIcon, x, y);
            sortIcon.Dispose();

            // Display the title            
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            format.Alignment = StringAlignment.Near;   

            using (SolidBrush textBrush = new SolidBrush(this.GetDisplayVisualStyle(Xceed.Grid.VisualGridElementState.Normal).ForeColor))
            {
                // The title starts six pixels after the icon and is cut with an ellipsis instead
                // of wrapping.
                x += SystemInformation.SmallIconSize.Width + 6;

                e.Graphics.DrawString(this.Title, this.Font, textBrush, new Rectangle(x, e.ClientRectangle.Top, e.ClientRectangle.Width - x, e.ClientRectangle.Height), format);
            }                        
        }

        protected override void OnClick(EventArgs e)
        {
            MouseEventArgs mouseEventArgs = e as MouseEventArgs;

            if (mouseEventArgs != null)
            {          
                // Clicks outside the button area, and events without mouse data, leave the group
                // as it is.
                if (m_buttonRectangle.Contains(mouseEventArgs.X, mouseEventArgs.Y))
                {
                    // Marks the row for repainting so the icon shows the toggled state.
                    this.Invalidate();
                    this.ParentGroup.Collapsed = !this.ParentGroup.Collapsed;
                }
            }
        }
    }
}
