// Stand-in for Microsoft Word as host program (continued): a document's fields (Insert > Quick Parts > Field: LINK,
// INCLUDETEXT, INCLUDEPICTURE), kept in memory with their codes; a field's link source is the quoted path in its code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Word
{
    public partial class FieldsClass
    {
        readonly List<Field> items = new List<Field>();
        internal DocumentClass document;
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();
        public Field Item(int Index) => items[Index - 1];

        /// <summary>Adds a field at the range (null: the selection). Its kind is Type, or else the first word of Text; with a
        /// Type, Text holds the arguments after the field's keyword.</summary>
        public Field Add(Range Range, [Optional] ref object Type, [Optional] ref object Text, [Optional] ref object PreserveFormatting)
        {
            string text = (Text as string ?? "").Trim();
            WdFieldType type;
            if (Type is WdFieldType t)
                type = t;
            else
            {
                string keyword = text.Split(' ')[0].ToUpperInvariant();
                type = keyword == "LINK" ? WdFieldType.wdFieldLink : keyword == "INCLUDETEXT" ? WdFieldType.wdFieldIncludeText
                    : keyword == "INCLUDEPICTURE" ? WdFieldType.wdFieldIncludePicture
                    : throw new COMException("Word does not know the field " + keyword + ".", unchecked((int)0x800A1066));
                text = text.Substring(keyword.Length).Trim();
            }
            string code = (type == WdFieldType.wdFieldLink ? "LINK" : type == WdFieldType.wdFieldIncludeText ? "INCLUDETEXT" : "INCLUDEPICTURE")
                + (text.Length > 0 ? " " + text : "");
            var field = new FieldClass { Owner = this };
            field.Set("Type", type);
            var codeRange = new RangeClass();
            codeRange.Set("Text", code);
            field.Set("Code", codeRange);
            var link = new LinkFormatClass { Field = field };
            link.Set("Type", type == WdFieldType.wdFieldLink ? WdLinkType.wdLinkTypeOLE : type == WdFieldType.wdFieldIncludeText ? WdLinkType.wdLinkTypeText : WdLinkType.wdLinkTypePicture);
            link.Changed = () => document?.Set("Saved", false);
            link.Broken = () => field.Delete();
            field.Set("LinkFormat", link);
            items.Add(field);
            document?.Set("Saved", false);
            return field;
        }

        internal void Remove(Field field)
        {
            items.Remove(field);
            document?.Set("Saved", false);
        }
    }

    public partial class FieldClass
    {
        internal FieldsClass Owner;
        /// <summary>The field's code (e.g. INCLUDETEXT "C:\\folder\\file.docx").</summary>
        public Range Code => Get<Range>("Code");
        public void Update() { }
        /// <summary>Removes the field from its document.</summary>
        public void Delete() => Owner?.Remove(this);
    }

    /// <summary>The link of a linked object, picture or field: its source file. A field's source is the first quoted path in
    /// its code (backslashes doubled there); setting it rewrites the code.</summary>
    public partial class LinkFormatClass
    {
        internal FieldClass Field;
        internal Action Changed;
        internal Action Broken;

        public string SourceFullName
        {
            get
            {
                if (Field == null) return Get<string>("SourceFullName");
                string code = Field.Code.Text;
                int start = code.IndexOf('"');
                int end = start < 0 ? -1 : code.IndexOf('"', start + 1);
                return end < 0 ? "" : code.Substring(start + 1, end - start - 1).Replace("\\\\", "\\");
            }
            set
            {
                if (Field == null) Set("SourceFullName", value);
                else
                {
                    string code = Field.Code.Text;
                    string quoted = "\"" + (value ?? "").Replace("\\", "\\\\") + "\"";
                    int start = code.IndexOf('"');
                    int end = start < 0 ? -1 : code.IndexOf('"', start + 1);
                    Field.Code.Text = end < 0 ? code + " " + quoted : code.Substring(0, start) + quoted + code.Substring(end + 1);
                }
                Changed?.Invoke();
            }
        }

        public string SourceName => StandInFile.NameOf(SourceFullName);
        public string SourcePath => StandInFile.FolderOf(SourceFullName);

        /// <summary>Breaks the link: a field is removed (its result stays as text), an object or picture is kept in the document.</summary>
        public void BreakLink() => Broken?.Invoke();
    }
}
