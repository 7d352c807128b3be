// Stand-in for Microsoft Word as host program (continued): what Insert > Object and Insert > Pictures put into a
// document. The stand-in keeps the inserted objects and pictures in the document's InlineShapes (in memory, not in the
// document's bytes): a linked one remembers its source file, an icon its icon file, index and label.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Word
{
    public partial class InlineShapeClass
    {
        internal InlineShapesClass Owner;

        /// <summary>The range the shape stands in: a range of its document, whose InlineShapes are the document's.</summary>
        public Range Range
        {
            get
            {
                var range = new RangeClass();
                range.Set("Text", "/");
                range.Set("InlineShapes", Owner);
                range.Set("Fields", Owner?.document?.Fields);
                return range;
            }
        }

        /// <summary>Removes the shape from its document.</summary>
        public void Delete() => Owner?.Remove(this);
    }

    public partial class InlineShapesClass
    {
        readonly List<InlineShape> items = new List<InlineShape>();
        internal DocumentClass document;
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();

        /// <summary>Insert > Object > Create from File: the file's object, linked to the file or a copy of it, shown as
        /// its content or as an icon. Word fails when the file does not exist.</summary>
        public InlineShape AddOLEObject(ref object ClassType, ref object FileName, ref object LinkToFile, ref object DisplayAsIcon, ref object IconFileName, ref object IconIndex, ref object IconLabel, ref object Range)
        {
            string file = FileName as string;
            if (file == null || !File.Exists(StandInFile.ToLocal(file)))
                throw new COMException("The file could not be found: " + file, unchecked((int)0x800A13E9));
            bool linked = LinkToFile is bool l && l;
            var ole = new OLEFormatClass();
            ole.Set("ClassType", ClassType as string ?? "Word.Document");
            ole.Set("DisplayAsIcon", DisplayAsIcon is bool i && i);
            ole.Set("IconPath", IconFileName as string ?? "");
            ole.Set("IconIndex", IconIndex is int n ? n : 0);
            ole.Set("IconLabel", IconLabel as string ?? StandInFile.NameOf(StandInFile.FullHostName(file)));
            return Add(linked ? WdInlineShapeType.wdInlineShapeLinkedOLEObject : WdInlineShapeType.wdInlineShapeEmbeddedOLEObject, linked ? StandInFile.FullHostName(file) : null, ole);
        }

        /// <summary>Insert > Pictures: the picture file, linked to the file or stored in the document. Word fails on a
        /// file that holds no picture (PNG, JPEG, GIF, BMP or TIFF here).</summary>
        public InlineShape AddPicture(string FileName, [Optional] ref object LinkToFile, [Optional] ref object SaveWithDocument, [Optional] ref object Range)
        {
            string local = StandInFile.ToLocal(FileName);
            if (!File.Exists(local))
                throw new COMException("The file could not be found: " + FileName, unchecked((int)0x800A13E9));
            if (!IsPicture(local))
                throw new COMException("Word cannot insert the picture: " + FileName, unchecked((int)0x800A1066));
            bool linked = LinkToFile is bool l && l;
            return Add(linked ? WdInlineShapeType.wdInlineShapeLinkedPicture : WdInlineShapeType.wdInlineShapePicture, linked ? StandInFile.FullHostName(FileName) : null, null);
        }

        InlineShape Add(WdInlineShapeType type, string source, OLEFormat ole)
        {
            var shape = new InlineShapeClass();
            shape.Set("Type", type);
            if (source != null)
            {
                var link = new LinkFormatClass();
                link.Set("SourceFullName", source);
                link.Changed = () => document?.Set("Saved", false);
                link.Broken = () => { shape.Set("Type", type == WdInlineShapeType.wdInlineShapeLinkedPicture ? WdInlineShapeType.wdInlineShapePicture : WdInlineShapeType.wdInlineShapeEmbeddedOLEObject); shape.Set("LinkFormat", null); };
                shape.Set("LinkFormat", link);
            }
            shape.Set("OLEFormat", ole);
            shape.Owner = this;
            items.Add(shape);
            document?.Set("Saved", false);
            return shape;
        }

        internal void Remove(InlineShape shape)
        {
            items.Remove(shape);
            document?.Set("Saved", false);
        }

        static bool IsPicture(string file)
        {
            var head = new byte[4];
            using (FileStream stream = File.OpenRead(file))
                if (stream.Read(head, 0, 4) < 2) return false;
            return (head[0] == 0x89 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
                || (head[0] == 0xFF && head[1] == 0xD8)
                || (head[0] == 'G' && head[1] == 'I' && head[2] == 'F')
                || (head[0] == 'B' && head[1] == 'M')
                || (head[0] == 'I' && head[1] == 'I' && head[2] == 42) || (head[0] == 'M' && head[1] == 'M' && head[3] == 42);
        }
    }
}
