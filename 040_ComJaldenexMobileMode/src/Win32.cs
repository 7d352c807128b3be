using System;
using System.Globalization;

// Com.Jaldenex.Win32: the date parsing DateRange uses (OLE Automation's VarDateFromStr). The Windows call is not
// available under Mono, so the text is parsed here with the culture of the locale id, honouring VAR_DATEVALUEONLY.
namespace Com.Jaldenex.Win32
{
    public static class WindowsAPIComponent
    {
        public static class LocaleConstants
        {
            /// <summary>Keep only the date part of the parsed value.</summary>
            public const uint VAR_DATEVALUEONLY = 0x00000002;
            /// <summary>Keep only the time part of the parsed value.</summary>
            public const uint VAR_TIMEVALUEONLY = 0x00000001;
        }
    }

    public static class VarDate
    {
        const int S_OK = 0;
        const int DISP_E_TYPEMISMATCH = unchecked((int)0x80020005);

        /// <summary>Parses <paramref name="strIn"/> as a date in the locale <paramref name="lcid"/>; returns an HRESULT.</summary>
        public static int VarDateFromStr(string strIn, int lcid, uint dwFlags, ref DateTime pdateOut)
        {
            CultureInfo culture;
            try
            {
                culture = lcid > 0 ? new CultureInfo(lcid) : CultureInfo.CurrentCulture;
            }
            catch (ArgumentException)
            {
                culture = CultureInfo.CurrentCulture;
            }

            DateTime value;
            if (!DateTime.TryParse(strIn, culture, DateTimeStyles.AllowWhiteSpaces, out value)
                && !DateTime.TryParse(strIn, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out value))
            {
                throw new FormatException(strIn);
            }

            if ((dwFlags & WindowsAPIComponent.LocaleConstants.VAR_DATEVALUEONLY) != 0)
                value = value.Date;
            else if ((dwFlags & WindowsAPIComponent.LocaleConstants.VAR_TIMEVALUEONLY) != 0)
                value = new DateTime(1899, 12, 30) + value.TimeOfDay;

            pdateOut = value;
            return S_OK;
        }
    }
}
