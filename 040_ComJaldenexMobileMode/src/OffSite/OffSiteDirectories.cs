/*
 * Builds every repository path once, from the registry's repository location, when the class is
 * first used, and exposes the paths as read-only properties. The helper methods join a path and a
 * database name, or build a document file name of the form number.version. Because all the fields
 * are static readonly, a later change to the registry does not move these paths until the process
 * restarts.
 */
using System.Text;
using System.Threading;

using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

using Com.Jaldenex.MobileMode.Registry_Settings;

namespace Com.Jaldenex.MobileMode.OffSite
{
    public static class OffSiteDirectories
    {
        /// <summary>
        /// Every other path below derives from this root, so static initialization must compute it
        /// first; field order keeps that true.
        /// </summary>
        private static readonly string m_strRepository = OffSiteRegistry.getRepositoryLocation();
        
        private static readonly string m_strFileServer = m_strRepository + @"\fileserver";

        private static readonly string m_strTemp = m_strRepository + @"\temp";

        private static readonly string m_strXml = m_strRepository + @"\xml";

        /// <summary>
        /// SyncIn, SyncOut and Trans sit under the temp folder, for example C:\repo\temp\syncin.
        /// </summary>
        private static readonly string m_strSyncIn = m_strTemp + @"\syncin";

        private static readonly string m_strSyncOut = m_strTemp + @"\syncout";

        private static readonly string m_strTrans = m_strTemp + @"\trans";

        private static readonly string m_strErrorFile = @"OffSiteCurrentErrorOutput.txt";

        /// <summary>
        /// Combines the temp folder and the file name, for example
        /// C:\repo\temp\OffSiteCurrentErrorOutput.txt.
        /// </summary>
        private static readonly string m_strErrorPath = m_strTemp + @"\" + m_strErrorFile;

        private static readonly string m_strChangeFile = @"RepositoryChangeLog.txt";

        private static readonly string m_strChangePath = m_strTemp + @"\" + m_strChangeFile;

        public static string Repository
        {
            get { return m_strRepository; }
        }

        public static string FileServer
        {
            get { return m_strFileServer; }
        }

        public static string Temp
        {
            get { return m_strTemp; }
        }

        public static string Xml
        {
            get { return m_strXml; }
        }

        public static string SyncIn
        {
            get { return m_strSyncIn; }
        }

        public static string SyncOut
        {
            get { return m_strSyncOut; }
        }

        public static string ErrorFilePath
        {
            get { return m_strErrorPath; }
        }

        public static string ChangeFilePath
        {
            get { return m_strChangePath; }
        }

        public static string Trans
        {
            get { return m_strTrans; }
        }

        [NotNull]
        internal static string subDB([NotNull]this string strPath_, [NotNull]string strDB_)
        {
            // A backslash is always inserted, so "C:\repo".subDB("X") gives "C:\repo\X", and a
            // path that already ends in a backslash gets a doubled separator.
            return new StringBuilder(strPath_).Append(@"\").Append(strDB_).ToString();
        }

        [NotNull]
        internal static string makeFileName([NotNull]string strDocnum_, [NotNull]string strVersion_)
        {
            return new StringBuilder(strDocnum_).Append(".").Append(strVersion_).ToString();
        }

        [NotNull]
        internal static string makeFileName(double nDocnum_, int nVersion_)
        {
            // The number is formatted by StringBuilder.Append(double) with the current culture, so
            // a document number of 1234 with version 2 gives "1234.2".
            return new StringBuilder().Append(nDocnum_).Append(".").Append(nVersion_).ToString();
        }

        [NotNull]
        internal static string subFilePath([NotNull]this string strPathPrefix_, double nDocnum_, int nVersion_)
        {
            // Joins the prefix and the number.version name, so "C:\repo\fileserver" with 1234 and
            // 2 gives "C:\repo\fileserver\1234.2".
            return new StringBuilder(strPathPrefix_).Append(@"\")
                                                    .Append(makeFileName(nDocnum_, nVersion_))
                                                    .ToString();
        }

        [NotNull]
        internal static string getSyncProfileLock()
        {
            // Produces a name unique to the calling managed thread, for example "sync(7)", so that
            // each thread gets its own profile lock name.
            return new StringBuilder("sync(").Append(Thread.CurrentThread.ManagedThreadId).Append(")").ToString();
        }
    }
}
