/*
 * Paints the header cell of an Xceed grid column in place of the default look. It clears the cell
 * to the window background, picks a small icon by the column's field name, and draws it centred
 * and pushed 4 pixels down. It then draws a one-pixel bottom border, and a thick coloured bar
 * along the bottom while the column is sorted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Grid;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    public class CustomColumnManagerCell : ColumnManagerCell
    {
        protected override void PaintForeground(GridPaintEventArgs e)
        {
            e.Graphics.FillRectangle(SystemBrushes.Window, e.ClientRectangle);

            int verticalOffset = 4;
            Icon iconToUse = null;

            // An icon is assigned only for these four field names, each matched when CompareTo
            // returns zero.
            if (FieldName.CompareTo("columnDocIcon") == 0)
            {
                iconToUse = Properties.Resources.IDI_M_DOC_FLAG;
            }

            else if (FieldName.CompareTo("columnDocStatusExtra") == 0)
            {
                iconToUse = Properties.Resources.IDI_M_EXTERNAL_FLAG;
            }

            else if (FieldName.CompareTo("columnDocStatus") == 0)
            {
                iconToUse = Properties.Resources.IDI_M_STATUS_FLAG;
            }

            else if (FieldName.CompareTo("columnAttachmentIcon") == 0)
            {
                iconToUse = Properties.Resources.IDI_M_ATTACHMENT_FLAG;
            }

            // Draw the header icon
            Bitmap iconBitmap = new Icon(iconToUse, SystemInformation.SmallIconSize).ToBitmap();

            if (iconBitmap != null)
            {
                // Centres the icon: for a 24-pixel-wide cell and a 16-pixel icon, the left edge is
                // Left + 4.
                int horizontalOffset = e.ClientRectangle.Left + (e.ClientRectangle.Width - iconBitmap.Width) / 2;
                int topOffset = e.ClientRectangle.Top + (e.ClientRectangle.Height - iconBitmap.Height) / 2;
                // verticalOffset shifts the centred icon 4 pixels below the middle of the cell.
                e.Graphics.DrawImage(iconBitmap, horizontalOffset, topOffset + verticalOffset);

                // A new bitmap is made on every paint, so it is disposed right after drawing.
                iconBitmap.Dispose();
            }

            // draw the bottom border
            e.Graphics.DrawLine(SystemPens.ButtonShadow, new Point(e.ClientRectangle.Left, e.ClientRectangle.Bottom - 1), new Point(e.ClientRectangle.Right, e.ClientRectangle.Bottom - 1));

            
            // draw the border on the bottom of the selected column
            int penWidth = 5;
            // The bar marks a sorted column in either direction, and is absent when unsorted.
            if (this.ParentColumn.SortDirection != SortDirection.None)
            {
                Pen penToUse = new Pen(Color.FromArgb(59,105,242),penWidth);

                // The 5-pixel pen is centred on Bottom - 4, which keeps the bar inside the cell
                // just above the border line.
                e.Graphics.DrawLine(penToUse, new Point(e.ClientRectangle.Left, e.ClientRectangle.Bottom - (penWidth-1)), new Point(e.ClientRectangle.Right, e.ClientRectangle.Bottom - (penWidth-1)));

                penToUse.Dispose();
            }
            
        }

     
    }
}
