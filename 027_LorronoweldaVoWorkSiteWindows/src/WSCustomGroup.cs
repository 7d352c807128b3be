/*
 * Groups grid rows into buckets and paints the rows that show those groups. WSCustomGroup reduces
 * each cell to a group key: DateTime columns become relative date buckets, the column named "13"
 * becomes numeric bands, and "Subject" loses one leading "FW: " or "RE: ". DefaultTitle turns that
 * key back into a localized title. As a side effect, DateToGroup and DefaultTitle store a range
 * string in _wsKey, so WSKey holds whatever the most recent of those calls set. WSCustomGroupByRow
 * repaints its cells with sort triangles and keeps an attached tool strip aligned.
 * WSCustomGroupManagerRow draws an expand/collapse icon with the title, and a click on that icon
 * toggles the group.
 */
using System;
using System.Drawing;
using Xceed.Grid;

using IWDMS = Com.Jaldenex.WorkSite.weldaVo.ManDMSClass;
using IWDateRange = Com.Jaldenex.WorkSite.weldaVo.imDateRangeType;

namespace Lorrono.weldaVo.WorkSite.Windows
{
	public class WSCustomGroup : Xceed.Grid.Group
	{
		/// <summary>
		/// The grid clones groups through this method, so returning the subtype keeps the
		/// overridden key and title logic on every copy.
		/// </summary>
		protected override Xceed.Grid.Group CreateInstance()
		{
			return new WSCustomGroup( this );
		}

        public WSCustomGroup()
        {

            // Groups created with this constructor start collapsed.
            this.Collapsed = true;
        }

        protected WSCustomGroup(WSCustomGroup groupTemplate) : base(groupTemplate)
		{
		}

		/// <summary>
		/// Rows whose keys are equal fall into one group. DBNull passes straight through so that
		/// DefaultTitle can show IDS_NONE for it.
		/// </summary>
		protected override object CalculateKey( DataRow dataRow )
		{
			Object cellValue = (((CellRow) dataRow).Cells[base.GroupBy]).Value;
			if (cellValue == DBNull.Value) {
				return DBNull.Value;
			}
			// The title string DateToGroup returns is thrown away here; only processedDate is used
			// as the key. For example, every row dated on the same earlier day of the current week
			// gets that day's midnight as its key.
			if (base.GridControl.Columns[base.GroupBy].DataType == System.Type.GetType("System.DateTime"))
			{
				System.DateTime cellDateTime = (System.DateTime)cellValue;
				System.DateTime processedDate;
				this.DateToGroup(cellDateTime,out processedDate);
				return processedDate;
			}

			// The value must be an Int64, or the cast throws. The key is the upper bound of the
			// band. For example, 30000 is not below 25600 but is below 102400, so its key is
			// 102400. Values of 5242880 and above all share Int64.MaxValue.
			if (base.GroupBy == 13.ToString())
			{
				Int64 iDocSize = (Int64) cellValue;
				if (iDocSize < 10240L)
				{
					return 10240L;
				}
				else if (iDocSize < 25600L)
				{
					return 25600L;
				}
				else if (iDocSize < 102400L)
				{
					return 102400L;
				}
				else if (iDocSize < 512000L)
				{
					return 512000L;
				}
				else if (iDocSize < 1048576L)
				{
					return 1048576L;
				}
				else if (iDocSize < 5242880L)
				{
					return 5242880L;
				}
				else
				{
					return Int64.MaxValue;
				}
			}
			else if(base.GroupBy == "Subject")
			{
				// Exactly one prefix is removed, and the match is case-sensitive. "RE: FW: Plan"
				// becomes "FW: Plan", and a value that is not a string yields a null key.
				String compareString = cellValue as String;
				if (compareString != null)
				{
					if (compareString.StartsWith("FW: ") == true || compareString.StartsWith("RE: ") == true)
					{
						compareString = compareString.Substring(4);
					}
				}
				return compareString;
			}

			// All other columns use the grid's default key.
			return base.CalculateKey(dataRow);
		}

