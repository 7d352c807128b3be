using System;
using System.Text;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Return codes of the server manager and agents.
    /// </summary>
    public static class INuGenErrorCode
    {
        public const int NGE_SUCCESS = 0;
    }

    /// <summary>
    /// An index outside a collection.
    /// </summary>
    public class RangeException : Exception
    {
        public enum RangeErrors
        {
            IndexOutOfRange
        }

        public RangeException(RangeErrors error)
            : base(error.ToString())
        {
            Error = error;
        }

        public RangeErrors Error { get; private set; }
    }

    /// <summary>
    /// A collection refused a change.
    /// </summary>
    public class CollectionException : Exception
    {
        public enum CollectionErrors
        {
            ObjectAlreadyExists
        }

        public CollectionException(CollectionErrors error)
            : base(error.ToString())
        {
            Error = error;
        }

        public CollectionErrors Error { get; private set; }
    }

    public static class ExceptionHelper
    {
        /// <summary>
        /// Type, message and stack trace of an exception and of each inner exception.
        /// </summary>
        public static string GetCompleteStackTrace(Exception e)
        {
            var sb = new StringBuilder();
            for (var ex = e; ex != null; ex = ex.InnerException)
            {
                if (sb.Length > 0)
                    sb.AppendLine("--- inner exception ---");
                sb.AppendLine(ex.GetType().FullName + ": " + ex.Message);
                sb.AppendLine(ex.StackTrace);
            }
            return sb.ToString();
        }
    }
}
