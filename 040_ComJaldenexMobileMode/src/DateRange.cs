/*
 * Holds a date range in one of two forms and converts it to and from text. A relative range is an
 * offset, or a start:end pair of offsets, followed by a granularity letter, as in "-7d" or
 * "-2:0w". An absolute range is "start - end" with either side optional, and each side is parsed
 * as a date in the DMS locale. Setting Value tries the relative form first and then the absolute
 * form, storing the parts in two Date and two RelativeDate objects plus a granularity and a type.
 * Reading Value rebuilds that text, while AgnosticValue resolves either form into concrete dates.
 */
using System;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Utilities;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Win32;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode
{
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public partial class DateRange : IManObjectBase, IManDateRange, IManObject, IOSDateRange
	{
		/// <summary>
		/// s_Separator must match the " - " that SplitDateString searches for, or formatted
		/// absolute values would not split back apart. The format is applied with the invariant
		/// culture, so its slashes stay slashes under any locale.
		/// </summary>
		static DateRange()
		{
			s_Types = new IManObjectTypeClass( imObjectType.imTypeDateRange );
			s_DateFormat = "MM/dd/yyyy";
			s_Separator = " - ";
		}

		/// <summary>
		/// A new range is absolute and day-granular, with two unset Date objects and two new
		/// RelativeDate objects, all from the same DMS.
		/// </summary>
		private DateRange( DMS dms ) : base( s_Types, null )
		{
			m_DMS = new DMSed( dms );
			m_DateRangeType = imDateRangeType.kimDateRangeTypeAbsoluteDateRange;
			m_AbsoluteStartDate = Date.GetFor( m_DMS.DMS );
			m_AbsoluteEndDate = Date.GetFor( m_DMS.DMS );
			m_RelativeStartDate = RelativeDate.GetFor( m_DMS.DMS );
			m_RelativeEndDate = RelativeDate.GetFor( m_DMS.DMS );
			m_RelativeGranularity = imGranularity.kimGranularityDay ;
			SetInitialized();
		}

		public static DateRange GetFor( DMS dms )
		{
			return new DateRange( dms );
		}


		#region Helper functions

		/// <summary>
		/// Maps a one-letter code to a granularity after lowercasing it: s second, n minute, h
		/// hour, d day, w week, m month, q quarter, y year. Any other text falls back to day, so
		/// "3x" still reads as three days.
		/// </summary>
		private imGranularity GetGranularityForChar( string strGranularity )
		{
			imGranularity gran = imGranularity.kimGranularityDay ;
			string strUpGran = strGranularity.ToLower();

			if( strUpGran == "s" )
			{
				gran = imGranularity.kimGranularitySecond ;
			}
			else if( strUpGran == "n" )
			{
				gran = imGranularity.kimGranularityMinute ;
			}
			else if( strUpGran == "h" )
			{
				gran = imGranularity.kimGranularityHour ;
			}
			else if( strUpGran  == "d" )
			{
				gran = imGranularity.kimGranularityDay ;
			}
			else if( strUpGran  == "w" )
			{
				gran = imGranularity.kimGranularityWeek ;
			}
			else if( strUpGran  == "m" )
			{
				gran = imGranularity.kimGranularityMonth ;
			}
			else if( strUpGran  == "q" )
			{
				gran = imGranularity.kimGranularityQuarter ;
			}
			else if( strUpGran  == "y" )
			{
				gran = imGranularity.kimGranularityYear ;
			}

			return gran ;
		}

		/// <summary>
		/// This is the inverse of GetGranularityForChar; a granularity with no letter is written as
		/// "d".
		/// </summary>
		private string GetCharForGranularity( imGranularity gran )
		{
			string strGran = "d" ;
			switch( gran )
			{
				case imGranularity.kimGranularitySecond :
					strGran = "s" ;
					break ;
				case imGranularity.kimGranularityMinute :
					strGran = "n" ;
					break ;
				case imGranularity.kimGranularityHour :
					strGran = "h" ;
					break ;
				case imGranularity.kimGranularityDay :
					strGran = "d" ;
					break ;
				case imGranularity.kimGranularityWeek :
					strGran = "w" ;
					break ;
				case imGranularity.kimGranularityMonth :
					strGran = "m" ;
					break ;
				case imGranularity.kimGranularityQuarter :
					strGran = "q" ;
					break ;
				case imGranularity.kimGranularityYear :
					strGran = "y" ;
					break ;
				default :
					break ;
			}
			return strGran ;
		}

		/// <summary>
		/// An open start is rendered as DateTime.MinValue and an open end as DateTime.MaxValue.
		/// </summary>
		private DateTime GetTheBeginningOfAllTime()
		{
			return DateTime.MinValue;
		}

		private DateTime GetTheEndOfAllTime()
		{
			return DateTime.MaxValue;
		}

		/// <summary>
		/// Given dtBase, will return the beginning of the gran
		/// P.g. gran = week, will return the beginning of the week
		/// P.g. gran = second, will return the beginning of the second. Unless we allow ms granularity.
		/// </summary>
		/// <param name="dtBase"></param>
		/// <param name="gran"></param>
		/// <returns></returns>
		private DateTime GetStartOfInterval( DateTime dtBase, imGranularity gran )
		{
			// Truncates dtBase to the first instant of its unit; the second case returns dtBase
			// unchanged, milliseconds included.
			switch( gran )
			{
				case imGranularity.kimGranularitySecond:
				{
					//A second is the smallest time we support
					return dtBase ;
				}
				case imGranularity.kimGranularityMinute:
				{
					return new DateTime( dtBase.Year, dtBase.Month, dtBase.Day, dtBase.Hour, dtBase.Minute, 0, 0 );
				}
				case imGranularity.kimGranularityHour:
				{
					return new DateTime( dtBase.Year, dtBase.Month, dtBase.Day, dtBase.Hour, 0, 0, 0 );
				}
				case imGranularity.kimGranularityDay:
				{
					return new DateTime( dtBase.Year, dtBase.Month, dtBase.Day, 0, 0, 0, 0 );
				}
				case imGranularity.kimGranularityWeek:
				{
					DateTime dt = new DateTime( dtBase.Year, dtBase.Month, dtBase.Day, 0, 0, 0, 0 );
					// Weeks start on Sunday because DayOfWeek counts Sunday as 0. A Wednesday (3)
					// moves back three days to Sunday midnight.
					return dt.AddDays( -(int)dtBase.DayOfWeek );
				}
				case imGranularity.kimGranularityMonth:
				{
					return new DateTime( dtBase.Year, dtBase.Month, 1, 0, 0, 0, 0 );
				}
				case imGranularity.kimGranularityQuarter:
				{
					DateTime dt = new DateTime( dtBase.Year, dtBase.Month, 1, 0, 0, 0, 0 );
					// Moves back to the quarter's first month. May gives (5-1)%3 = 1, so it goes
					// one month back to April 1; March gives 2 and goes back to January 1.
					int num_virtual_days = (dt.Month-1)%3 * -1 ;
					return dt.AddMonths( num_virtual_days );
				}
				case imGranularity.kimGranularityYear:
				{
					return new DateTime( dtBase.Year, 1, 1, 0, 0, 0, 0 );
				}
				default :
				{
					return dtBase ;
				}
			}
		}


		/// <summary>
		/// Given a dtBase, will return the end of the gran unit.
		/// P.g. if gran = week, will return the end of the week
		/// </summary>
		/// <param name="dtBase"></param>
		/// <param name="gran"></param>
		/// <returns></returns>
		private DateTime GetEndOfInterval( DateTime dtBase, imGranularity gran )
		{
			// Pushes dtBase to the last millisecond of its unit (hh:59:59.999 and so on), pairing
			// with GetStartOfInterval; the second case returns dtBase unchanged.
			switch( gran )
			{
				case imGranularity.kimGranularitySecond:
				{
					//A second is the smallest time we support
					return dtBase ;
				}
				case imGranularity.kimGranularityMinute:
				{
					return new DateTime( dtBase.Year, dtBase.Month, dtBase.Day, dtBase.Hour, dtBase.Minute, 59, 999 );
				}
				case imGranularity.kimGranularityHour:
				{
					return new DateTime( dtBase.Year, dtBase.Month, dtBase.Day, dtBase.Hour, 59, 59, 999 );
				}
				case imGranularity.kimGranularityDay:
				{
					return new DateTime( dtBase.Year, dtBase.Month, dtBase.Day, 23, 59, 59, 999 );
				}
				case imGranularity.kimGranularityWeek:
				{
					DateTime dt = new DateTime( dtBase.Year, dtBase.Month, dtBase.Day, 23, 59, 59, 999 );
					// Saturday ends the week, so a Wednesday (3) moves ahead 6-3 = 3 days.
					return dt.AddDays( 6-(int)dtBase.DayOfWeek );
				}
				case imGranularity.kimGranularityMonth:
				{
					// DaysInMonth gives the last day, so February ends on the 28th or the 29th as
					// the year requires.
					return new DateTime( dtBase.Year, dtBase.Month, DateTime.DaysInMonth( dtBase.Year, dtBase.Month ), 23, 59, 59, 999 );
				}
				case imGranularity.kimGranularityQuarter:
				{
					// Starts from the first day of the month before moving to the quarter's last
					// month: May gives 2-(5-1)%3 = 1, so 1 month ahead to June. The day is then
					// moved to that month's last day.
					DateTime dt = new DateTime( dtBase.Year, dtBase.Month, 1, 23, 59, 59, 999 );
					int num_virtual_days = 2-(dt.Month-1)%3 ;
					dt = dt.AddMonths( num_virtual_days );
					return dt.AddDays( DateTime.DaysInMonth( dt.Year, dt.Month ) - 1 );
				}
				case imGranularity.kimGranularityYear:
				{
					return new DateTime( dtBase.Year, 12, 31, 23, 59, 59, 999 );
				}
				default :
				{
					return dtBase ;
				}
			}
		}



		/// <summary>
		/// Shifts dtBase by delta whole units, and a negative delta goes back. A week is seven
		/// days; quarters and years go through AddMonths, which clamps the day, so the 31st plus
		/// one month lands on the last day of a shorter month.
		/// </summary>
		private DateTime AddUnitOfGranularity( DateTime dtBase, imGranularity gran, int delta )
		{
			DateTime dt = dtBase ;
			switch( gran )
			{
				case imGranularity.kimGranularitySecond:
				{
					//A second is the smallest time we support
					return dt.AddSeconds( delta );
				}
				case imGranularity.kimGranularityMinute:
				{
					return dt.AddMinutes( delta );
				}
				case imGranularity.kimGranularityHour:
				{
					return dt.AddHours( delta );
				}
				case imGranularity.kimGranularityDay:
				{
					return dt.AddDays( delta );
				}
				case imGranularity.kimGranularityWeek:
				{
					return dt.AddDays( delta*7 );
				}
				case imGranularity.kimGranularityMonth:
				{
					return dt.AddMonths( delta );
				}
				case imGranularity.kimGranularityQuarter:
				{
					return dt.AddMonths( delta*3 );
				}
				case imGranularity.kimGranularityYear:
				{
					return dt.AddMonths( delta*12 );
				}
				default :
				{
					return dt ;
				}
			}
		}

		/// <summary>
		/// Accepts "Ng" or "N:Mg", where N and M are signed integers and g is the last character,
		/// and reports failure instead of throwing. For "-2:1w", the colon is at index 2 and the
		/// left part is "-2". The right part takes 5-2-1-1 = 1 character, "1", and the granularity
		/// is week.
		/// </summary>
		private bool TrySettingAsRelativeDate( string val )
		{
			bool bRet = false ;
			try
			{
				int colon_idx = val.IndexOf( ':' );
				// An empty string makes Substring throw, and the catch turns that into false.
				if( colon_idx == -1 )
				{
					//There's no colon. Only need to parse 1 date;
					string strVal = val.Substring( 0, val.Length-1 ) ;
					string strGran = val.Substring( val.Length-1, 1 ) ;

					// Everything but the last character must parse as an integer. A bare "5"
					// leaves an empty number and fails, and so does a slashed date, which sends
					// the setter on to TrySettingAsAbsoluteDate.
					int nVal = Int32.Parse( strVal );
					imGranularity gran = GetGranularityForChar( strGran );
					// In both branches the parses finish before any field is assigned, so input
					// that fails to parse leaves the relative parts as they were.
					m_RelativeStartDate.Value = nVal ;
					m_RelativeGranularity = gran ;
					m_RelativeStartDate.InternalIsSet = true ;
					// A single offset clears the end flag, so an earlier end value no longer takes
					// part.
					m_RelativeEndDate.InternalIsSet = false ;
					bRet = true ;
				}
				else
				{
					//2 dates: b:e n
					string strLeft = val.Substring( 0, colon_idx );
					// The right part runs from after the colon up to, but not including, the final
					// granularity character.
					string strRight = val.Substring( colon_idx+1, val.Length-strLeft.Length-1-1 );
					string strGran = val.Substring( val.Length-1, 1 ) ;

					int nLeft = Int32.Parse( strLeft );
					int nRight = Int32.Parse( strRight );
					imGranularity gran = GetGranularityForChar( strGran );

					m_RelativeStartDate.Value = nLeft ;
					m_RelativeEndDate.Value = nRight ;
					m_RelativeGranularity = gran ;
					m_RelativeStartDate.InternalIsSet = true ;
					m_RelativeEndDate.InternalIsSet = true ;
					bRet = true ;
				}
			}
			catch( Exception )
			{
				//You are a failure
				bRet = false ;
			}

			return bRet ;
		}

		/// <summary>
		/// Splits at the first " - "; text without it becomes the start alone, and endDate is left
		/// as passed in. The end begins at the separator's trailing space and is trimmed, so "A -
		/// B" gives "A" and "B", and "A - " gives an empty end.
		/// </summary>
		private void SplitDateString( string val, ref string startDate, ref string endDate )
		{
			string SEP = " - ";
			int sep_idx = val.IndexOf( SEP );
			if( sep_idx == -1 )
			{
				//Only one date
				startDate = val.Trim() ;
				return ;
			}
			//We have 2 dates
			string start_str = val.Substring( 0, sep_idx ) ;
			startDate = start_str.Trim();

			if( sep_idx + 2 < val.Length )
			{
				//There's an end date
				string end_str = val.Substring( sep_idx+2 );
				endDate = end_str.Trim();
			}
		}

		/// <summary>
		/// Succeeds if there is the correct data format.
		/// Will allow someone to set the DateRange only with one date.
		/// Can set DateRange with the empty string;
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		private bool TrySettingAsAbsoluteDate( string val )
		{
			bool bRet = false ;

			try
			{
				//Let's see if the format matches what we expect
				string strLeft = "";
				string strRight = "";
				// Both sides start empty, so a missing side clears its date below. An empty input
				// clears both dates and still succeeds.
				SplitDateString( val, ref strLeft, ref strRight );

				//Local related issues: we use the local setting of the DMS to interpret the input from the user.
				//This should be copacetic because the uX calls SetLanguage before it does anything else
				try
				{
					if( strLeft.Length > 0 )
					{
						DateTime dtLeft  = new DateTime();
						// Parses with the DMS locale and the date-only flag, so the day and month
						// order follows that locale.
						VarDate.VarDateFromStr(strLeft , this.m_DMS.DMS.InternalLocaleID, WindowsAPIComponent.LocaleConstants.VAR_DATEVALUEONLY, ref dtLeft);

						m_AbsoluteStartDate.Value = dtLeft  ;
						m_AbsoluteStartDate.InternalIsSet = true ;
					}
					else
					{
						m_AbsoluteStartDate.Clear();
					}

					bRet = true ;
				}
				catch( Exception )
				{
					//Something went wrong with the left string
					//Fail fast
					m_AbsoluteStartDate.Clear();
					// A bad start clears only the start and reports failure; the end date keeps
					// its old value.
					return false;
				}

				try
				{
					if( strRight.Length > 0 )
					{
						DateTime dtRight  = new DateTime();
						VarDate.VarDateFromStr(strRight, this.m_DMS.DMS.InternalLocaleID, WindowsAPIComponent.LocaleConstants.VAR_DATEVALUEONLY, ref dtRight);

						m_AbsoluteEndDate.Value = dtRight  ;
						m_AbsoluteEndDate.InternalIsSet = true ;
					}
					else
					{
						m_AbsoluteEndDate.Clear();
					}
					bRet = true ;
				}
				catch( Exception )
				{
					//Something went wrong with the right string
					//Fail fast
					m_AbsoluteEndDate.Clear();
					// A bad end clears the end, while the start parsed above has already been
					// stored.
					return false;
				}
			}
			catch( Exception )
			{
				//You are a failure
				bRet = false ;
			}

			return bRet ;
		}


		#endregion

	
		#region Internal properties

		/// <summary>
		/// Changing the type directly keeps both sets of stored parts, and Value and AgnosticValue
		/// read whichever set the type selects.
		/// </summary>
		public imDateRangeType InternalDateRangeType
		{
			get
			{
				return m_DateRangeType ;
			}
			set
			{
				m_DateRangeType = value ;
			}
		}

		public Date InternalAbsoluteStartDate
		{
			get
			{
				return m_AbsoluteStartDate ;
			}
		}

		public Date InternalAbsoluteEndDate
		{
			get
			{
				return m_AbsoluteEndDate ;
			}
		}

		public RelativeDate InternalRelativeStartDate
		{
			get
			{
				return m_RelativeStartDate ;
			}
		}

		public RelativeDate InternalRelativeEndDate
		{
			get
			{
				return m_RelativeEndDate ;
			}
		}

		public imGranularity InternalRelativeGranularity
		{
			get
			{
				return m_RelativeGranularity ;
			}
			set
			{
				m_RelativeGranularity = value ;
			}
		}

		public string InternalAbsoluteValueAsOffSiteAbsoluteValue
		{
			get
			{
				// Renders "start - end" with MM/dd/yyyy and the invariant culture. An unset side
				// becomes the earliest or the latest DateTime, so two dates always appear. On a
				// relative range this throws AbsoluteDateRequired.
				if( InternalDateRangeType != imDateRangeType.kimDateRangeTypeAbsoluteDateRange )
				{
					throw new DateRangeException( DateRangeException.DateRangeErrors.AbsoluteDateRequired );
				}
				string strDateRange = "";
				if( AbsoluteStartDate.IsSet )
				{
					strDateRange = AbsoluteStartDate.Value.ToString( s_DateFormat, System.Globalization.CultureInfo.InvariantCulture );
				}
				else
				{
					strDateRange = GetTheBeginningOfAllTime().ToString( s_DateFormat, System.Globalization.CultureInfo.InvariantCulture );
				}

				strDateRange += s_Separator ;

				if( AbsoluteEndDate.IsSet )
				{
					strDateRange += AbsoluteEndDate.Value.ToString( s_DateFormat, System.Globalization.CultureInfo.InvariantCulture );
				}
				else
				{
					strDateRange += GetTheEndOfAllTime().ToString( s_DateFormat, System.Globalization.CultureInfo.InvariantCulture );
				}

				return strDateRange ;
			}
		}

		public string InternalRelativeValueAsOffSiteAbsoluteValue
		{
			get
			{
				// Resolves the offsets against DateTime.Now. With day granularity and a start of
				// -7, the start is today's midnight moved back seven days; an end offset moves the
				// end of today and is then snapped to the end of its unit.
				if( InternalDateRangeType != imDateRangeType.kimDateRangeTypeRelativeDateRange )
				{
					throw new DateRangeException( DateRangeException.DateRangeErrors.RelativeDateRequired );
				}

				DateTime dtStart = GetStartOfInterval( DateTime.Now, InternalRelativeGranularity );
				DateTime dtStartAbs = AddUnitOfGranularity( dtStart, InternalRelativeGranularity, InternalRelativeStartDate.Value );
				// Unlike the absolute path, these dates use DateTime.ToString() with the current
				// culture and include the time of day.
				string strDateRange = dtStartAbs.ToString() + s_Separator ;
				if( InternalRelativeEndDate.IsSet )
				{
					DateTime dtEnd = GetEndOfInterval( DateTime.Now, InternalRelativeGranularity );
					// The outer GetEndOfInterval matters for months: the end of a 30-day month
					// moved one month lands on the 30th, and snapping moves it to the 31st.
					DateTime dtEndAbs = GetEndOfInterval( AddUnitOfGranularity( dtEnd, InternalRelativeGranularity, InternalRelativeEndDate.Value ), InternalRelativeGranularity );
					strDateRange += dtEndAbs.ToString();
				}
				else
				{
					// Without an end offset, the range runs to the end of the current unit.
					DateTime dtEnd = GetEndOfInterval( DateTime.Now, InternalRelativeGranularity );
					strDateRange += dtEnd.ToString();
				}

				return strDateRange ;
			}
		}


		public string InternalAgnosticValue
		{
			get
			{
				//In this case we don't have to do anything, return the value as the EnableSiteMode value
				if( InternalDateRangeType == imDateRangeType.kimDateRangeTypeAbsoluteDateRange )
				{
					return InternalAbsoluteValueAsOffSiteAbsoluteValue ;
				}
				else
				{
					return InternalRelativeValueAsOffSiteAbsoluteValue ;
				}
			}
		}

		public string InternalValue
		{
			get
			{
				// An unset side is left empty, giving "A - ", " - B" or " - ", which
				// SplitDateString splits back into the same set and unset sides.
				if( InternalDateRangeType == imDateRangeType.kimDateRangeTypeAbsoluteDateRange )
				{
					//We don't have to check. The receiver will take care of it for us
					string strDateRange = "" ;
					if( AbsoluteStartDate.IsSet )
					{
						DateTime dt = AbsoluteStartDate.Value ;
						strDateRange = dt.ToString( s_DateFormat, System.Globalization.CultureInfo.InvariantCulture );
					}
					strDateRange += s_Separator ;
					if( AbsoluteEndDate.IsSet )
					{
						DateTime dt = AbsoluteEndDate.Value ;
						strDateRange += dt.ToString( s_DateFormat, System.Globalization.CultureInfo.InvariantCulture );
					}

					return strDateRange ;
				}
				else
				{
					if( !InternalRelativeStartDate.IsSet )
					{
						//For convenience, the relative end date can be null. The start date cannot
						throw new DateRangeException( DateRangeException.DateRangeErrors.StartDateNotSet );
					}

					string strDateRange = "" ;
					// A start of -3, an end of 0 and week granularity give "-3:0w"; without an end
					// the result is "-3w".
					if( InternalRelativeEndDate.IsSet )
					{
						strDateRange = InternalRelativeStartDate.Value.ToString() ;
						strDateRange += ":" ;
						strDateRange += InternalRelativeEndDate.Value ;
						strDateRange += GetCharForGranularity( InternalRelativeGranularity );
					}
					else
					{
						strDateRange = InternalRelativeStartDate.Value.ToString() ;
						strDateRange += GetCharForGranularity( InternalRelativeGranularity );
					}

					return strDateRange ;
				}
			}
			set
			{
				// The relative form is tried first, so any integer followed by one character, even
				// "35", is stored as relative. Dates are tried only when that fails, and text that
				// neither form accepts, null included, raises InvalidFormat.
				if( TrySettingAsRelativeDate( value ) )
				{
					// The type changes only after a parse succeeds, so a failed assignment keeps
					// the previous type.
					InternalDateRangeType = imDateRangeType.kimDateRangeTypeRelativeDateRange ;
					return ;
				}
				if( TrySettingAsAbsoluteDate( value ) )
				{
					InternalDateRangeType = imDateRangeType.kimDateRangeTypeAbsoluteDateRange ;
					return ;
				}

				throw new DateRangeException( DateRangeException.DateRangeErrors.InvalidFormat );
			}
		}

		#endregion


		#region IManDateRange Members

		public IManDate AbsoluteEndDate
		{
			get
			{
				return InternalAbsoluteEndDate;
			}
		}

		public IManDate AbsoluteStartDate
		{
			get
			{
				return InternalAbsoluteStartDate;
			}
		}

		public imDateRangeType DateRangeType
		{
			get
			{
				return InternalDateRangeType;
			}
			set
			{
				InternalDateRangeType = value ;
			}
		}

		public IManRelativeDate RelativeEndDate
		{
			get
			{
				return InternalRelativeEndDate;
			}
		}

		public imGranularity RelativeGranularity
		{
			get
			{
				return InternalRelativeGranularity;
			}
			set
			{
				InternalRelativeGranularity = value ;
			}
		}

		public IManRelativeDate RelativeStartDate
		{
			get
			{
				return InternalRelativeStartDate;
			}
		}

		public string Value
		{
			get
			{
				return InternalValue;
			}
			set
			{
				//OK, what sort of DateRange are we dealing with?
				InternalValue = value ;
			}
		}

		public string AgnosticValue
		{
			get
			{
				//Does the type matter?
				return InternalAgnosticValue;
			}
		}

		#endregion


		#region IOSDateRange Members

		IOSDate IOSDateRange.AbsoluteEndDate
		{
			get
			{
				return (IOSDate)m_AbsoluteEndDate;
			}
		}

		IOSDate IOSDateRange.AbsoluteStartDate
		{
			get
			{
				return (IOSDate)m_AbsoluteStartDate;
			}
		}

		Interfaces.DateRangeType IOSDateRange.DateRangeType
		{
			get
			{
				// Any range type other than the two known ones reads as Absolute.
				switch( m_DateRangeType )
				{
					case imDateRangeType.kimDateRangeTypeAbsoluteDateRange :
						return Interfaces.DateRangeType.Absolute;
					case imDateRangeType.kimDateRangeTypeRelativeDateRange :
						return Interfaces.DateRangeType.Relative;
				}
				return Interfaces.DateRangeType.Absolute;
			}
			set
			{
				// Values other than Absolute and Relative are stored as absolute.
				switch( value )
				{
					case Interfaces.DateRangeType.Absolute :
						m_DateRangeType = imDateRangeType.kimDateRangeTypeAbsoluteDateRange;
						break;
					case Interfaces.DateRangeType.Relative :
						m_DateRangeType = imDateRangeType.kimDateRangeTypeRelativeDateRange;
						break;
					default :
						m_DateRangeType = imDateRangeType.kimDateRangeTypeAbsoluteDateRange;
						break;
				}
			}
		}

		IOSRelativeDate IOSDateRange.RelativeEndDate
		{
			get
			{
				return (IOSRelativeDate)m_RelativeEndDate;
			}
		}

		IOSRelativeDate IOSDateRange.RelativeStartDate
		{
			get
			{
				return (IOSRelativeDate)m_RelativeStartDate;
			}
		}

		Interfaces.RelativeGranularity IOSDateRange.RelativeGranularity
		{
			get
			{
				// An unmapped granularity reads as Second here, while the setter below maps
				// unknown values to Day.
				switch( m_RelativeGranularity )
				{
					case imGranularity.kimGranularityDay :
						return Interfaces.RelativeGranularity.Day;
					case imGranularity.kimGranularityHour :
						return Interfaces.RelativeGranularity.Hour;
					case imGranularity.kimGranularityMinute :
						return Interfaces.RelativeGranularity.Minute;
					case imGranularity.kimGranularityMonth :
						return Interfaces.RelativeGranularity.Month;
					case imGranularity.kimGranularityQuarter :
						return Interfaces.RelativeGranularity.Quarter;
					case imGranularity.kimGranularitySecond :
						return Interfaces.RelativeGranularity.Second;
					case imGranularity.kimGranularityWeek :
						return Interfaces.RelativeGranularity.Week;
					case imGranularity.kimGranularityYear :
						return Interfaces.RelativeGranularity.Year;
				}
				return Interfaces.RelativeGranularity.Second;
			}
			set
			{
				switch( value )
				{
					case Interfaces.RelativeGranularity.Day :
						m_RelativeGranularity = imGranularity.kimGranularityDay ;
						break;
					case Interfaces.RelativeGranularity.Hour :
						m_RelativeGranularity = imGranularity.kimGranularityHour ;
						break;
					case Interfaces.RelativeGranularity.Minute :
						m_RelativeGranularity = imGranularity.kimGranularityMinute ;
						break;
					case Interfaces.RelativeGranularity.Month :
						m_RelativeGranularity = imGranularity.kimGranularityMonth ;
						break;
					case Interfaces.RelativeGranularity.Quarter :
						m_RelativeGranularity = imGranularity.kimGranularityQuarter ;
						break;
					case Interfaces.RelativeGranularity.Second :
						m_RelativeGranularity = imGranularity.kimGranularitySecond ;
						break;
					case Interfaces.RelativeGranularity.Week :
						m_RelativeGranularity = imGranularity.kimGranularityWeek ;
						break;
					case Interfaces.RelativeGranularity.Year :
						m_RelativeGranularity = imGranularity.kimGranularityYear ;
						break;
					default :
						m_RelativeGranularity = imGranularity.kimGranularityDay ;
						break;
				}
			}
		}

		#endregion
	}
}
