/*
 * Grid row that can switch to a condensed view. In that view its cells are hidden and
 * PaintForeground draws the row itself: an icon strip, a title line, a second line, and
 * right-aligned size and time text. GetTooltip lists the text columns at display positions 2
 * through 5. Both methods sort the visible columns by VisibleIndex with a SortedDictionary and
 * walk them by position. With condensed view off, painting falls back to the base row and the
 * tooltip is empty.
 */
using Xceed.Grid;
namespace Lorrono.weldaVo.WorkSite.Windows {
    public class WSCustomDataRow : DataRow {
        public WSCustomDataRow() {}
        /// <summary>
        /// Copies the condensed flag so rows the grid clones from this template keep the mode. Cell
        /// visibility is not set here.
        /// </summary>
        protected WSCustomDataRow(WSCustomDataRow template) :base(template) {
            _condensedView = template._condensedView;
        }
        public WSCustomDataRow(RowSelector rowSelector) :base(rowSelector) {}
        /// <summary>
        /// The grid clones rows through this override, which routes the copy through the template
        /// constructor.
        /// </summary>
        protected override Row CreateInstance() {
            return new WSCustomDataRow( this );
        }
        public bool CondensedView {
            get { return _condensedView; }
            // Turning condensed view on hides every cell, and turning it off shows every cell
            // again.
            set {
                _condensedView = value;
                // Hide cells if in condensed view.
                foreach(Cell cell in Cells)
                    cell.Visible = !value;
            }
        }

        /// <summary>
        /// Returns empty outside condensed view, and also when every collected cell's text is
        /// empty.
        /// </summary>
        public string GetTooltip() {
            if (!_condensedView)
                return string.Empty;
            // put cells in display order
            System.Text.StringBuilder tooltip = new System.Text.StringBuilder();
            // Maps VisibleIndex to column Index, so iterating the values gives display order. Two
            // visible columns with the same VisibleIndex make Add throw.
            System.Collections.Generic.SortedDictionary<int, int> dic =
                new System.Collections.Generic.SortedDictionary<int, int>();
            foreach (Cell cell in Cells) {
                if (cell.ParentColumn.Visible) {
                    // Bitmap columns are left out, so counting starts at the first text column.
                    if (!(cell.ParentColumn.DataType == typeof(System.Drawing.Bitmap))) {
                        dic.Add(cell.ParentColumn.VisibleIndex, cell.ParentColumn.Index);
                    }
                }
            }
            // collect cells (skip title/label and icons)
            bool fEmptyTooltip = true;
            int count = 0;
            foreach (int i in dic.Values) { //Index order the columns
                // Positions 0 and 1 are skipped and positions 2 to 5 are added, giving at most
                // four lines. For example, text columns A to G in display order produce lines for
                // C, D, E and F, and the loop stops at G.
                if (count > 1 && count < 6) {//skip icons and DM_NAME
                    string cellDisplayText = Cells[i].GetDisplayText();
                    if (!string.IsNullOrEmpty(cellDisplayText))
                        fEmptyTooltip = false;
                    // Each line reads "Title: text". A cell with empty text still gets a line.
                    tooltip.AppendLine(string.Format("{0}: {1}", Cells[i].ParentColumn.Title, cellDisplayText));
                } else if (count > 5)
                    break;
                //First column is the title
                count++;
            }
            if (fEmptyTooltip)
                return string.Empty;
            else
                return tooltip.ToString();
        }

