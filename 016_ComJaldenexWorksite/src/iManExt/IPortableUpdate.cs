namespace Com.Jaldenex.Worksite.iManExt {
    using System;
    using System.Runtime.InteropServices;

    using Com.Jaldenex.WorkSite.weldaVo;

    /// <summary>
    /// Provides methods for acquiring session documents and allows for the updating of the @ption
    /// doc table and the updating of a document's profile and content.
    /// </summary>
    /// <remarks>
    /// <note type="note">
    /// .NET Applications will need to cast response NRTDocument types to 
    /// Com.Jaldenex.WorkSite.weldaVo.NRTDocument instances.
    /// </note>
    /// </remarks>
    [
       ComImport,
       Guid("FF3470FF-F1D2-11d2-BFF9-00C04F6803E0"), 
       InterfaceType(ComInterfaceType.InterfaceIsDual),
       TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)
    ]
    public interface IPortableUpdate {
    
        /// <summary>
        /// Writes into the given database; the caller keeps ownership of the INRTDatabase
        /// reference.
        /// </summary>
        [DispId(1)]
        void WriteCaptions([MarshalAs(UnmanagedType.Interface)] INRTDatabase db);

        /// <summary>
        /// Writes into the given database like WriteCaptions, and the caller keeps ownership of the
        /// reference.
        /// </summary>
        [DispId(2)]
        void WriteForms([MarshalAs(UnmanagedType.Interface)] INRTDatabase db);

        /// <summary>
        /// Get the NRT Document of a local file.
        /// </summary>
        /// <param name="docPath">Document local path</param>
        /// <returns>If the document is a local document, this method returns the document object</returns>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        NRTDocument GetDocumentFromPath([MarshalAs(UnmanagedType.BStr)] string docPath);
   
        /// <summary>
        /// Return specified attribute for the supplied document.
        /// </summary>
        /// <param name="docPath">Document path</param>
        /// <param name="attrID">Attribute</param>
        /// <param name="docExists">Out boolean value for whether the document exists</param>
        /// <returns>Attribute</returns>
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetDocAttributeFromPath(
            [MarshalAs(UnmanagedType.BStr)] string docPath,
            AttributeID attrID,
            out bool docExists);


        /// <summary>
        /// This method executes the CheckOut method on the supplied document and places the
        /// document in the user's workspace.
        /// </summary>
        /// <param name="doc">Document being checked out.</param>
        [DispId(5)]
        void MoveToEcho([MarshalAs(UnmanagedType.Interface)] NRTDocument doc);

        /// <summary>
        /// This method allows for the local creation of a checked-out document for a given nrt document. 
        /// </summary>
        /// <param name="pDoc">The nrt document.</param>
        /// <param name="bEcho">Pass TRUE to update the edit scrpt tables; FALSE to leave the update
        /// to the Worksite services.</param>
        [DispId(6)]
        void CreateLocalDocument([MarshalAs(UnmanagedType.Interface)] NRTDocument pDoc, 
                                  bool bEcho);
        
        /// <summary>
        /// This method returns VARIANT_TRUE if any documents in the Worksite database are 
        /// checked out; VARIANT_FALSE otherwise. 
        /// Calling the INRTDatabase::GetSessionDocuments followed by NRTDocument::IsCheckedOut
        /// to all session documents.
        /// </summary>
        /// <param name="pDatabase">Database of documents.</param>
        /// <returns>TRUE if documents are checked out.</returns>
        [DispId(7)]
        bool AreDocumentsCheckedout([MarshalAs(UnmanagedType.Interface)] INRTDatabase pDatabase);
        
        /// <summary>
        /// Update a document's profile and content.
        /// </summary>
        /// <param name="pDoc">Document being modified.</param>
        /// <param name="bEcho">If TRUE the documenbt will be updated in
        /// the SQL Server database. If FALSE database will be updated
        /// by the normal replication mechanism.</param>
        [DispId(8)]
        void UpdateDocumentProfile([MarshalAs(UnmanagedType.Interface)] NRTDocument pDoc, bool bEcho);
    }
}
