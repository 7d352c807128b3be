using System;
using System.IO;
using System.Text;

namespace LNDParser.Tests
{
    /// <summary>Writes small DXL mail documents shaped as the parser reads them (see dxl.cs).</summary>
    internal static class SampleDxl
    {
        public const string AttachmentText = "Quarterly numbers\n1,2,3\n";

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "lndtests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A memo with rich-text body and one attached file.</summary>
        public static string WriteMemo(string dir, string name = "memo.dxl")
        {
            string att = Convert.ToBase64String(Encoding.ASCII.GetBytes(AttachmentText));
            string dxl =
                "<?xml version='1.0' encoding='utf-8'?>\n" +
                "<!DOCTYPE document SYSTEM 'xmlschemas/domino_8_5_3.dtd'>\n" +
                "<document xmlns='http://www.lotus.com/dxl' version='8.5' replicaid='852569040084FE85' form='Memo'>\n" +
                "<noteinfo noteid='414' unid='0E71EBE39F5741F38525694100063E74' sequence='1'>" +
                "<created><datetime>20240102T103000,00+01</datetime></created></noteinfo>\n" +
                "<item name='Subject'><text>Quarterly report</text></item>\n" +
                "<item name='From'><text>CN=Alice Smith/O=Acme</text></item>\n" +
                "<item name='SendTo'><textlist><text>CN=Bob Jones/O=Acme</text><text>carol@example.com</text></textlist></item>\n" +
                "<item name='CopyTo'><textlist><text>CN=Dave Brown/O=Acme</text></textlist></item>\n" +
                "<item name='PostedDate'><datetime>20240102T103000,00+01</datetime></item>\n" +
                "<item name='Body'><richtext><pardef id='1'/>\n" +
                "<par def='1'><run><font size='10pt'/>Hello Bob,<break/>the numbers are attached.</run></par>\n" +
                "<par def='1'><attachmentref name='report.txt' displayname='report.txt'/></par>\n" +
                "</richtext></item>\n" +
                "<item name='$FILE' summary='true'><object><file hosttype='msdos' compression='none' flags='storedindoc' name='report.txt'>" +
                "<created><datetime>20240102T103000,00+01</datetime></created><filedata>" + att + "</filedata></file></object></item>\n" +
                "</document>\n";
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, dxl);
            return path;
        }

        /// <summary>A memo whose subject is an encoded MIME header and whose body is a raw MIME part
        /// (text/plain, utf-8, base64), as Notes stores mails received over the internet.</summary>
        public static string WriteMimeMemo(string dir, string subject, string bodyText)
        {
            string encSubject = "=?UTF-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes(subject)) + "?=";
            string part = "Content-Type: text/plain; charset=utf-8\r\nContent-Transfer-Encoding: base64\r\n\r\n" +
                          Convert.ToBase64String(Encoding.UTF8.GetBytes(bodyText));
            byte[] head = { 0x02, 0x00, 0x19, 0x00 };
            byte[] raw = new byte[head.Length + part.Length];
            head.CopyTo(raw, 0);
            Encoding.ASCII.GetBytes(part).CopyTo(raw, head.Length);
            string dxl =
                "<?xml version='1.0' encoding='utf-8'?>\n" +
                "<document xmlns='http://www.lotus.com/dxl' version='8.5' form='Memo'>\n" +
                "<item name='Subject'><text>" + encSubject + "</text></item>\n" +
                "<item name='From'><text>alice@example.com</text></item>\n" +
                "<item name='SendTo'><textlist><text>bob@example.com</text></textlist></item>\n" +
                "<item name='Body'><rawitemdata type='19'>" + Convert.ToBase64String(raw) + "</rawitemdata></item>\n" +
                "</document>\n";
            string path = Path.Combine(dir, "mime.dxl");
            File.WriteAllText(path, dxl);
            return path;
        }
    }
}
