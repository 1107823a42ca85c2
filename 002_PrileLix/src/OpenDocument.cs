/*
 * Lets the user pick a presentation stored on a document server and hands back a link to it.
 * GetRESTData posts the category, reference and full-text criteria to the search endpoint and
 * fills the grid with the presentation files found. It runs at start-up and again whenever a
 * criterion changes. The reference box is resolved against the server when it loses focus, falling
 * back to the Search dialog. Picking a row by button or double-click fetches that document's file
 * record, stores its decoded URL in docUrl and ends the dialog with DialogResult.OK. The token,
 * server base URL, last category and search text are shared through Globals.ThisAddIn.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Web;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace PrileLix
{
    public class OpenDocument : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox ddlbEntity;
        private System.Windows.Forms.Label lblEntiteId;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtFullText;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.GroupBox grpCriterias;
        /// <summary>
        /// The hidden id and uuid columns hold the first two values of each row. The grid is sorted
        /// on id, and both open handlers read the uuid from cell 1.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn uuid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Fichier;
        private System.Windows.Forms.DataGridViewTextBoxColumn Entite;
        private System.Windows.Forms.DataGridViewTextBoxColumn Reference;
        private System.Windows.Forms.DataGridViewTextBoxColumn comment;
        private System.Windows.Forms.DataGridViewTextBoxColumn version;
        private System.Windows.Forms.DataGridViewTextBoxColumn created_at;
        private System.Windows.Forms.DataGridViewTextBoxColumn id_folder;
        private System.Windows.Forms.Label loadingLabel;
        private System.Windows.Forms.PictureBox loadingImage;
        private System.Windows.Forms.Button btnImageSeach;
        private System.Windows.Forms.TextBox txtAffaire;
        /// <summary>
        /// Decoded URL of the chosen document, set only after a successful open. It stays empty
        /// when the dialog is cancelled or the request fails.
        /// </summary>
        public String docUrl = String.Empty;
        private System.ComponentModel.IContainer components = null;
        
        public OpenDocument()
        {
            InitializeComponent();
            ddlbEntity.Items.Add("affaire");
            ddlbEntity.Items.Add("contact");
            // A saved category is reused unless it is blank or "tarif", which is not one of the
            // two items added above. Otherwise the dialog starts on affaire.
            if(Globals.ThisAddIn.openEntite.Trim() != string.Empty && Globals.ThisAddIn.openEntite.Trim() != "tarif" )
            {
                // Assigning Text selects the matching item and raises SelectedIndexChanged. That
                // handler also clears the reference and runs a search.
                ddlbEntity.Text = Globals.ThisAddIn.openEntite.Trim();
            }
            else
            {
                ddlbEntity.Text = "affaire";
            }
            
            GetRESTData(Globals.ThisAddIn.smacUrl + "api/document/search");
        }

        private void OpenDocument_Load(object sender, EventArgs e)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // Nothing happens unless a row is selected.
            if (dataGridView1.SelectedRows.Count > 0)
            {
                try
                {
                    // Disabled during the request so a second click cannot start another. It is
                    // re-enabled only on failure, because success closes the form.
                    btnOpen.Enabled = false;
                    using (WebClient webClient = new WebClient())
                    {

                        //Declaration de Header WebClient
                        webClient.Headers.Add("x-token", Globals.ThisAddIn.token);

                        // The reply is a JSON object whose url field is URL-encoded. The document
                        // is identified by the uuid from hidden cell 1.
                        String page = webClient.DownloadString(Globals.ThisAddIn.smacUrl + "api/document/file/" + dataGridView1.SelectedRows[0].Cells[1].Value.ToString());
                        DocumentUrl remotedDocument = JsonConvert.DeserializeObject<DocumentUrl>(page);
                        Close();
                        DialogResult = DialogResult.OK;

                        // Decoding turns escapes back into characters, e.g. %20 becomes a space.
                        docUrl = System.Web.HttpUtility.UrlDecode(remotedDocument.url);

                        Close();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    btnOpen.Enabled = true;
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ddlbEntity_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            switch (ddlbEntity.Text.Trim())
            {
                case "affaire":
                    lblEntiteId.Text = "Affaire";
                    break;
                case "contact":
                    lblEntiteId.Text = "Contact";
                    break;
                default:
                    lblEntiteId.Text = "Valeur";
                    break;
            }

            // Stored globally so that the constructor preselects this category the next time the
            // dialog opens.
            Globals.ThisAddIn.openEntite = ddlbEntity.Text.Trim();
            // The reference belongs to the previous category, so it is cleared before searching.
            txtAffaire.Text = "";
            GetRESTData(Globals.ThisAddIn.smacUrl + "api/document/search");
        }

        private void ddlbEntityData_SelectedIndexChanged(object sender, EventArgs e)
        {
            GetRESTData(Globals.ThisAddIn.smacUrl + "api/document/search");
        }

        private void txtFullText_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke posts a new search request.
            GetRESTData(Globals.ThisAddIn.smacUrl + "api/document/search");
        }

        private void GetRESTData(string uri)
        {
            try
            {
                loadingImage.Visible = true;
                loadingLabel.Visible = true;

                // Cleared first, so a failed request leaves an empty grid rather than stale rows.
                dataGridView1.Rows.Clear();

                NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();

                // All three fields are always sent, as empty strings when their boxes are blank.
                nvc.Add("entity", ddlbEntity.Text.Trim());
                nvc.Add("entity_id", txtAffaire.Text.Trim());
                nvc.Add("fulltext", txtFullText.Text.Trim());


                // The whole address, base URL included, is lower-cased before use.
                String _uri = uri.ToLower();

                using (var webClient = new System.Net.WebClient())
                {

                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    webClient.Headers.Add("x-token", Globals.ThisAddIn.token);

                    // UploadValues form-encodes nvc as the POST body and returns the raw reply
                    // bytes, which are decoded as UTF-8 below.
                    byte[] page = webClient.UploadValues(_uri, "POST", nvc);

                    String plaintText = System.Text.Encoding.UTF8.GetString(page);

                    List<Document> documents = JsonConvert.DeserializeObject<List<Document>>(plaintText);

                    foreach (var document in documents)
                    {
                        // Only files with the .pptx presentation MIME type are listed, and all
                        // other types are dropped.
                        if(document.fileType.ToString().Trim() == "application/vnd.openxmlformats-officedocument.presentationml.presentation"
                            )
                        {
                            // Values go in column order: id, uuid, Fichier, Entite, Reference,
                            // comment, version, created_at. id_folder is left empty.
                            dataGridView1.Rows.Add(document.id, document.document_uuid, document.filename, document.entity, document.entity_id, document.comment, document.version, document.created_at);
                        }
                        
                    }
                    
                    // Sorting the hidden id column in descending order puts the highest id first,
                    // e.g. ids 12, 40, 31 are shown as 40, 31, 12.
                    dataGridView1.Sort(dataGridView1.Columns[0], System.ComponentModel.ListSortDirection.Descending);
                }

                loadingImage.Visible = false;
                loadingLabel.Visible = false;
            }
            catch (Exception ex)
            {
                // On any failure the message is shown and the loading indicator is hidden, so it
                // does not stay visible.
                MessageBox.Show(ex.Message);
                loadingImage.Visible = false;
                loadingLabel.Visible = false;
            }

        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // Opens the link with the system's default handler.
            System.Diagnostics.Process.Start("http://www.editor.example/");
        }

        private void OpenDocument_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detached so that the focus change during closing does not start a lookup or open the
            // Search dialog on a closing form.
            txtAffaire.LostFocus -= new System.EventHandler(this.txtAffaire_LostFocus);
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header has row index -1 and is ignored.
            if (e.RowIndex < 0)
            {
                return;
            }

            try
            {
                using (WebClient webClient = new WebClient())
                {
                    var uuid = dataGridView1.Rows[e.RowIndex].Cells[1].Value.ToString();

                    //Declaration de Header WebClient
                    btnOpen.Enabled = false;
                    webClient.Headers.Add("x-token", Globals.ThisAddIn.token);

                    String page = webClient.DownloadString(Globals.ThisAddIn.smacUrl + "api/document/file/" + uuid);

                    DocumentUrl remotedDocument = Newtonsoft.Json.JsonConvert.DeserializeObject<DocumentUrl>(page);
                    // On a modal form, setting DialogResult already ends ShowDialog. Close follows
                    // once docUrl holds the decoded link.
                    DialogResult = DialogResult.OK;

                    docUrl = System.Web.HttpUtility.UrlDecode(remotedDocument.url);
                    Close();

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                btnOpen.Enabled = true;
            }
        }

        /// <summary>
        /// Runs when focus leaves the reference box. It resolves the typed code against the server,
        /// or opens the Search dialog when the box is empty or the code matches nothing. A failed
        /// request is shown in a message.
        /// </summary>
        private void txtAffaire_LostFocus(object sender, EventArgs e)
        {

            //Si pas de bouton activé
            if (!btnCancel.ContainsFocus && !btnOpen.ContainsFocus && !btnImageSeach.ContainsFocus && !dataGridView1.ContainsFocus)
            {
                // Reached only when focus moved somewhere other than the buttons or the grid, so
                // clicking those does not trigger a lookup.
                try
                {
                    // An empty box skips the server and opens Search with an empty search text.
                    if (string.IsNullOrEmpty(txtAffaire.Text.Trim()))
                    {
                        Globals.ThisAddIn.searchTxt = txtAffaire.Text.Trim();
                        // The form is disabled while the modal Search dialog is open and
                        // re-enabled afterwards. On OK, its code fills the reference box.
                        this.Enabled = false;
                        Search ctForm = new Search();
                        var ctResult = ctForm.ShowDialog();
                        if (ctResult == DialogResult.OK)
                        {
                            txtAffaire.Text = ctForm.code;
                        }
                        this.Enabled = true;
                    }
                    else
                    {
                        using (WebClient webClient = new WebClient())
                        {
                            //Declaration de Header WebClient
                            webClient.Headers.Add("x-token", Globals.ThisAddIn.token);

                            //Resultat json
                            byte[] page = webClient.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/affaire/" + txtAffaire.Text);
                            // The typed text is appended to the path untrimmed. The reply is a
                            // JSON array of affaires.
                            String plaintText = System.Text.Encoding.UTF8.GetString(page);

                            //transforme le resultat Json en liste d'affaires
                            List<Affaire> affaires = JsonConvert.DeserializeObject<List<Affaire>>(plaintText);

                            // When there is a match, the typed text is replaced by the first
                            // entry's aff_code. Any other entries are ignored.
                            if (affaires.Count > 0)
                            {
                                txtAffaire.Text = affaires[0].aff_code;
                            }
                            else
                            {
                                // When nothing matches, Search opens seeded with the typed text so
                                // the user can pick a valid code.
                                Globals.ThisAddIn.searchTxt = txtAffaire.Text.Trim();
                                this.Enabled = false;
                                Search ctForm = new Search();
                                var ctResult = ctForm.ShowDialog();
                                if (ctResult == DialogResult.OK)
                                {
                                    txtAffaire.Text = ctForm.code;
                                }
                                this.Enabled = true;
                            }



                        }

                    }

                    // Runs after every branch, including a cancelled Search, so the grid reflects
                    // whatever the box now holds.
                    GetRESTData(Globals.ThisAddIn.smacUrl + "api/document/search");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }           
            
        }

        /// <summary>
        /// Setting the text here does not search by itself. The grid refreshes on the next lookup
        /// or criterion change.
        /// </summary>
        private void btnImageSeach_Click(object sender, EventArgs e)
        {
            Globals.ThisAddIn.searchTxt = txtAffaire.Text.Trim();
            this.Enabled = false;
            Search ctForm = new Search();
            var ctResult = ctForm.ShowDialog();
            if (ctResult == DialogResult.OK)
            {
                txtAffaire.Text = ctForm.code;
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Escape closes the dialog from any control, with no document chosen.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their events. The grid's column order must match the
        /// values GetRESTData passes to Rows.Add and the cell index the open handlers read.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenDocument));
            this.label1 = new System.Windows.Forms.Label();
            this.ddlbEntity = new System.Windows.Forms.ComboBox();
            this.lblEntiteId = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtFullText = new System.Windows.Forms.TextBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Fichier = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Entite = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Reference = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.comment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.version = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.created_at = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.id_folder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grpCriterias = new System.Windows.Forms.GroupBox();
            this.btnImageSeach = new System.Windows.Forms.Button();
            this.txtAffaire = new System.Windows.Forms.TextBox();
            this.loadingLabel = new System.Windows.Forms.Label();
            this.loadingImage = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.grpCriterias.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(15, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Catégorie";
            // 
            // ddlbEntity
            // 
            this.ddlbEntity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlbEntity.FormattingEnabled = true;
            this.ddlbEntity.Location = new System.Drawing.Point(248, 29);
            this.ddlbEntity.Name = "ddlbEntity";
            this.ddlbEntity.Size = new System.Drawing.Size(466, 28);
            this.ddlbEntity.TabIndex = 1;
            this.ddlbEntity.SelectedIndexChanged += new System.EventHandler(this.ddlbEntity_SelectedIndexChanged);
            // 
            // lblEntiteId
            // 
            this.lblEntiteId.AutoSize = true;
            this.lblEntiteId.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEntiteId.Location = new System.Drawing.Point(15, 70);
            this.lblEntiteId.Name = "lblEntiteId";
            this.lblEntiteId.Size = new System.Drawing.Size(55, 20);
            this.lblEntiteId.TabIndex = 2;
            this.lblEntiteId.Text = "Valeur";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(15, 102);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(181, 20);
            this.label2.TabIndex = 4;
            this.label2.Text = "Recherche dans le texte";
            // 
            // txtFullText
            // 
            this.txtFullText.Location = new System.Drawing.Point(248, 99);
            this.txtFullText.Name = "txtFullText";
            this.txtFullText.Size = new System.Drawing.Size(466, 26);
            this.txtFullText.TabIndex = 5;
            this.txtFullText.TextChanged += new System.EventHandler(this.txtFullText_TextChanged);
            // 
            // btnOpen
            // 
            this.btnOpen.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOpen.Location = new System.Drawing.Point(881, 511);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(113, 32);
            this.btnOpen.TabIndex = 3;
            this.btnOpen.Text = "Ouvrir";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(12, 511);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(113, 32);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Annuler";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.uuid,
            this.Fichier,
            this.Entite,
            this.Reference,
            this.comment,
            this.version,
            this.created_at,
            this.id_folder});
            this.dataGridView1.Location = new System.Drawing.Point(12, 181);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.Size = new System.Drawing.Size(1020, 324);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            // 
            // id
            // 
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // uuid
            // 
            this.uuid.HeaderText = "uuid";
            this.uuid.Name = "uuid";
            this.uuid.ReadOnly = true;
            this.uuid.Visible = false;
            // 
            // Fichier
            // 
            this.Fichier.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Fichier.FillWeight = 76.77018F;
            this.Fichier.HeaderText = "Fichier";
            this.Fichier.Name = "Fichier";
            this.Fichier.ReadOnly = true;
            // 
            // Entite
            // 
            this.Entite.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Entite.FillWeight = 76.77018F;
            this.Entite.HeaderText = "Entite";
            this.Entite.Name = "Entite";
            this.Entite.ReadOnly = true;
            // 
            // Reference
            // 
            this.Reference.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Reference.FillWeight = 76.77018F;
            this.Reference.HeaderText = "Reference";
            this.Reference.Name = "Reference";
            this.Reference.ReadOnly = true;
            // 
            // comment
            // 
            this.comment.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.comment.FillWeight = 262.4622F;
            this.comment.HeaderText = "Commentaire";
            this.comment.Name = "comment";
            this.comment.ReadOnly = true;
            // 
            // version
            // 
            this.version.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.version.FillWeight = 30.45683F;
            this.version.HeaderText = "Version";
            this.version.Name = "version";
            this.version.ReadOnly = true;
            // 
            // created_at
            // 
            this.created_at.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.created_at.FillWeight = 76.77018F;
            this.created_at.HeaderText = "Creation";
            this.created_at.Name = "created_at";
            this.created_at.ReadOnly = true;
            // 
            // id_folder
            // 
            this.id_folder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.id_folder.HeaderText = "Arborescence";
            this.id_folder.Name = "id_folder";
            this.id_folder.ReadOnly = true;
            this.id_folder.Visible = false;
            // 
            // grpCriterias
            // 
            this.grpCriterias.Controls.Add(this.btnImageSeach);
            this.grpCriterias.Controls.Add(this.txtAffaire);
            this.grpCriterias.Controls.Add(this.txtFullText);
            this.grpCriterias.Controls.Add(this.label2);
            this.grpCriterias.Controls.Add(this.lblEntiteId);
            this.grpCriterias.Controls.Add(this.ddlbEntity);
            this.grpCriterias.Controls.Add(this.label1);
            this.grpCriterias.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpCriterias.Location = new System.Drawing.Point(168, 12);
            this.grpCriterias.Name = "grpCriterias";
            this.grpCriterias.Size = new System.Drawing.Size(735, 148);
            this.grpCriterias.TabIndex = 0;
            this.grpCriterias.TabStop = false;
            this.grpCriterias.Text = "Ouvrir un document GED";
            // 
            // btnImageSeach
            // 
            this.btnImageSeach.Image = global::PrileLix.Properties.Resources.ico_search;
            this.btnImageSeach.Location = new System.Drawing.Point(674, 58);
            this.btnImageSeach.Name = "btnImageSeach";
            this.btnImageSeach.Size = new System.Drawing.Size(39, 38);
            this.btnImageSeach.TabIndex = 7;
            this.btnImageSeach.UseVisualStyleBackColor = true;
            this.btnImageSeach.Click += new System.EventHandler(this.btnImageSeach_Click);
            // 
            // txtAffaire
            // 
            this.txtAffaire.Location = new System.Drawing.Point(248, 67);
            this.txtAffaire.Name = "txtAffaire";
            this.txtAffaire.Size = new System.Drawing.Size(420, 26);
            this.txtAffaire.TabIndex = 3;
            this.txtAffaire.LostFocus += new System.EventHandler(this.txtAffaire_LostFocus);
            // 
            // loadingLabel
            // 
            this.loadingLabel.AutoSize = true;
            this.loadingLabel.Location = new System.Drawing.Point(924, 154);
            this.loadingLabel.Name = "loadingLabel";
            this.loadingLabel.Size = new System.Drawing.Size(108, 13);
            this.loadingLabel.TabIndex = 22;
            this.loadingLabel.Text = "Chargement en cours";
            this.loadingLabel.Visible = false;
            // 
            // loadingImage
            // 
            this.loadingImage.Image = global::PrileLix.Properties.Resources.loading;
            this.loadingImage.Location = new System.Drawing.Point(951, 98);
            this.loadingImage.Name = "loadingImage";
            this.loadingImage.Size = new System.Drawing.Size(56, 53);
            this.loadingImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.loadingImage.TabIndex = 21;
            this.loadingImage.TabStop = false;
            this.loadingImage.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(1000, 511);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // OpenDocument
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1042, 555);
            this.Controls.Add(this.loadingLabel);
            this.Controls.Add(this.loadingImage);
            this.Controls.Add(this.grpCriterias);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOpen);
            this.Name = "OpenDocument";
            this.Text = "Ouvrir depuis la GED";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OpenDocument_FormClosing);
            this.Load += new System.EventHandler(this.OpenDocument_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.grpCriterias.ResumeLayout(false);
            this.grpCriterias.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
