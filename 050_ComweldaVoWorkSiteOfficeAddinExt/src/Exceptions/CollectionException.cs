/*
 * Defines the exception raised for collection errors. Its constructor turns a CollectionErrors
 * value into a prefixed message through the static lookup, and into an HRESULT built from the same
 * value.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt.Exceptions
{
    using System;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), ComVisible(false)]
    public class CollectionException : Exception
    {
        public const uint c_Base_Exception = 0x80040300;

        public CollectionException(CollectionErrors err) : base(CollectionErrorToString(err))
        {
            // -2147220736 is c_Base_Exception (0x80040300) read as a signed int, so the enum value
            // lands in the low bits. For example, ObjectDoesNotExist (1) gives -2147220735, which
            // is 0x80040301.
            base.HResult = -2147220736 + (int)err;
        }

        private static string CollectionErrorToString(CollectionErrors err)
        {
            string str = "Collection exception: ";
            switch (err)
            {
                case CollectionErrors.ObjectAlreadyExists:
                    return (str + "Object already exists in collection");

                case CollectionErrors.ObjectDoesNotExist:
                    return (str + "Object does not exist in collection");

                case CollectionErrors.CollectionReadOnly:
                    return (str + "Collection is read-only");

                case CollectionErrors.CollectionHasTooMany:
                    return (str + "Collection has too many elements");

                case CollectionErrors.CollectionHasTooFew:
                    return (str + "Collection has too few elements");
            }
            // Reached for any integer cast to CollectionErrors outside 0 to 4.
            return (str + "Unknown exception value");
        }

        public enum CollectionErrors
        {
            CollectionHasTooFew = 4,
            CollectionHasTooMany = 3,
            CollectionReadOnly = 2,
            ObjectAlreadyExists = 0,
            ObjectDoesNotExist = 1
        }
    }
}
