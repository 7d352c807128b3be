/*
 * Groups grid rows into Xceed Grid groups and gives each group a title plus a WorkSite key string
 * for searching that group's range. CalculateKey maps each row's cell to a key that many rows
 * share: DateToGroup folds dates into relative periods such as today, last week or last month,
 * subjects lose a leading forward or reply prefix, and the column named "13" falls into size
 * classes. DefaultTitle turns a key back into a localized title. Both the date and size paths
 * write _wsKey as a side effect, so WSKey holds whatever the most recent CalculateKey or
 * DefaultTitle call left there, and is null before either runs. Date ranges are built through a
 * COM DMS object that is created on first use.
 */
using System;
using System.Globalization;
using Xceed.Grid;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Runtime.InteropServices;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Represents a group of data rows in a Xceed Grid.    
    /// </summary>
    public class WSCustomGroup : Xceed.Grid.Group
    {
        /// <summary>
        /// Created on first use by DateToDateRange and kept for all later ranges.
        /// </summary>
        IManDMS _dms = null;
        /// <summary>
        /// Holds only the most recent range COM object; DateToDateRange releases it before creating
        /// the next one.
        /// </summary>
        IManDateRange _dateRange = null;

        /// <summary>
        /// Key text for the last group handled: a DMS date range string for date groups, or a size
        /// range such as "25600-102400" for size groups.
        /// </summary>
        string _wsKey;
        /// <summary>
        /// Xceed calls this to clone the group, and the copy constructor hands this instance to the
        /// base as the template.
        /// </summary>
        protected override Group CreateInstance()
        {
            return new WSCustomGroup(this);
        }

        public WSCustomGroup()
        {
            // Collapse the group by default
            this.Collapsed = true;
        }

        protected WSCustomGroup(WSCustomGroup groupTemplate)
            : base(groupTemplate)
        {
        }

        /// <summary>
        /// Rows that produce equal keys land in the same group, so each branch returns a value
        /// shared by a whole class of rows rather than the raw cell value.
        /// </summary>
        protected override object CalculateKey(Xceed.Grid.DataRow dataRow)
        {
            // Get the object from the data row that is going to be used to 
            // calculate the key that will make it being associated to the 
            // proper group.            
			object value = ((CellRow)dataRow).Cells[this.GroupBy].Value;

            // Empty cells keep DBNull as their key, which DefaultTitle shows as the none title.
            if (value == System.DBNull.Value)
            {
                return System.DBNull.Value;
            }

            // The key is the period's representative date from DateToGroup, not the cell's own
            // date; for example, every date in last week gets that week's start date. The returned
            // title is discarded here.
            if ( this.GridControl.Columns[ this.GroupBy ].DataType == Type.GetType("System.DateTime") )
            {
                DateTime cellValue = (DateTime) value;
                DateTime processedDate;
                DateToGroup(cellValue, out processedDate);
                return processedDate;
            }
            // A non-string value in this column gives a null key.
            if( this.GroupBy == "Subject" )
            {
                string str = value as string;
                if( str != null )
                {
                    // Strip off the 'FW: ', 'RE: ' strings
                    if ( str.StartsWith("FW: ") || str.StartsWith("RE: ") )
                    {
                        // Only an exact uppercase prefix followed by a space is removed, and only
                        // once, so "RE: FW: x" becomes "FW: x".
                        str = str.Substring(4);
                    }
                }
                return str;
            }

            // Column 13 holds the size, which is grouped into size classes
            int columnNumber;
            // Each size maps to the upper bound of its class; for example, 30000 is not below
            // 25600 but is below 102400, so it returns 102400. Anything from 5242880 up becomes
            // long.MaxValue.
            if( int.TryParse(GroupBy, out columnNumber) && columnNumber == 13 )
            {
                long longvalue = (Int64)value;
                if( longvalue < 10240 )
                    return 10240L;
                if( longvalue < 25600 )
                    return 25600L;
                if( longvalue < 102400 )
                    return 102400L;
                if( longvalue < 512000 )
                    return 512000L;
                if( longvalue < 1048576 )
                    return 1048576L;
                if( longvalue < 5242880 )
                    return 5242880L;
                return long.MaxValue;
            }
            
            // If we didn't handle the date time, return the base 
            return base.CalculateKey(dataRow);
        }

        /// <summary>
        /// Converts a datetime value to a datetime value that identifies the group that the item belongs to.
        /// Fill out the processedDate type so that other code can determine if it needs to render a date
        /// </summary>
        protected string DateToGroup(DateTime cellValue, out DateTime processedDate)
        {
            DateTime endDate = DateTime.MaxValue;

            // Both dates become TimeSpans so that Days counts whole days from DateTime's zero
            // point; their difference is the calendar-day gap, and the time of day is ignored.
            TimeSpan today = new TimeSpan(DateTime.Today.Ticks);
            TimeSpan cellTime = new TimeSpan(cellValue.Ticks);

            // Could have compared days first, but then I would have to handle several cases where
            // the days are diffent, but they are within the range '7 <= days < 14'.
            int daysFromCellValue = today.Days - cellTime.Days;
            // A cell dated after today gives a negative count and goes to the default branch,
            // where it lies past the week start and is named by its day of the week.
            switch (daysFromCellValue)
            {
                case 0: 
                    processedDate = DateTime.Today;
                    _wsKey = DateToDateRange(processedDate, processedDate);
                    return Properties.MinerLocalizableResources.IDS_TODAY;
                case 1:
                    processedDate = DateTime.Today.AddDays(-1);
                    _wsKey = DateToDateRange(processedDate, processedDate);
                    return Properties.MinerLocalizableResources.IDS_YESTERDAY;
                // Periods are tested from newest to oldest, each window reaching seven days back
                // from the previous start, and the first match decides the title, key and range.
                default:
                    {
                        // Determine the offset from today to the first day of the week
                        int diffBetweenFirstDay = (int)DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
                        // Subtracting today's weekday gives the offset back to the culture's first
                        // day of the week. C# % keeps the sign, and a positive result is moved back
                        // one week, so the offset stays at or below zero. Example: first day Monday
                        // (1), today Thursday (4), (1 - 4) % 7 = -3.
                        switch (DateTime.Today.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                diffBetweenFirstDay = (diffBetweenFirstDay - 1) % 7;
                                break;
                            case DayOfWeek.Tuesday:
                                diffBetweenFirstDay = (diffBetweenFirstDay - 2) % 7;
                                break;
                            case DayOfWeek.Wednesday:
                                diffBetweenFirstDay = (diffBetweenFirstDay - 3) % 7;
                                break;
                            case DayOfWeek.Thursday:
                                diffBetweenFirstDay = (diffBetweenFirstDay - 4) % 7;
                                break;
                            case DayOfWeek.Friday:
                                diffBetweenFirstDay = (diffBetweenFirstDay - 5) % 7;
                                break;
                            case DayOfWeek.Saturday:
                                diffBetweenFirstDay = (diffBetweenFirstDay - 6) % 7;
                                break;
                            case DayOfWeek.Sunday:
                                // Sunday is day 0, so the offset is the culture's first day itself.
                                diffBetweenFirstDay = diffBetweenFirstDay % 7;
                                break;
                        }
                        // Example: first day Monday (1) and today Sunday gives 1 % 7 = 1, which
                        // becomes -6, so the week starts on the previous Monday.
                        if (diffBetweenFirstDay > 0)
                            diffBetweenFirstDay -= 7;

                        // beginDate is midnight at the start of the current week; endDate keeps
                        // the start of the newer window for the ranges built below.
                        DateTime beginDate = DateTime.Today.AddDays(diffBetweenFirstDay);
                        endDate = beginDate;

                        // 1. Within this week?
                        if (beginDate <= cellValue)
                        {
                            processedDate = cellValue.Date;
                            _wsKey = DateToDateRange(processedDate, processedDate);
                            // The title is the DayOfWeek enum name, not a resource string.
                            return cellValue.DayOfWeek.ToString();
                        } 
                        
                        // The range for an earlier week runs from its start to the start of the
                        // following week.
                        beginDate = beginDate.AddDays(-7);
                        if (beginDate <= cellValue)
                        {
                            processedDate = beginDate.Date;
                            _wsKey = DateToDateRange(beginDate, endDate);
                            return Properties.MinerLocalizableResources.IDS_LAST_WEEK;
                        }

                        endDate = beginDate;
                        beginDate = beginDate.AddDays(-7);
                        if (beginDate <= cellValue)
                        {
                            processedDate = beginDate;
                            _wsKey = DateToDateRange(beginDate, endDate);
                            return Properties.MinerLocalizableResources.IDS_TWO_WEEKS_AGO;

                        }

                        endDate = beginDate;
                        beginDate = beginDate.AddDays(-7);
                        if (beginDate <= cellValue)
                        {
                            processedDate = beginDate;
                            _wsKey = DateToDateRange(beginDate, endDate);
                            return Properties.MinerLocalizableResources.IDS_THREE_WEEKS_AGO;

                        }

                        endDate = beginDate;
                        // Moves to the first day of the month that contains the start of the
                        // three-weeks-ago window.
                        processedDate = beginDate.AddDays(-beginDate.Day + 1);
                        // Applies only when that first day is in the current month; for example,
                        // if today is the 28th and weeks start on the 25th, that window starts on
                        // the 4th, so a cell dated the 2nd is earlier this month, with a range
                        // from the 1st to the 4th.
                        if (DateTime.Today.Year == processedDate.Year)
                        {
                            // 2. 'Earlier this month'?
                            if (DateTime.Today.Month == processedDate.Month)
                            {
                                if (processedDate <= cellValue)
                                {
                                    _wsKey = DateToDateRange(processedDate, endDate);
                                    return Properties.MinerLocalizableResources.IDS_EARLIER_THIS_MONTH;
                                }
                            }
                        }
                        // From here on, ranges end at that first day of the month.
                        endDate = processedDate;

                        // 3. 'Last month'?
                        int cellYear = cellValue.Year;
                        // The year and month are both taken from the previous month, so in January
                        // December of the previous year matches.
                        if ((cellYear == DateTime.Today.AddMonths(-1).Year) && (cellValue.Month == DateTime.Today.AddMonths(-1).Month))
                        {
                            // Key and range cover the whole previous month, from its first day to
                            // its last.
                            DateTime date2 = DateTime.Today.AddMonths(-1);
                            processedDate = date2.AddDays(-date2.Day + 1);
                            _wsKey = DateToDateRange(processedDate, processedDate.AddMonths(1).AddDays(-1));
                            return Properties.MinerLocalizableResources.IDS_LAST_MONTH;
                        }

                        // 4. 'Older' 
                        processedDate = DateTime.MinValue;
                        // Every older date shares DateTime.MinValue as its key, with a range from
                        // that minimum up to endDate.
                        _wsKey = DateToDateRange(processedDate, endDate);
                        return Properties.MinerLocalizableResources.IDS_OLDER;
                    }
            }
        }

        /// <summary>
        /// Gets the title of the group.  This is overridden from the base
        /// </summary>
        protected override string DefaultTitle
        {
            get
            {
                // Keys are the values CalculateKey returned, so these branches mirror its cases.
                if (this.Key == System.DBNull.Value)
                {
                    return Properties.MinerLocalizableResources.IDS_NONE;
                }

                int columnNumber;
                if (this.GridControl.Columns[this.GroupBy].DataType == Type.GetType("System.DateTime"))
                {
                    DateTime processedDate;
                    // For dates the key is already a period's representative date, and DateToGroup
                    // runs on it again to get the title and refresh _wsKey.
                    return DateToGroup((DateTime)this.Key, out processedDate);
                }
                else if( int.TryParse(this.GroupBy, out columnNumber) && columnNumber == 13 )
                {
                    // Matches the exact class bounds that CalculateKey returns; any other key,
                    // such as long.MaxValue, falls through to the largest class.
                    Int64 longvalue = (Int64)this.Key;
                    if( longvalue == 10240 )
                    {
                        _wsKey = "<10240";                        
                        return Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.IDS_TINY;
                    }
                    if( longvalue == 25600)
                    {
                        _wsKey = "10240-25600";                        
                        return Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.IDS_SMALL;
                    }
                    if( longvalue == 102400)
                    {
                        _wsKey = "25600-102400";                        
                        return Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.IDS_MEDIUM;
                    }
                    if( longvalue == 512000)
                    {
                        _wsKey = "102400-512000";                        
                        return Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.IDS_LARGE;
                    }
                    if( longvalue == 1048576)
                    {
                        _wsKey = "512000-1048576";                        
                        return Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.IDS_VERY_LARGE;
                    }
                    if( longvalue == 5242880)
                    {
                        _wsKey = "1048576-5242880";                        
                        return Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.IDS_HUGE;
                    }
                    _wsKey = ">5242880";                        
                    return Jaldenex.Worksite.Windows.Properties.MinerLocalizableResources.IDS_ENORMOUS; 
                }
                else
                {
                    return base.DefaultTitle;
                }
            }
        }

        public Object WSKey
        {
            // Typed as object, but it holds the string field, so the value is a string or null.
            get { return _wsKey;  }            
        }

        /// <summary>
        /// Returns the DMS object's string form of an absolute range from start to end.
        /// </summary>
        private String DateToDateRange(DateTime start, DateTime end)
        {
            if (_dms == null)
                _dms = new ManDMSClass();

            // Releasing the previous runtime-callable wrapper before reassigning keeps one COM
            // range object per group instead of one per call.
            if (_dateRange != null)
                Marshal.ReleaseComObject(_dateRange);
            
            _dateRange = _dms.CreateDateRange();

            // The absolute type makes the range use the explicit start and end dates set next.
            _dateRange.DateRangeType = imDateRangeType.imDateRangeTypeAbsoluteRange;
            _dateRange.AbsoluteStartDate.Value = start;
            _dateRange.AbsoluteEndDate.Value = end;

            return _dateRange.Value;

        }
    }
}
