using System;
using System.Collections;


namespace BulkLoader
{
    /// <summary>
    /// Summary description for cDeletionHandler
    /// </summary>
    class cDeletionHandler : DisposableObject
    {
        Redemption.RDOSession oRDOSession;                  // Redemption
        Microsoft.Office.Interop.Outlook.NameSpace oOutlookSession;            // Outlook
        private ArrayList oItemsToDelete = new ArrayList();

        Debug mLog = Debug.SingletonDebug();

        bool bInitialized;
        string m_sStoreID;

        /// <summary>
        /// Add an Item to the deletion queue
        /// </summary>
        /// <param name="oMailItem"></param>
        public void AddToQueue(BulkMailItem oMailItem)
        {
            //
            // Initialize the front-end system object (one time only)
            //
            if (!bInitialized)
            {
                Initialize(oMailItem);
                m_sStoreID = oMailItem.StoreID;
            }

            //
            // Add this item to a queue
            //
            oItemsToDelete.Add(oMailItem.EntryID);
        }

        /// <summary>
        /// This function will iterate over the items in the queue
        /// and delete them. This function must be used to wrapped
        /// any operations that will cause outlook to close any 
        /// open emails - for example: SaveAs Msg
        /// </summary>
        public void DeleteItems(bool bPermanentlyDelete)
        {
            Redemption.RDOMail oMail = null;

            try
            {
                int cItem = 0;
                string sEntryID;

                //
                // Iterate over list for items that are selected
                //
                for (; cItem < oItemsToDelete.Count; cItem++)
                {
                    sEntryID = (string)oItemsToDelete[cItem];

                    //
                    // Look-up item in redemption
                    //
                    oMail = oRDOSession.GetMessageFromID(sEntryID, m_sStoreID, null);

                    //
                    // Delete it
                    // 
                	if ( bPermanentlyDelete )
                        oMail.Delete(Redemption.redDeleteFlags.dfSoftDelete);
                    else
                        oMail.Delete(Redemption.redDeleteFlags.dfMoveToDeletedItems);
                }
            }
            catch (Exception ex)
            {
                mLog.Add(Debug.LevelValues.ERROR, ex.Message, "cDeletionHandler.DeleteItems");
            }
            finally
            {
                // Only the last message object is released here; earlier ones are left to the
                // runtime.
                if (oMail != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMail);
                    oMail = null;
                }
            }
        }

        #region Private Helper Methods

        /// <summary>
        /// This function will create the redemption and outlook connection. This
        /// operations should only need to occur once. We also mark bInitialized so
        /// this gets called only once.
        /// </summary>
        /// <param name="oMailItem"></param>
        private void Initialize(BulkMailItem oMailItem)
        {
            mLog.Add(Debug.LevelValues.INFORMATION, "Initialize called", "cDeletionHandler");
            try
            {
                oRDOSession = RedemptionLoader.new_RDOSession();
                oOutlookSession = (Microsoft.Office.Interop.Outlook.NameSpace)oMailItem.NameSpace;
                // Shares Outlook's MAPI session with Redemption, so no second logon is needed.
                oRDOSession.MAPIOBJECT = oOutlookSession.MAPIOBJECT;
            }
            catch (Exception ex)
            {
                mLog.Add(Debug.LevelValues.ERROR, ex.Message, "cDeletionHandler.Initialize");
            }
            // Set even on failure, so a failed initialization is never retried and later lookups
            // fail.
            bInitialized = true;
        }
        #endregion

        #region IDisposable Members

        public override void Dispose(bool Disposing)
        {
            try
            {
                if (oRDOSession != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oRDOSession);
                    oRDOSession = null;
                }

                if (oOutlookSession != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oOutlookSession);
                    oOutlookSession = null;
                }

                Disposed = true;
            }
            catch
            {

            }

        }

        #endregion
    }
}
