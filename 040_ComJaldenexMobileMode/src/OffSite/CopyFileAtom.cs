/*
 * Copies one file inside a file transaction and can delete the copy again on rollback, logging
 * each atom as a tab-separated line. The atom holds a source path, a target path and a flag
 * telling whether it has made the target. intend() makes the copy and sets the flag, and undo()
 * deletes the target only while the flag is set. write() saves paths and flag so
 * createCopyFileAtomFromStream can rebuild an atom able to undo the same copy. CopyEncryptFileAtom
 * reuses all of this but produces the target through an EncryptTransform instead of a plain copy.
 */
using System;
using System.Text;
using System.IO;

using Com.Jaldenex;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.WorkSite.DmsCOM;

namespace Com.Jaldenex.MobileMode.OffSite
{
    class CopyFileAtom : FileTransactionAtom
    {
        /// <summary>
        /// Test-time failure points: enDebugThrow picks which ThrowIfDebug call receives true, and
        /// CopyEncryptFileAtom uses the same setting.
        /// </summary>
        internal enum ThrowPoint
        {
            eNoThrow,
            eIntend1,
            eFinalize1,
            eWrite1
        }

        internal static ThrowPoint enDebugThrow = ThrowPoint.eNoThrow;

        internal static string _strCopyFileAtom = "CopyFile";

        protected string _strOldPath;
        protected string _strNewPath;
        protected string _strOldDirectory;
        protected string _strNewDirectory;
        /// <summary>
        /// True only while a target made by this atom exists and has not been rolled back; undo()
        /// tests it before deleting, and write() saves it in the record.
        /// </summary>
        protected bool _bNewFileCreated;

        /// <summary>
        /// Passed to File.Copy as its overwrite argument; when false, the copy fails if the target
        /// already exists.
        /// </summary>
        protected bool m_bReplaceExisting;


        /// <summary>
        /// Shorter form that never overwrites an existing target.
        /// </summary>
        internal CopyFileAtom(
            FileTransaction fileTransaction_,
            string oldPath_,
            string newPath_
            ):this(fileTransaction_,oldPath_,newPath_,false)
        {
            
        }
        protected readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(CopyFileAtom));
        internal CopyFileAtom(
            FileTransaction fileTransaction_,
            string strOldPath_,
            string strNewPath_,
            bool bReplaceExisting_
            )
        {
            _fileTransaction = fileTransaction_;
            _strOldPath = strOldPath_;
            _strNewPath = strNewPath_;
            _strOldDirectory = "";
            _strNewDirectory = "";
            m_bReplaceExisting = bReplaceExisting_;

            IM_ASSERT(strOldPath_ != "");
            IM_ASSERT(strNewPath_ != "");

            _bNewFileCreated = false;

            int iIndex;
            // Both paths must contain a backslash; the directory is the text before the last one,
            // so C:\d\f.txt gives C:\d.
            iIndex = _strNewPath.LastIndexOf("\\");
            IM_ASSERT(iIndex != -1);
            _strNewDirectory = _strNewPath.Substring(0, iIndex);
            iIndex = _strOldPath.LastIndexOf("\\");
            IM_ASSERT(iIndex != -1);
            _strOldDirectory = _strOldPath.Substring(0, iIndex);
        }

        /// <summary>
        /// Reads four tab-ended words: the tag, the source path, the target path and "TRUE" or
        /// "FALSE". For "CopyFile\tS\x\tT\y\tTRUE\t" it yields source S\x, target T\y and a set
        /// flag. The three-argument constructor is used, so a rebuilt atom never overwrites, and
        /// the flag is assigned afterwards because no constructor takes it.
        /// </summary>
        internal static CopyFileAtom createCopyFileAtomFromStream(
            FileTransaction fileTransaction_,
            string strCopyFileAtomDesc_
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
                iEnd = strCopyFileAtomDesc_.IndexOf(strDelimitingChar, iStart);
                IM_ASSERT(iEnd == -1 || iStart <= iEnd);
                if (iEnd == -1)
                {
                    bValid = false;
                }
                else
                {
                    iWordCount++;
                    strSubstr = strCopyFileAtomDesc_.Substring(iStart,
                                        (iEnd - iStart));
                    switch (iWordCount)
                    {
                        //CopyFile
                        case 1:
                            IM_ASSERT(_strCopyFileAtom == strSubstr);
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
                            // Only the exact upper-case words are expected; any text other than
                            // "FALSE" that gets past the check sets the flag.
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
                    }//switch
                }//if

                iStart = iEnd + 1;
            }//while

            IM_ASSERT(iWordCount == 4);

