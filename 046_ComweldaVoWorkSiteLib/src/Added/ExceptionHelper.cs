using System;
using System.Text;

namespace Com.weldaVo.WorkSiteLib
{
    /// <summary>
    /// Builds the text the error dialogs show behind their View button.
    /// </summary>
    public static class ExceptionHelper
    {
        /// <summary>
        /// The stack trace of the exception followed by those of its inner exceptions, each
        /// headed by the exception's type and message.
        /// </summary>
        public static string GetCompleteStackTrace(this Exception exception)
        {
            StringBuilder text = new StringBuilder();
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (e != exception)
                    text.AppendLine().AppendLine("Inner exception:");
                text.AppendLine(e.GetType() + ": " + e.Message);
                if (e.StackTrace != null)
                    text.AppendLine(e.StackTrace);
            }
            return text.ToString();
        }
    }
}
