/*
 * Defines the exception raised for index and lookup errors. The message and the HRESULT are both
 * derived from one RangeErrors value passed to the constructor.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt.Exceptions
{
    using System;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), ComVisible(false)]
    public class RangeException : Exception
    {
        public const uint c_Base_Exception = 0x80040100;

        public RangeException(RangeErrors err) : base(RangeErrorToString(err))
        {
            // The enum value is added to a fixed negative base. For example, NotFound (2) gives
            // -2147221246.
            base.HResult = -2147221248 + (int)err;
        }

        private static string RangeErrorToString(RangeErrors err)
        {
            string str = "Range exception: ";
            switch (err)
            {
                case RangeErrors.IndexTypeUnknown:
                    return (str + "Index of unknown type");

                case RangeErrors.IndexOutOfRange:
                    return (str + "Index out of range");

                case RangeErrors.NotFound:
                    return (str + "Item not found");
            }
            // Reached for any integer cast to RangeErrors outside 0 to 2.
            return (str + "Unknown exception value");
        }

        public enum RangeErrors
        {
            IndexOutOfRange = 1,
            IndexTypeUnknown = 0,
            NotFound = 2
        }
    }
}
