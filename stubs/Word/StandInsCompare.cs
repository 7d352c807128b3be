// Stand-in for Microsoft Word as host program (continued): Review > Compare / Combine (the result is the revised
// document's content: the stand-in marks no differences) and File > Open's list of recent files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Word
{
    public partial class ApplicationClass
    {
        /// <summary>Compares two documents: the result (a new unsaved document made active, or the original or revised
        /// document as Destination says) holds the revised document's content.</summary>
        public Document CompareDocuments(Document OriginalDocument, Document RevisedDocument, WdCompareDestination Destination = WdCompareDestination.wdCompareDestinationNew, WdGranularity Granularity = WdGranularity.wdGranularityWordLevel, bool CompareFormatting = true, bool CompareCaseChanges = true, bool CompareWhitespace = true, bool CompareTables = true, bool CompareHeaders = true, bool CompareFootnotes = true, bool CompareTextboxes = true, bool CompareFields = true, bool CompareComments = true, bool CompareMoves = true, string RevisedAuthor = "", bool IgnoreAllComparisonWarnings = false)
        {
            return Result(OriginalDocument, RevisedDocument, Destination);
        }

        /// <summary>Combines two documents: the result as in CompareDocuments.</summary>
        public Document MergeDocuments(Document OriginalDocument, Document RevisedDocument, WdCompareDestination Destination = WdCompareDestination.wdCompareDestinationNew, WdGranularity Granularity = WdGranularity.wdGranularityWordLevel, bool CompareFormatting = true, bool CompareCaseChanges = true, bool CompareWhitespace = true, bool CompareTables = true, bool CompareHeaders = true, bool CompareFootnotes = true, bool CompareTextboxes = true, bool CompareFields = true, bool CompareComments = true, bool CompareMoves = true, string OriginalAuthor = "", string RevisedAuthor = "", WdMergeFormatFrom FormatFrom = WdMergeFormatFrom.wdMergeFormatFromPrompt)
        {
            return Result(OriginalDocument, RevisedDocument, Destination);
        }

        Document Result(Document original, Document revised, WdCompareDestination destination)
        {
            byte[] content = (byte[])((DocumentClass)revised).Content_Bytes.Clone();
            if (destination == WdCompareDestination.wdCompareDestinationNew)
                return documents.AddNew(content);
            var result = (DocumentClass)(destination == WdCompareDestination.wdCompareDestinationOriginal ? original : revised);
            result.Content_Bytes = content;
            return result;
        }
    }

    public partial class DocumentsClass
    {
        /// <summary>A new unsaved document holding the content, made the active document.</summary>
        internal Document AddNew(byte[] content)
        {
            var doc = new DocumentClass(app, null, content, false);
            doc.Set("Saved", false);
            list.AddItem(doc);
            app.active = doc;
            app.RaiseNewDocument(doc);
            return doc;
        }
    }

    /// <summary>The files opened lately, the latest first (at most Maximum).</summary>
    public partial class RecentFilesClass
    {
        readonly List<RecentFile> items = new List<RecentFile>();
        public RecentFilesClass() { Set("Maximum", 50); }
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();

        public RecentFile Add(ref object Document, ref object ReadOnly)
        {
            Opened(Document is Document d ? d.FullName : Convert.ToString(Document));
            return items[0];
        }

        internal void Opened(string fullName)
        {
            items.RemoveAll(f => string.Equals(((RecentFileClass)f).FullName, fullName, StringComparison.OrdinalIgnoreCase));
            var file = new RecentFileClass { Owner = this };
            file.Set("Name", StandInFile.NameOf(fullName));
            file.Set("Path", StandInFile.FolderOf(fullName));
            items.Insert(0, file);
            while (items.Count > Maximum) items.RemoveAt(items.Count - 1);
        }

        internal void Remove(RecentFile file) => items.Remove(file);
        internal int IndexOf(RecentFile file) => items.IndexOf(file) + 1;
    }

    public partial class RecentFileClass
    {
        internal RecentFilesClass Owner;
        internal string FullName => Path.Length == 0 ? Name : Path + "\\" + Name;
        public int Index => Owner == null ? 0 : Owner.IndexOf(this);
        /// <summary>Removes the file from the list.</summary>
        public void Delete() => Owner?.Remove(this);
    }
}
