// Stand-in for Microsoft.Office.Interop.Word, which is not to be had here: only the members
// that the add-ins and the host stand-in call.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatDocumentDefault = 16,
        wdFormatPDF = 17
    }

    public class Application
    {
        public Documents Documents { get; } = new Documents();

        public Document ActiveDocument
        {
            get { return Documents.Active; }
        }
    }

    public class Documents : FileDocuments<Document>
    {
        public Document Open(object FileName, object ReadOnly = null, object Visible = null)
        {
            return Opened(new Document((string)FileName));
        }
    }

    public class Document : FileDocument
    {
        internal Document(string path) : base(path)
        {
        }

        public object BuiltInDocumentProperties
        {
            get { return builtin; }
        }

        public object CustomDocumentProperties
        {
            get { return custom; }
        }

        public void SaveAs2(object FileName, object FileFormat, params object[] options)
        {
            // For wdFormatPDF the bytes are copied unchanged, where Word renders a PDF.
            Write(FileName, (WdSaveFormat)FileFormat != WdSaveFormat.wdFormatPDF);
        }

        public void Close(object SaveChanges, object OriginalFormat, object RouteDocument)
        {
            // SaveChanges is ignored and nothing is saved, unlike Word.
            CloseFile();
        }
    }
}
