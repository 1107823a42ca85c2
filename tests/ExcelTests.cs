/*
 * Drives the BeldaTor Excel add-in's save button against workbooks opened in the Excel classes and
 * checks what reaches Store.Documents and Store.Prestations. A test opens a workbook, sets its
 * custom properties (affCode names a case, document-uuid a stored document), starts the add-in,
 * then presses save through Save. The dialogs the add-in opens are handed, in order, to the
 * handlers; these fill fields, run handlers by name through Click or Call, and assert on controls
 * found by name. Upload puts a document in the store first and returns its uuid.
 */
extern alias ExcelAddIn;

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ExcelAddIn::BeldaTor;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

public class ExcelTests : HostTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own Application and add-in.
    /// </summary>
    private readonly Excel.Application excel = new Excel.Application();
    private ThisAddIn addIn;

    /// <summary>Opens a workbook with those custom properties and starts the add-in.</summary>
    private void Open(string name, params string[] properties)
    {
        // The workbook must be opened first: Mark writes its properties to the ActiveWorkbook, and
        // the add-in is started only after they are set.
        excel.Workbooks.Open(NewFile(name));
        Mark(properties);
        addIn = Start<ThisAddIn>(excel);
    }

    private void Mark(params string[] properties)
    {
        // The fixed text is the built-in Comments property; later tests find it again as the
        // stored comment and as the service comment.
        SetProperties(excel.ActiveWorkbook.BuiltinDocumentProperties, excel.ActiveWorkbook.CustomDocumentProperties, "Budget 2027", properties);
    }

    /// <summary>Presses the ribbon's save button; the dialogs it opens go to the handlers.</summary>
    private void Save(params Action<Form>[] handlers)
    {
        Dialogs.Run(() => addIn.OnAction(new RibbonButton("save")), handlers);
    }

    [Fact]
    public void NewWorkbookIsStoredAsXlsxAndPdfAndReopenedFromTheStore()
    {
        // This earlier upload of the same case makes the Calculs folder show "(1)" in the tree,
        // and it is why Skip(1) below leaves only the two documents this save creates.
        Upload("Ancien.xlsx", "AFF001", "CALC");
        Open("Budget.xlsx", "affCode=AFF001");
        Save(form =>
        {
            Get<TextBox>(form, "txtFilename").Text = "Budget";
            Get<CheckBox>(form, "cbxPdf").Checked = true;
            Get<CheckBox>(form, "cbxPublic").Checked = true;
            Click(form, "btnSave_Click");
        });

        JObject[] stored = Store.Documents.Skip(1).ToArray();
        // Ticking cbxPdf stores a PDF copy beside the workbook, and the PDF is stored first.
        Assert.Equal(new[] { "Budget.pdf", "Budget.xlsx" }, stored.Select(d => (string)d["filename"]));
        // The folder path leaves out the document count shown in the tree, "Calculs(1)".
        Assert.All(stored, d => Assert.Equal("affaire|AFF001|Budget 2027|Technique\\Calculs\\|CALC|1", Stored(d, "entity", "entity_id", "comment", "id_folder", "idtecode", "id_public")));
        string uuid = (string)stored[1]["document_uuid"];
        // The uuid of the stored xlsx, stored[1], is kept on the add-in and names the folder the
        // workbook now lives in.
        Assert.Equal(uuid, addIn.savedDoc);
        Assert.Equal(uuid, Path.GetFileName(Path.GetDirectoryName(excel.ActiveWorkbook.FullName)));
        // After the save, the active workbook lives at its new path and still holds the content it
        // was created with.
        Assert.Equal("content of Budget.xlsx", File.ReadAllText(excel.ActiveWorkbook.FullName));
    }

    [Fact]
    public void StoredWorkbookIsReplacedOrCopied()
    {
        string uuid = Upload("Budget.xlsx", "AFF001", "CORR");
        // A document-uuid property opens the save form in update mode: btnUpdateDoc is shown, and
        // the case and the name without its extension are filled in from the stored document.
        Open("Budget.xlsx", "document-uuid=" + uuid);
        Save(form =>
        {
            Assert.True(Get<Button>(form, "btnUpdateDoc").Visible);
            Assert.Equal("AFF001", Get<TextBox>(form, "txtAffaire").Text);
            Assert.Equal("Budget", Get<TextBox>(form, "txtFilename").Text);
            Click(form, "btnUpdateDoc_Click");
        });
        JObject replaced = Assert.Single(Store.Documents);
        // An update keeps one entry with the same uuid and raises its version from 1 to 2.
        Assert.Equal(uuid + "|2", Stored(replaced, "document_uuid", "version"));

        // With document-uuid set again, btnSave_Click stores a second document with a new uuid
        // instead of a new version.
        Mark("document-uuid=" + uuid);
        Save(form => Click(form, "btnSave_Click"));
        Assert.Equal(2, Store.Documents.Count);
        Assert.NotEqual(uuid, (string)Store.Documents[1]["document_uuid"]);
    }

    [Fact]
    public void SaveIsRefusedWhenAFieldIsEmptyOrTheNameForbidden()
    {
        Open("Budget.xlsx", "affCode=AFF001");
        Save(form =>
        {
            // An empty name gives the first message; a name holding '/' gives the second; Close
            // then leaves the form without saving.
            Get<TextBox>(form, "txtFilename").Text = "";
            Click(form, "btnSave_Click");
            Get<TextBox>(form, "txtFilename").Text = "Budget 2027/1";
            Click(form, "btnSave_Click");
            form.Close();
        }, Dialogs.Message("Veuillez remplir les données du formulaire avant la sauvegarde"), Dialogs.Message("Caractère(s) interdit(s) dans le nom de fichier"));
        Assert.Empty(Store.Documents);
    }

    [Fact]
    public void FolderTreeCountsDocumentsAndSelectsTheDefaultFolder()
    {
        // Only documents of case AFF001 are counted: the AFF002 upload in CALC leaves Calculs
        // without a count, while the AFF001 uploads give Technique(1) and Courrier(1).
        Upload("Plan.xlsx", "AFF001", "TECH");
        Upload("Courrier.docx", "AFF002", "CALC");
        string uuid = Upload("Note.xlsx", "AFF001", "CORR");
        Open("Budget.xlsx", "affCode=AFF001");
        Save(form =>
        {
            TreeView tree = Get<TreeView>(form, "intradocTree");
            Assert.Equal(new[] { "Administratif", "Technique(1)" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("Courrier(1)", tree.Nodes[0].Nodes[0].Text);
            Assert.Equal("Calculs", tree.SelectedNode.Text);

            // A folder picked after the code was typed stays chosen when the code field loses
            // the focus to Save.
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            Get<Button>(form, "btnSaveDoc").Focus();
            Call(form, "txtAffaire_LostFocus", form, EventArgs.Empty);
            Assert.Equal("Courrier(1)", tree.SelectedNode.Text);

            // A contact's tree has no folder of that default code: its first root is selected.
            Get<TextBox>(form, "txtAffaire").Focus();
            Get<ComboBox>(form, "ddlbEntity").Text = "contact";
            Get<TextBox>(form, "txtAffaire").Text = "cli002";
            Call(form, "txtAffaire_LostFocus", form, EventArgs.Empty);
            Assert.Equal("CLI002", Get<TextBox>(form, "txtAffaire").Text);
            Assert.Equal("Correspondance", tree.SelectedNode.Text);
            form.Close();
        });

        // In update mode, the stored document's own folder is selected.
        Mark("document-uuid=" + uuid);
        Save(form =>
        {
            // In update mode, CORR is selected, the folder the stored note was uploaded to.
            Assert.Equal("CORR", Get<TreeView>(form, "intradocTree").SelectedNode.Name);
            form.Close();
        });
    }

    [Fact]
    public void SearchButtonFillsTheChosenCaseOrContact()
    {
        // No affCode is set, so the case field starts empty.
        Open("Budget.xlsx");
        Save(form =>
        {
            Click(form, "btnImageSeach_Click");
            Assert.Equal("AFF002", Get<TextBox>(form, "txtAffaire").Text);
            Assert.Equal("Audit énergétique mairie", Get<Label>(form, "lblAffName").Text);
            Assert.Equal("AFF002", addIn.aff_code);

            Get<ComboBox>(form, "ddlbEntity").Text = "contact";
            // The typed text is carried into the search dialog's txtSearch and narrows the
            // contacts to two; row 1 gives CLI002.
            Get<TextBox>(form, "txtAffaire").Text = "mar";
            Click(form, "btnImageSeach_Click");
            Assert.Equal("CLI002", Get<TextBox>(form, "txtAffaire").Text);
            Assert.Equal("Martin Paul", Get<Label>(form, "lblAffName").Text);
            form.Close();
        }, search =>
        {
            // An empty text lists every case; a double-click chooses.
            Assert.Equal(3, Get<DataGridView>(search, "dataGridSearch").Rows.Count);
            // DataGridViewCellEventArgs takes the column, then the row: a double-click on row 1
            // chooses AFF002.
            Call(search, "dataGridSearch_CellDoubleClick", search, new DataGridViewCellEventArgs(0, 1));
        }, search =>
        {
            Assert.Equal("mar", Get<TextBox>(search, "txtSearch").Text);
            DataGridView grid = Get<DataGridView>(search, "dataGridSearch");
            Assert.Equal(new[] { "Dupont Marie", "Martin Paul" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
            grid.CurrentCell = grid.Rows[1].Cells[0];
            Click(search, "btnOk_Click");
        });
    }

    [Fact]
    public void ServiceEntryIsRecalculatedAddedListedAndDeleted()
    {
        // With isPrest set, a save is followed by the service entry form, which the second handler
        // receives.
        Registry.SetValue(ExcelKey, "isPrest", "True");
        // The store's numbers have "." as decimal point whatever the user's culture.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-BE");
        Open("Budget.xlsx", "affCode=AFF001");
        Save(form => Click(form, "btnSave_Click"), form =>
        {
            Assert.IsType<Prestation>(form);
            Assert.Equal(2, Get<ComboBox>(form, "ddlbClient").Items.Count);
            Assert.Equal("Dupont Marie", Get<Label>(form, "lblCoFull").Text);
            // The staff list shows names; the member the store sends back is found by code.
            ComboBox staff = Get<ComboBox>(form, "ddlbCollabo");
            Assert.Equal("Jean Durand", staff.Text);
            staff.SelectedIndex = 1;
            Assert.Equal("Sophie Lenoir", staff.Text);
            Assert.Equal(2, Get<ComboBox>(form, "ddlbPrestMethodes").Items.Count);
            Assert.Equal("Budget 2027", Get<TextBox>(form, "txtComment").Text);

            TextBox tariff = Get<TextBox>(form, "txtPrest");
            tariff.Text = "cons";
            Call(form, "txtPrest_LostFocus", form, EventArgs.Empty);
            Assert.Equal("CONS", tariff.Text);
            Assert.Equal("Consultation", Get<Label>(form, "lblTarName").Text);
            Get<TextBox>(form, "txtNbrUnit").Text = "2";
            Call(form, "txtNbrUnit_LostFocus", form, EventArgs.Empty);
            // Two units of CONS give 171.00, written with a point although fr-BE uses a comma.
            Assert.Equal("171.00", Get<TextBox>(form, "txtAmount").Text);

            Click(form, "btnAdd_Click");
            DataGridView grid = Get<DataGridView>(form, "dataGridPrest");
            // Cells 0, 1, 2, 5, 7, 8 and 9 hold the service number, case, client, tariff,
            // quantity, amount and comment; the client is the case's, and the comment is the
            // Comments text.
            Assert.Equal("P0001|AFF001|CLI001|CONS|2|171.00|Budget 2027", string.Join("|", new[] { 0, 1, 2, 5, 7, 8, 9 }.Select(c => grid.Rows[0].Cells[c].Value)));
            // The store keeps the staff member's code, here that of the member picked at index 1,
            // not the name shown in the list.
            Assert.Equal("SLE", (string)Store.Prestations[0]["colCode"]);
            // Deleting removes the new service from the store and from the grid.
            Click(form, "btnDelete_Click");
            Assert.Empty(Store.Prestations);
            Assert.Equal(0, grid.Rows.Count);

            // A tariff from the search dialog, with a quantity of 0, is refused.
            Click(form, "btnImageSeach_Click");
            Assert.Equal("REDAC", tariff.Text);
            Get<TextBox>(form, "txtNbrUnit").Text = "0";
            Click(form, "btnAdd_Click");
            Assert.Empty(Store.Prestations);

            // A failed tariff lookup or recalculation is reported and leaves the form usable.
            Store.Stop();
            tariff.Text = "depl";
            Call(form, "txtPrest_LostFocus", form, EventArgs.Empty);
            Assert.True(form.Enabled);
            Call(form, "txtNbrUnit_LostFocus", form, EventArgs.Empty);
            form.Close();
        }, search =>
        {
            DataGridView grid = Get<DataGridView>(search, "dataGridSearch");
            grid.CurrentCell = grid.Rows[2].Cells[0];
            Click(search, "btnOk_Click");
        }, Dialogs.Message("La saisie du nombre d'unités est obligatoire"), Dialogs.Message(Refused), Dialogs.Message(Refused));
    }

    [Fact]
    public void ServiceEntryClosesForACaseWithoutClient()
    {
        Registry.SetValue(ExcelKey, "isPrest", "True");
        // AFF010 has no client: the save still stores the workbook, then only the message opens
        // and no service form follows.
        Open("Budget.xlsx", "affCode=AFF010");
        Save(form => Click(form, "btnSave_Click"),
            Dialogs.Message("Votre fichier a bien été sauvegardé. Mais vous ne pouvez pas entrer de prestation, car aucun client n'a été assigné à cette affaire."));
        Assert.Single(Store.Documents);
    }
}
