/*
 * Drives the PowerPoint add-in's save and open dialogs from its ribbon actions against the
 * per-test store, answering each modal form with handlers that fill fields and call its event
 * handlers directly. Each test then checks the documents the store received and which file
 * PowerPoint has open. The constructor opens a fresh Offre.pptx before starting the add-in, so
 * every test begins with that presentation active.
 */
extern alias PowerPointAddIn;

using System.IO;
using System.Linq;
using System.Windows.Forms;
using PowerPointAddIn::PrileLix;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

public class PowerPointTests : HostTest
{
    private readonly PowerPoint.Application powerPoint = new PowerPoint.Application();
    private readonly ThisAddIn addIn;

    public PowerPointTests()
    {
        powerPoint.Presentations.Open(NewFile("Offre.pptx"));
        addIn = Start<ThisAddIn>(powerPoint);
    }

    /// <summary>
    /// Presses save and hands the dialogs it opens, in order, to the handlers; Dialogs.Run fails
    /// the test if fewer or more dialogs appear.
    /// </summary>
    private void Save(params System.Action<Form>[] handlers)
    {
        Dialogs.Run(() => addIn.OnAction(new RibbonButton("save")), handlers);
    }

    [Fact]
    public void TypedCaseCodeIsLookedUp()
    {
        Save(form =>
        {
            Get<TextBox>(form, "txtAffaire").Text = "aff001";
            // LostFocus is called by hand since no real focus change happens; the lower-case code
            // comes back upper-cased, with the case's name shown.
            Call(form, "txtAffaire_LostFocus", form, System.EventArgs.Empty);
            Assert.Equal("AFF001", Get<TextBox>(form, "txtAffaire").Text);
            Assert.Equal("Rénovation école Jaurès", Get<Label>(form, "lblAffName").Text);
            Assert.Equal("AFF001", addIn.aff_code);
            // The user's default PowerPoint folder is selected in the reloaded tree.
            Assert.Equal("PRES", Get<TreeView>(form, "intradocTree").SelectedNode.Name);

            // With the store gone, leaving the code reports the failure.
            Store.Stop();
            // With the store stopped, this lookup shows a message box with the connection error,
            // which the Dialogs.Message(Refused) handler answers.
            Call(form, "txtAffaire_LostFocus", form, System.EventArgs.Empty);
            form.Close();
        }, Dialogs.Message(Refused));
    }

    [Fact]
    public void OpenReportsAnUnreachableStoreWhenTheCodeIsLeft()
    {
        Dialogs.Run(() => addIn.OnAction(new RibbonButton("open")), form =>
        {
            // The store is stopped before the code is left, so the lookup cannot reach it.
            Store.Stop();
            Get<TextBox>(form, "txtAffaire").Text = "aff001";
            Call(form, "txtAffaire_LostFocus", form, System.EventArgs.Empty);
            form.Close();
        }, Dialogs.Message(Refused));
    }

    [Fact]
    public void PresentationIsStoredAsPptxAndPdfThenReplaced()
    {
        SetProperties(powerPoint.ActivePresentation.BuiltInDocumentProperties, powerPoint.ActivePresentation.CustomDocumentProperties, "Offre", "affCode=AFF001");
        Save(form =>
        {
            Get<TextBox>(form, "txtFilename").Text = "Offre";
            Get<CheckBox>(form, "cbxPdf").Checked = true;
            Click(form, "btnSave_Click");
        });
        // The pdf is stored before the pptx, both in the PRES folder, so Documents[1] below is the
        // presentation.
        Assert.Equal(new[] { "Offre.pdf|Technique\\Présentations\\|PRES", "Offre.pptx|Technique\\Présentations\\|PRES" }, Store.Documents.Select(d => Stored(d, "filename", "id_folder", "idtecode")));
        string uuid = (string)Store.Documents[1]["document_uuid"];
        // After saving, PowerPoint has the stored copy open from a folder named by its uuid.
        Assert.Equal(uuid, Path.GetFileName(Path.GetDirectoryName(powerPoint.ActivePresentation.FullName)));

        // A document-uuid property marks the presentation as already stored, so the dialog is used
        // to update it.
        SetProperties(powerPoint.ActivePresentation.BuiltInDocumentProperties, powerPoint.ActivePresentation.CustomDocumentProperties, "Offre v2", "document-uuid=" + uuid);
        Save(form =>
        {
            Assert.Equal("Offre", Get<TextBox>(form, "txtFilename").Text);
            Click(form, "btnUpdateDoc_Click");
        });
        // Updating adds no document: the same uuid moves to version 2.
        Assert.Equal(2, Store.Documents.Count);
        Assert.Equal(uuid + "|2", Stored(Store.Documents[1], "document_uuid", "version"));
    }

    [Fact]
    public void SaveIsRefusedWhenAFieldIsEmptyOrTheNameForbidden()
    {
        Save(form =>
        {
            // The first click has every field empty; the second has a case but a '?' in the name;
            // each gets its own message.
            Click(form, "btnSave_Click");
            Get<TextBox>(form, "txtAffaire").Text = "AFF001";
            Call(form, "txtAffaire_LostFocus", form, System.EventArgs.Empty);
            Get<TextBox>(form, "txtFilename").Text = "Offre?";
            Click(form, "btnSave_Click");
            form.Close();
        }, Dialogs.Message("Veuillez remplir les données du formulaire avant la sauvegarde"), Dialogs.Message("Caractère(s) interdit(s) dans le nom de fichier"));
        Assert.Empty(Store.Documents);
    }

    [Fact]
    public void OpenListsMatchingPresentationsNewestFirstAndOpensTheChosenOne()
    {
        Upload("Ancienne.pptx", "AFF001", "PRES");
        Upload("Audit.pptx", "AFF002", "PRES");
        Upload("Budget.xlsx", "AFF001", "CALC");
        string newest = Upload("Nouvelle.pptx", "AFF001", "PRES");
        Dialogs.Run(() => addIn.OnAction(new RibbonButton("open")), form =>
        {
            DataGridView grid = Get<DataGridView>(form, "dataGridView1");
            // Before a case is typed, the grid lists the presentations of every case, newest
            // upload first; Budget.xlsx is left out.
            Assert.Equal(new[] { "Nouvelle.pptx", "Audit.pptx", "Ancienne.pptx" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[2].Value));
            Get<TextBox>(form, "txtAffaire").Text = "aff001";
            Call(form, "txtAffaire_LostFocus", form, System.EventArgs.Empty);
            Assert.Equal(new[] { "Nouvelle.pptx", "Ancienne.pptx" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[2].Value));
            // Double-clicking row 0, the newest upload, opens it.
            Call(form, "dataGridView1_CellDoubleClick", form, new DataGridViewCellEventArgs(2, 0));
        });
        Assert.Equal(newest, Path.GetFileName(Path.GetDirectoryName(powerPoint.ActivePresentation.FullName)));
        Assert.Equal("content of Nouvelle.pptx", File.ReadAllText(powerPoint.ActivePresentation.FullName));
    }
}
