using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Returns the parameters used to determine the state of saving a Microsoft Word document in one of a fixed-layout format. 
    /// </summary>
    [Guid("883A89CC-9BAC-46CF-AC7B-0A42C7D4AE0B"),
    ComVisible(true)]
    public interface IExportAsFixedFormatParams 
    {
        /// <summary>
        /// This is in the IWordParams
        /// Indicates the path and file name of the exported document. 
        /// </summary>
        [DispId(1)]
        Object OutputFileName
        {
            // Typed as Object so it can be passed to COM as a variant.
            get;
            set;
        }

        /// <summary>
        /// Note this is note in the interop, Indicates if you want to open the document after exporting it
        /// </summary>
        [DispId(2)]
        Boolean OpenAfterExport 
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates if a document's IRM (permission) settings should be retained in the exported document.
        /// </summary>
        [DispId(3)]
        Boolean KeepIRM 
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates if missing fonts on the system on which the document was created should be replaced before the document is exported.
        /// </summary>
        [DispId(4)]
        Boolean BitmapMissingFonts 
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates if exporting as a PDF document should conform to the ISO 19005-1:2005 standard.
        /// </summary>
        [DispId(5)]
        Boolean UseISO19005_1 
        {
            get;
            set;
        }

        /// <summary>
        /// The range of a document to be exported in fixed-layout format. 
        /// </summary>
        [DispId(6)]
        OptimizeFor ExportOptimizeFor 
        {
            // Despite the summary text, the type is OptimizeFor, which selects an optimization
            // target.
            get;
            set;
        }

        /// <summary>
        /// Sets how to save the document to the local file system when the exporting process is complete.
        /// </summary>
        [DispId(7)]
        IWEnumSaveDisposition SaveDisposition 
        {
            // Determines what happens to the local file once export completes.
            get;
            set;
        }

        /// <summary>
        /// So source file could be related to exported document, and user will be prompted to saved it.
        /// </summary>
        [DispId(8)]
        Boolean RelateToFixedFormatDocument 
        {
            get;
            set;
        }        
    }
}
