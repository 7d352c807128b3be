/*
 * Records the start of a file transaction in its log as one tab-separated text line, and rebuilds
 * that record when a log line is read back. The constructor stores a transaction name, database
 * name, document number, document version and edit time. write() emits them after the "Begin" tag.
 * createBeginTransactionAtomFromStream splits a stored line on tabs, pushes each value into the
 * owning FileTransaction through its setters and returns a new atom with the same values. intend,
 * finalize and undo do nothing and report success, because this record changes no file.
 */
using System;
using System.Text;
using System.IO;

using Com.Jaldenex;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode.OffSite
{
    class BeginTransactionAtom : FileTransactionAtom
    {
        // Static fields
        internal static string _strBeginTransactionAtom = "Begin";

        // Instance fields
        private string _strTransName;
        private string _strDBName;
        private string _strDocNum;
        private string _strDocVers;
        private string _strEditTime;
        private readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(BeginTransactionAtom));
        /// <summary>
        /// Test-time failure point: setting enDebugThrow to eWrite1 makes the ThrowIfDebug call in
        /// write() receive true.
        /// </summary>
        internal enum ThrowPoint
        {
            eNoThrow,
            eWrite1
        }
        internal static ThrowPoint enDebugThrow = ThrowPoint.eNoThrow;

        internal BeginTransactionAtom(FileTransaction fileTransaction_,
                                      string strTransName_,
                                      string strDBName_,
                                      string strDocNum_,
                                      string strDocVers_,
                                      string strEditTime_
                                     )
        {
            _fileTransaction = fileTransaction_;
            _strTransName = strTransName_;
            _strDBName = strDBName_;
            _strDocNum = strDocNum_;
            _strDocVers = strDocVers_;
            _strEditTime = strEditTime_;
            // The checks come after the assignments, and every text value must be non-empty, so a
            // field missing from a log line, which the parser leaves as an empty string, fails
            // these checks too.
            IM_ASSERT(fileTransaction_ != null);
            IM_ASSERT(strTransName_ != "");
            IM_ASSERT(strDBName_ != "");
            IM_ASSERT(strDocNum_ != "");
            IM_ASSERT(strDocVers_ != "");
            IM_ASSERT(strEditTime_ != "");
        }

        /// <summary>
        /// For "Begin\tA\tB\tC\tD\tE\t", IndexOf finds the tab at 5, so the first word is
        /// Substring(0, 5) = "Begin" and iStart moves to 6; the tab at 7 gives "A", and so on until
        /// IndexOf returns -1. Only text ended by a tab counts as a word, so the newline after the
        /// last tab is ignored.
        /// </summary>
        internal static BeginTransactionAtom createBeginTransactionAtomFromStream(
            FileTransaction fileTransaction_, string strBeginAtomDesc_
            )
        {
            bool bValid = true;
            int iStart = 0;
            int iEnd = 0;
            int iWordCount = 0;
            string strDelimitingChar = "\t";
            string strSubstr = "";
            string strTransName = "";
            string strDBName = "";
            string strDocNum = "";
            string strDocVers = "";
            string strEditTime = "";

            while (bValid)
            {
                iEnd = strBeginAtomDesc_.IndexOf(strDelimitingChar, iStart);
                IM_ASSERT(iEnd == -1 || iStart <= iEnd);
                if (iEnd == -1)
                {
                    bValid = false;
                }
                else
                {
                    iWordCount++;
                    strSubstr = strBeginAtomDesc_.Substring(iStart,
                                        (iEnd - iStart));
                    // Words two to six are also handed to the transaction's setters as they are
                    // read, so the FileTransaction takes this identity during parsing, before the
                    // atom exists.
                    switch (iWordCount)
                    {
                        //Begin
                        case 1:
                            IM_ASSERT(_strBeginTransactionAtom == strSubstr);
                            break;
                        //"<strTransName>"
                        case 2:
                            strTransName = strSubstr;
                            fileTransaction_.setTransName(strTransName);
                            break;
                        //"<strDBName>"
                        case 3:
                            strDBName = strSubstr;
                            fileTransaction_.setDBName(strDBName);
                            break;
                        //"<strDocNum>"
                        case 4:
                            strDocNum = strSubstr;
                            fileTransaction_.setDocNum(strDocNum);
                            break;
                        //"<strDocVers>"
                        case 5:
                            strDocVers = strSubstr;
                            fileTransaction_.setDocVers(strDocVers);
                            break;
                        //"<strEditTime>"
                        case 6:
                            strEditTime = strSubstr;
                            fileTransaction_.setEditTime(strEditTime);
                            break;
                        default:
                            IM_ASSERT(false);
                            break;
                    }//switch
                }//if

                iStart = iEnd + 1;
            }//while

            // Exactly six tab-ended words are expected: the tag and five values.
            IM_ASSERT(iWordCount == 6);

            BeginTransactionAtom beginTransactionAtom_ = new BeginTransactionAtom(
                fileTransaction_,
                strTransName,
                strDBName,
                strDocNum,
                strDocVers,
                strEditTime
                );

            return beginTransactionAtom_;
        }


        internal override void intend()
        {
        }

        internal override bool finalize()
        {
            return true;
        }

        internal override bool undo()
        {
            return true;
        }

        /// <summary>
        /// Builds "Begin" and the five values, each followed by a tab, then a newline, and writes
        /// the line to the transaction's log stream. A write failure is logged with the log file
        /// name and rethrown as a RepositoryException with the FileRepositoryInconsistency code.
        /// </summary>
        internal override void write()
        {
            IM_ASSERT(_fileTransaction != null);

            string strWrite;

            int iBytesWritten = 0;
            System.IO.FileStream fileTransactionStream_;
            fileTransactionStream_ = _fileTransaction.getTransLogFile();

            string strDelimitingChar = "\t", strTerminatingChar = "\n";

            strWrite = _strBeginTransactionAtom;
            strWrite += strDelimitingChar;
            strWrite += _strTransName;
            strWrite += strDelimitingChar;
            strWrite += _strDBName;
            strWrite += strDelimitingChar;
            strWrite += _strDocNum;
            strWrite += strDelimitingChar;
            strWrite += _strDocVers;
            strWrite += strDelimitingChar;
            strWrite += _strEditTime;
            strWrite += strDelimitingChar;
            strWrite += strTerminatingChar;
            // The debug throw point comes after the line is built and before any byte reaches the
            // stream.
            ThrowIfDebug(ThrowPoint.eWrite1 == enDebugThrow);

            try
            {
                // ASCIIEncoding gives one byte per character, because non-ASCII characters are
                // replaced rather than expanded, so the byte count equals the string length that
                // the check below compares it with.
                System.Text.ASCIIEncoding encoder = new System.Text.ASCIIEncoding();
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

            IM_ASSERT(iBytesWritten == strWrite.Length);

        }//end

    }//end of BeginTransactionAtom

}
