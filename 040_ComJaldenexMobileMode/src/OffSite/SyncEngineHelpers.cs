// Small helpers of the sync engine that its files name but no file holds: the task-type numbers
// queued from SyncManager and OSSync, the pair and tuple records, the DataContext log writer, the
// progress object types and the conflict dump.
using System;
using System.IO;
using System.Text;

using log4net;
using log4net.Core;

using Com.Jaldenex.MobileMode.Interfaces;

using JetBrains.Annotations;

namespace Com.Jaldenex.MobileMode.OffSite
{
    /// <summary>
    /// Task_type values (Tasks.Task_type is an int) of the tasks queued outside the task classes; each
    /// names the SyncTaskType whose task class runs it (SyncTask.Create dispatches on that value).
    /// </summary>
    internal static class TaskType
    {
        /// <summary>The first task of a sync pass: the seed queues the folder and document tasks.</summary>
        internal const int FolderAppend = (int)SyncTaskType.Seed;

        /// <summary>syncNow: a new pass over the recently changed items, which the seed starts too.</summary>
        internal const int SyncRecentDocs = (int)SyncTaskType.Seed;

        internal const int PostHocPaths = (int)SyncTaskType.PostHocPaths;

        internal const int Cleanup = (int)SyncTaskType.Cleanup;

        internal const int RefreshConflict = (int)SyncTaskType.ConflictDiscovery;
    }

    /// <summary>A position and a value (BuildStatementsWithNumericInClauses groups by position).</summary>
    internal class ap<TNum, TID>
    {
        internal ap(TNum num_, TID id_)
        {
            Num = num_;
            ID = id_;
        }

        internal TNum Num { get; private set; }
        internal TID ID { get; private set; }
    }

    /// <summary>A position and a document version of a database (CheckedOutDocumentsTask chunks by position).</summary>
    internal class Tup<TNum, TDocNum, TVersion, TDatabaseName>
    {
        internal Tup(TNum num_, TDocNum docnum_, TVersion version_, TDatabaseName databasename_)
        {
            Num = num_;
            DocNum = docnum_;
            Version = version_;
            DatabaseName = databasename_;
        }

        internal TNum Num { get; private set; }
        internal TDocNum DocNum { get; private set; }
        internal TVersion Version { get; private set; }
        internal TDatabaseName DatabaseName { get; private set; }
    }

    /// <summary>Writes what a DataContext logs (its SQL) to the log4net logger of a type, at one level.</summary>
    internal class Log4NetWriter : TextWriter
    {
        private readonly ILog m_log;
        private readonly Level m_level;
        private readonly StringBuilder m_line = new StringBuilder();

        internal Log4NetWriter([NotNull] Type type_, [NotNull] Level level_)
        {
            m_log = LogManager.GetLogger(type_);
            m_level = level_;
        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        public override void Write(char value)
        {
            if (value == '\n')
            {
                Flush();
            }
            else if (value != '\r')
            {
                m_line.Append(value);
            }
        }

        public override void Flush()
        {
            if (m_line.Length > 0)
            {
                if (m_log.Logger.IsEnabledFor(m_level))
                {
                    m_log.Logger.Log(typeof(Log4NetWriter), m_level, m_line.ToString(), null);
                }
                m_line.Length = 0;
            }
        }
    }

    /// <summary>Object types of progress groups (OSProgressGroup.ObjectType holds OSObjectType numbers).</summary>
    internal static class ItemUtils
    {
        internal const int Workspace = (int)OSObjectType.WorkSpace;
    }

    internal static class ConflictUtils
    {
        [NotNull]
        internal static string Dump([NotNull] this IOSDocumentConflict conflict_)
        {
            return new StringBuilder()
                .Append("DatabaseName = ").Append(conflict_.DatabaseName)
                .Append(", DocNum = ").Append(conflict_.DocNum)
                .Append(", Version = ").Append(conflict_.Version)
                .Append(", ChangeType = ").Append(conflict_.ChangeType)
                .Append(", ConflictType = ").Append(conflict_.ConflictType)
                .Append(", OnUpdatedError = ").Append(conflict_.OnUpdatedError)
                .Append(", AdditionalInfo = ").Append(conflict_.AdditionalInfo)
                .ToString();
        }
    }
}
