/*
 * Exception for range and lookup failures whose message and HResult both come from one RangeErrors
 * value, in the same scheme as CollectionException but with its own base.
 */
using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{

    /// <summary>
    /// Summary description for RangeException.
    /// </summary>
    [ComVisible(false)]
    [ClassInterface(ClassInterfaceType.None)]
    public class RangeException : System.Exception
    {
        public enum RangeErrors
        {
            IndexTypeUnknown,
            IndexOutOfRange,
            NotFound
        };

        public const uint c_Base_Exception = 0x80040100;

        /// <summary>
        /// Builds the message from the error value and sets HResult to c_Base_Exception plus the
        /// value's ordinal.
        /// </summary>
        public RangeException(RangeErrors err)
            : base(RangeErrorToString(err))
        {
            // The unchecked cast keeps the high bit, so the int is negative; IndexOutOfRange
            // (ordinal 1) gives 0x80040101.
            HResult = unchecked((int)c_Base_Exception) + (int)err;
        }

        private static string RangeErrorToString(RangeErrors err)
        {
            string base_message = "Range exception: ";
            switch (err)
            {
                case RangeErrors.IndexOutOfRange:
                    return base_message + "Index out of range";
                case RangeErrors.IndexTypeUnknown:
                    return base_message + "Index of unknown type";
                case RangeErrors.NotFound:
                    return base_message + "Item not found";
                // Reached only for a value cast from a number outside the three members.
                default:
                    return base_message + "Unknown exception value";
            }
        }
    }
}
