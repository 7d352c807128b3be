/*
 * Moves a file inside a file transaction and moves it back on rollback, recording each atom as a
 * tab-separated log line. intend() moves the source to the target and sets _bNewFileCreated, and
 * undo() moves the target back to the source while that flag is set. finalize() has nothing to do,
 * because the move is already complete. write() saves both paths and the flag, and
 * createMoveFileAtomFromStream rebuilds an atom from such a line. MoveEncryptFileAtom replaces the
 * move with an encrypting transform followed by deletion of the source, and keeps the inherited
 * undo().
 */
using System;
using System.Text;
using System.IO;

using Com.Jaldenex;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.WorkSite.DmsCOM;

namespace Com.Jaldenex.MobileMode.OffSite
{
    class MoveFileAtom : FileTransactionAtom
    {
        /// <summary>
        /// Test-time failure points: enDebugThrow selects which ThrowIfDebug call receives true,
        /// and MoveEncryptFileAtom shares the setting.
        /// </summary>
        internal enum ThrowPoint
        {
            eNoThrow,
            eIntend1,
            eFinalize1,
            eWrite1
        }
        internal static ThrowPoint enDebugThrow = ThrowPoint.eNoThrow;

        internal static string _strMoveFileAtom = "MoveFile";

        protected string _strOldPath;
        protected string _strNewPath;
        /// <summary>
        /// True once intend() has put the file at the target path; undo() moves the file back only
        /// while it is set.
        /// </summary>
        protected bool _bNewFileCreated;
        protected readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(MoveFileAtom));

        internal MoveFileAtom(
            FileTransaction fileTransaction_,
            string strOldPath_,
            string strNewPath_
            )
        {
            _fileTransaction = fileTransaction_;
            _strOldPath = strOldPath_;
            _strNewPath = strNewPath_;
            
            IM_ASSERT(strOldPath_ != "");
            IM_ASSERT(strNewPath_ != "");
            
            _bNewFileCreated = false;
        }

        /// <summary>
        /// Reads four tab-ended words: tag, source path, target path, "TRUE" or "FALSE". For
        /// "MoveFile\tS\tT\tTRUE\t" it returns an atom whose undo() would move T back to S. The
        /// flag is assigned after construction because the constructor always sets it to false.
        /// </summary>
        internal static MoveFileAtom createMoveFileAtomFromStream(
          FileTransaction fileTransaction_,
          string strMoveFileAtomDesc_
        )
        {
            bool bValid = true;
            int iStart = 0;
            int iEnd = 0;
            int iWordCount = 0;
            string strDelimitingChar = "\t";
            string strSubstr = "";
            string strOldPath = "";
            string strNewPath = "";
            bool bNewFileCreated = false;

            while (bValid)
            {
                iEnd = strMoveFileAtomDesc_.IndexOf(strDelimitingChar, iStart);
                IM_ASSERT(iEnd == -1 || iStart <= iEnd);
                if (iEnd == -1)
                {
                    bValid = false;
                }
                else
                {
                    iWordCount++;
                    strSubstr = strMoveFileAtomDesc_.Substring(iStart, (iEnd - iStart));
                    switch (iWordCount)
                    {
                        //MoveFile
                        case 1:
                            IM_ASSERT(_strMoveFileAtom == strSubstr);
                            break;
                        //"<strOldPath>"
                        case 2:
                            strOldPath = strSubstr;
                            break;
                        //"<strNewPath>"
                        case 3:
                            strNewPath = strSubstr;
                            break;
                        //"<b8NewFileCreated>"
                        case 4:
                            IM_ASSERT(strSubstr == "FALSE" || strSubstr == "TRUE");
                            if (strSubstr == "FALSE")
                            {
                                bNewFileCreated = false;
                            }
                            else
                            {
                                bNewFileCreated = true;
                            }
                            break;
                        default:
                            IM_ASSERT(false);
                            break;
                    }
                }//if
                iStart = iEnd + 1;
            }//while

            IM_ASSERT(iWordCount == 4);

            MoveFileAtom moveFileAtom_ = new MoveFileAtom(
              fileTransaction_,
              strOldPath,
              strNewPath
            );
            moveFileAtom_._bNewFileCreated = bNewFileCreated;

            return moveFileAtom_;
        }


