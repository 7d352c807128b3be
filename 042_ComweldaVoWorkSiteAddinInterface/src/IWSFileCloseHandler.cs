using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>Implements the WSFileCloseHandler interface</summary>
    [Guid("393BD1F6-C74B-4d9e-8A86-81389E2B5F55")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSFileCloseHandler : IWSCheckinDocument
    {
        /// <overloads>
        /// <summary>This property is used to callout the various attempt operations that should be performed on the 
        /// file.</summary>
        /// </overloads>
        /// <remarks>When the DMS Server is opened, by default all operations are allowed and the DMS Server
        /// will attempt each operation. The first operation that is performed successfully will cause the 
        /// operation sequence to stop. 
        /// For example, if you pass in AttemptExistingCheckout, and attempt it and it succeeds, we will leave the 
        /// file check out to you and stop processing the command. If this operation fails, then we will continue
        /// on to the AttemptNonExistingCheckout operation. If it fails, we will continue on to the next operation
        /// sequence until the last operation, where we will just download the file for you. The enumerations are
        /// bit position enumerations, so you can pass in any combination of operations that you want to try and the
        /// DMS Server will attempt the bit positions set that you give it.</remarks>
        EnumAttemptFileOperation AttemptFileOperation {get; set;}

        /// <overloads>
        /// <summary>Property indicating how the file is being exited from.</summary>
        /// <returns>A wsFileStatus containing one of the following enumerations:
        /// FsWithdraw - The file was left check out after editing
        /// FsCancel - The user clicked cancel and did not allow the file to be checked back in
        /// FsNew - A new version was created by the Checkin operation
        /// FsSave - The document was checked back in at the same version level, overwritting the existing version: used when a file is checked in by forcing it to overwrite the existing file
        /// FsSaveNewDocument - The document was checked back in as a new version but the new profile field option has been used
        /// FsDisplay - The file was downloaded only for Display
        /// FsPrintOnly - The file was only downloaded for printing
        /// FsCheckedOut - NOT USED
        /// FsMarkup - The file was downloaded for markup
        /// FsOpenRel - The user clicked open related (not used with CloseWSOpenRelateNew or CloseWSOpenRelateExisting
        /// FsNaDuplcateInLocalcache - The file is being opened Read-Only for local access (no check in), but a file with the same name already exists in the Local Cache Location</returns>
        /// </overloads>
        EnumFileStatus FileStatus {get;}

        /// <summary>This method is used to check back in the document. Use this method if the 
        /// CloseFile method returns FsNew in the Returns parameter, the checkin operation will
        /// automatically occur when the CloseFile method is called.</summary>
        /// <param name="Cancel">Indicates whether or not the function should be canceled. IntegrationInterfaces sets this
        /// flag, and then checks this flag on return.
        /// Return a False from this function if the checkin operation was unsuccessful.</param>
        bool CheckinNewVersion(ref bool Cancel);
    }
}
