using System;
using System.IO;
using System.Collections;
using System.Diagnostics;


namespace BulkLoader
{
    /// <summary>
    /// This class will hold a list of messages to be filed. It will also handle
    /// the writing out of the EmailFiler control file so the EmailFiler process 
    /// (C#) can pickup the list of messages that need to be filed. We do not need
    /// need the log files, just the EmailFiler control files.
    /// </summary>
    public class Batch
    {
        private string sDestinationID;
        private string sDocTemplateID;
        private string mServerName;		// server name of batch
        private bool bIsMoveOperation;
        private bool bIsFileAsPrivate;
        private bool bIsOutOfProcessSSF;
        private string sStoreID;
        /// <summary>
        /// Set only by a message that is actually to be filed; skipped and duplicate entries leave
        /// it false.
        /// </summary>
        private bool bItemsToProcess;
        private ArrayList oColl;
        private ArrayList oDupCollection;

        private Debug m_log;

        #region Constructor

        public Batch()
        {
            //
            // inits
            //
            oColl = new ArrayList();
            oDupCollection = new ArrayList();

            m_log = Debug.SingletonDebug();
        }

        #endregion

        #region Simple Properties

        public ArrayList Dupes
        {
            get { return oDupCollection; }
        }

        public int DupeCount
        {
            get { return oDupCollection.Count; }
        }

        public bool ItemsToProcess
        {
            get { return bItemsToProcess; }
        }
        /// <summary>
        /// This is the StoreID used for onsite filing. If the batch was created offsite,
        /// then this ID will be empty.
        /// </summary>
        public string StoreID
        {
            set	{ sStoreID = value;	}
            get { return sStoreID; }
        }
        public bool IsMoveOperation
        {
            set { bIsMoveOperation = value; }
            get { return bIsMoveOperation; }
        }
        public bool IsFileAsPrivate
        {
            set { bIsFileAsPrivate = value; }
            get { return bIsFileAsPrivate; }
        }
        string _ignoreEmailAddress = "";
        public string IgnoreEmailAddress
        {
            set { _ignoreEmailAddress = value; }
            get { return _ignoreEmailAddress; }
        }   
        public string ServerName
        {
            set { mServerName = value; }
            get { return mServerName; }
        }
        public string DocTemplateID
        {
            set { sDocTemplateID = value; }
            get { return sDocTemplateID; }
        }
        public string DestinationID
        {
            set { sDestinationID = value; }
            get { return sDestinationID; }
        }

        public bool IsOutOfProcessSSF
        {
            set { bIsOutOfProcessSSF = value; }
            get { return bIsOutOfProcessSSF; }
        }

        public bool Docket { get; set; }

        #endregion

        #region Helper Methods

        /// <summary>
        /// This method will get a unique filename to use as the control file.
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>
        public string GetUniqueFileName(string sPath)
        {
            string strFile;
            string sFile = String.Empty;

            // sPath is used as a prefix with no separator added, so it must already end in a
            // separator or a name stem.
            for( int c = 1 ; c < 100 ; c++ )
            {
                strFile = sPath + c.ToString() + ".txt";
                if ( !System.IO.File.Exists( strFile ) )
                {
                    sFile = strFile;
                    break; // found one
                }
            }

            return sFile;
        }

        /// <summary>
        /// This function is used to write out the control file and call
        /// the EmailFiler C# app to file the messages. The file will
        /// be written out to the \\Watch folder. This folder will be 
        /// monitored by EmailFiler to do the filing.
        /// </summary>
        /// <param name="oOptions"></param>
        public void Finish(ref RegistryHelper oOptions)
        {
            m_log.Add( Debug.LevelValues.INFORMATION, "Finish called", "Batch" );

            //
            // Write out the message to the watch folder
            // and call the EmailFiler process
            //
            if ( WriteOutFile( oOptions.WatchFolder ) )
            {
                CallEmailFiler( ref oOptions );
            }
        }

