// Stand-in for the file-format detection engine (Interop.KVDetect): GetFormatID reads the file's leading bytes (and,
// for zip and OLE containers, the names inside) and returns the engine's format number. Only the Office, RTF, HTML
// and text formats are told apart; anything else is 0 (unknown).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Interop.KVDetect
{
    public interface IFileFormatInfo
    {
        int GetFormatID(string FilePath);
    }

    public class FileFormatInfoClass : IFileFormatInfo
    {
        const int Unknown_Fmt = 0;
        const int ASCII_Text_Fmt = 2;
        const int MS_RTF_Fmt = 53;
        const int HTML_Fmt = 236;
        const int MS_Word_97_Fmt = 305;
        const int Excel_97_Fmt = 310;
        const int PowerPoint_97_Fmt = 120;
        const int MS_Visio_Fmt = 343;
        const int MS_Word_2007_Fmt = 360;
        const int MS_Excel_2007_Fmt = 361;
        const int MS_PPT_2007_Fmt = 362;
        const int MS_Word_Macro_2007_Fmt = 366;
        const int MS_Excel_Macro_2007_Fmt = 367;
        const int MS_PPT_Macro_2007_Fmt = 368;

        public int GetFormatID(string FilePath)
        {
            byte[] head = new byte[512];
            int n;
            using (FileStream fs = File.OpenRead(FilePath))
            {
                n = fs.Read(head, 0, head.Length);
            }
            if (n >= 4 && head[0] == 'P' && head[1] == 'K' && head[2] == 3 && head[3] == 4)
                return ZipFormat(FilePath);
            if (n >= 8 && head.Take(8).SequenceEqual(new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 }))
                return OleFormat(FilePath);
            string text = Encoding.ASCII.GetString(head, 0, n);
            if (text.StartsWith("{\\rtf", StringComparison.Ordinal))
                return MS_RTF_Fmt;
            string lower = text.TrimStart().ToLowerInvariant();
            if (lower.StartsWith("<!doctype html", StringComparison.Ordinal) || lower.StartsWith("<html", StringComparison.Ordinal))
                return HTML_Fmt;
            if (n == 0 || head.Take(n).All(b => b == 9 || b == 10 || b == 13 || (b >= 32 && b < 127)))
                return ASCII_Text_Fmt;
            return Unknown_Fmt;
        }

        static int ZipFormat(string path)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                var names = zip.Entries.Select(e => e.FullName).ToList();
                bool macro = names.Any(x => x.EndsWith("vbaProject.bin", StringComparison.OrdinalIgnoreCase));
                if (names.Any(x => x.StartsWith("word/", StringComparison.Ordinal))) return macro ? MS_Word_Macro_2007_Fmt : MS_Word_2007_Fmt;
                if (names.Any(x => x.StartsWith("xl/", StringComparison.Ordinal))) return macro ? MS_Excel_Macro_2007_Fmt : MS_Excel_2007_Fmt;
                if (names.Any(x => x.StartsWith("ppt/", StringComparison.Ordinal))) return macro ? MS_PPT_Macro_2007_Fmt : MS_PPT_2007_Fmt;
            }
            return Unknown_Fmt;
        }

        /// <summary>OLE compound files: the stream names (stored as UTF-16 in the directory) tell the application.</summary>
        static int OleFormat(string path)
        {
            string content = Encoding.Unicode.GetString(File.ReadAllBytes(path));
            if (content.Contains("WordDocument")) return MS_Word_97_Fmt;
            if (content.Contains("Workbook") || content.Contains("Book")) return Excel_97_Fmt;
            if (content.Contains("PowerPoint Document")) return PowerPoint_97_Fmt;
            if (content.Contains("VisioDocument")) return MS_Visio_Fmt;
            return Unknown_Fmt;
        }
    }
}
