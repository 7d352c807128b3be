/*
 * Records and replays a transaction's final commit intent as one entry in the transaction log. The
 * atom is built directly with its transaction, or rebuilt while reading the log. Both the rebuild
 * path and intend() set the transaction's commit-intent flag, and finalize() and undo() clear it.
 * write() appends the ASCII line "FinalIntent\t\n" to the transaction's open log stream.
 */
using System;
using System.Text;

using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Status;

using log4net;

namespace Com.Jaldenex.MobileMode.OffSite
{
    /// <summary>
    /// special atom of signify final commit
    /// </summary>
    internal class FinalIntentAtom : FileTransactionAtom
    {
        readonly ILog log = LogManager.GetLogger(typeof(FinalIntentAtom));
        internal FinalIntentAtom( [NotNull] FileTransaction fileTransaction_ )
        {
            _fileTransaction = fileTransaction_;
        }
        [NotNull]
        internal static FinalIntentAtom createFinalIntentAtomFromStream( [NotNull] FileTransaction fileTransaction_, [NotNull]string strFinalIntentAtomDesc_ )
        {
            // The parsed description is the written line without its newline: the tag followed by
            // one tab.
            IM_ASSERT( strFinalIntentAtomDesc_ == _strFinalIntentAtom + "\t" );
            FinalIntentAtom finalIntentAtom
                = new FinalIntentAtom( fileTransaction_ );
            // Replaying the entry from the log restores the flag, just as intend() does.
            fileTransaction_.setHasCommitIntent( true );
            return finalIntentAtom;
        }

        internal override void intend()
        {
            _fileTransaction.setHasCommitIntent( true );
        }
        internal override bool finalize()
        {
            // finalize and undo both clear the flag and report success.
            _fileTransaction.setHasCommitIntent( false );
            return true;
        }
        internal override bool undo()
        {
            _fileTransaction.setHasCommitIntent( false );
            return true;
        }
        internal override void write()
        {

            // Write the form "FinalIntent\t\n"

            IM_ASSERT( _fileTransaction != null );

            string strToWrite;
            string strTab = "\t";
            string strEnd = "\n";
            strToWrite = _strFinalIntentAtom;
            strToWrite += strTab;
            strToWrite += strEnd;


            int iResult = 0;
            System.IO.FileStream fileTransLog = _fileTransaction.getTransLogFile();
            // Test hook tied to enDebugThrow, checked before anything is written.
            ThrowIfDebug( ThrowPoint.eWrite1 == enDebugThrow );
            try
            {
                // ASCII gives one byte per character, so "FinalIntent\t\n" becomes 11+1+1 = 13
                // bytes, matching the 13-character string that the final assert compares.
                byte[] bytes = new ASCIIEncoding().GetBytes(strToWrite);
                fileTransLog.Write( bytes, 0, bytes.Length );
                iResult = bytes.Length;
            }
            catch ( System.Exception x )
            {

                log.Error( x.ToString() );
                log.Error( System.Environment.StackTrace );
                log.ErrorFormat( MMR.Cannotwritebegintransactionatomtotransactionlogfile0,
                _fileTransaction.getTransLogFileName() );
                // After logging, a write failure is reported as a repository inconsistency.
                throw new RepositoryException( RepositoryException.RepositoryErrors.FileRepositoryInconsistency );
            }
            // check result
            IM_ASSERT( iResult == strToWrite.Length );
        }

        /// <summary>
        /// Shared tag, used both when writing and when checking parsed descriptions.
        /// </summary>
        internal static string _strFinalIntentAtom = "FinalIntent";
        internal enum ThrowPoint
        {
            eNoThrow
            , eWrite1
        };

        /// <summary>
        /// Static, so this setting applies to every instance.
        /// </summary>
        internal static ThrowPoint enDebugThrow = ThrowPoint.eNoThrow;
    }
}
