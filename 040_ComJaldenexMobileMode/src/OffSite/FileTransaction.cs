/*
 * Journals a group of file operations on a document so they can be committed or undone as one
 * unit. A FileTransaction owns an open log file and an ordered list of atoms. begin creates the
 * log and records a begin atom, the move, copy, create and delete methods add atoms, and
 * intendToCommit adds a final intent. commit finalizes the atoms in order and rollback undoes them
 * in reverse, after which both close and delete the log and reset the object for reuse.
 * makeFileTransaction reopens an existing log and rebuilds its atoms through read, and
 * cleanupFileTransactions removes leftover logs by prefix.
 */
using System;
using System.Xml.Linq;
using System.Data.Linq;
using System.Linq;
using Com.Jaldenex.Exceptions;
using StringBuilder = System.Text.StringBuilder;
using log4net;
using System.Collections.Generic;
using System.Transactions;
using log4net.Config;
using Com.Jaldenex.Desktop.FrameworkWrapper;
using Com.Jaldenex.WorkSite.DmsCOM;
using System.IO;
using N = JetBrains.Annotations.NotNullAttribute;
using CA = JetBrains.Annotations.CanBeNullAttribute;
using EditTime = System.String;
using Int32 = System.Int32;
using DatabaseName = System.String;
using JetBrains.Annotations;


namespace Com.Jaldenex.MobileMode.OffSite
{
    class FileTransaction : IDisposable    
    {
        readonly ILog log = LogManager.GetLogger(typeof (FileTransaction));

        /// <summary>
        /// These descriptive fields are set by begin and cleared by resetTrans. They feed the begin
        /// atom and getTransDesc.
        /// </summary>
        internal string _strTransName = "";
        internal string _strDBName = "";
        internal string _strDocNum = "";
        internal string _strDocVers = "";
        internal string _strEditTime = "";
        /// <summary>
        /// Full path of the journal file. It is empty when no log has been named, which begin's
        /// error path checks before deleting.
        /// </summary>
        internal string _strTransLogFileName = "";
        /// <summary>
        /// Atoms in the order they were recorded. commit walks it forward, rollback walks it
        /// backward, and read refills it from the log file.
        /// </summary>
        internal IList<FileTransactionAtom> _lstTransLog = new List<FileTransactionAtom>();

        /// <summary>
        /// Required by commit's precondition and cleared by resetTrans. Within this class it
        /// changes only through setHasCommitIntent.
        /// </summary>
        internal Boolean _bHasCommitIntent;
        
        /// <summary>
        /// Becomes eInProgressState after a successful begin, or in makeFileTransaction when the
        /// reopened log held atoms. rollback returns early in any other state.
        /// </summary>
        internal FileTransactionState _transState;

        /// <summary>
        /// Open handle on the journal file, owned by this object. commit and rollback close it and
        /// set it to null before deleting the file.
        /// </summary>
        internal FileStream _hTransLogFile;

        internal static void IM_ASSERT(bool test) { }


        internal static void ThrowIfDebug(bool test) { }


        internal FileStream getTransLogFile()
        {
            return _hTransLogFile;
        }

        /// <summary>
        /// Replaces the owned handle, closing the previous one first. A failure to close is logged
        /// but not thrown, so the new handle, possibly null, is still stored.
        /// </summary>
        internal void setTransLogFile([CA]FileStream hTransLogFile_)
        {
            try
            {
                if (_hTransLogFile != null)
                {
                    _hTransLogFile.Close();
                    _hTransLogFile = null;
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.ToString());
                log.Error(Environment.StackTrace);
                log.ErrorFormat(MMR.Couldnotclosefile0, _strTransLogFileName);
                // this is classed cleanup so don't throw.
            }
            _hTransLogFile = hTransLogFile_;
        }

        internal void setTransLogFileName([N] string strTransLogFileName_)
        {
            _strTransLogFileName = strTransLogFileName_;
        }

        internal string getTransLogFileName()
        {
            return _strTransLogFileName;
        }

        internal void setTransName([N] string strTransName_)
        {
            _strTransName = strTransName_;
        }

        internal void setDBName([N] System.String strDBName_)
        {
            _strDBName = strDBName_;
        }

        [N]
        internal string getDBName([N] string strDBName_)
        {
            // The argument is overwritten before it is read, so the stored value is returned
            // whatever is passed. The other get methods below work the same way.
            strDBName_ = _strDBName;
            return strDBName_;
        }


        internal void setDocNum([N] string strDocNum_)
        {
            _strDocNum = strDocNum_;
        }

