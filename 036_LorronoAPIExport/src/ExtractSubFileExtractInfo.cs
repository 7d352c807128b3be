using System;

namespace Lorrono.API.Export
{
    /// <summary>
    /// No setters, so an instance never changes after construction.
    /// </summary>
    public class ExtractSubFileExtractInfo
    {
        string m_filePath;
        string m_fileName;
        /// <summary>
        /// Bit set read by the flag properties below. Bits are independent, so several can hold at
        /// once: 0x00000006 makes FileCreated and CharsetConverted both true, and the rest false.
        /// </summary>
        uint m_infoFlag;
        DocFormatInfo m_docInfo;

        /* KVSubFileExtractInfo flags values */
        internal const UInt32 KVSubFileExtractInfoFlag_NeedsExtraction = 0x00000001; /* file needs extraction */
        internal const UInt32 KVSubFileExtractInfoFlag_FileCreated = 0x00000002; /* file created */
        internal const UInt32 KVSubFileExtractInfoFlag_CharsetConverted = 0x00000004; /* charset converted during file creation */
        internal const UInt32 KVSubFileExtractInfoFlag_External = 0x00000008; /* file created in KV_EXTRACT_SUBFILES_ONLY_FAMILY mode */
        internal const UInt32 KVSubFileExtractInfoFlag_FolderCreated = 0x00000010; /* folder created in create folder extraction mode */
        /// <summary>
        /// Each value is a single distinct bit, so they combine with OR. Bits outside these six are
        /// kept in m_infoFlag but no property reports them.
        /// </summary>
        internal const UInt32 KVSubFileExtractInfoFlag_NonFormattedBodyExtracted = 0x00000020; /* document body is non-formatted for special charset documents */

        //
        // Constructs the instance
        //
        internal ExtractSubFileExtractInfo(string filePath, string fileName, UInt32 infoFlag, DocFormatInfo docInfo)
        {
            // Values are stored as given, with no checks, so null path, name or format pass
            // through.
            this.m_filePath = filePath;
            this.m_fileName = fileName;
            this.m_infoFlag = infoFlag;
            this.m_docInfo = docInfo;
        }

        //
        // Constructs the instance
        //
        public ExtractSubFileExtractInfo()
        {
            // With a zero flag every boolean property reports false, and the path, name and format
            // are null.
            this.m_filePath = null;
            this.m_fileName = null;
            this.m_infoFlag = 0;
            this.m_docInfo = null;
        }

        public string FilePath
        {
            get { return this.m_filePath; }
        }

        public string FileName
        {
            get { return this.m_fileName; }
        }

        public DocFormatInfo DocFormatInfo
        {
            get { return this.m_docInfo; }
        }

        //
        // True if file needs extraction. Otherwise false
        //
        public bool NeedsExtraction
        {
            // Masking and comparing against a one-bit constant is true exactly when that bit is
            // set, whatever other bits hold.
            get { return (this.m_infoFlag & KVSubFileExtractInfoFlag_NeedsExtraction) == KVSubFileExtractInfoFlag_NeedsExtraction; }
        }

        //
        // True if file was created. Otherwise false.
        // This member is not set in case if NeedsExtraction is true.
        //
        public bool FileCreated
        {
            get { return (this.m_infoFlag & KVSubFileExtractInfoFlag_FileCreated) == KVSubFileExtractInfoFlag_FileCreated; }
        }

        // 
        // True if charset was converted to not formatted
        //
        public bool CharsetConverted
        {
            get { return (this.m_infoFlag & KVSubFileExtractInfoFlag_CharsetConverted) == KVSubFileExtractInfoFlag_CharsetConverted; }
        }

        // 
        // True if file was created in KV_EXTRACT_SUBFILES_ONLY_FAMILY mode
        //
        public bool External
        {
            get { return (this.m_infoFlag & KVSubFileExtractInfoFlag_External) == KVSubFileExtractInfoFlag_External; }
        }

        //
        // True if folder was created in create folder extraction mode. Otherwise false
        //
        public bool FolderCreated
        {
            get { return (this.m_infoFlag & KVSubFileExtractInfoFlag_FolderCreated) == KVSubFileExtractInfoFlag_FolderCreated; }
        }

        //
        // True if document body is non-formatted for special charset documents. Otherwise false.
        //
        public bool NonFormattedBodyExtracted
        {
            get { return (this.m_infoFlag & KVSubFileExtractInfoFlag_NonFormattedBodyExtracted) == KVSubFileExtractInfoFlag_NonFormattedBodyExtracted; }
        }
    }
}