        /// <summary>
        /// This method calls the EmailFiler.exe program to process the files in the 
        /// Watch folder
        /// </summary>
        /// <param name="oOptions"></param>
        private void CallEmailFiler(ref RegistryHelper oOptions)
        {
            //
            // build file name
            //
            string emailFilerPath = oOptions.EXEPath + "EmailFiler.exe";
            bool fileFound = File.Exists(emailFilerPath);
            if (!fileFound)
            {
                emailFilerPath = oOptions.EXEPath + @"iOutlook\EmailFiler.exe";
            }

            //
            // if this file is there, proceed to process it
            //
            if (fileFound || File.Exists(emailFilerPath))
            {
                try
                {
                    Process emailFiler = new Process();
                    emailFiler.StartInfo.FileName = emailFilerPath;
                    emailFiler.StartInfo.UseShellExecute = true;
                    emailFiler.Start();
                    // Close releases only this process handle; the filer keeps running and is not
                    // waited for.
                    emailFiler.Close();
                }
                catch (Exception e)
                {
                    m_log.Add(Debug.LevelValues.ERROR, e.Message, "CallEmailFiler");
                }
            }
        }

        /// <summary>
        /// This method writes out the control file. It writes out each ID to the file
        /// and the other needed information
        /// </summary>
        /// <param name="sWatchFolder"></param>
        /// <returns></returns>
        private bool WriteOutFile(string sWatchFolder)
        {
            StreamWriter oSW;

            int cItem;
            string sFileName;
            bool bRetVal = false;

            //
            // build file name and save it to the watch folder
            // (msg1.txt, msg2.txt, ...)
            //
            Helper.CheckFolderExists( sWatchFolder );
            sFileName = GetUniqueFileName( sWatchFolder );
            if ( sFileName != "" )
            {
                //
                // create file and write out info
                // needed by EmailFiler.exe
                //
                FileInfo oFile = new FileInfo( sFileName );
                oSW = oFile.CreateText();

                // IsFolderMove is always written as N by this class.
                oSW.WriteLine( "IsFolderMove=" + ConvertBoolToString( false ) );
                oSW.WriteLine("FileAsPrivate=" + ConvertBoolToString(IsFileAsPrivate));
                oSW.WriteLine( "ServerSideFiling=" + ConvertBoolToString( IsOutOfProcessSSF ) );
                // A document template is written only for in-process filing; with server-side
                // filing only the Docket flag may appear instead.
                if (!bIsOutOfProcessSSF)
                {
                    oSW.WriteLine("DocTemplate=" + DocTemplateID);
                }
                else if (Docket)
                {
                    oSW.WriteLine("Docket=" + ConvertBoolToString(Docket));
                }
                oSW.WriteLine("Destination=" + DestinationID);
                oSW.WriteLine("StoreID=" + StoreID);
                oSW.WriteLine("Server=" + ServerName);
                oSW.WriteLine("Move=" + ConvertBoolToString( IsMoveOperation ));

                //
                // iterate over list, writing out every Email ID.
                //
                for (cItem = 0; cItem < oColl.Count; cItem++)
                {
                    string sMessageID = oColl[cItem].ToString();

                    oSW.Write("MessageID=" + sMessageID);
                    oSW.WriteLine();

                    //
                    // write out to disk now - to ensure the control file
                    // is correct at all times!
                    //
                    oSW.Flush();
                }
                // Written after the message list and left out when empty, so the reader must not
                // expect it at a fixed position.
                if (!string.IsNullOrEmpty(IgnoreEmailAddress))
                    oSW.WriteLine("IgnoreEmailAddress=" + IgnoreEmailAddress);

                oSW.Flush();
                oSW.Close();
                bRetVal = true;
            }

            return bRetVal;
        }

        /// <summary>
        /// Method to convert a boolean value to string.
        /// </summary>
        /// <param name="bValue"></param>
        /// <returns></returns>
        private string ConvertBoolToString(bool bValue)
        {
            if ( bValue )
            {
                return "Y";
            }
            return "N";
        }

        /// <summary>
        /// This function is used to add a message to the list to be processed. It
        /// will also check the message type to see if the message should be skipped.
        /// A skipped message will contain |Skip at the end of the string so the 
        /// EmailFiler program will skip the message accordingly.
        /// </summary>
        /// <param name="sMessageID"></param>
        /// <param name="itemType"></param>
        public void AddMessage(string sMessageID, ItemType itemType)
        {
            try
            {
                switch (itemType)
                {
                    case ItemType.IsProcessItem:
                        {
                            bItemsToProcess = true;
                            oColl.Add(sMessageID);
                            break;
                        }
                    case ItemType.IsSkipItem:
                        {
                            oColl.Add(sMessageID + "|Skip");
                            break;
                        }
                    case ItemType.IsDupItem:
                        {
                            oColl.Add(sMessageID + "|Dup");
                            oDupCollection.Add(sMessageID);
                            break;
                        }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