        [N]
        internal string getDocNum([N] string strDocNum_)
        {
            strDocNum_ = _strDocNum;
            return strDocNum_;
        }

        internal void setDocVers([N] string strDocVers_)
        {
            _strDocVers = strDocVers_;
        }

        [N]
        internal string getDocVers([N] string strDocVers_)
        {
            strDocVers_ = _strDocVers;
            return strDocVers_;
        }

        internal void setEditTime([N] string strEditTime_)
        {
            _strEditTime = strEditTime_;
        }

        [N]
        internal string getEditTime([N] string strEditTime_)
        {
            strEditTime_ = _strEditTime;
            return strEditTime_;
        }

        internal Boolean hasCommitIntent()
        {
            return _bHasCommitIntent;
        }

        internal void setHasCommitIntent(Boolean bHasCommitIntent_)
        {
            _bHasCommitIntent = bHasCommitIntent_;
        }

        /// <summary>
        /// eInitialState means nothing is journaled. begin moves to eInProgressState, and
        /// resetTrans moves back.
        /// </summary>
        internal enum FileTransactionState
        {
            eInitialState,
            eInProgressState
        }
        
        /// <summary>
        /// Set to true only when cleanupFileTransactions gets through both directories. Set to
        /// false on its RepositoryException or by resetFileTransactions.
        /// </summary>
        internal static bool _fileTransInitialized = false;
        
        internal static Boolean LATER = false; // OK to leave as false.

        /// <summary>
        /// One value per step. Each ThrowIfDebug call below is passed whether enDebugThrow equals
        /// the value for its step, so one setting picks a single failure point.
        /// </summary>
        internal enum ThrowPoint
        {
            eNoThrow,
            eInitFileTransactions1,
            eInitFileTransactions2,
            eMakeFileTransaction1,
            eMakeFileTransaction2,
            eMakeFileTransaction3,
            eBegin1,
            eBegin2,
            eBegin3,
            eBegin4,
            eBegin5,
            eCommit1,
            eCommit2,
            eCommit3,
            eCommit4,
            eRollback1,
            eRollback2,
            eRollback3,
            eMoveFile1,
            eMoveFile2,
            eMoveFile3,
            eMoveFile4,
            eMoveFileXfer1,
            eMoveFileXfer2,
            eMoveFileXfer3,
            eMoveFileXfer4,
            eCopyFile1,
            eCopyFile2,
            eCopyFile3,
            eCopyFile4,
            eCreateFile1,
            eCreateFile2,
            eCreateFile3,
            eIntendToCommit1,
            eIntendToCommit2,
            eIntendToCommit3,
        }
        
        /// <summary>
        /// With eNoThrow, every ThrowIfDebug comparison is false.
        /// </summary>
        internal static ThrowPoint enDebugThrow = ThrowPoint.eNoThrow;


        /// <summary>
        /// Deletes leftover files whose names start with the prefix, first from this database's
        /// transaction directory and then from the SyncIn directory.
        /// </summary>
        internal static void cleanupFileTransactions([CA] ILog log_,
            [N] DatabaseName strDatabaseName_, [N] String strPrefix_)
        {
            try
            {
                ThrowIfDebug(ThrowPoint.eInitFileTransactions1 == enDebugThrow);
                // With no transaction directory for the database, it returns before touching
                // SyncIn and leaves _fileTransInitialized unchanged.
                if (!Directory.Exists(OffSiteDirectories.subDB(OffSiteDirectories.Trans, strDatabaseName_)))
                {
                    return;
                }

                DirectoryInfo directoryInfoDB = new DirectoryInfo(OffSiteDirectories.subDB(OffSiteDirectories.Trans, strDatabaseName_));
                // The pattern is the prefix followed by "*", so prefix "ab" matches "ab-1" but not
                // "xab".
                foreach (FileInfo file in directoryInfoDB.GetFiles(strPrefix_ + "*"))
                {
                    if (file.Name != "." && file.Name != "..")
                    {
                        file.Delete();
                        
                        if (LATER)
                        {
                            using (FileTransaction pCurrentFileTransaction = makeFileTransaction(file.Name, log_))
                            {
                                if (pCurrentFileTransaction != null)
                                {
                                    if (pCurrentFileTransaction.hasCommitIntent())
                                    {
                                        if (pCurrentFileTransaction.confirmCommitIntent())
                                        {
                                            pCurrentFileTransaction.commit();
                                        }
                                        else
                                        {
                                            pCurrentFileTransaction.rollback();
                                        }
                                    }
                                    else
                                    {
                                        pCurrentFileTransaction.rollback();
                                    }
                                }
                            }
                        }
                    }
                }

                DirectoryInfo directoryInfoSyncIn = new DirectoryInfo(OffSiteDirectories.SyncIn);
                foreach (FileInfo file in directoryInfoSyncIn.GetFiles(strPrefix_ + "*"))
                {
                    if (file.Name != "." && file.Name != "..")
                    {
                        file.Delete();
                    }
                }

                _fileTransInitialized = true;
            }
            catch (RepositoryException)
            {
                _fileTransInitialized = false;
                if (log_ != null)
                {
                    log_.Error(MMR.FileTransactionRollbackFiletransactionservercouldnotbeinitialized);
                }
                throw;
            }
        }