		/// <summary>
		/// Buckets are tested from newest to oldest, and the first match wins. The out value is the
		/// shared key for the bucket, and _wsKey receives a range built from the start of the
		/// bucket to its upper boundary.
		/// </summary>
		protected string DateToGroup(DateTime cellValue, out DateTime processedDate)
		{
			DateTime time2 = DateTime.Today;
			TimeSpan span = new TimeSpan(time2.Ticks);
			TimeSpan span2 = new TimeSpan(cellValue.Ticks);
			// Both tick counts become whole days since DateTime.MinValue, so the difference is
			// today minus the cell's date. A future date gives a negative number and goes to the
			// default branch.
			int num = span.Days - span2.Days;
			DateTime originalDayOfWeek;
			DateTime newTime;
			int firstDayOfWeek;
			DateTime newDate;
			DateTime lastMonth;

			switch (num)
			{
				case 0:
					processedDate = DateTime.Today;
					_wsKey = DateToDateRange(processedDate, processedDate);
					return WSMLocalizableResources.IDS_TODAY;
				case 1:
					processedDate = DateTime.Today.AddDays(-1);
					_wsKey = DateToDateRange(processedDate, processedDate);
					return WSMLocalizableResources.IDS_YESTERDAY;
				default:
					// Works out how many days back the culture's first weekday lies. With Monday
					// (1) as the first day and Wednesday as today, (1-3)%7 = -2, which lands on
					// Monday. Because C# % keeps the sign, the result lies between -6 and 6.
					firstDayOfWeek = (int)System.Globalization.DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek ;
					DayOfWeek currentDayOfWeek = DateTime.Today.DayOfWeek;
					switch (currentDayOfWeek)
					{
						case DayOfWeek.Monday:
							firstDayOfWeek = (firstDayOfWeek - 1) % 7;
							break;
						case DayOfWeek.Tuesday:
							firstDayOfWeek = (firstDayOfWeek - 2) % 7;
							break;
						case DayOfWeek.Wednesday:
							firstDayOfWeek = (firstDayOfWeek - 3) % 7;
							break;
						case DayOfWeek.Thursday:
							firstDayOfWeek = (firstDayOfWeek - 4) % 7;
							break;
						case DayOfWeek.Friday:
							firstDayOfWeek = (firstDayOfWeek - 5) % 7;
							break;
						case DayOfWeek.Saturday:
							firstDayOfWeek = (firstDayOfWeek - 6) % 7;
							break;
						case DayOfWeek.Sunday:
							// With Sunday today, the offset is the culture's first weekday number,
							// brought to zero or below after the switch.
							firstDayOfWeek = firstDayOfWeek % 7;
							break;
					}

					// A positive offset would point into the future, so seven days are subtracted.
					// With Saturday (6) as the first day and Wednesday as today, 3 becomes -4, the
					// previous Saturday.
					if (firstDayOfWeek > 0)
						firstDayOfWeek -= 7;
					newTime = DateTime.Today.AddDays(firstDayOfWeek);

					// originalDayOfWeek always holds the upper end of the range for the bucket
					// being tested.
					originalDayOfWeek = newTime;
					// Inside the current week, each day forms its own group. The title is the
					// DayOfWeek enum name, not a localized resource.
					if (newTime <= cellValue)
					{
							processedDate = cellValue.Date;
							_wsKey = DateToDateRange(processedDate, processedDate);
							return cellValue.DayOfWeek.ToString();
					}

					newDate = newTime.AddDays(-7);
					if ( newDate <= cellValue)
					{
						// Every row from the previous week shares the week's start date as its
						// key, so together they form one group.
						processedDate = newDate.Date;
						_wsKey = DateToDateRange(newDate, originalDayOfWeek);
						return WSMLocalizableResources.IDS_LAST_WEEK;
					}

					originalDayOfWeek = newDate;
					newDate = newDate.AddDays(-7);
					if ( newDate <= cellValue)
					{
						processedDate = newDate;
						_wsKey = DateToDateRange(newDate, originalDayOfWeek);
						return WSMLocalizableResources.IDS_TWO_WEEKS_AGO;
					}

					originalDayOfWeek = newDate;
					newDate = newDate.AddDays(-7);
					if ( newDate <= cellValue)
					{
						processedDate = newDate;
						_wsKey = DateToDateRange(newDate, originalDayOfWeek);
						return WSMLocalizableResources.IDS_THREE_WEEKS_AGO;
					}

					originalDayOfWeek = newDate;
					// Moves to the first day of the month that contains the three-weeks boundary.
					// For example, March 10 becomes March 1. This bucket applies only when that
					// month is the current month.
					processedDate = newDate.AddDays(-newDate.Day + 1);
					if( (DateTime.Today.Year == processedDate.Year) && (DateTime.Today.Month == processedDate.Month))
					{
							if (processedDate <= cellValue)
						{
							_wsKey = DateToDateRange(processedDate, originalDayOfWeek);
							return WSMLocalizableResources.IDS_EARLIER_THIS_MONTH;
						}
					}
					originalDayOfWeek = processedDate;
					// Checks for the previous calendar month. When today is in January,
					// AddMonths(-1) gives December of the year before, so the Year check matches.
					// The range runs from the 1st of that month to its last day.
					if ((cellValue.Year == DateTime.Today.AddMonths(-1).Year) && (cellValue.Month == DateTime.Today.AddMonths(-1).Month))
					{
						lastMonth = DateTime.Today.AddMonths(-1);
						// The key is the first of last month.
						processedDate = new DateTime(lastMonth.Year, lastMonth.Month, 1);
						_wsKey = DateToDateRange(processedDate, processedDate.AddMonths(1).AddDays(-1));
						return WSMLocalizableResources.IDS_LAST_MONTH;
					}

					originalDayOfWeek = processedDate;
					// All older rows share DateTime.MinValue as their key. The range ends at the
					// first-of-month date computed earlier.
					processedDate = DateTime.MinValue;
					_wsKey = DateToDateRange(processedDate, originalDayOfWeek);
					return WSMLocalizableResources.IDS_OLDER;
			}
		}

