/*
 * Drives the Word add-in's save dialog from its ribbon action and checks what reaches the store
 * and which file Word has open afterwards. Custom document properties preset the form: an
 * invoice's code and file name pick the pdf option, the name and the FACT folder. A failed upload
 * leaves the dialog open, and the validation messages differ in wording from PowerPoint's.
 */
extern alias WordAddIn;

using System.IO;
using System.Linq;
using System.Windows.Forms;
using WordAddIn::DravaRio;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

public class WordTests : HostTest
{
    [Fact]
    public void InvoiceIsStoredAsDocxAndPdfAndReopened()
    {
        Word.Application word = new Word.Application();
        Word.Document document = word.Documents.Open(NewFile("Facture.docx"));
        // affCode gives the case, Comments the stored comment, and FacCode with FacFileName make
        // it an invoice.
        SetProperties(document.BuiltInDocumentProperties, document.CustomDocumentProperties, "Facture client", "affCode=AFF002", "FacCode=F2026-001", "FacFileName=Facture-F2026-001");
        ThisAddIn addIn = Start<ThisAddIn>(word);
        Dialogs.Run(() => addIn.OnAction(new RibbonButton("save")), form =>
        {
            // An invoice starts with pdf ticked, its own file name and the invoices folder.
            Assert.True(Get<CheckBox>(form, "cbxPdf").Checked);
            Assert.Equal("Facture-F2026-001", Get<TextBox>(form, "txtFilename").Text);
            Assert.Equal("FACT", Get<TreeView>(form, "intradocTree").SelectedNode.Name);
            Click(form, "btnSave_Click");
        });

        // The pdf is uploaded before the docx, both under FacFileName.
        Assert.Equal(new[] { "Facture-F2026-001.pdf", "Facture-F2026-001.docx" }, Store.Documents.Select(d => (string)d["filename"]));
        Assert.All(Store.Documents, d => Assert.Equal("AFF002|Facture client|Administratif\\Factures\\|FACT", Stored(d, "entity_id", "comment", "id_folder", "idtecode")));
        // Word then has the stored docx open, from a folder named by that docx's uuid.
        Assert.Equal((string)Store.Documents[1]["document_uuid"], Path.GetFileName(Path.GetDirectoryName(word.ActiveDocument.FullName)));
        Assert.Equal("Facture-F2026-001.docx", Path.GetFileName(word.ActiveDocument.FullName));
    }

    [Fact]
    public void PdfAloneLeavesTheDocumentOpenAndAFailedUploadKeepsTheDialog()
    {
        Word.Application word = new Word.Application();
        string path = NewFile("Lettre.docx");
        Word.Document document = word.Documents.Open(path);
        SetProperties(document.BuiltInDocumentProperties, document.CustomDocumentProperties, "Lettre", "affCode=AFF001");
        ThisAddIn addIn = Start<ThisAddIn>(word);
        Dialogs.Run(() => addIn.OnAction(new RibbonButton("save")), form =>
        {
            Get<CheckBox>(form, "cbxPdf").Checked = true;
            // Only the pdf is ticked.
            Get<CheckBox>(form, "cbxDoc").Checked = false;
            Click(form, "btnSave_Click");
        });
        Assert.EndsWith(".pdf", (string)Assert.Single(Store.Documents)["filename"]);
        // With no docx stored, the original file stays open in Word.
        Assert.Equal(path, word.ActiveDocument.FullName);

        // The store is gone by the time Save is pressed: the failure is shown, the dialog stays.
        Dialogs.Run(() => addIn.OnAction(new RibbonButton("save")), form =>
        {
            // Stopping the store inside the handler makes this click fail; its message box goes to
            // the Dialogs.Message(Refused) handler.
            Store.Stop();
            Click(form, "btnSave_Click");
            Assert.True(form.Visible);
            Assert.True(Get<Button>(form, "btnSaveDoc").Enabled);
            form.Close();
        }, Dialogs.Message(Refused));
    }

    [Fact]
    public void SaveIsRefusedWhenAFieldIsEmptyOrTheNameForbidden()
    {
        Word.Application word = new Word.Application();
        word.Documents.Open(NewFile("Lettre.docx"));
        ThisAddIn addIn = Start<ThisAddIn>(word);
        Dialogs.Run(() => addIn.OnAction(new RibbonButton("save")), form =>
        {
            // The first click has every field empty, the second a ':' in the name; each is refused
            // with its own message.
            Click(form, "btnSave_Click");
            Get<TextBox>(form, "txtAffaire").Text = "AFF001";
            Call(form, "txtAffaire_LostFocus", form, System.EventArgs.Empty);
            Get<TextBox>(form, "txtFilename").Text = "Lettre:1";
            Click(form, "btnSave_Click");
            form.Close();
        }, Dialogs.Message("Veuillez remplir les champs du formulaire avant la sauvegarde !"), Dialogs.Message("Caractère(s) interdit(s) dans le nom de fichier"));
        // Neither refused attempt stores a document.
        Assert.Empty(Store.Documents);
    }
}
