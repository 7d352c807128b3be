// Stand-in for the DMS server's virtual documents (IManVirtualDocDatabase, IManVirtualDocument): a new document or
// a new version whose number is reserved on the server but which is stored only when it is checked in.
using System;
using System.Linq;

namespace Com.Jaldenex.WorkSite.weldaVo
{
    public partial class DatabaseImpl : IManVirtualDocDatabase
    {
        /// <summary>A new document with the next document number reserved for it; stored by its first check-in.</summary>
        public IManVirtualDocument CreateVirtualDocument()
        {
            var data = Store.Load();
            var document = new DocumentImpl(this, null) { m_VirtualNumber = data.NextDoc++, m_VirtualVersion = 1 };
            Store.Save();
            return document;
        }
    }

    public partial class DocumentImpl : IManVirtualDocument
    {
        internal int m_VirtualNumber, m_VirtualVersion;

        /// <summary>Not stored yet, with a number reserved.</summary>
        public bool IsVirtualDoc { get { return m_Rec == null && m_VirtualNumber > 0; } }

        /// <summary>The folder the first check-in files the document in.</summary>
        public IManFolder TargetFolder { get; set; }

        public string LocalPath { get; set; }

        public string CheckInCommentLocal { get; set; }

        /// <summary>The next version of this document with its profile, not stored until it is checked in.</summary>
        public IManVirtualDocument CreateNextVirtualVersion()
        {
            if (m_Rec == null) throw new exceptions.DmsServerException("The document has not been checked in yet.");
            int next = m_Db.Store.Load().Docs.Where(d => d.Number == m_Rec.Number).Max(d => d.Version) + 1;
            var version = new DocumentImpl(m_Db, m_Rec) { m_VirtualNumber = m_Rec.Number, m_VirtualVersion = next };
            version.m_Rec = null;
            version.SetAttributeByID(imProfileAttributeID.imAttrFileExtension, Extension);
            return version;
        }

        /// <summary>The extension a document not stored yet will have: its file-extension field, else its type's usual one.</summary>
        string PlannedExtension
        {
            get
            {
                string ext = Get(imProfileAttributeID.imAttrFileExtension) ?? Get(imProfileAttributeID.imProfileExtension);
                if (!string.IsNullOrEmpty(ext)) return ext;
                switch ((Get(imProfileAttributeID.imProfileType) ?? "").ToUpperInvariant())
                {
                    case "": return "";
                    case "WORD": case "WORDX": return "DOCX";
                    case "EXCEL": case "EXCELX": return "XLSX";
                    case "PPT": case "PPTX": return "PPTX";
                    case "ACROBAT": return "PDF";
                    case "ANSI": return "TXT";
                    case "MIME": return "MSG";
                    default: return Get(imProfileAttributeID.imProfileType);
                }
            }
        }
    }
}