        internal static void resetFileTransactions()
        {
            _fileTransInitialized = false;
        }
        
        [CA]
        internal static FileTransaction makeFileTransaction([N] string strFileName_, [CA] ILog log_)
        {
            IM_ASSERT(strFileName_ != "");
            
            FileTransaction pFileTransaction = null;
            FileStream hTransLogFile = null;

            try
            {
                ThrowIfDebug(ThrowPoint.eMakeFileTransaction1 == enDebugThrow);
                pFileTransaction = new FileTransaction();
                
                try
                {
                    // FileMode.Open requires the file to exist. Any open failure becomes a
                    // RepositoryException, which the outer catch turns into a null result.
                    hTransLogFile = File.Open(strFileName_, FileMode.Open, FileAccess.ReadWrite);
                }
                catch (Exception)
                {
                    if (log_ != null)
                    {
                        log_.ErrorFormat(MMR.Couldnotopentemporaryfile0forfiletransactionlog, strFileName_);
                    }
                    throw new RepositoryException(RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }

                ThrowIfDebug(ThrowPoint.eMakeFileTransaction2 == enDebugThrow);
                if (hTransLogFile == null)
                {
                    if (log_ != null)
                    {
                        log_.ErrorFormat(MMR.Couldnotopentemporaryfile0forfiletransactionlog, strFileName_);
                    }
                    throw new RepositoryException(RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }
                // Ownership passes to the transaction here. Clearing the local variable keeps the
                // catch below from closing a handle the transaction now holds.
                pFileTransaction.setTransLogFile(hTransLogFile);
                hTransLogFile = null;

                pFileTransaction.setTransLogFileName(strFileName_);
                ThrowIfDebug(ThrowPoint.eMakeFileTransaction3 == enDebugThrow);
                // read parses from the stream's current position, which is the start of the file
                // that was just opened.
                pFileTransaction.read();

                // A log holding any atoms marks interrupted work, so the object is put in progress
                // and can then be committed or rolled back.
                if (pFileTransaction._lstTransLog.Any())
                {
                    pFileTransaction._transState = FileTransactionState.eInProgressState;
                } else
                {
                    pFileTransaction._transState = FileTransactionState.eInitialState;
                }
            }
            catch (RepositoryException)
            {        
                try
                {
                    if (hTransLogFile != null)
                    {
                        hTransLogFile.Close();
                        hTransLogFile = null;
                    }
                }
                catch (Exception)
                {
                    if (log_ != null)
                    {
                        log_.ErrorFormat(MMR.Couldnotclosefile0, strFileName_);
                    }
                }

                if (pFileTransaction != null)
                {
                    pFileTransaction = null;
                }
            }

            return pFileTransaction;
        }
        
        /// <summary>
        /// One generator shared by every caller of GetRandoms.
        /// </summary>
        private static Random random = new Random();

        [N]
        internal static IEnumerable<Int32> GetRandoms(int count_)
        {
            for (int i = 0; i < count_; i++)
            {
                yield return random.Next();
            }
        }

        [N]
        internal static string GetTempFileName([N] string path_, [N] string prefix_)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(path_);
            sb.Append(@"\");
            sb.Append(prefix_);

            return sb.ToString();
        }
            
        /// <summary>
        /// Starts a transaction from the initial state: it records the document details, creates
        /// the journal file, then writes and intends a begin atom. On RepositoryException it undoes
        /// that work, deletes the journal, resets and rethrows.
        /// </summary>
        internal void begin([N] string strTransName_, [N] string strDBName_,
            [N] string strDocNum_, [N] string strDocVers_, 
            [N] string strEditTime_, [N] string strPrefix_)
        {
            IM_ASSERT(strTransName_ != "");
            IM_ASSERT(strDocNum_ != "");
            IM_ASSERT(strDBName_ != "");
            IM_ASSERT(strDocVers_ != "");
            IM_ASSERT(strEditTime_ != "");
            IM_ASSERT(_transState == FileTransactionState.eInitialState);
            
            BeginTransactionAtom pBeginTransAtom = null;

            try
            {
                // Fields are assigned before the name is built, so the begin atom and the error
                // description both see them.
                _strTransName = strTransName_;
                _strDBName = strDBName_;
                _strDocNum = strDocNum_;
                _strDocVers = strDocVers_;
                _strEditTime = strEditTime_;
                // The name is the database's transaction directory, then the prefix, a dash and a
                // name built from the parsed document number and version. A non-numeric version
                // makes Int32.Parse throw FormatException, which the RepositoryException handler
                // below does not catch.
                var strTransLogFileName = GetTempFileName(OffSiteDirectories.subDB(OffSiteDirectories.Trans, strDBName_), strPrefix_ + "-" + OffSiteDirectories.makeFileName(DmsConnectionPool.dmsDoubleParse(strDocNum_), Int32.Parse(strDocVers_)));

                ThrowIfDebug(ThrowPoint.eBegin1 == enDebugThrow);               

                _strTransLogFileName = strTransLogFileName;

                try
                {
                    // File.Create overwrites any existing file at that path.
                    _hTransLogFile = File.Create(_strTransLogFileName);
                }
                catch (Exception)
                {
                    _hTransLogFile = null;
                    log.ErrorFormat(MMR.Couldnotcreatetemporaryfile0forfiletransactionlog, _strTransLogFileName);
                    throw new RepositoryException(RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }

                ThrowIfDebug(ThrowPoint.eBegin2 == enDebugThrow);

                ThrowIfDebug(ThrowPoint.eBegin3 == enDebugThrow);
                // The atom is listed before write, so the catch can undo and remove it if write or
                // intend fails.
                pBeginTransAtom = new BeginTransactionAtom(this, _strTransName, _strDBName, _strDocNum, _strDocVers, _strEditTime);
                _lstTransLog.Add(pBeginTransAtom);            

                ThrowIfDebug(ThrowPoint.eBegin4 == enDebugThrow);
                pBeginTransAtom.write();

                ThrowIfDebug(ThrowPoint.eBegin5 == enDebugThrow);
                pBeginTransAtom.intend();

                // Set last, so any earlier failure ends in the initial state through resetTrans.
                _transState = FileTransactionState.eInProgressState;
            }
            catch (RepositoryException)
            {
                // Logged before cleanup so the description still carries the document details that
                // resetTrans clears.
                log.ErrorFormat(MMR.FileTransactionRollbackFileservertransactionfailedtobegin, getTransDesc());

                if (pBeginTransAtom != null)
                {
                    // The result of undo is not checked here. The original exception is rethrown
                    // either way.
                    pBeginTransAtom.undo();
                    _lstTransLog.Remove(pBeginTransAtom);
                    pBeginTransAtom = null;
                }

                try
                {
                    if (_hTransLogFile != null)
                    {
                        _hTransLogFile.Close();
                        _hTransLogFile = null;
                    }
                }
                catch (Exception ex)
                {
                    log.Error(ex.ToString());
                    log.Error(Environment.StackTrace);
                    log.ErrorFormat(MMR.Couldnotclosefile0, _strTransLogFileName);
                    // this is classed cleanup so don't throw.
                }

                // The name is empty only if the failure came before it was assigned.
                if (_strTransLogFileName != "")
                {
                    File.Delete(_strTransLogFileName);
                    _strTransLogFileName = "";
                }

                resetTrans();
                throw;
            }
        }

        internal void begin([N] string strTransName_, [N] string strDBName_, [N] string strEditTime_, [N] string strPrefix_)
        {
            // Uses "0" for both document number and version, so the journal name is built from
            // makeFileName with 0 and 0.
            begin(strTransName_, strDBName_, "0", "0", strEditTime_, strPrefix_);
        }

        /// <summary>
        /// Finalizes atoms in journal order, then closes and deletes the log. A RepositoryException
        /// from any step is logged but not rethrown, and resetTrans runs either way. Any other
        /// exception type skips both.
        /// </summary>
        internal void commit()
        {
            IM_ASSERT(_transState == FileTransactionState.eInProgressState);
            IM_ASSERT(_bHasCommitIntent);
        
            try
            {
                ThrowIfDebug(ThrowPoint.eCommit1 == enDebugThrow);

                if (! confirmCommitIntent())
                {
                    throw new RepositoryException(RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }

                ThrowIfDebug(ThrowPoint.eCommit2 == enDebugThrow);

                // The first atom whose finalize returns false stops the loop. Later atoms are not
                // finalized and the log file is not deleted.
                foreach (var item in _lstTransLog)
                {
                    FileTransactionAtom pCurrentAtom = (FileTransactionAtom)item;

                    if (! pCurrentAtom.finalize())
                    {
                        throw new RepositoryException(RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                    }
                }

                ThrowIfDebug(ThrowPoint.eCommit3 == enDebugThrow);

                IM_ASSERT(_hTransLogFile != null);

                try
                {
                    _hTransLogFile.Close();
                }
                catch (Exception)
                {
                    log.ErrorFormat(MMR.Couldnotclosefile0, _strTransLogFileName);
                    throw new RepositoryException(RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }

                _hTransLogFile = null;

                ThrowIfDebug(ThrowPoint.eCommit4 == enDebugThrow);

                IM_ASSERT(_strTransLogFileName != "");

                try
                {
                    // Deleting the log ends the transaction on disk. A log left behind is what
                    // makeFileTransaction would reopen.
                    File.Delete(_strTransLogFileName);
                }
                catch (Exception ex)
                {
                    log.Error(ex.ToString());
                    log.Error(Environment.StackTrace);
                    log.ErrorFormat(MMR.Couldnotdeletefile0, _strTransLogFileName);
                    throw new RepositoryException(RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }
            }
            catch (RepositoryException)
            {
                log.ErrorFormat(MMR.FileTransactionRollbackFileservertransactionfailedtocommit, getTransDesc());
            }

            resetTrans();
        }
        
        /// <summary>
        /// Does nothing unless a transaction is in progress. Atoms are undone in reverse of the order they
        /// were journaled. As with commit, failures are logged and the state is reset regardless.
        /// </summary>
        internal void rollback()
        {
            if (_transState != FileTransactionState.eInProgressState)
            {
                return;
            }

            try
            {
                ThrowIfDebug(ThrowPoint.eRollback1 == enDebugThrow);

                // Enumerable.Reverse buffers the list, so the Clear below does not disturb it.
                // Atoms [Begin, Move, Copy] are undone as Copy, Move, Begin, and the first undo
                // returning false leaves the atoms before it still applied.
                foreach (FileTransactionAtom pCurrentAtom in _lstTransLog.Reverse())
                {
                    if (! pCurrentAtom.undo())
                    {
                        throw new RepositoryException(RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                    }
                }

                _lstTransLog.Clear();

                IM_ASSERT(! _lstTransLog.Any());

                ThrowIfDebug(ThrowPoint.eRollback2 == enDebugThrow);
                IM_ASSERT(_hTransLogFile != null);

                try
                {
                    _hTransLogFile.Close();
                }
                catch (Exception ex)
                {
                    log.Error(ex.ToString());
                    log.Error(Environment.StackTrace);
                    log.ErrorFormat(MMR.Couldnotclosefile0, _strTransLogFileName);
                    throw new RepositoryException(RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }

                _hTransLogFile = null;

                ThrowIfDebug(ThrowPoint.eRollback3 == enDebugThrow);
                IM_ASSERT(_strTransLogFileName != "");

                try
                {
                    File.Delete(_strTransLogFileName);
                }
                catch (Exception ex)
                {
                    log.Error(ex.ToString());
                    log.Error(Environment.StackTrace);
                    log.ErrorFormat(MMR.Couldnotdeletefile0, _strTransLogFileName);
                    throw new RepositoryException(RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }
            }
            catch (RepositoryException)
            {
                log.ErrorFormat(MMR.FileTransactionRollbackFileservertransactionfailedtorollback, getTransDesc());
            }
            
            resetTrans();
        }

        /// <summary>
        /// A null transform selects a plain move atom, otherwise the encrypting variant. The atom
        /// joins the journal only after write and intend succeed. On failure it is undone, the
        /// Remove finds nothing to remove, and the exception is rethrown.
        /// </summary>
        internal void moveFile([N] string oldPath_, [N] string newPath_, EncryptTransform transform)
        {
            IM_ASSERT(oldPath_ != "");
            IM_ASSERT(newPath_ != "");
            IM_ASSERT(_transState == FileTransactionState.eInProgressState);

            MoveFileAtom pMoveFileAtom = null;

            try
            {
                ThrowIfDebug(ThrowPoint.eMoveFile1 == enDebugThrow);
                if (transform == null)
                {
                    pMoveFileAtom = new MoveFileAtom(this, oldPath_, newPath_);
                }
                else
                {
                    pMoveFileAtom = new MoveEncryptFileAtom(transform, this, oldPath_, newPath_);
                }
                
                ThrowIfDebug(ThrowPoint.eMoveFile2 == enDebugThrow);
                pMoveFileAtom.write();
 
                ThrowIfDebug(ThrowPoint.eMoveFile3 == enDebugThrow);
                pMoveFileAtom.intend();

                ThrowIfDebug(ThrowPoint.eMoveFile4 == enDebugThrow);
                _lstTransLog.Add(pMoveFileAtom);
            }
            catch (RepositoryException)
            {
                log.ErrorFormat(MMR.FileTransactionRollbackFileservertransactionfailedtomovefile0to12, oldPath_, newPath_, getTransDesc());
                
                if (pMoveFileAtom != null)
                {
                    pMoveFileAtom.undo();
                    _lstTransLog.Remove(pMoveFileAtom);
                    pMoveFileAtom = null;
                }
                throw;
            }
        }
       

        /// <summary>
        /// Follows the same pattern as moveFile. bReplaceExisting_ is passed through to the atom.
        /// </summary>
        internal void copyFile([N] string oldPath_, [N] string newPath_, bool bReplaceExisting_, EncryptTransform transform)
        {
            IM_ASSERT(oldPath_ != "");
            IM_ASSERT(newPath_ != "");
            IM_ASSERT(_transState == FileTransactionState.eInProgressState);

            CopyFileAtom pCopyFileAtom = null;

            try
            {
                ThrowIfDebug(ThrowPoint.eCopyFile1 == enDebugThrow);
                if (transform == null)
                {
                    pCopyFileAtom = new CopyFileAtom(this, oldPath_, newPath_, bReplaceExisting_);
                }
                else
                {
                    pCopyFileAtom = new CopyEncryptFileAtom(transform, this, oldPath_, newPath_, bReplaceExisting_);
                }

                ThrowIfDebug(ThrowPoint.eCopyFile2 == enDebugThrow);
                pCopyFileAtom.write();

                ThrowIfDebug(ThrowPoint.eCopyFile3 == enDebugThrow);
                pCopyFileAtom.intend();

                ThrowIfDebug(ThrowPoint.eCopyFile4 == enDebugThrow);
                _lstTransLog.Add(pCopyFileAtom);
            }
            catch (RepositoryException)
            {
                log.ErrorFormat(MMR.FileTransactionRollbackFileservertransactionfailedtocopyfile0to12, oldPath_, newPath_, getTransDesc());
                
                if (pCopyFileAtom != null)
                {
                    pCopyFileAtom.undo();
                    _lstTransLog.Remove(pCopyFileAtom);
                    pCopyFileAtom = null;
                }
                throw;
            }
        }
      
        
        /// <summary>
        /// Unlike moveFile and copyFile, the atom is listed before write, so a failure in write or
        /// intend removes it after undo.
        /// </summary>
        internal void createFile([N] string strNewPath_)
        {
            IM_ASSERT(strNewPath_ != "");
            IM_ASSERT(_transState == FileTransactionState.eInProgressState);

            NewFileAtom pNewFileAtom = null;

            try
            {
                ThrowIfDebug(ThrowPoint.eCreateFile1 == enDebugThrow);
                
                pNewFileAtom = new NewFileAtom(this, strNewPath_);

                _lstTransLog.Add(pNewFileAtom);

                ThrowIfDebug(ThrowPoint.eCreateFile2 == enDebugThrow);
                pNewFileAtom.write();

                ThrowIfDebug(ThrowPoint.eCreateFile3 == enDebugThrow);
                pNewFileAtom.intend();
            }
            catch (RepositoryException)
            {
                log.ErrorFormat(MMR.FileTransactionRollbackFileservertransactionfailedtocreatefile, getTransDesc());
                
                if (pNewFileAtom != null)
                {
                    pNewFileAtom.undo();
                    _lstTransLog.Remove(pNewFileAtom);
                    pNewFileAtom = null;
                }
                throw;
            }
        }

               
        /// <summary>
        /// Only strFilePath_ is asserted non-empty, and no ThrowPoint value covers this method's
        /// steps. The atom is listed before write, as in createFile.
        /// </summary>
        internal void deleteFile([N] string strFilePath_, [N] string strTempFilePath_)
        {
            IM_ASSERT(strFilePath_ != "");
            IM_ASSERT(_transState == FileTransactionState.eInProgressState);

            DeleteFileAtom pDeleteFileAtom = null;

            try
            {
                pDeleteFileAtom = new DeleteFileAtom(this, strFilePath_, strTempFilePath_);

                _lstTransLog.Add(pDeleteFileAtom);

                pDeleteFileAtom.write();
                pDeleteFileAtom.intend();
            }
            catch (RepositoryException)
            {
                log.ErrorFormat(MMR.FileTransactionRollbackFileservertransactionfailedtodeletefile, getTransDesc());
                
                if (pDeleteFileAtom != null)
                {
                    pDeleteFileAtom.undo();
                    _lstTransLog.Remove(pDeleteFileAtom);
                    pDeleteFileAtom = null;
                }
                throw;
            }
        }
        
        /// <summary>
        /// Adds a final intent atom after the operation atoms. commit also needs _bHasCommitIntent
        /// set, which this method does not assign directly.
        /// </summary>
        internal void intendToCommit()
        {
            IM_ASSERT(_transState == FileTransactionState.eInProgressState);
            
            FinalIntentAtom pFinalIntentAtom = null;

            try
            {
                ThrowIfDebug(ThrowPoint.eIntendToCommit1 == enDebugThrow);
                pFinalIntentAtom = new FinalIntentAtom(this);
                _lstTransLog.Add(pFinalIntentAtom);
                ThrowIfDebug(ThrowPoint.eIntendToCommit2 == enDebugThrow);
                pFinalIntentAtom.write();
                ThrowIfDebug(ThrowPoint.eIntendToCommit3 == enDebugThrow);
                pFinalIntentAtom.intend();
            }
            catch (RepositoryException)
            {
                log.ErrorFormat(MMR.FileTransactionRollbackFileservertransactionfailedtointendtocommit, getTransDesc());

                if (pFinalIntentAtom != null)
                {
                    pFinalIntentAtom.undo();
                    _lstTransLog.Remove(pFinalIntentAtom);
                    pFinalIntentAtom = null;
                }
                throw;
            }
        }
       

        /// <summary>
        /// FileInfo.Exists is false both for a missing path and for a directory.
        /// </summary>
        internal bool FileExists([N] string strFilePath_)
        {
            System.IO.FileInfo fileInfoFile = new System.IO.FileInfo(strFilePath_);

            return fileInfoFile.Exists;
        }

        /// <summary>
        /// Builds the text for this class's error messages. After resetTrans every field in it is
        /// empty.
        /// </summary>
        internal string getTransDesc()
        {
            StringBuilder sstrTransDesc = new StringBuilder("");

            sstrTransDesc.Append("File Server Transaction: ").Append(_strTransName).Append(", ").Append("File Server Transaction Log: ").Append(_strTransLogFileName)
                .Append(", ").Append("Database: ").Append(_strDBName).Append(", ").Append("Document Number: ").Append(_strDocNum)
                .Append(", ").Append("Document Version: ").Append(_strDocVers).Append(", ").Append("Edit Time: ").Append(_strEditTime).Append(".");
            return sstrTransDesc.ToString();
        }

        /// <summary>
        /// Returns the object to the initial state so begin can run again. It neither closes
        /// _hTransLogFile nor deletes the log, so callers do that first.
        /// </summary>
        internal void resetTrans()
        {
            _lstTransLog.Clear();
            IM_ASSERT(! _lstTransLog.Any());

            _strTransName = "";
            _strDBName = "";
            _strDocNum = "";
            _strDocVers = "";
            _strEditTime = "";
            _strTransLogFileName = "";

            _transState = FileTransactionState.eInitialState;
            _bHasCommitIntent = false;            
        }
        
        internal bool confirmCommitIntent()
        {
            return true;
        }
        
        /// <summary>
        /// Reads the whole log from the current stream position, then splits it into
        /// newline-terminated lines. The text before the first tab on each line names the atom
        /// type, and the whole line without its newline goes to that type's factory.
        /// </summary>
        internal void read()
        {
            IM_ASSERT(_hTransLogFile != null);

            bool bMoreToRead = true;

            string strLogContents = "";
            // One decoder for all reads, so a character whose bytes span two reads is kept whole.
            System.Text.Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();

            while (bMoreToRead)
            {
                const int iBytesToRead = 1024;
            
                byte[] aData = new byte[iBytesToRead];
            
                for (int i = 0; i < iBytesToRead; i++)
                {
                    aData[i] = 0;
                }

                int iBytesRead = 0;

                try
                {
                    // Any read failure becomes RepositoryException, which makeFileTransaction
                    // turns into a null result.
                    iBytesRead = _hTransLogFile.Read(aData, 0, iBytesToRead);
                }
                catch (Exception)
                {
                    throw new RepositoryException(RepositoryException.RepositoryErrors.FileRepositoryInconsistency);
                }

                if (iBytesRead == 0)
                {
                    bMoreToRead = false;
                }
                else
                {
                    // Only the first iBytesRead bytes are decoded, so zeros left in the buffer
                    // after a short read add nothing.
                    char[] aChars = new char[decoder.GetCharCount(aData, 0, iBytesRead)];
                    decoder.GetChars(aData, 0, iBytesRead, aChars, 0);
                    strLogContents += new string(aChars);
                }
            }
        
            bMoreToRead = true;
            int iLineStart = 0;
            int iLineEnd = 0;
            int iTokenEnd = 0;

            string strLineEndRecSep = "\n";
            string strTokenEndRecSep = "\t";
            string strFileTransactionAtom = "";
            
            FileTransactionAtom pFileTransactionAtomToAdd = null;

            while (bMoreToRead)
            {
                // Example: "A\tx\nB\ty\n" gives a first line ending at 3 with token "A" and text
                // "A\tx", then iLineStart 4 gives "B\ty". Text after the last newline is never
                // parsed.
                iLineEnd = strLogContents.IndexOf(strLineEndRecSep, iLineStart);
                
                IM_ASSERT(iLineEnd == -1 || iLineStart <= iLineEnd);

                if (iLineEnd != -1)
                {
                    iTokenEnd = strLogContents.IndexOf(strTokenEndRecSep, iLineStart);

                    // The token runs from the line start to the first tab at or after it.
                    strFileTransactionAtom = strLogContents.Substring(iLineStart, iTokenEnd - iLineStart);

                    if (strFileTransactionAtom == BeginTransactionAtom._strBeginTransactionAtom)
                    {
                        pFileTransactionAtomToAdd = BeginTransactionAtom.createBeginTransactionAtomFromStream(this,
                            strLogContents.Substring(iLineStart, iLineEnd - iLineStart));
                    }
                    else if (strFileTransactionAtom == MoveFileAtom._strMoveFileAtom)
                    {
                        pFileTransactionAtomToAdd = MoveFileAtom.createMoveFileAtomFromStream(this,
                            strLogContents.Substring(iLineStart, iLineEnd - iLineStart));
                    }
                    else if (strFileTransactionAtom == CopyFileAtom._strCopyFileAtom)
                    {
                        pFileTransactionAtomToAdd = CopyFileAtom.createCopyFileAtomFromStream(this,
                            strLogContents.Substring(iLineStart, iLineEnd - iLineStart));
                    }
                    else if (strFileTransactionAtom == DeleteFileAtom._strDeleteFileAtom)
                    {
                        pFileTransactionAtomToAdd = DeleteFileAtom.createDeleteFileAtomFromStream(this,
                            strLogContents.Substring(iLineStart, iLineEnd - iLineStart));
                    }
                    else if (strFileTransactionAtom == NewFileAtom._strNewFileAtom)
                    {
                        pFileTransactionAtomToAdd = NewFileAtom.createNewFileAtomFromStream(this,
                            strLogContents.Substring(iLineStart, iLineEnd - iLineStart));
                    }
                    else if (strFileTransactionAtom == FinalIntentAtom._strFinalIntentAtom)
                    {
                        pFileTransactionAtomToAdd = FinalIntentAtom.createFinalIntentAtomFromStream(this,
                            strLogContents.Substring(iLineStart, iLineEnd - iLineStart));
                    }
                    else
                    {
                        // An unrecognised type token adds nothing, and parsing moves on to the
                        // next line.
                        IM_ASSERT(false);
                        pFileTransactionAtomToAdd = null;
                    }

                    if (pFileTransactionAtomToAdd != null)
                    {
                        _lstTransLog.Add(pFileTransactionAtomToAdd);
                    }
                    
                    // Skips the newline so the next search starts on the following line.
                    iLineStart = iLineEnd + 1;
                }
                else
                {
                    bMoreToRead = false;
                }
            }
        }
        
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// One journaled step. FileTransaction calls write to record it and then intend, finalize from
    /// commit in journal order, and undo from rollback or a failed step. finalize and undo return
    /// false on failure, which commit and rollback turn into RepositoryException.
    /// </summary>
    abstract class FileTransactionAtom    
    {
        internal static void IM_ASSERT(bool test) { }

       
        internal static void ThrowIfDebug(bool test) { }
                
        /// <summary>
        /// Back-reference to the owning transaction. Every atom created in FileTransaction is
        /// constructed with that transaction passed in.
        /// </summary>
        internal FileTransaction _fileTransaction;

        protected FileTransactionAtom()
        {
            
        }        
        
        internal abstract void intend();
        internal abstract bool finalize();
        internal abstract bool undo();
        internal abstract void write();
    }
}