		/// <summary>
		/// For dates, the title is recomputed by running the key itself back through DateToGroup.
		/// That also refreshes _wsKey, and each key is chosen to fall back into its own bucket.
		/// </summary>
		protected override string DefaultTitle
		{
			get
			{
				if (base.Key == DBNull.Value)
                {
                    return WSMLocalizableResources.IDS_NONE;
				}

				if (base.GridControl.Columns[base.GroupBy].DataType == System.Type.GetType("System.DateTime"))
				{
					DateTime key = (DateTime) base.Key;
					DateTime processedKey;
					return DateToGroup(key, out processedKey);
				}

				// Maps each band bound back to a title and a textual range. Int64.MaxValue, and
				// any other unlisted value, reaches the default case.
				if (base.GroupBy == 13.ToString())
				{
					Int64 key = (Int64)base.Key;

					switch (key)
					{
						case 10240L:
							_wsKey = "<10240";
							return WSMLocalizableResources.IDS_TINY;
						case 25600L:
							_wsKey = "10240-25600";
                            return WSMLocalizableResources.IDS_SMALL;
						case 102400L:
							_wsKey = "25600-102400";
                            return WSMLocalizableResources.IDS_MEDIUM;
						case 512000L:
							_wsKey = "102400-512000";
                            return WSMLocalizableResources.IDS_LARGE;
						case 1048576L:
							_wsKey = "512000-1048576";
                            return WSMLocalizableResources.IDS_VERY_LARGE;
						case 5242880L:
							_wsKey = "1048576-5242880";
                            return WSMLocalizableResources.IDS_HUGE;
						default:
							_wsKey = ">5242880";
                            return WSMLocalizableResources.IDS_ENORMOUS;
					}
				}

				// On this path _wsKey keeps whatever value it had before.
				return base.DefaultTitle;
			}
		}

