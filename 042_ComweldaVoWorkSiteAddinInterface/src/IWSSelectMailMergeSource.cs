using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The IManDmsSelectMailMergeSourceCmd interface is used to provide an operation through the weldaVo 
    /// Integration layer to open a Microsoft WORD compatible Mail Merge source document.
    /// </summary>
    [Guid("7BA03E22-5DEC-4a97-86EE-29039679D5B8")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSSelectMailMergeSource : IWSBaseInterface
    {
        /// <summary>
        /// This property is used to retrieve the IWSFile object that is set by weldaVo Integration.
        /// This interface object contains WorkSite profile information related to the file that 
        /// was selected by the user.
        /// </summary>
        /// <remarks>This interface object is valid until the IWSSelectMailMergeSource finishes execution after
        /// which it is no longer valid and is set to NOTHING to free references</remarks>
        IWSFile SelectedFile {get;}

        /// <summary>
        /// This property should be set to the value of the form caption of the dialog that opened
        /// the files that you wish to open using this interface.
        /// </summary>
        string FormCaption {set;}
    }
}
