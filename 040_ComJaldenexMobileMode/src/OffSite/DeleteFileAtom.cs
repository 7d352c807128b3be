/*
 * Deletes a file in two phases so the deletion can be rolled back. intend() moves the file to a
 * temporary path, finalize() deletes that temporary file, and undo() moves it back.
 * _bFileMovedToTemp records that the move happened; finalize() and undo() clear it, together with
 * the temporary path, once they succeed. write() saves the file path, the flag and the temporary
 * path as one tab-separated line, and createDeleteFileAtomFromStream rebuilds an atom from such a
 * line so the deletion can later be finished or reversed.
 */
using System;
using System.Text;
using System.IO;

using Com.Jaldenex;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode.OffSite
{
    class DeleteFileAtom : FileTransactionAtom
    {
        /// <summary>
        /// Test-time failure points in intend() and finalize(); enDebugThrow chooses which
        /// ThrowIfDebug call receives true.
        /// </summary>
        internal enum ThrowPoint
        {
            eNoThrow,
            eIntend1,
            eFinalize1
        }
        internal static ThrowPoint enDebugThrow = ThrowPoint.eNoThrow;

        internal static string _strDeleteFileAtom = "DeleteFile";

        private string _strFilePath;
        private string _strTempFilePath;
        private string _strFileDirectory;
        /// <summary>
        /// Set by a successful intend() and cleared by a successful finalize() or undo(); undo()
        /// restores nothing while it is false.
        /// </summary>
        private bool _bFileMovedToTemp;
        private readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(DeleteFileAtom));

        internal DeleteFileAtom(
            FileTransaction fileTransaction_,
            string strFilePath_,
            string strTempFilePath_
            )
        {
            _fileTransaction = fileTransaction_;
            _strFileDirectory = "";
            IM_ASSERT(fileTransaction_ != null);
            // Only the file path is checked, so the temporary path may be empty, as in a record
            // written after finalize() or undo() cleared it.
            IM_ASSERT(strFilePath_ != "");
            _bFileMovedToTemp = false;

            _strFilePath = strFilePath_;
            _strTempFilePath = strTempFilePath_;

            // The file path must contain a backslash; the directory is the text before the last
            // one.
            int iIndex = _strFilePath.LastIndexOf("\\");
            IM_ASSERT(iIndex != -1);
            _strFileDirectory = _strFilePath.Substring(0, iIndex);
        }

        /// <summary>
        /// Reads four tab-ended words in this order: tag, file path, "TRUE" or "FALSE", temporary
        /// path. A record written after finalize(), "DeleteFile\tP\tFALSE\t\t", still gives four
        /// words, the last one empty, because the empty text between two tabs counts as a word. The
        /// flag is assigned after construction because the constructor starts it at false.
        /// </summary>
        internal static DeleteFileAtom createDeleteFileAtomFromStream(
            FileTransaction fileTransaction_,
            string strDeleteFileAtomDesc_
        )
        {
            bool bValid = true;
            int iStart = 0;
            int iEnd = 0;
            int iWordCount = 0;
            string strDelimitingChar = "\t";
            string strSubstr = "";
            string strFilePath = "";
            bool bFileMovedToTemp = false;
            string strTempFilePath = "";

            while (bValid)
            {
                iEnd = strDeleteFileAtomDesc_.IndexOf(strDelimitingChar, iStart);
                IM_ASSERT(iEnd == -1 || iStart <= iEnd);
                if (iEnd == -1)
                {
                    bValid = false;
                }
                else
                {
                    iWordCount++;
                    strSubstr = strDeleteFileAtomDesc_.Substring(iStart,
                                        (iEnd - iStart));
                    switch (iWordCount)
                    {
                        //DeleteFile
                        case 1:
                            IM_ASSERT(_strDeleteFileAtom == strSubstr);
                            break;
                        //"<strFilePath>"
                        case 2:
                            strFilePath = strSubstr;
                            break;
                        //"<bFileMovedToTemp>"
                        case 3:
                            IM_ASSERT(strSubstr == "TRUE" || strSubstr == "FALSE");
                            if (strSubstr == "TRUE")
                            {
                                bFileMovedToTemp = true;
                            }
                            else
                            {
                                bFileMovedToTemp = false;
                            }
                            break;
                        //"<strTempFilePath>"
                        case 4:
                            strTempFilePath = strSubstr;
                            break;
                        default:
                            IM_ASSERT(false);
                            break;
                    }//switch
                }//if

                iStart = iEnd + 1;
            }//while

            IM_ASSERT(iWordCount == 4);

            DeleteFileAtom deleteFileAtom_ = new DeleteFileAtom(
                fileTransaction_,
                   strFilePath,
                   strTempFilePath
                );
            deleteFileAtom_._bFileMovedToTemp = bFileMovedToTemp;

            return deleteFileAtom_;
        }


        internal override void intend()
        {
            try
            {
                ThrowIfDebug(enDebugThrow == ThrowPoint.eIntend1);

                try
                {
                    // A leftover file at the temporary path is removed first, because File.Move
                    // fails when its destination exists.
                    if (File.Exists(_strTempFilePath))
                        File.Delete(_strTempFilePath);

                    // A source that is already gone is not treated as an error: the flag is still
                    // set below, and finalize() and undo() then find no temporary file and leave
                    // the disk as it is.
                    if (File.Exists(_strFilePath))
                        File.Move(_strFilePath, _strTempFilePath);
                }
                catch (Exception e)
                {
                    // Any failure of the delete or the move is logged with both paths and becomes
                    // a RepositoryException. The outer handler answers it with undo() before
                    // rethrowing, and that undo() moves a file back only if an earlier intend()
                    // had set the flag.
                    log.Error(e.ToString());
                    log.Error(Environment.StackTrace);
                    log.ErrorFormat(MMR.Couldnotmovefile0to1, _strFilePath,
                                    _strTempFilePath);
                    throw new Com.Jaldenex.Exceptions.RepositoryException(Com.Jaldenex.Exceptions.RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }

                _bFileMovedToTemp = true;
            }
            catch (Com.Jaldenex.Exceptions.RepositoryException)
            {
                undo();
                throw;
            }
        }

        /// <summary>
        /// Requires a completed intend(): the flag set and a temporary path present. It deletes the
        /// temporary file if present, then clears both, so a second finalize() fails those checks.
        /// A delete failure is logged and reported by returning false, leaving flag and path
        /// unchanged.
        /// </summary>
        internal override bool finalize()
        {
            IM_ASSERT(_bFileMovedToTemp);
            IM_ASSERT(_strTempFilePath != "");

            bool bSucceed = false;

            try
            {
                ThrowIfDebug(enDebugThrow == ThrowPoint.eFinalize1);

                try
                {
                    if (File.Exists(_strTempFilePath))
                        File.Delete(_strTempFilePath);
                }
                catch (Exception e)
                {
                    log.Error(e.ToString());
                    log.Error(Environment.StackTrace);
                    log.ErrorFormat(MMR.Couldnotdeletefile0, _strTempFilePath);
                    throw new Com.Jaldenex.Exceptions.RepositoryException(Com.Jaldenex.Exceptions.RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }
                _strTempFilePath = "";
                _bFileMovedToTemp = false;

                bSucceed = true;
            }
            catch (Com.Jaldenex.Exceptions.RepositoryException)
            {
                log.ErrorFormat(MMR.FileTransactionRollbackUnabletofinalizedeletionoffile0Checkfileserverintegrity, _strFilePath);
                bSucceed = false;
            }

            return bSucceed;
        }

        /// <summary>
        /// Moves the temporary file back to the original path if the earlier move happened; a
        /// missing temporary file means there is nothing to restore. On failure it logs both paths
        /// and returns false without clearing the flag, so the rollback can be tried again.
        /// </summary>
        internal override bool undo()
        {
            if (_bFileMovedToTemp)
            {
                try
                {
                    if (File.Exists(_strTempFilePath))
                        File.Move(_strTempFilePath, _strFilePath);
                }
                catch (Exception e)
                {
                    log.Error(e.ToString());
                    log.Error(Environment.StackTrace);
                    log.ErrorFormat(MMR.Couldnotmovefile0to1, _strTempFilePath, _strFilePath);
                    log.ErrorFormat(MMR.FileTransactionRollbackUnabletoundodeletionoffile0Checkfileserverintegrity, _strFilePath);
                    return false;
                }
                _bFileMovedToTemp = false;
                _strTempFilePath = "";
            }

            return true;
        }

        /// <summary>
        /// Writes "DeleteFile", the file path, TRUE or FALSE and the temporary path, each ended by
        /// a tab, then a newline, in UTF-8 to the transaction's log stream, in the word order the
        /// parser expects.
        /// </summary>
        internal override void write()
        {
            IM_ASSERT(_fileTransaction != null);

            string strWrite;

            string strDelimitingChar = "\t", strTerminatingChar = "\n";
            strWrite = _strDeleteFileAtom;
            strWrite += strDelimitingChar;
            strWrite += _strFilePath;
            strWrite += strDelimitingChar;
            if (_bFileMovedToTemp)
            {
                strWrite += "TRUE";
            }
            else
            {
                strWrite += "FALSE";
            }
            strWrite += strDelimitingChar;
            strWrite += _strTempFilePath;
            strWrite += strDelimitingChar;
            strWrite += strTerminatingChar;

            int iBytesWritten = 0;
            System.IO.FileStream fileTransactionStream_ = _fileTransaction.getTransLogFile();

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

    }//end of DeleteFileAtom

}
