using System;

namespace Com.weldaVo.WorkSiteLib
{
    public static partial class LogHelper
    {
        /// <summary>
        /// Publishes an exception without a message of its own.
        /// </summary>
        public static void PublishException(ExceptionType logType, Exception exception)
        {
            PublishException(logType, exception, string.Empty);
        }
    }
}
