using System;
using Jaldenex.Worksite.Windows.Properties;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Used to format the size coloumn by providing a custom formatter
    /// for that coloumn
    /// </summary>
    public class FileSizeFormatProvider : ICustomFormatter, IFormatProvider
    {
        #region IFormatProvider Members

        /// <summary>
        /// Returns the custom formatter
        /// </summary>
        /// <param name="formatType">The type that we are requesting a format for.</param>
        /// <returns>Custom Formatter</returns>
        public Object GetFormat(Type formatType)
        {
            // Returning itself only for ICustomFormatter is what lets String.Format route values
            // to Format below.
            if (formatType == typeof(ICustomFormatter)) return this;
            else return null;
        }

        #endregion

        #region ICustomFormatter Members

        /// <summary>
        /// Helps in formatting the size information, very importantly to display it in KB
        /// and also convert the provided arg in bytess
        /// </summary>
        /// <param name="formatString">Format String</param>
        /// <param name="argToBeFormatted">Argument to be formatted</param>
        /// <param name="provider">format provider</param>
        /// <returns>Formatted string</returns>
        public string Format(String formatString, Object argToBeFormatted,
                IFormatProvider provider)
        {
            long bytes = 0;
            // Any value whose text parses as a long is treated as a byte count, and everything
            // else is formatted normally.
            if (!long.TryParse(argToBeFormatted.ToString(), out bytes))
            {
                if (argToBeFormatted is IFormattable)
                    return ((IFormattable)argToBeFormatted).ToString(formatString, provider);
                else
                    return argToBeFormatted.ToString();
            }
            else
            {
                // Integer division drops the remainder, so 2047 bytes is shown as 1 KB and 3072
                // bytes as 3 KB.
                long kBytes = bytes / 1024;
                // Sizes under 1024 bytes, including zero and negative values, are shown as 1 KB
                // rather than 0.
                if (kBytes == 0) kBytes = 1;
        
                return String.Format(MinerLocalizableResources.IDS_X_KB, kBytes);
            }
        }

        #endregion
    }
}
