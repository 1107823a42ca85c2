// Stand-in for Microsoft.Office.Interop.PowerPoint, which is not to be had here: only the
// members that the add-ins and the host stand-in call.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSaveAsFileType
    {
        ppSaveAsDefault = 11,
        ppSaveAsPDF = 32
    }

    public class Application
    {
        public Presentations Presentations { get; } = new Presentations();

        public Presentation ActivePresentation
        {
            get { return Presentations.Active; }
        }
    }

    public class Presentations : FileDocuments<Presentation>
    {
        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            // ReadOnly, Untitled and WithWindow are ignored, unlike in PowerPoint.
            return Opened(new Presentation(FileName));
        }
    }

    public class Presentation : FileDocument
    {
        internal Presentation(string path) : base(path)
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

        public void SaveAs(string FileName, PpSaveAsFileType FileFormat, MsoTriState EmbedTrueTypeFonts)
        {
            // For ppSaveAsPDF the bytes are copied unchanged; PowerPoint renders a PDF.
            Write(FileName, FileFormat != PpSaveAsFileType.ppSaveAsPDF);
        }

        public void Close()
        {
            CloseFile();
        }
    }
}