		/// <summary>
		/// Null until DefaultTitle or DateToGroup has run, so read it after the title has been
		/// evaluated.
		/// </summary>
		public Object WSKey
		{
			get
			{
				return _wsKey;
			}
		}

		/// <summary>
		/// Created on the first call to DateToDateRange and reused after that.
		/// </summary>
		private Com.Jaldenex.WorkSite.weldaVo.IManDMS _dms;
		private String _wsKey;

		/// <summary>
		/// Builds an absolute date range and returns its Value string.
		/// </summary>
		private String DateToDateRange(DateTime start, DateTime end)
		{
			if ( _dms == null )
				_dms = new IWDMS();

			Com.Jaldenex.WorkSite.weldaVo.IManDateRange dateRange = _dms.CreateDateRange();
			dateRange.DateRangeType = IWDateRange.imDateRangeTypeAbsolute;
			dateRange.AbsoluteStartDate.Value = start;
			dateRange.AbsoluteEndDate.Value = end;
			return dateRange.Value;
		}
	}

	public class WSCustomGroupByRow : Xceed.Grid.GroupByRow
	{
		private System.Windows.Forms.ToolStrip _toolStrip;

        public WSCustomGroupByRow()
		{
		}

		protected WSCustomGroupByRow(WSCustomGroupByRow template) : base(template)
		{
		}

		protected override Xceed.Grid.Row CreateInstance()
		{
			return new WSCustomGroupByRow( this );
		}

		/// <summary>
		/// Write-only. The setter also replaces the strip's renderer, so a null value would throw.
		/// </summary>
		public System.Windows.Forms.ToolStrip GroupToolStrip
		{
			set
			{
				_toolStrip = value;
				_toolStrip.Renderer = new WSToolStripRender(true);
			}
		}

		protected override void OnPaint(Xceed.Grid.GridPaintEventArgs e)
		{
			// The base paint runs first, and each cell is then painted over completely.
			base.OnPaint(e);
			System.Drawing.SolidBrush backBrush = new System.Drawing.SolidBrush(base.BackColor);

			foreach (Xceed.Grid.GroupByRow.GroupByCell cell in base.GetCells())
			{
				// 1. Fill the cell with the back color
				e.Graphics.FillRectangle(backBrush, cell.DisplayRectangle);

				// 2. Write the title with space on the left
				// Shift the text bounds by 2 pixels to the right.
				System.Drawing.Rectangle textBounds = new System.Drawing.Rectangle(cell.DisplayRectangle.Location, cell.DisplayRectangle.Size);
				textBounds.X += 2;
				e.Graphics.DrawString(cell.Title, this.Font, System.Drawing.SystemBrushes.WindowText, textBounds);

				// 3. Paint a border around the cell
				e.Graphics.DrawRectangle(System.Drawing.SystemPens.ControlDark, cell.DisplayRectangle);

				// Draw sort
				const int kRightMargin = 4;
				const int kSide = 6;

				// The sort direction comes from the grid column matching the cell's FieldName.
				// With no sort set, no arrow is drawn.
				SortDirection sortDirection = cell.RelatedGrid.Columns[cell.FieldName].SortDirection;

				if (sortDirection == SortDirection.Ascending)
				{
					int halfSide = kSide;
					// Despite its name, halfSide equals the full side of 6. With a cell whose
					// right edge is 100, rightBound is 100-4-6-1 = 89, and the triangle is
					// (89,top), (84,top+6), (94,top+6), so the apex points up.
					int rightBound = cell.DisplayRectangle.Right - kRightMargin - halfSide - 1;
					int verticalCenter = cell.DisplayRectangle.Top + cell.DisplayRectangle.Height / 2 - halfSide / 2;
					int height2 = rightBound - halfSide + 1;
					int height3 = (rightBound + halfSide) - 1;
					System.Drawing.Point[] arialPath = new System.Drawing.Point[] { new System.Drawing.Point(rightBound, verticalCenter), new System.Drawing.Point(height2, verticalCenter + kSide), new System.Drawing.Point(height3, verticalCenter + kSide), new System.Drawing.Point(rightBound, verticalCenter) };
					System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(0x3b, 0x69, 0xf2));
					e.Graphics.DrawPolygon(pen, arialPath);
					pen.Dispose();

				}
				else if (sortDirection == SortDirection.Descending)
				{
					int halfSide = kSide;
					int rightBound = cell.DisplayRectangle.Right - kRightMargin - halfSide - 1;
					// Mirrors the ascending arrow: the apex sits at the bottom and the base 6
					// pixels above it.
					int verticalCenter = cell.DisplayRectangle.Top + cell.DisplayRectangle.Height / 2 + halfSide / 2;
					int height2 = rightBound - halfSide + 1;
					int height3 = (rightBound + halfSide) - 1;
					System.Drawing.Point[] arialPath = new System.Drawing.Point[] { new System.Drawing.Point(rightBound, verticalCenter), new System.Drawing.Point(height2, verticalCenter - kSide), new System.Drawing.Point(height3, verticalCenter - kSide), new System.Drawing.Point(rightBound, verticalCenter) };
					System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(0x3b, 0x69, 0xf2));
					e.Graphics.DrawPolygon(pen, arialPath);
					pen.Dispose();
				}
			}

