/*
 * Adds a Change extension to ILog that writes a message at a custom CHANGE level, numbered 50000,
 * which falls between log4net's INFO and WARN.
 */
using log4net;
using log4net.Core;
using log4net.Util;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

namespace Com.Jaldenex.MobileMode.OffSite
{
    internal static class Log4NetUtils
    {
        private static readonly Level m_changelevel = new Level(50000, "CHANGE");
        internal static void Change([NotNull]this ILog log, [NotNull]object message)
        {
            // Logs through the underlying ILogger with no exception attached.
            log.Logger.Log(log.GetType(), m_changelevel, message, null);
        }
    }

}