        /// <summary>
        /// File.Move fails if the target already exists or the source is missing; the failure is
        /// logged and rethrown as a RepositoryException. The outer handler then calls undo() and
        /// clears the flag. The flag is set only after the move succeeds, so that undo() acts only
        /// if an earlier call had set it.
        /// </summary>
        internal override void intend()
        {
            try
            {
                ThrowIfDebug(ThrowPoint.eIntend1 == enDebugThrow);
                try
                {
                    File.Move(_strOldPath, _strNewPath);
                }
                catch (Exception e)
                {
                    log.Error(e.ToString());
                    log.Error(Environment.StackTrace);
                    log.ErrorFormat(MMR.Couldnotcopyfilefrom0to1, _strOldPath, _strNewPath);
                    throw new Com.Jaldenex.Exceptions.RepositoryException(Com.Jaldenex.Exceptions.RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }

                _bNewFileCreated = true;
            }
            catch (Com.Jaldenex.Exceptions.RepositoryException)
            {
                undo();
                _bNewFileCreated = false;
                throw;
            }
        }

        /// <summary>
        /// Nothing is left to clean up after a completed move, so this reports success and leaves
        /// the flag set.
        /// </summary>
        internal override bool finalize()
        {
            return true;
        }

        /// <summary>
        /// Reverses the move from target to source. A failure is logged with both paths and returns
        /// false. Success returns true without clearing the flag, so a second call would try the
        /// reverse move again; intend() clears the flag itself after its own undo() call.
        /// </summary>
        internal override bool undo()
        {
            if (_bNewFileCreated)
            {
                IM_ASSERT(_strOldPath != "");

                try
                {
                    File.Move(_strNewPath, _strOldPath);
                }
                catch (Exception e)
                {
                    log.Error(e.ToString());
                    log.Error(Environment.StackTrace);
                    log.ErrorFormat(MMR.Couldnotmovefile0to1, _strNewPath, _strOldPath);
                    log.ErrorFormat(MMR.FileTransactionRollbackUnabletoundomoveoffilefrom0to1Checkfileserverintegrity,
                                    _strNewPath, _strOldPath);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes "MoveFile", the source path, the target path and TRUE or FALSE, each ended by a
        /// tab, then a newline, in UTF-8 to the transaction's log stream.
        /// </summary>
        internal override void write()
        {
            IM_ASSERT(_fileTransaction != null);

            string strWrite;

            int iBytesWritten = 0;
            System.IO.FileStream fileTransactionStream_;
            fileTransactionStream_ = _fileTransaction.getTransLogFile();

            string strDelimitingChar = "\t", strTerminatingChar = "\n";

            strWrite = _strMoveFileAtom;
            strWrite += strDelimitingChar;
            strWrite += _strOldPath;
            strWrite += strDelimitingChar;
            strWrite += _strNewPath;
            strWrite += strDelimitingChar;
            if (_bNewFileCreated)
            {
                strWrite += "TRUE";
            }
            else
            {
                strWrite += "FALSE";
            }
            strWrite += strDelimitingChar;
            strWrite += strTerminatingChar;
            ThrowIfDebug(ThrowPoint.eWrite1 == enDebugThrow);

            try
            {
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
                byte[] bArr = encoder.GetBytes(strWrite);
                fileTransactionStream_.Write(bArr, 0, bArr.Length);
                iBytesWritten = bArr.Length;
            }
            catch (Exception e)
            {
                log.Error(e.ToString());
                log.Error(Environment.StackTrace);
                log.ErrorFormat(MMR.Cannotwritebegintransactionatomtotransactionlogfile0, _fileTransaction.getTransLogFileName());
                throw new Com.Jaldenex.Exceptions.RepositoryException(Com.Jaldenex.Exceptions.RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
            }

            // Holds only when every character of the line encodes to one UTF-8 byte.
            IM_ASSERT(iBytesWritten == strWrite.Length);

        }//end

    }//end of MoveFileAtom

    /// <summary>
    /// Its records go through the inherited write() with the "MoveFile" tag, so a record read back
    /// becomes a plain MoveFileAtom. In both cases, rollback moves the file at the target path back
    /// to the source path as it is.
    /// </summary>
    class MoveEncryptFileAtom : MoveFileAtom
    {
        internal MoveEncryptFileAtom(EncryptTransform transform, FileTransaction fileTransaction_, string strOldPath_, string strNewPath_) 
            : base(fileTransaction_, strOldPath_, strNewPath_)
        {
            m_Transform = transform;
        }

        internal override void intend()
        {
            try
            {
                ThrowIfDebug(ThrowPoint.eIntend1 == enDebugThrow);
                try
                {
                    // The source is deleted only after Transform returns. If either step throws,
                    // the flag is still unset, so the undo() that follows moves nothing back.
                    m_Transform.Transform(_strOldPath, _strNewPath);
                    File.Delete(_strOldPath);
                }
                catch (Exception e)
                {
                    log.Error(e.ToString());
                    log.Error(Environment.StackTrace);
                    log.ErrorFormat(MMR.Couldnotcopyfilefrom0to1, _strOldPath, _strNewPath);
                    throw new Com.Jaldenex.Exceptions.RepositoryException(Com.Jaldenex.Exceptions.RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }

                _bNewFileCreated = true;
            }
            catch (Com.Jaldenex.Exceptions.RepositoryException)
            {
                undo();
                _bNewFileCreated = false;
                throw;
            }
        }

        private EncryptTransform m_Transform;
    }
}