        protected override void PaintForeground(GridPaintEventArgs e) {
            if (!_condensedView) {
                base.PaintForeground(e);
                return;
            }
            // put cells in display order
            string size = string.Empty;
            // The size comes from the visible column whose FieldName is the string "13", and only
            // when its value is a long.
            string fieldNamePropKey = 13.ToString();
            System.Collections.Generic.SortedDictionary<int, int> dic =
                new System.Collections.Generic.SortedDictionary<int, int>();
            foreach (Cell cell in Cells) {
                if (cell.ParentColumn.Visible) {
                    dic.Add(cell.ParentColumn.VisibleIndex, cell.ParentColumn.Index);
                    if ((cell.ParentColumn.FieldName == fieldNamePropKey)
                        && (cell.Value != null) && (cell.Value.GetType() == typeof(long))) {
                        int index = 0;
                        long result = (long)cell.Value;
                        // Integer division by 1024, at most three times. For example, 5,000,000
                        // becomes 4882 and then 4, shown as "4 MB". Exactly 1024 is not above
                        // 1024, so it stays "1024 B". Larger values stop at GB.
                        while ((result > 1024) && index < 3) {
                            result = result / 1024;
                            index++;
                        }
                        string[] sizes = { "B", "KB", "MB", "GB" };
                        size = string.Format("{0} {1}", result, sizes[index]);
                    }
                }
            }
            // figure out how much space the icons will take (SmallIconSize, SavedSearchIconSize, IsOpenIconSize, MonitoringActiveIconSize)
            int vMarginInset = 5;
            int hMarginInset = 3;
            int tlhMarginInset = 10;
            int imageSpace = 4;
            // Room for four small icons with gaps. With 16-pixel icons this is (16+3)*4 = 76.
            int iconSpace = (System.Windows.Forms.SystemInformation.SmallIconSize.Width + hMarginInset) * imageSpace;
            // The two sample strings are measured in the grid font to size the boxes used for the
            // size and time texts.
            int fileSizeSpace = (int)e.Graphics.MeasureString("88:88 TT", this.GridControl.Font).Width;
            int dateFieldSpace = (int)e.Graphics.MeasureString("1888 MM", this.GridControl.Font).Width;
            // Reserves the larger of the icon strip or the size-plus-time texts, plus 10 pixels,
            // at the right of both text lines.
            int rightAlignedSpace = System.Math.Max(iconSpace, fileSizeSpace + dateFieldSpace + vMarginInset) + tlhMarginInset;
            // draw cells (skip title/label and icons)
            System.Drawing.Rectangle upperRect = new System.Drawing.Rectangle(e.DisplayRectangle.Location,
                e.DisplayRectangle.Size);
            // Shrinks the row by 10 pixels on the left and right and 5 pixels at the top and
            // bottom.
            upperRect.Inflate(-vMarginInset - vMarginInset, -vMarginInset);
            // The top 60% holds the title and icons, and the lower band takes the rest. For
            // example, a height of 40 splits into 24 and 16.
            System.Drawing.Rectangle textRect =
                new System.Drawing.Rectangle(upperRect.Location, new System.Drawing.Size(upperRect.Width, (int)(upperRect.Height * .6)));
            System.Drawing.Rectangle lowerRect =
                new System.Drawing.Rectangle(
                    new System.Drawing.Point(upperRect.X, upperRect.Y + textRect.Height),
                    new System.Drawing.Size(upperRect.Width, upperRect.Height - textRect.Height));

            int count = 0;
            //First column is the title
            int iconTop = textRect.Top + (textRect.Height - System.Windows.Forms.SystemInformation.SmallIconSize.Height)/2;
            int iconRight = textRect.Right;
            string date = string.Empty;
            foreach (int i in dic.Values) { //Index order the columns
                // Bitmap columns before the title do not advance count, so each of them is drawn
                // as an icon. Icons are placed right to left from the title band's right edge,
                // with a 3-pixel gap between them.
                if (count == 0 && Cells[i].ParentColumn.DataType == typeof(System.Drawing.Bitmap)) {
                    if ((Cells[i].Value != null) && (Cells[i].Value.GetType() == typeof(System.Drawing.Bitmap))) {
                        iconRight -= System.Windows.Forms.SystemInformation.SmallIconSize.Width;
                        System.Drawing.Bitmap iconImage = (System.Drawing.Bitmap)Cells[i].Value;
                        e.Graphics.DrawImageUnscaled(iconImage, iconRight, iconTop);
                        iconRight -= hMarginInset;
                    }
                } else if (count == 0) {
                    if (Cells[i].Value != null) {
                        //We want the title to be 11.f font, adjusting the size when the user has a different font size in the UI.
                        float scaleFactor = ((float)this.GridControl.Font.Size) / 9.0f;
                        using (System.Drawing.Font titleFont = new System.Drawing.Font(this.GridControl.Font.FontFamily, 11 * scaleFactor, this.GridControl.Font.Style)) {
                            System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
                            format.LineAlignment = System.Drawing.StringAlignment.Center;
                            format.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
                            format.Alignment = System.Drawing.StringAlignment.Near;
                            System.Drawing.RectangleF paintRect = new System.Drawing.RectangleF(
                                new System.Drawing.PointF(textRect.X, textRect.Y),
                                new System.Drawing.SizeF(textRect.Width - rightAlignedSpace, textRect.Height));
                            e.Graphics.DrawString(Cells[i].GetDisplayText(), titleFont, System.Drawing.SystemBrushes.WindowText, paintRect, format);
                        }
                    }
                    count++;
                } else if (count == 1) {
                    if (Cells[i].Value != null) {
                        System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
                        format.LineAlignment = System.Drawing.StringAlignment.Center;
                        format.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
                        format.Alignment = System.Drawing.StringAlignment.Near;
                        System.Drawing.RectangleF paintRect = new System.Drawing.RectangleF(
                            new System.Drawing.PointF(lowerRect.X, lowerRect.Y),
                            new System.Drawing.SizeF(lowerRect.Width - rightAlignedSpace, lowerRect.Height));
                        e.Graphics.DrawString(Cells[i].GetDisplayText(), GridControl.Font, System.Drawing.SystemBrushes.WindowText, paintRect, format);
                    }
                    count++;
                } else if (Cells[i].ParentColumn.DataType == typeof(System.DateTime)) {
                    if ((Cells[i].Value == null) || (Cells[i].Value.GetType() != typeof(System.DateTime))) {
                        break;
                    }
                    date = ((System.DateTime)Cells[i].Value).ToShortTimeString();
                    break;
                }
            }
            // The size is right-aligned in a box that ends fileSizeSpace plus 5 pixels from the
            // lower band's right edge, so it sits left of the time.
            if (!string.IsNullOrEmpty(size)) {
                System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
                format.LineAlignment = System.Drawing.StringAlignment.Center;
                format.Trimming = System.Drawing.StringTrimming.None;
                format.Alignment = System.Drawing.StringAlignment.Far;
                System.Drawing.RectangleF paintRect = new System.Drawing.RectangleF(
                    new System.Drawing.PointF(lowerRect.Right - fileSizeSpace - dateFieldSpace - vMarginInset, lowerRect.Y),
                    new System.Drawing.SizeF(dateFieldSpace, lowerRect.Height));
                e.Graphics.DrawString(size, GridControl.Font, System.Drawing.SystemBrushes.WindowText, paintRect, format);
            }
            // The time is right-aligned in the last fileSizeSpace pixels of the lower band.
            if (!string.IsNullOrEmpty(date)) {
                System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
                format.LineAlignment = System.Drawing.StringAlignment.Center;
                format.Trimming = System.Drawing.StringTrimming.None;
                format.Alignment = System.Drawing.StringAlignment.Far;
                System.Drawing.RectangleF paintRect = new System.Drawing.RectangleF(
                    new System.Drawing.PointF(lowerRect.Right - fileSizeSpace, lowerRect.Y),
                    new System.Drawing.SizeF(fileSizeSpace, lowerRect.Height));
                e.Graphics.DrawString(date, GridControl.Font, System.Drawing.SystemBrushes.WindowText, paintRect, format);
            }
        }
        /// <summary>
        /// Starts false. The template constructor copies it into clones.
        /// </summary>
        private bool _condensedView = false;
    }
}
