/*
 * Exception for collection failures whose message and HResult both come from one CollectionErrors
 * value: the constructor turns the value into text with CollectionErrorToString and adds its
 * ordinal to a fixed base to form the HResult.
 */
using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{

    /// <summary>
    /// Summary description for CollectionException.
    /// </summary>
    [ComVisible(false)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CollectionException : System.Exception
    {
        /// <summary>
        /// Ordinals start at 0 and are added to c_Base_Exception, so inserting or reordering
        /// members changes the HResult of every member after the change.
        /// </summary>
        public enum CollectionErrors
        {
            ObjectAlreadyExists,
            ObjectDoesNotExist,
            CollectionReadOnly,
            CollectionHasTooMany,
            CollectionHasTooFew
        };

        public const uint c_Base_Exception = 0x80040200;

        public CollectionException(CollectionErrors err)
            : base(CollectionErrorToString(err))
        {
            // The base is above int.MaxValue, so it is cast unchecked and the int is negative;
            // CollectionHasTooFew (ordinal 4), for example, gives 0x80040204.
            HResult = unchecked((int)c_Base_Exception) + (int)err;
        }

        private static string CollectionErrorToString(CollectionErrors err)
        {
            string base_message = "Collection exception: ";
            switch (err)
            {
                case CollectionErrors.ObjectAlreadyExists:
                    return base_message + "Object already exists in collection";
                case CollectionErrors.ObjectDoesNotExist:
                    return base_message + "Object does not exist in collection";
                case CollectionErrors.CollectionReadOnly:
                    return base_message + "Collection is read-only";
                case CollectionErrors.CollectionHasTooMany:
                    return base_message + "Collection has too many elements";
                case CollectionErrors.CollectionHasTooFew:
                    return base_message + "Collection has too few elements";
                // Reached only for a value cast from a number outside the five members, such as
                // (CollectionErrors)7.
                default:
                    return base_message + "Unknown exception value";
            }
        }
    }
}
