// Stand-in for Microsoft.Office.Interop.Excel, which is not to be had here: only the members
// that the add-ins and the host stand-in call.
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFixedFormatType
    {
        xlTypePDF = 0
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        public Workbook ActiveWorkbook
        {
            get { return Workbooks.Active; }
        }
    }

    public class Workbooks : FileDocuments<Workbook>
    {
        public Workbook Open(string Filename)
        {
            return Opened(new Workbook(Filename));
        }
    }

    public class Workbook : FileDocument
    {
        internal Workbook(string path) : base(path)
        {
        }

        public object BuiltinDocumentProperties
        {
            get { return builtin; }
        }

        public object CustomDocumentProperties
        {
            get { return custom; }
        }

        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename)
        {
            Write(Filename, false);
        }

        /// <summary>
        /// A name without extension gets the workbook's own, ".xlsx".
        /// </summary>
        public void SaveAs(object Filename, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange)
        {
            string path = (string)Filename;
            Write(Path.HasExtension(path) ? path : path + ".xlsx", true);
        }

        public void Close()
        {
            CloseFile();
        }
    }
}