            CopyFileAtom copyFileAtom_ = new CopyFileAtom(
              fileTransaction_,
              strOldPath,
              strNewPath
            );
            copyFileAtom_._bNewFileCreated = bNewFileCreated;
            return copyFileAtom_;
        }

        /// <summary>
        /// Copies the file, clears read-only on the target, then copies the three timestamps. A
        /// failure in the copy or attribute step is logged and becomes a RepositoryException; the
        /// outer handler calls undo() and clears the flag before rethrowing. The flag is set only
        /// after all steps succeed, so that undo() deletes a target only if an earlier call had set
        /// it.
        /// </summary>
        internal override void intend()
        {
            try
            {
                ThrowIfDebug(ThrowPoint.eIntend1 == enDebugThrow);
                try
                {
                    File.Copy(_strOldPath, _strNewPath, m_bReplaceExisting);
                    // File.Copy keeps the source's attributes and File.Delete refuses a read-only
                    // file, so without this, undo() could not remove a copy of a read-only source.
                    File.SetAttributes(_strNewPath, File.GetAttributes(_strNewPath) & ~FileAttributes.ReadOnly);
                    try
                    {
                        // Timestamp copying is best effort: an UnauthorizedAccessException here is
                        // ignored, and the copy still counts as made.
                        File.SetCreationTime(_strNewPath, File.GetCreationTime(_strOldPath));
                        File.SetLastAccessTime(_strNewPath, File.GetLastAccessTime(_strOldPath));
                        File.SetLastWriteTime(_strNewPath, File.GetLastWriteTime(_strOldPath));
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
                catch (Exception)
                {
                    log.ErrorFormat(MMR.Couldnotcopyfile0to1, _strOldPath, _strNewPath);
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

        internal override bool finalize()
        {
            return true;
        }

        /// <summary>
        /// A missing target counts as already undone. If the delete fails, the method logs both
        /// paths and returns false instead of throwing. The flag is cleared only after a successful
        /// delete, so a failed undo() can be tried again.
        /// </summary>
        internal override bool undo()
        {
            try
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
                        throw new Com.Jaldenex.Exceptions.RepositoryException(Com.Jaldenex.Exceptions.RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                    }
                    _bNewFileCreated = false;
                }
                return true;
            }
            catch (Com.Jaldenex.Exceptions.RepositoryException)
            {
                log.ErrorFormat(MMR.FileTransactionRollbackUnabletoundocopyoffilefrom0to1Checkfileserverintegrity, _strOldPath, _strNewPath);
                return false;
            }
        }

        /// <summary>
        /// Writes "CopyFile", the source path, the target path and TRUE or FALSE, each ended by a
        /// tab, then a newline, in UTF-8 to the transaction's log stream. The flag written is its
        /// value at the moment of the call.
        /// </summary>
        internal override void write()
        {
            IM_ASSERT(_fileTransaction != null);

            string strWrite;

            int iBytesWritten = 0;
            System.IO.FileStream fileTransactionStream_;
            fileTransactionStream_ = _fileTransaction.getTransLogFile();

            string strDelimitingChar = "\t", strTerminatingChar = "\n";

            strWrite = _strCopyFileAtom;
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

            // Byte count matches string length only when every character of the line encodes to
            // one UTF-8 byte.
            IM_ASSERT(iBytesWritten == strWrite.Length);

        }//end

    }//end of CopyFileAtom

    /// <summary>
    /// Its records go through the inherited write() with the "CopyFile" tag, so reading one back
    /// yields a plain CopyFileAtom, whose undo() deletes the target in the same way.
    /// </summary>
    class CopyEncryptFileAtom : CopyFileAtom
    {
        internal CopyEncryptFileAtom(EncryptTransform transform, FileTransaction fileTransaction_, string oldPath_, string newPath_, bool bReplaceExisting_ = false) 
            : base(fileTransaction_,oldPath_,newPath_,bReplaceExisting_)
        {
            m_Transform = transform;
        }

        /// <summary>
        /// Mirrors CopyFileAtom.intend() step for step, with Transform in place of File.Copy; any
        /// exception from the transform is logged and reported as a RepositoryException, after
        /// which undo() runs and the flag is cleared.
        /// </summary>
        internal override void intend()
        {
            try
            {
                ThrowIfDebug(ThrowPoint.eIntend1 == enDebugThrow);
                try
                {
                    m_Transform.Transform(_strOldPath, _strNewPath);
                    File.SetAttributes(_strNewPath, File.GetAttributes(_strNewPath) & ~FileAttributes.ReadOnly);
                    try
                    {
                        File.SetCreationTime(_strNewPath, File.GetCreationTime(_strOldPath));
                        File.SetLastAccessTime(_strNewPath, File.GetLastAccessTime(_strOldPath));
                        File.SetLastWriteTime(_strNewPath, File.GetLastWriteTime(_strOldPath));
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
                catch (Exception)
                {
                    log.ErrorFormat(MMR.Couldnotcopyfile0to1, _strOldPath, _strNewPath);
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
