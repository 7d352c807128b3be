using System.Collections;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Specifies the properties associated with a save form such as . 
    /// </summary>
    public interface IWBaseSaveFormProperties : IWBaseFormProperties
    {    
        /// <summary>
        /// Specifies the text string to be used for the new document's CUSTOM1 metadata (document property) during the save operation. 
        /// </summary>
        string Comments { get; set; }
        
        /// <summary>
        /// Specifies an array of file extensions (for example, *.doc). The end user is able to select a file from only this predefined list when opening a document.
        /// </summary>
        ArrayList SaveTypeFilters { get; set; }
        
        /// <summary>
        /// Specifies which of the file extensions in the array—that is, the index in the array—is used initially to filter the directory listing in the Save As... form. The first extension has an index of zero (0).
        /// </summary>
        int TypeFilterIndex { get; set; }

        /// <summary>
        /// Document profile prepared before saving, for the save form to use.
        /// </summary>
        IWDocument PreSaveDocProfile { get; set; }
    }
}
