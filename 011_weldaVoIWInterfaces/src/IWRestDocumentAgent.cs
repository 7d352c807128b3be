using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWRestDocumentAgent : IDisposable
#else
    public interface IWRestDocumentAgent : IDisposable
#endif
    {
        /// <summary>
        /// Retrieves the document content as a stream, from which the user can extract the content by
        /// reading the stream.
        /// </summary>
        IWDocument GetDocument(IWObject wObj);

        /// <summary>
        /// Query the document metadata using the 'query' parameter
        /// </summary>
        IWDocument[] GetDocuments(string database, IWRestQuery query);


        IWCheckoutInfo GetDocumentCheckoutInfo(IWObject wObj);

        IWDocumentSecurity GetDocumentSecurity(IWObject wObj);

        bool UpdateDocumentCheckoutPath(IWDocument wDoc, string newCheckoutPath);

        bool UpdateDocumentHistory(IWDocument wDoc, IWDocumentHistory[] histories);

        IWDocument CreateNewVersion(IWDocument wDoc, string uploadFilePath, string comments, bool keepLocked);

        IWDocument CheckinDocument(IWDocument wDoc, string uploadFilePath, string comments, bool keepLocked);

        bool UnlockDocument(IWDocument wDoc);

        bool CheckoutDocument(IWDocument wDoc, ref IWCheckoutInfo wDocCheckoutInfo);

        /// <summary>
        /// Downloads the document content, but only for the current version.
        ///
        /// To support legacy behavior, the file path should be modified to the final location of the
        /// downloaded file if 'updateDocFilePath' is TRUE; otherwise, leave the profile object untouched
        /// </summary>
        bool DownloadDocument(IWDocument wDoc, string downloadFilePath=null, bool updateDocFilePath=false);

    }
}
