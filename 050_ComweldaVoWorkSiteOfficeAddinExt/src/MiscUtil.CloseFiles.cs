// Closing documents the commands opened behind the user's back. CloseFileInBackground
// closes the open document of that file name (the host's Documents / Workbooks / Presentations) without saving;
// CloseLinks closes, in the same host, the open documents that the container's links point to.
using System;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public partial class MiscUtil
    {
        internal void CloseFileInBackground(object applicationObject, string fileName)
        {
            if (applicationObject is Word.Application wordApp)
            {
                foreach (Word.Document doc in wordApp.Documents)
                {
                    if (string.Equals(doc.Name, fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        object save = Word.WdSaveOptions.wdDoNotSaveChanges;
                        object missing = Type.Missing;
                        doc.Close(ref save, ref missing, ref missing);
                        return;
                    }
                }
            }
            else if (applicationObject is Excel.Application excelApp)
            {
                foreach (Excel.Workbook book in excelApp.Workbooks)
                {
                    if (string.Equals(book.Name, fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        book.Close(false);
                        return;
                    }
                }
            }
            else if (applicationObject is PowerPoint.Application pptApp)
            {
                foreach (PowerPoint.Presentation pres in pptApp.Presentations)
                {
                    if (string.Equals(pres.Name, fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        pres.Close();
                        return;
                    }
                }
            }
        }

        internal void CloseLinks(object applicationObject, object containerObject)
        {
            List<string> sources = new List<string>();
            if (containerObject is Word.Document doc && applicationObject is Word.Application wordApp)
            {
                foreach (Word.Field field in doc.Fields)
                    if (field.LinkFormat != null) sources.Add(field.LinkFormat.SourceFullName);
                foreach (Word.InlineShape shape in doc.InlineShapes)
                    if (shape.LinkFormat != null) sources.Add(shape.LinkFormat.SourceFullName);
                foreach (string source in sources)
                {
                    Word.Document open = FindWordDocument(source, wordApp.Documents);
                    if (open != null && open != doc)
                    {
                        object save = Word.WdSaveOptions.wdDoNotSaveChanges;
                        object missing = Type.Missing;
                        open.Close(ref save, ref missing, ref missing);
                    }
                }
            }
            else if (containerObject is Excel.Workbook book && applicationObject is Excel.Application excelApp)
            {
                if (((Excel._Workbook)book).LinkSources(Excel.XlLink.xlExcelLinks) is Array links)
                    foreach (object link in links) sources.Add(Convert.ToString(link));
                foreach (string source in sources)
                {
                    Excel.Workbook open = FindExcelWorkbook(source, excelApp.Workbooks);
                    if (open != null && open != book) open.Close(false);
                }
            }
            else if (containerObject is PowerPoint.Presentation pres && applicationObject is PowerPoint.Application pptApp)
            {
                foreach (PowerPoint.Slide slide in pres.Slides)
                    foreach (PowerPoint.Shape shape in slide.Shapes)
                        if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedOLEObject) sources.Add(shape.LinkFormat.SourceFullName);
                foreach (string source in sources)
                {
                    PowerPoint.Presentation open = FindPowerPointPresentation(source, pptApp.Presentations);
                    if (open != null && open != pres) open.Close();
                }
            }
        }
    }
}