			// Dispose the brush
			backBrush.Dispose();

			if (null != _toolStrip)
			{
				// Centres the strip vertically and leaves a 2-pixel right margin. For example, a
				// 30-pixel row with a 24-pixel strip gives an offset of 3.
				int xOffset = (e.ClientRectangle.Height - _toolStrip.Height)/2;
				int x = e.ClientRectangle.X+e.ClientRectangle.Width - _toolStrip.Width - 2;
				int y = e.ClientRectangle.Y+xOffset;
				_toolStrip.Location = new Point(x,y);
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
			// Requires GroupToolStrip to have been set before visibility changes; the strip then
			// follows the row.
			_toolStrip.Visible = base.Visible;
		}
	}

	internal class WSCustomGroupManagerRow : Xceed.Grid.GroupManagerRow
	{
        /// <summary>
        /// The icon's hit area, in row coordinates. Its width is also the width of the background
        /// strip that PaintForeground erases.
        /// </summary>
        private System.Drawing.Rectangle m_buttonRectangle = new System.Drawing.Rectangle(0, 0, 15, 36);

		public WSCustomGroupManagerRow()
		{
			// The grid fills in the %...% placeholders for each group.
			base.TitleFormat = "%ColumnTitle% : %GroupTitle% - %DataRowCount% "  + WSMLocalizableResources.IDS_GROUP_MANAGER_FORMAT_ITEMS;
		}

		protected WSCustomGroupManagerRow(WSCustomGroupManagerRow template) : base(template)
		{
		}

		protected override Xceed.Grid.Row CreateInstance()
		{
			return new WSCustomGroupManagerRow( this );
		}

		public override Xceed.Grid.Borders Borders
		{
			get
			{
				// Only a 1-pixel bottom border, and a new instance is returned on every read.
				return new Xceed.Grid.Borders( 0, 0, 0, 1 );
			}
		}

        protected override void PaintBorders(Xceed.Grid.GridPaintEventArgs e)
        {
            GroupBase parentGroup = base.ParentGroup;

            // Not supposed to happen, but make sure.
            if (parentGroup == null)
            {
                base.PaintBorders(e);
                return;
            }

            GridControl gridControl = base.GridControl;

            if (gridControl == null)
                return;

            Rectangle rcDisplay = e.DisplayRectangle;
            Borders borders = this.Borders;
            int leftBound = e.ClientRectangle.Left;
            int rightBound = rcDisplay.Right + borders.Right - 1;
            int topBound = rcDisplay.Top - borders.Top;
            // borders.Bottom cancels out here, so bottomBound equals the display bottom.
            int bottomBound = rcDisplay.Bottom + borders.Bottom - borders.Bottom;

            // Color bottom border.
            if (borders.Bottom > 0)
            {
                GroupMargin sideMargin = parentGroup.SideMargin;
                
                // Subtracts the distance that the client area's left edge lies inside the display
                // rectangle, so the fill starts at leftBound without overrunning the border's
                // right end.
                int width = e.BottomBorderWidth - ( leftBound - rcDisplay.Left );

                if (width > 0)
                {
                    using (Brush sideBottomBorderBrush = new SolidBrush(Color.FromArgb(165,164,189)))
                    {
                        e.Graphics.FillRectangle(sideBottomBorderBrush,
                         leftBound,
                         bottomBound,
                         width,
                         borders.Bottom);
                    }
                }
            }
            
        }

		protected override void PaintForeground(Xceed.Grid.GridPaintEventArgs e)
		{
			int val = 0;
			// Sets the Expanded flag only when the parent group is open.
			if (!base.ParentGroup.Collapsed)
				val = val | Xceed.UI.GroupUIState.Expanded;

			Xceed.UI.GroupUIState state = new Xceed.UI.GroupUIState(val);

			// Erase the background.
            using (Brush backgroundBrush = new SolidBrush(this.GetDisplayBackColor()))
            {
                e.Graphics.FillRectangle(backgroundBrush, new Rectangle(e.ClientRectangle.Left, e.ClientRectangle.Top, m_buttonRectangle.Width, e.ClientRectangle.Height));
            }

            Icon icon;
			if (state.IsExpanded)
				icon = Properties.Resources.IDI_EXPANDED;
			else
				icon = Properties.Resources.IDI_COLLAPSED;

			// Draws a copy resized to the system small-icon size, and only that copy is disposed.
			icon = new System.Drawing.Icon (icon, System.Windows.Forms.SystemInformation.SmallIconSize);

			int x = e.ClientRectangle.Left;
			int y = e.ClientRectangle.Top + (e.ClientRectangle.Height - icon.Height) / 2;
			e.Graphics.DrawIcon( icon, x, y );
			icon.Dispose();

			// Create the text format.
			StringFormat format = new StringFormat( StringFormatFlags.NoWrap );
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.Alignment = StringAlignment.Near;

            SolidBrush textBrush = new SolidBrush(this.GetDisplayVisualStyle(default(VisualGridElementState)).ForeColor);

			// The title starts 6 pixels past the icon and is trimmed with an ellipsis when it does
			// not fit.
			x += System.Windows.Forms.SystemInformation.SmallIconSize.Width + 6;
			e.Graphics.DrawString( this.Title, base.Font, textBrush,
				new Rectangle( x, e.ClientRectangle.Top, e.ClientRectangle.Width - x, e.ClientRectangle.Height ),
				format );
		}

		#region Overrides

		protected override void OnClick(EventArgs e)
		{
			System.Windows.Forms.MouseEventArgs mouseEventArgs = e as System.Windows.Forms.MouseEventArgs;
			// Only mouse clicks inside m_buttonRectangle toggle the group. Invalidate runs before
			// the toggle so that the row repaints with the new icon.
			if ( mouseEventArgs != null )
			{
				// Handle if click occurred over the icon.
				if (m_buttonRectangle.Contains(mouseEventArgs.X, mouseEventArgs.Y))
				{
					base.Invalidate();
					base.ParentGroup.Collapsed = !base.ParentGroup.Collapsed;
				}
			}
		}
		#endregion
	}
}
