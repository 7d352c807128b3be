// Stands in for the PDF distiller's COM interop (PostScript to PDF). Its callers reach it only
// through the ProgId "PdfDistiller.PdfDistiller", which Mono cannot resolve, so only the
// interfaces the callers name are here; no class implements them.
namespace ACRODISTXLib
{
    public interface IPdfDistiller
    {
        short FileToPDF(string strInputPostScript, string strOutputPDF, string strJobOptions);
    }

    public interface PdfDistiller : IPdfDistiller
    {
    }
}
