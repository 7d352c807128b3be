/*
 * Creates an empty file inside a file transaction and deletes it again on rollback, logging each
 * atom as a tab-separated line. intend() creates the file and sets _bNewFileCreated, and undo()
 * deletes the file while that flag is set. finalize() clears the flag, so the file is kept from
 * then on. write() saves the path and the flag, and createNewFileAtomFromStream rebuilds an atom
 * from such a line.
 */
using System;
using System.Text;
using System.IO;

using Com.Jaldenex;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode.OffSite
{
    class NewFileAtom : FileTransactionAtom
    {
        /// <summary>
        /// Test-time failure points; enDebugThrow chooses which ThrowIfDebug call receives true.
        /// </summary>
        internal enum ThrowPoint
        {
            eNoThrow,
            eIntend1,
            eIntend2,
            eWrite1
        }
        internal static ThrowPoint enDebugThrow = ThrowPoint.eNoThrow;

        internal static string _strNewFileAtom = "NewFile";

        private string _strNewPath;
        /// <summary>
        /// True from a successful intend() until finalize() or undo(); it is the only thing undo()
        /// checks before deleting.
        /// </summary>
        private bool _bNewFileCreated;
        private readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(NewFileAtom));

        internal NewFileAtom(
            FileTransaction fileTransaction_,
            string strNewPath_
            )
        {
            _fileTransaction = fileTransaction_;
            _strNewPath = strNewPath_;
            IM_ASSERT(fileTransaction_ != null);
            IM_ASSERT(strNewPath_ != "");
            _bNewFileCreated = false;
        }

        /// <summary>
        /// Reads three tab-ended words: tag, path, "TRUE" or "FALSE". For "NewFile\tP\tTRUE\t" it
        /// returns an atom whose undo() would delete P; with FALSE, undo() leaves the file alone.
        /// The flag is assigned after construction because the constructor starts it at false.
        /// </summary>
        internal static NewFileAtom createNewFileAtomFromStream(
            FileTransaction fileTransaction_,
            string strNewFileAtomDesc_
        )
        {
            bool bValid = true;
            int iStart = 0;
            int iEnd = 0;
            int iWordCount = 0;
            string strDelimitingChar = "\t";
            string strSubstr = "";
            string strNewPath = "";
            bool bNewFileCreated = false;

            while (bValid)
            {
                iEnd = strNewFileAtomDesc_.IndexOf(strDelimitingChar, iStart);
                IM_ASSERT(iEnd == -1 || iStart <= iEnd);
                if (iEnd == -1)
                {
                    bValid = false;
                }
                else
                {
                    iWordCount++;
                    strSubstr = strNewFileAtomDesc_.Substring(iStart,
                                        (iEnd - iStart));
                    switch (iWordCount)
                    {
                        //NewFile
                        case 1:
                            IM_ASSERT(_strNewFileAtom == strSubstr);
                            break;
                        //"<strNewPath>"
                        case 2:
                            strNewPath = strSubstr;
                            break;
                        //"<b8NewFileCreated>"
                        case 3:
                            IM_ASSERT(strSubstr == "TRUE" || strSubstr == "FALSE");
                            if (strSubstr == "TRUE")
                            {
                                bNewFileCreated = true;
                            }
                            else
                            {
                                bNewFileCreated = false;
                            }
                            break;
                        default:
                            IM_ASSERT(false);
                            break;
                    }//switch
                }//if

                iStart = iEnd + 1;
            }//while
            IM_ASSERT(iWordCount == 3);

            NewFileAtom newFileAtom_ = new NewFileAtom
            (
              fileTransaction_,
              strNewPath
            );
            newFileAtom_._bNewFileCreated = bNewFileCreated;
            return newFileAtom_;
        }

        internal override void intend()
        {
            try
            {
                try
                {
                    // File.Create truncates an existing file to zero length, and the returned
                    // stream is closed at once so the file is not left open. The flag is set in
                    // the same block, so it stays unchanged if creation fails.
                    File.Create(_strNewPath).Close();
                    _bNewFileCreated = true;
                }
                catch (Exception)
                {
                    log.ErrorFormat(MMR.Couldnotcreatefile0, _strNewPath);
                    throw new Com.Jaldenex.Exceptions.RepositoryException(Com.Jaldenex.Exceptions.RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }
            }
            catch (Com.Jaldenex.Exceptions.RepositoryException)
            {
                // This call did not set the flag, so the undo() here deletes a file only if an
                // earlier intend() had set it.
                undo();
                throw;
            }
        }

        /// <summary>
        /// After this, the created file is permanent: undo() no longer deletes it.
        /// </summary>
        internal override bool finalize()
        {
            _bNewFileCreated = false;
            return true;
        }

        /// <summary>
        /// Deletes the created file if it is there and clears the flag. A failed delete is only
        /// logged; the flag is still cleared and true is returned either way.
        /// </summary>
        internal override bool undo()
        {
            if (_bNewFileCreated)
            {
                
                try
                {
                    if (File.Exists(_strNewPath))
                    {
                        File.Delete(_strNewPath);
                    }
                }
                catch (Exception)
                {
                    log.ErrorFormat(MMR.Couldnotdeletefile0, _strNewPath);
                    log.ErrorFormat(MMR.FileTransactionRollbackUnabletoundocreationoffile0Checkfileserverintegrity,
                                        _strNewPath);
                }
                _bNewFileCreated = false;
            }

            return true;
        }

        /// <summary>
        /// Writes "NewFile", the path and TRUE or FALSE, each ended by a tab, then a newline, in
        /// UTF-8 to the transaction's log stream. The debug throw point comes after the line is
        /// built and the stream is fetched.
        /// </summary>
        internal override void write()
        {
            IM_ASSERT(_fileTransaction != null);

            string strWrite;

            string strDelimitingChar = "\t", strTerminatingChar = "\n";

            strWrite = _strNewFileAtom;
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
            
            int iBytesWritten = 0;
            System.IO.FileStream fileTransactionStream_;
            fileTransactionStream_ = _fileTransaction.getTransLogFile();

            ThrowIfDebug (ThrowPoint.eWrite1 == enDebugThrow);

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

    }//end of NewFileAtom

}
