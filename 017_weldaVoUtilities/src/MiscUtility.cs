/*
 * Static helpers that convert between DateTime and seconds since the Unix epoch, format
 * timestamps, compare times with a one-second tolerance, parse enums, reorder strings and XOR-mask
 * a string with a time-window counter. SecondsSinceEpoch feeds HashString. Several methods write
 * trace or debug lines through Log, so calling them runs Log's static setup.
 */
using System;
using System.Text;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Diagnostics;

namespace weldaVo.Utilities
{
    public class MiscUtility
    {
        /// <summary>
        /// Convert the unixTime 
        /// Unix Time is the number of seconds between an arbitrary time and the Unix "Epoch", 
        /// i.e. the number of seconds between 1/1/1970 at 00:00 GMT and the arbitrary time. 
        /// </summary>
        /// <param name="unixTime"></param>
        /// <returns></returns>
        public static DateTime FromUnixTime(long unixTime)
        {
            Log.TraceEnter();
            // A zero input returns default(DateTime), which is year 1 with unspecified kind, not
            // the epoch. Other values, including negative ones, are added as seconds to the UTC
            // epoch, so 86400 gives one day after it.
            if (unixTime == 0)
            {
                return new DateTime();
            }

            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime returnedValue = epoch.AddSeconds(unixTime);

            Log.TraceExit();
            return returnedValue;
        }

        public static long ToUnixTime(DateTime date)
        {
            Log.TraceEnter();
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // ToUniversalTime treats Local and Unspecified values as local time. Convert.ToInt64
            // rounds fractional seconds to the nearest whole, with halves going to even, so 1.5
            // seconds gives 2 and 2.5 gives 2.
            long returnedValue = Convert.ToInt64((date.ToUniversalTime() - epoch).TotalSeconds);

            Log.TraceExit();
            return returnedValue;
        }

        public static string ToUTCFormat(DateTime dt)
        {
            // No conversion is done here, so the trailing Z is only accurate when the caller
            // passes a UTC value.
            return String.Format("{0:0000}-{1:00}-{2:00}T{3:00}:{4:00}:{5:00}.{6:000}Z", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
        }

        /// <summary>
        /// compare if the 2 times are the smae --0 same, -1 firstTime is earlier, 1 firstTime is later
        /// </summary>
        /// <param name="firstTime"></param>
        /// <param name="secondTime"></param>
        /// <returns></returns>
        public static int IsSameTime(DateTime firstTime, DateTime secondTime)
        {
            int result = DateTime.Compare(firstTime, secondTime);

            string relationship = string.Empty;

            // Times that DateTime.Compare ranks as different are still reported equal if they
            // share date, hour, minute and second, or share date, hour and minute and differ by
            // exactly one second. 10:00:59 and 10:01:00 stay unequal because the minute changes.
            if (result != 0)
            {
                if (
                    (firstTime.Date == secondTime.Date) &&
                    (firstTime.Hour == secondTime.Hour) &&
                    (firstTime.Minute == secondTime.Minute) &&
                    (firstTime.Second == secondTime.Second))
                {
                    result = 0;
                }
                else if (
                    (firstTime.Date == secondTime.Date) &&
                    (firstTime.Hour == secondTime.Hour) &&
                    (firstTime.Minute == secondTime.Minute))
                {
                    int offset = firstTime.Second - secondTime.Second;
                    if (offset == 1 || offset == -1)
                    { result = 0; }
                }
                
            }

            if (result == 0)
            {
                relationship = "is the same time as";
            }
            else if (result < 0)
            {
                relationship = "is earlier than";
            }
            else
            {
                relationship = "is later than";
            }
            Console.WriteLine("{0} {1} {2}", firstTime, relationship, secondTime);

            Log.Debug(string.Format("firstTime: {0} {1} secondTime: {2}, return: {3}", firstTime, relationship, secondTime, result));
            return result;
        }

        public static T ToEnum<T>(string value)
        {
            // Matching is case-insensitive, and an unknown name throws from Enum.Parse.
            return (T)Enum.Parse(typeof(T), value, true);
        }

        public static string RestoreString(string s)
        {
            string temp = null;

            char[] chars = s.ToCharArray();

            Array.Reverse(chars);

            // After reversing, a 32-character input gets hyphens before positions 8, 12, 16 and
            // 20, giving 36 characters in an 8-4-4-4-12 layout. Any other length is returned just
            // reversed.
            if (chars.Length == 32)
            {
                char[] uuidFormat = new char[36];
                int j = 0;
                for (int i = 0; i < 32; i++)
                {
                    if (i == 8 || i == 12 || i == 16 || i == 20)
                    {
                        uuidFormat[j++] = '-';
                    }
                    uuidFormat[j++] = chars[i];
                }
                temp = new string(uuidFormat);
            }
            else
            {
                temp = new string(chars);
            }

            return temp;
        }

        public static double SecondsSinceEpoch(int t = 30)
        {
            // Counts whole t-second windows since the epoch; with t of 30, 95 seconds past the
            // epoch gives 3.
            return Math.Floor((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds / t);
        }

        public static string HashString(string s, int t = 30)
        {
            // Each ASCII byte of s is XORed with the next of the window count's 8 bytes, cycling
            // back after the eighth. Calls within the same window give the same Base64 result, and
            // it changes when the window rolls over.
            byte[] seb = BitConverter.GetBytes((ulong)SecondsSinceEpoch(t));
            byte[] sb = Encoding.ASCII.GetBytes(s);

            int j = 0;
            for (int i = 0; i < sb.Length; i++)
            {
                sb[i] = (byte)(sb[i] ^ seb[j]);
                j = (j + 1) % 8;
            }

            return Convert.ToBase64String(sb);
        }
    }
}
