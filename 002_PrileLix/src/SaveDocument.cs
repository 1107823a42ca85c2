/*
 * Shows a modal dialog that saves the active PowerPoint presentation to a document store reached
 * over HTTP, as a new document or as an update of one it already knows. When the dialog opens, the
 * constructor reads the presentation's comment and custom properties and looks up the linked case
 * or contact. If the presentation's document-uuid matches an entry in Globals.ThisAddIn.docs, the
 * dialog switches into update mode. GetIntradocTree and addtree build the folder tree from the
 * server, and getDefaultTreeAff picks the initially selected folder. The two save handlers export
 * to PDF and/or pptx under gedPath and send each file through UploadFileEx. After a pptx save they
 * close the presentation and reopen it from the address the server returns. State moves to and
 * from the rest of the add-in through fields on Globals.ThisAddIn, such as aff_code, openEntite,
 * searchTxt, comment, activedialogsave and savedDoc.
 */
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web;
using System.Windows.Forms;

namespace PrileLix
{
    /// <summary>
    /// Every server call here sends Globals.ThisAddIn.token in an x-token header and builds its
    /// address by appending a relative path such as "api/document" to smacUrl, so smacUrl has to
    /// end with a slash for the two to join.
    /// </summary>
    public class SaveDocument : Form
    {
        /// <summary>
        /// Store record of the open presentation, matched on its document-uuid custom property;
        /// null means the presentation is unknown to the store, which keeps the update button
        /// hidden and skips both the PUT target in btnUpdateDoc_Click and the stored-folder lookup
        /// in getDefaultTreeAff.
        /// </summary>
        private Document findedDoc = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSaveDoc;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblEntityId;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox ddlbEntity;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.TreeView intradocTree;
        private Label label5;
        private PictureBox pictureBox1;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private CheckBox cbxIsPrestation;
        private TextBox txtFilename;
        private Label label3;
        private CheckBox cbxPublic;
        private Button btnUpdateDoc;
        private Button btnImageSeach;
        private Label lblAffName;
        private TextBox txtAffaire;
        private CheckBox cbxPdf;
        private CheckBox cbxPpt;
        private ToolTip toolTip1;
        private ToolTip toolTip2;
        /// <summary>
        /// Owns the two tooltips, so Dispose releases them with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// All lookups here run synchronously while the form is being built and sit outside any try
        /// block, so a failed request or unparsable reply throws out of the constructor to whatever
        /// code creates the dialog.
        /// </summary>
        public SaveDocument()
        {
            InitializeComponent();

            ddlbEntity.Items.Add("affaire");
            ddlbEntity.Items.Add("contact");

            // Clears the comment shared with the Prestation form; the save handlers set it again
            // just before that form opens.
            Globals.ThisAddIn.comment = string.Empty;
            // The category comes from the entity last opened, except that a blank value or "tarif"
            // falls back to "affaire"; for example openEntite "contact" preselects contact, and
            // "tarif" preselects affaire.
            if (Globals.ThisAddIn.openEntite.Trim() != string.Empty && Globals.ThisAddIn.openEntite.Trim() != "tarif")
            {
                ddlbEntity.Text = Globals.ThisAddIn.openEntite.Trim();

            }
            else
            {
                ddlbEntity.Text = "affaire";
            }

            // The default file name is the current date in yyyy-MM-dd form, which contains none of
            // the characters ContainsSpecialChars rejects.
            txtFilename.Text = DateTime.Now.ToString("yyyy-MM-dd");

            string doc_uuid = string.Empty;

            // The built-in Comments property of the presentation prefills the comment box; a
            // stored document's comment replaces it further down.
            var opendoc = (Microsoft.Office.Core.DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.BuiltInDocumentProperties;
            txtComment.Text = (string)opendoc["Comments"].Value;

            Microsoft.Office.Core.DocumentProperties properties = (Microsoft.Office.Core.DocumentProperties)Globals.ThisAddIn.Application.ActivePresentation.CustomDocumentProperties;

            // Each custom property is checked; if document-uuid appears more than once the last
            // one wins, and an affCode property triggers its case lookup as soon as it is reached.
            foreach (Microsoft.Office.Core.DocumentProperty prop in properties)
            {
                if (prop.Name == "document-uuid")
                {
                    doc_uuid = (string)prop.Value;
                }

                if (prop.Name == "affCode")
                {
                    using (WebClient wc = new WebClient())
                    {
                        wc.Headers.Add("x-token", Globals.ThisAddIn.token);
                        // The case endpoint answers with a JSON array; only its first element is
                        // used, and an empty array leaves the code field and name label unchanged.
                        byte[] data = wc.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/affaire/" + prop.Value.ToString());
                        string str = System.Text.Encoding.UTF8.GetString(data);
                        List<Affaire> afflist = JsonConvert.DeserializeObject<List<Affaire>>(str);

                        if (afflist.Count > 0)
                        {
                            txtAffaire.Text = afflist[0].aff_code;
                            lblAffName.Text = afflist[0].aff_name;
                            lblAffName.Visible = true;
                            Globals.ThisAddIn.aff_code = txtAffaire.Text;
                        }
                    }
                }
            }

            // Defaults for a presentation that is new to the store: one save button, which creates
            // a document.
            btnUpdateDoc.Visible = false;
            btnSaveDoc.Text = "Enregistrer";

            if (Globals.ThisAddIn.docs.Count != 0)
            {
                // Update mode starts only when the uuid read from the custom properties matches an
                // entry already loaded into Globals.ThisAddIn.docs.
                findedDoc = Globals.ThisAddIn.docs.Find(item => item.document_uuid == doc_uuid);
                if (findedDoc != null)
                {
                    // When this changes the selection it raises ddlbEntity_SelectedIndexChanged,
                    // which empties txtAffaire and hides the name; the lookup below refills both
                    // from the stored entity_id.
                    ddlbEntity.Text = findedDoc.entity;
                    // Affaire
                    using (WebClient wc = new WebClient())
                    {
                        // Stored documents belong either to a case or to a contact; any entity
                        // other than "affaire" is looked up on the contact endpoint.
                        if (ddlbEntity.Text.Trim() == "affaire")
                        {
                            wc.Headers.Add("x-token", Globals.ThisAddIn.token);
                            byte[] data = wc.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/affaire/" + findedDoc.entity_id.Trim());
                            string str = System.Text.Encoding.UTF8.GetString(data);
                            List<Affaire> afflist = JsonConvert.DeserializeObject<List<Affaire>>(str);

                            if (afflist.Count > 0)
                            {
                                txtAffaire.Text = afflist[0].aff_code;
                                lblAffName.Text = afflist[0].aff_name;
                                lblAffName.Visible = true;
                                Globals.ThisAddIn.aff_code = txtAffaire.Text;
                            }
                        }
                        else
                        {
                            wc.Headers.Add("x-token", Globals.ThisAddIn.token);
                            byte[] data = wc.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/contact/" + findedDoc.entity_id.Trim());
                            string str = System.Text.Encoding.UTF8.GetString(data);
                            List<Contact> contactlist = JsonConvert.DeserializeObject<List<Contact>>(str);

                            if (contactlist.Count > 0)
                            {
                                txtAffaire.Text = contactlist[0].co_code;
                                // A contact's display name is its last name, a space, then its
                                // first name, for example "Martin Anne".
                                lblAffName.Text = contactlist[0].co_last_name + " " + contactlist[0].co_first_name;
                                lblAffName.Visible = true;
                            }
                        }
                    }
                    // Values stored with the document override those read from the presentation;
                    // the extension is dropped from the file name, so "report.pptx" becomes
                    // "report" and the save handler adds the extension again.
                    txtComment.Text = findedDoc.comment;
                    txtFilename.Text = Path.GetFileNameWithoutExtension(findedDoc.filename);

                    // Set here for both entity kinds, because the contact branch above does not
                    // set aff_code itself.
                    Globals.ThisAddIn.aff_code = txtAffaire.Text.Trim();

                    // In update mode btnUpdateDoc overwrites the stored document, while btnSaveDoc
                    // uploads a separate copy.
                    btnUpdateDoc.Visible = true;
                    btnUpdateDoc.Text = "Enregistrer";
                    btnSaveDoc.Text = "Enregistrer copie";
                }
            }
            // Restores the user's last choice; when it differs from the unchecked default this
            // raises cbxIsPrestation_CheckedChanged, which writes the same value back to the
            // registry.
            cbxIsPrestation.Checked = Globals.ThisAddIn.user.isPrestation;
            // The folder tree loads only once a code is known; the tree type is CO when the open
            // entity is a contact, and AFF otherwise.
            if (!string.IsNullOrEmpty(txtAffaire.Text))
            {
                string ntte_Code = "AFF";
                if (Globals.ThisAddIn.openEntite == "contact")
                {
                    ntte_Code = "CO";
                }
                GetIntradocTree(txtAffaire.Text.Trim(), ntte_Code);
            }
        }

        /// <summary>
        /// Rebuilds the folder tree from a reply shaped as {"tree":[...]}, where each node object
        /// carries Code, Lib, NbDoc and optionally children. The node Name holds Code, which
        /// Nodes.Find looks up and which the save handlers send as idtecode. The node Text holds
        /// Lib followed by the document count in parentheses when NbDoc is not "0". For example,
        /// Lib "Plans" with NbDoc "3" shows "Plans(3)", while NbDoc "0" shows "Plans".
        /// </summary>
        private void GetIntradocTree(string affcode, string type)
        {
            this.intradocTree.Nodes.Clear();

            using (WebClient wc = new WebClient())
            {
                wc.Headers.Add("x-token", Globals.ThisAddIn.token);
                byte[] data = wc.DownloadData(Globals.ThisAddIn.smacUrl + "api/document/tree/" + affcode + "/" + type);
                string str = System.Text.Encoding.UTF8.GetString(data);
                JObject json = JObject.Parse(str);
                foreach (JToken tree in json.GetValue("tree"))
                {
                    JObject tr = (JObject)tree;
                    string nbdoc = tr.GetValue("NbDoc").ToString();

                    TreeNode node = new TreeNode();

                    node.Name = tr.GetValue("Code").ToString();
                    node.Text = tr.GetValue("Lib").ToString() + (nbdoc != "0" ? "(" + nbdoc + ")" : "");

                    intradocTree.Nodes.Add(node);

                    // Each root is attached before its descendants are added, because addtree
                    // finds a parent by searching the nodes already in the tree.
                    addtree(tr);
                }
                intradocTree.EndUpdate();
                // The nodes are sorted by their displayed text and fully expanded before the
                // default folder is selected.
                intradocTree.Sort();
                intradocTree.ExpandAll();

                // getDefaultTreeAff throws when its request fails, when the returned code is not
                // in the tree (First on an empty result), or when the tree is empty; any of these
                // falls back to the first root, if there is one.
                try
                {
                    getDefaultTreeAff(affcode.Trim());
                }
                catch (Exception)
                {
                    if (intradocTree.Nodes.Count > 0) { intradocTree.SelectedNode = intradocTree.Nodes[0]; }
                }
            }
        }

        /// <summary>
        /// Selects the initial folder. The server returns, as plain text, the default folder code
        /// for this case and the "ppt" format. A non-empty code is searched through the whole tree,
        /// and an empty reply selects the first root. In update mode that choice is then replaced
        /// by the folder the stored document already sits in.
        /// </summary>
        private void getDefaultTreeAff(string affcode)
        {
            using (WebClient wc = new WebClient())
            {
                wc.Headers.Add("x-token", Globals.ThisAddIn.token);
                byte[] data = wc.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/getdefaulttree/AFF/" + affcode.Trim() + "/ppt");
                string str = System.Text.Encoding.UTF8.GetString(data);
                if (!string.IsNullOrEmpty(str))
                {
                    this.intradocTree.SelectedNode = this.intradocTree.Nodes.Find(str.Trim(), true).First();
                }
                else
                {
                    this.intradocTree.SelectedNode = this.intradocTree.Nodes[0];
                }
            }

            //Si c'est une mise a jour on recupere le defaut de la platforme pour ce code document car le defaut de l'utilisateur
            //ne s'applique que pour l'insertion
            if(findedDoc != null)
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Headers.Add("x-token", Globals.ThisAddIn.token);
                    byte[] data = wc.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/document/" + findedDoc.document_uuid);
                    string str = Encoding.UTF8.GetString(data);

                    JObject json = JObject.Parse(str);
                    string doc_idte_Code = json.GetValue("idte_Code").ToString();

                    // The document record is read as a JSON object whose idte_Code names its
                    // folder; as above, a code missing from the tree makes First throw to the
                    // caller's catch.
                    this.intradocTree.SelectedNode = this.intradocTree.Nodes.Find(doc_idte_Code, true).First();
                }
            }
        }

        /// <summary>
        /// Adds the children of one JSON node beneath its TreeNode, recursing depth-first. Each
        /// child is attached to the first node that a whole-tree Find returns for the parent's
        /// Code. This means codes should be unique across the tree, or children may land under
        /// another node with the same code. A node without a children key adds nothing.
        /// </summary>
        private void addtree(JObject item)
        {
            if (item.GetValue("children") != null)
            {
                foreach (JToken child in item.GetValue("children"))
                {
                    JObject ch = (JObject)child;
                    string nbdoc = ch.GetValue("NbDoc").ToString();

                    TreeNode node = new TreeNode();

                    node.Name = ch.GetValue("Code").ToString();
                    node.Text = ch.GetValue("Lib").ToString() + (nbdoc != "0" ? "(" + nbdoc + ")" : "");

                    this.intradocTree.Nodes.Find(item.GetValue("Code").ToString(), true).First().Nodes.Add(node);

                    if (ch.GetValue("children") != null)
                    {
                        addtree(ch);
                    }
                }
            }
        }

        /// <summary>
        /// Opens a fixed web address with the shell's default handler when the logo is clicked.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            Process.Start("http://ws.example/");
        }

        /// <summary>
        /// Besides relabelling the code field, this records the choice in
        /// Globals.ThisAddIn.openEntite, which later picks the AFF or CO tree type. It also clears
        /// the code and name so that a code of one kind is never looked up as the other. The folder
        /// tree is left as it was.
        /// </summary>
        private void ddlbEntity_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (ddlbEntity.Text.Trim())
            {
                case "affaire":
                    lblEntityId.Text = "Affaire";
                    break;

                case "contact":
                    lblEntityId.Text = "Contact";
                    break;

                default:
                    lblEntityId.Text = "Valeur";
                    break;
            }

            Globals.ThisAddIn.openEntite = ddlbEntity.Text.Trim();
            txtAffaire.Text = string.Empty;
            lblAffName.Text = string.Empty;
            lblAffName.Visible = false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Creates a new document in the store. Saving needs a category, a file name, a code, at
        /// least one of PDF or pptx, and a non-empty folder tree. The PDF branch runs first, then
        /// the pptx branch, and each uploads its own file with the same metadata. On success the
        /// form closes; any exception re-enables the buttons and shows its message.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!(string.IsNullOrEmpty(ddlbEntity.Text) ||
                string.IsNullOrEmpty(txtFilename.Text) ||
                string.IsNullOrEmpty(txtAffaire.Text) ||
                (cbxPdf.Checked == false && cbxPpt.Checked == false)
                ) && intradocTree.Nodes.Count != 0)
                {
                    if (!ContainsSpecialChars(txtFilename.Text))
                    {
                        // Both buttons are disabled during the synchronous export and upload so a
                        // second click cannot start another save; they are enabled again only by
                        // the catch below, since success closes the form.
                        btnSaveDoc.Enabled = false;
                        btnUpdateDoc.Enabled = false;

                        if (cbxPdf.Checked == true)
                        {
                            // activedialogsave is cleared before the export; only the pptx branch
                            // sets it back to true, after its upload and reopen succeed.
                            Globals.ThisAddIn.activedialogsave = false;

                            // gedPath is joined by plain concatenation, so it must end with a
                            // directory separator; with a file name "report" the export goes to
                            // gedPath + "report.pdf".
                            string pdfpath = Globals.ThisAddIn.gedPath + txtFilename.Text + ".pdf";
                            Globals.ThisAddIn.Application.ActivePresentation.SaveAs(pdfpath, PpSaveAsFileType.ppSaveAsPDF, Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                            CookieContainer ck = new CookieContainer();
                            NameValueCollection param = new NameValueCollection();
                            param["entity"] = ddlbEntity.Text;
                            param["entity_id"] = txtAffaire.Text.Trim();
                            param["comment"] = txtComment.Text;

                            // TreeView.FullPath joins node texts with its path separator, a
                            // backslash by default, so the count suffixes have to be removed. Each
                            // segment is cut at its first "(", which turns "Projet(4)\Plans(2)"
                            // into "Projet\Plans\". Without any "(" the path is used as is, plus a
                            // trailing backslash. A Lib that itself contains "(" is also cut at
                            // that point.
                            string path = string.Empty;
                            if (intradocTree.SelectedNode.FullPath.Contains("("))
                            {
                                string[] lst = intradocTree.SelectedNode.FullPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string item in lst)
                                {
                                    string[] node = item.Split(new string[] { "(" }, StringSplitOptions.RemoveEmptyEntries);
                                    path += node[0] + "\\";
                                }
                            }
                            else
                            {
                                path = intradocTree.SelectedNode.FullPath + "\\";
                            }


                            param["id_folder"] = path;
                            // The folder is sent both as a readable path and as the Code held in
                            // the selected node's Name.
                            param["idtecode"] = intradocTree.SelectedNode.Name;
                            param["ntttcode"] = "AFF";
                            // Public visibility is sent as "1" or "0".
                            param["id_public"] = cbxPublic.Checked ? "1" : "0";
                            string sendmethod = "POST";
                            string url = Globals.ThisAddIn.smacUrl + "api/document";

                            // The metadata travels in the query string and the exported file in
                            // the multipart body; see UploadFileEx.
                            string pdfuploadResult = UploadFileEx(pdfpath, url, "file", null, param, ck, sendmethod);
                            responseSave respond = JsonConvert.DeserializeObject<responseSave>(pdfuploadResult);
                        }

                        if (cbxPpt.Checked == true)
                        {
                            Globals.ThisAddIn.activedialogsave = false;

                            // Saving as pptx moves the open presentation to the new path under
                            // gedPath, so the FullName read below is that file.
                            Globals.ThisAddIn.Application.ActivePresentation.SaveAs(Globals.ThisAddIn.gedPath + txtFilename.Text + ".pptx", PpSaveAsFileType.ppSaveAsDefault, Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                            CookieContainer ck = new CookieContainer();
                            NameValueCollection param = new NameValueCollection();
                            param["entity"] = ddlbEntity.Text;
                            param["entity_id"] = txtAffaire.Text.Trim();
                            param["comment"] = txtComment.Text;


                            string path = string.Empty;
                            if (intradocTree.SelectedNode.FullPath.Contains("("))
                            {
                                string[] lst = intradocTree.SelectedNode.FullPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string item in lst)
                                {
                                    string[] node = item.Split(new string[] { "(" }, StringSplitOptions.RemoveEmptyEntries);
                                    path += node[0] + "\\";
                                }
                            }
                            else
                            {
                                path = intradocTree.SelectedNode.FullPath + "\\";
                            }

                            param["id_folder"] = path;
                            param["idtecode"] = intradocTree.SelectedNode.Name;

                            param["ntttcode"] = "AFF";
                            param["id_public"] = cbxPublic.Checked ? "1" : "0";
                            string sendmethod = "POST";
                            string url = Globals.ThisAddIn.smacUrl + "api/document";
                            // The path is captured before Close, because the presentation object
                            // can no longer be read once it is closed.
                            string pptpath = Globals.ThisAddIn.Application.ActivePresentation.FullName;

                            Globals.ThisAddIn.Application.ActivePresentation.Close();
                            string uploadResult = UploadFileEx(pptpath, url, "file", null, param, ck, sendmethod);
                            responseSave respond = JsonConvert.DeserializeObject<responseSave>(uploadResult);

                            WebClient wc = new WebClient();
                            wc.Headers.Add("x-token", Globals.ThisAddIn.token);
                            // Asks the store for the address of the newly uploaded document, using
                            // the uuid from the upload reply.
                            string result = wc.DownloadString(Globals.ThisAddIn.smacUrl + "api/document/file/" + respond.document_uuid.ToString());
                            DocumentUrl docUrl = JsonConvert.DeserializeObject<DocumentUrl>(result);

                            Globals.ThisAddIn.activedialogsave = true;
                            Globals.ThisAddIn.savedDoc = respond.document_uuid.ToString();
                            // The decoded address is opened with ReadOnly and Untitled off and a
                            // window shown, so editing continues on the stored copy; savedDoc
                            // holds that document's uuid.
                            Globals.ThisAddIn.Application.Presentations.Open(HttpUtility.UrlDecode(docUrl.url), Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue);

                        }
                        // This form closes first, and the Prestation dialog then opens modally on
                        // its own, only for a case and only when the box is ticked, with the
                        // comment passed through Globals.ThisAddIn.comment.
                        Close();

                        if (cbxIsPrestation.Checked && ddlbEntity.Text.Trim() == "affaire")
                        {
                            Prestation prestation = new Prestation();
                            Globals.ThisAddIn.comment = txtComment.Text;
                            prestation.ShowDialog();
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Caractère(s) interdit(s) dans le nom de fichier");
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Veuillez remplir les données du formulaire avant la sauvegarde");
                }

            }
            catch (Exception ex)
            {
                // Steps that already finished, such as a PDF upload or a closed presentation, stay
                // done; the user only gets the buttons back to try again.
                btnSaveDoc.Enabled = true;
                btnUpdateDoc.Enabled = true;
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sends one file as a multipart/form-data request and returns the response body as text.
        /// Each parameter is appended to the URL as key=escaped value&amp;. For example, entity
        /// "affaire" and comment "a b" give "?entity=affaire&amp;comment=a%20b&amp;", and a null
        /// collection leaves only "?". A null value is sent as an empty string. An empty form name
        /// defaults to "file" and an empty content type defaults to application/octet-stream.
        /// </summary>
        private static string UploadFileEx(string uploadfile, string url, string fileFormName, string contenttype, NameValueCollection querystring,
                                      CookieContainer cookies, string Method)
        {
            if (string.IsNullOrEmpty(fileFormName))
            {
                fileFormName = "file";
            }
            if (string.IsNullOrEmpty(contenttype))
            {
                contenttype = "application/octet-stream";
            }

            string postdata = "?";
            if (querystring != null)
            {
                foreach (string key in querystring.Keys)
                {
                    postdata += key + "=" + Uri.EscapeDataString(querystring.Get(key) ?? string.Empty) + "&";
                }

            }
            Uri uri = new Uri(url + postdata);


            // The boundary is built from the current tick count in hexadecimal, so it changes from
            // one call to the next.
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(uri);
            webrequest.CookieContainer = cookies;
            webrequest.ContentType = "multipart/form-data; boundary=" + boundary;
            webrequest.Method = Method;

            //We add the custom header here
            webrequest.Headers.Add("x-token", Globals.ThisAddIn.token);

            // Build up the post message header
            StringBuilder sb = new StringBuilder();
            sb.Append("--");
            sb.Append(boundary);
            sb.Append("\r\n");
            sb.Append("Content-Disposition: form-data; name=\"");
            sb.Append(fileFormName);
            sb.Append("\"; filename=\"");
            sb.Append(Path.GetFileName(uploadfile));
            sb.Append("\"");
            sb.Append("\r\n");
            sb.Append("Content-Type: ");
            sb.Append(contenttype);
            sb.Append("\r\n");
            sb.Append("\r\n");

            string postHeader = sb.ToString();
            // The header is encoded as UTF-8 so that a file name with accents becomes valid bytes;
            // ContentLength has to count these bytes, not string characters.
            byte[] postHeaderBytes = Encoding.UTF8.GetBytes(postHeader);

            // Build the trailing boundary string as a byte array
            // ensuring the boundary appears on a line by itself
            byte[] boundaryBytes =
                   Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

            using (FileStream fileStream = new FileStream(uploadfile,
                                        FileMode.Open, FileAccess.Read))
            {
                long length = postHeaderBytes.Length + fileStream.Length +
                                                       boundaryBytes.Length;
                // HttpWebRequest requires the bytes written to match ContentLength exactly, so the
                // length is the header, file and trailer sizes added together before any write.
                webrequest.ContentLength = length;

                Stream requestStream = webrequest.GetRequestStream();

                // Write out our post header
                requestStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);

                // Write out the file contents
                byte[] buffer = new Byte[Math.Min(4096, (int)fileStream.Length)];
                // For an empty file the buffer has length zero, so the first Read returns 0 and
                // only the header and trailer are sent.
                int bytesRead = 0;
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    requestStream.Write(buffer, 0, bytesRead);

                // Write out the trailing boundary
                requestStream.Write(boundaryBytes, 0, boundaryBytes.Length);
                // The request stream is closed before GetResponse, which completes the body and
                // sends the request.
                requestStream.Close();
                // Disposed so that the connection is freed for the next request.
                using (WebResponse responce = webrequest.GetResponse())
                {
                    // The whole reply is read as one string; callers parse it as JSON.
                    Stream s = responce.GetResponseStream();
                    StreamReader sr = new StreamReader(s);

                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Fixes the dialog's size and style. HideSelection off keeps the chosen folder visible
        /// while the tree lacks focus, and OwnerDrawText routes node text drawing to
        /// intradocTree_DrawNode.
        /// </summary>
        private void SaveDocument_Load(object sender, EventArgs e)
        {
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            this.intradocTree.HideSelection = false;
            this.intradocTree.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.toolTip1.SetToolTip(this.btnSaveDoc, "Enregister un nouveau document");
            this.toolTip2.SetToolTip(this.btnUpdateDoc, "Enregister le document");
        }

        /// <summary>
        /// Unhooks the code field's focus handler so that focus leaving it while the form closes
        /// starts no lookup or search dialog.
        /// </summary>
        private void SaveDocument_FormClosing(object sender, FormClosingEventArgs e)
        {
            txtAffaire.LostFocus -= txtAffaire_LostFocus;
        }

        /// <summary>
        /// Runs when the code field loses focus, except when focus moved to one of the buttons, so
        /// clicking them does not trigger a lookup or reset the chosen folder. An empty code opens
        /// the search form; a code with no match also opens it, seeded with the typed text. A
        /// failed request is shown in a message.
        /// </summary>
        private void txtAffaire_LostFocus(object sender, EventArgs e)
        {
            if (!btnCancel.ContainsFocus && !btnSaveDoc.ContainsFocus && !btnImageSeach.ContainsFocus && !btnUpdateDoc.ContainsFocus)
            {
                try
                {
                    // An empty code opens the search form with an empty search text. The form
                    // stays disabled while the modal search is open, and a cancelled search leaves
                    // the fields unchanged.
                    if (string.IsNullOrEmpty(txtAffaire.Text.Trim()))
                    {
                        Globals.ThisAddIn.searchTxt = txtAffaire.Text.Trim();
                        this.Enabled = false;
                        Search searchForm = new Search();
                        DialogResult clientIsSelected = searchForm.ShowDialog();

                        if (clientIsSelected == DialogResult.OK)
                        {
                            txtAffaire.Text = searchForm.code;
                            lblAffName.Text = searchForm.name;
                            Globals.ThisAddIn.aff_code = txtAffaire.Text;
                            lblAffName.Visible = true;
                        }
                        this.Enabled = true;
                    }
                    else
                    {
                        // The endpoint follows the chosen category: contact codes are checked on
                        // the contact endpoint, anything else on the case endpoint.
                        string baseUrl = Globals.ThisAddIn.smacUrl + "api/miridor/affaire/" + txtAffaire.Text;
                        if (ddlbEntity.Text.Trim() == "contact")
                        {
                            baseUrl = Globals.ThisAddIn.smacUrl + "api/miridor/contact/" + txtAffaire.Text;
                        }

                        // Affaire
                        using (WebClient wc = new WebClient())
                        {
                            wc.Headers.Add("x-token", Globals.ThisAddIn.token);
                            byte[] data = wc.DownloadData(baseUrl);
                            string str = Encoding.UTF8.GetString(data);
                            // Both endpoints reply with a JSON array; the first match replaces the
                            // typed text with the stored code, which normalises what the user
                            // typed.
                            JArray joaffaire = JArray.Parse(str);

                            if (joaffaire.Count > 0)
                            {
                                JObject ojaffaire = (JObject)joaffaire[0];
                                if (ddlbEntity.Text.Trim() == "affaire")
                                {
                                    txtAffaire.Text = ojaffaire.GetValue("aff_code").ToString();
                                    lblAffName.Text = ojaffaire.GetValue("aff_name").ToString();
                                }
                                else
                                {
                                    txtAffaire.Text = ojaffaire.GetValue("co_code").ToString();
                                    lblAffName.Text = ojaffaire.GetValue("co_last_name").ToString() + " " + ojaffaire.GetValue("co_first_name").ToString();
                                }

                                Globals.ThisAddIn.aff_code = txtAffaire.Text;
                                lblAffName.Visible = true;
                            }
                            else
                            {
                                // No match: the typed text seeds the search form so the user can
                                // choose among near matches.
                                Globals.ThisAddIn.searchTxt = txtAffaire.Text.Trim();
                                this.Enabled = false;
                                Search searchForm = new Search();
                                DialogResult clientIsSelected = searchForm.ShowDialog();

                                if (clientIsSelected == DialogResult.OK)
                                {
                                    txtAffaire.Text = searchForm.code;
                                    lblAffName.Text = searchForm.name;
                                    Globals.ThisAddIn.aff_code = txtAffaire.Text;
                                    lblAffName.Visible = true;
                                }
                                this.Enabled = true;
                            }
                        }
                    }
                    // Runs whenever a code is present, including after a cancelled search. The
                    // user's defaultPowerPTree, when set, replaces the folder that GetIntradocTree
                    // chose; if it is not in the tree, the first root is selected.
                    if (!string.IsNullOrEmpty(txtAffaire.Text))
                    {
                        string ntte_Code = "AFF";
                        if (Globals.ThisAddIn.openEntite == "contact")
                        {
                            ntte_Code = "CO";
                        }

                        GetIntradocTree(txtAffaire.Text.Trim(), ntte_Code);
                        if (!string.IsNullOrEmpty(Globals.ThisAddIn.user.defaultPowerPTree))
                        {
                            try
                            {
                                this.intradocTree.SelectedNode = this.intradocTree.Nodes.Find(Globals.ThisAddIn.user.defaultPowerPTree, true).First();
                            }
                            catch (Exception)
                            {
                                if (intradocTree.Nodes.Count > 0) { intradocTree.SelectedNode = intradocTree.Nodes[0]; }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Always opens the search form, seeded with the current code text. Like the focus handler,
        /// it then reloads the tree and applies the user's default folder whenever a code is
        /// present, even if the search was cancelled.
        /// </summary>
        private void btnImageSeach_Click(object sender, EventArgs e)
        {
            Globals.ThisAddIn.searchTxt = txtAffaire.Text.Trim();
            this.Enabled = false;
            Search searchForm = new Search();
            DialogResult clientIsSelected = searchForm.ShowDialog();

            if (clientIsSelected == DialogResult.OK)
            {
                txtAffaire.Text = searchForm.code;
                lblAffName.Text = searchForm.name;
                lblAffName.Visible = true;
                Globals.ThisAddIn.aff_code = txtAffaire.Text;
            }

            this.Enabled = true;

            if (!string.IsNullOrEmpty(txtAffaire.Text))
            {
                string ntte_Code = "AFF";
                if (Globals.ThisAddIn.openEntite == "contact")
                {
                    ntte_Code = "CO";
                }
                GetIntradocTree(txtAffaire.Text.Trim(), ntte_Code);
                if (!string.IsNullOrEmpty(Globals.ThisAddIn.user.defaultPowerPTree))
                {
                    try
                    {
                        this.intradocTree.SelectedNode = this.intradocTree.Nodes.Find(Globals.ThisAddIn.user.defaultPowerPTree, true).First();
                    }
                    catch (Exception)
                    {
                        if (intradocTree.Nodes.Count > 0) { intradocTree.SelectedNode = intradocTree.Nodes[0]; }
                    }
                }
            }
        }

        /// <summary>
        /// Same validation, export and upload as btnSave_Click. The difference is the pptx branch:
        /// when the presentation is known to the store it targets the existing document instead of
        /// creating a new one, tolerates a failed Close, and reopens the stored copy only when
        /// saveDocBeforeClose is false.
        /// </summary>
        private void btnUpdateDoc_Click(object sender, EventArgs e)
        {
            try
            {
                if (!(string.IsNullOrEmpty(ddlbEntity.Text) ||
                string.IsNullOrEmpty(txtFilename.Text) ||
                string.IsNullOrEmpty(txtAffaire.Text) ||
                (cbxPdf.Checked == false && cbxPpt.Checked == false)
                ) && intradocTree.Nodes.Count != 0)
                {
                    if (!ContainsSpecialChars(txtFilename.Text))
                    {
                        btnSaveDoc.Enabled = false;
                        btnUpdateDoc.Enabled = false;

                        if (cbxPdf.Checked == true)
                        {
                            Globals.ThisAddIn.activedialogsave = false;
                            string pdfpath = Globals.ThisAddIn.gedPath + txtFilename.Text + ".pdf";
                            Globals.ThisAddIn.Application.ActivePresentation.SaveAs(pdfpath, PpSaveAsFileType.ppSaveAsPDF, Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                            CookieContainer ck = new CookieContainer();
                            NameValueCollection param = new NameValueCollection();
                            param["entity"] = ddlbEntity.Text;
                            param["entity_id"] = txtAffaire.Text.Trim();
                            param["comment"] = txtComment.Text;

                            string path = string.Empty;
                            if (intradocTree.SelectedNode.FullPath.Contains("("))
                            {
                                string[] lst = intradocTree.SelectedNode.FullPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string item in lst)
                                {
                                    string[] node = item.Split(new string[] { "(" }, StringSplitOptions.RemoveEmptyEntries);
                                    path += node[0] + "\\";
                                }
                            }
                            else
                            {
                                path = intradocTree.SelectedNode.FullPath + "\\";
                            }

                            param["id_folder"] = path;
                            param["idtecode"] = intradocTree.SelectedNode.Name;
                            param["ntttcode"] = "AFF";
                            param["id_public"] = cbxPublic.Checked ? "1" : "0";

                            string sendmethod = "POST";
                            string url = Globals.ThisAddIn.smacUrl + "api/document";

                            string pdfuploadResult = UploadFileEx(pdfpath, url, "file", null, param, ck, sendmethod);
                            responseSave respond = JsonConvert.DeserializeObject<responseSave>(pdfuploadResult);

                        }

                        if (cbxPpt.Checked == true)
                        {
                            Globals.ThisAddIn.activedialogsave = false;

                            Globals.ThisAddIn.Application.ActivePresentation.SaveAs(Globals.ThisAddIn.gedPath + txtFilename.Text + ".pptx", PpSaveAsFileType.ppSaveAsDefault, Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                            CookieContainer ck = new CookieContainer();
                            NameValueCollection param = new NameValueCollection();
                            param["entity"] = ddlbEntity.Text;
                            param["entity_id"] = txtAffaire.Text.Trim();
                            param["comment"] = txtComment.Text;

                            string path = string.Empty;
                            if (intradocTree.SelectedNode.FullPath.Contains("("))
                            {
                                string[] lst = intradocTree.SelectedNode.FullPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string item in lst)
                                {
                                    string[] node = item.Split(new string[] { "(" }, StringSplitOptions.RemoveEmptyEntries);
                                    path += node[0] + "\\";
                                }
                            }
                            else
                            {
                                path = intradocTree.SelectedNode.FullPath + "\\";
                            }

                            param["id_folder"] = path;
                            param["idtecode"] = intradocTree.SelectedNode.Name;

                            param["ntttcode"] = "AFF";
                            param["id_public"] = cbxPublic.Checked ? "1" : "0";
                            string sendmethod = "POST";
                            string url = Globals.ThisAddIn.smacUrl + "api/document";
                            string pptpath = Globals.ThisAddIn.Application.ActivePresentation.FullName;

                            if (findedDoc != null)
                            {
                                // The request itself still goes out as POST; the _method=PUT
                                // parameter is added to the query string, and the address names
                                // the stored document by its uuid.
                                param["_method"] = "PUT";
                                url = Globals.ThisAddIn.smacUrl + "api/document/" + findedDoc.document_uuid.ToString().Trim();
                            }

                            try
                            {
                                // Any error from closing is ignored, so the upload still runs from
                                // the path captured above.
                                Globals.ThisAddIn.Application.ActivePresentation.Close();
                            }
                            catch (Exception)
                            { }

                            string uploadResult = UploadFileEx(pptpath, url, "file", null, param, ck, sendmethod);
                            responseSave respond = JsonConvert.DeserializeObject<responseSave>(uploadResult);

                            WebClient wc = new WebClient();
                            wc.Headers.Add("x-token", Globals.ThisAddIn.token);
                            string result = wc.DownloadString(Globals.ThisAddIn.smacUrl + "api/document/file/" + respond.document_uuid.ToString());
                            DocumentUrl docUrl = JsonConvert.DeserializeObject<DocumentUrl>(result);

                            Globals.ThisAddIn.activedialogsave = true;
                            Globals.ThisAddIn.savedDoc = respond.document_uuid.ToString();
                            // When saveDocBeforeClose is true the stored copy is not reopened,
                            // though activedialogsave and savedDoc are still updated.
                            if (Globals.ThisAddIn.saveDocBeforeClose == false)
                            {
                                Globals.ThisAddIn.Application.Presentations.Open(HttpUtility.UrlDecode(docUrl.url), Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue);

                            }

                        }
                        Close();

                        if (cbxIsPrestation.Checked && ddlbEntity.Text.Trim() == "affaire")
                        {
                            Prestation prestation = new Prestation();
                            Globals.ThisAddIn.comment = txtComment.Text;
                            prestation.ShowDialog();
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Caractère(s) interdit(s) dans le nom de fichier");
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Veuillez remplir les données du formulaire avant la sauvegarde");
                }

            }
            catch (Exception ex)
            {
                btnSaveDoc.Enabled = true;
                btnUpdateDoc.Enabled = true;
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Escape closes the dialog whichever control has focus; returning true marks the key
        /// handled so the control does not process it as well.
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

        /// <summary>
        /// Returns true when the name contains any of " * / \ &lt; &gt; | : ?, so "a/b" is rejected
        /// and "report-1" passes; an empty name returns false, but the save handlers reject empty
        /// names before calling this.
        /// </summary>
        private bool ContainsSpecialChars(string s)
        {
            var specialChars = "\"*/\\<>|:?";
            return s.IndexOfAny(specialChars.ToCharArray()) != -1;
        }

        /// <summary>
        /// Persists the choice to the current user's registry as isPrest and mirrors it in
        /// Globals.ThisAddIn.user, so the next dialog starts with the same state.
        /// </summary>
        private void cbxIsPrestation_CheckedChanged(object sender, EventArgs e)
        {
            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\Software\\Top System\\GED", "isPrest", cbxIsPrestation.Checked);
            Globals.ThisAddIn.user.isPrestation = cbxIsPrestation.Checked;
        }

        /// <summary>
        /// Draws each node's text itself. The node's own font and color are used when set,
        /// otherwise the tree's. The selected node is painted with the system highlight and a focus
        /// rectangle even when the tree lacks focus, and every other node is painted on the window
        /// background.
        /// </summary>
        private void intradocTree_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            System.Drawing.Font nodeFont = e.Node.NodeFont ?? e.Node.TreeView.Font;
            Color color = e.Node.ForeColor;
            if (color == Color.Empty)
                color = e.Node.TreeView.ForeColor;

            if (e.Node == e.Node.TreeView.SelectedNode)
            {
                color = SystemColors.HighlightText;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds, color, SystemColors.Highlight);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, nodeFont, e.Bounds, color, TextFormatFlags.Default);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, nodeFont, e.Bounds, color, TextFormatFlags.Default);
            }
        }

        /// <summary>
        /// Releases the tooltip container along with the form's controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires their events. The txtAffaire LostFocus
        /// handler hooked up here is the one removed in SaveDocument_FormClosing. The PDF box
        /// starts unchecked and the pptx box checked, and the update button starts hidden until the
        /// constructor finds a stored document.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveDocument));
            btnCancel = new System.Windows.Forms.Button();
            btnSaveDoc = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            lblEntityId = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            ddlbEntity = new System.Windows.Forms.ComboBox();
            txtComment = new System.Windows.Forms.TextBox();
            intradocTree = new System.Windows.Forms.TreeView();
            label5 = new System.Windows.Forms.Label();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            cbxPdf = new System.Windows.Forms.CheckBox();
            cbxPpt = new System.Windows.Forms.CheckBox();
            btnImageSeach = new System.Windows.Forms.Button();
            lblAffName = new System.Windows.Forms.Label();
            txtAffaire = new System.Windows.Forms.TextBox();
            cbxPublic = new System.Windows.Forms.CheckBox();
            txtFilename = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            cbxIsPrestation = new System.Windows.Forms.CheckBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            btnUpdateDoc = new System.Windows.Forms.Button();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            toolTip2 = new System.Windows.Forms.ToolTip(components);
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnCancel.Location = new System.Drawing.Point(398, 505);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(104, 38);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Annuler";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // btnSaveDoc
            // 
            btnSaveDoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnSaveDoc.Location = new System.Drawing.Point(619, 505);
            btnSaveDoc.Name = "btnSaveDoc";
            btnSaveDoc.Size = new System.Drawing.Size(158, 38);
            btnSaveDoc.TabIndex = 4;
            btnSaveDoc.Text = "Enregistrer sous";
            btnSaveDoc.UseVisualStyleBackColor = true;
            btnSaveDoc.Click += new System.EventHandler(btnSave_Click);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 39);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(78, 20);
            label1.TabIndex = 5;
            label1.Text = "Catégorie";
            // 
            // lblEntityId
            // 
            lblEntityId.AutoSize = true;
            lblEntityId.Location = new System.Drawing.Point(12, 79);
            lblEntityId.Name = "lblEntityId";
            lblEntityId.Size = new System.Drawing.Size(55, 20);
            lblEntityId.TabIndex = 6;
            lblEntityId.Text = "Valeur";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(2, 193);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(104, 20);
            label2.TabIndex = 4;
            label2.Text = "Commentaire";
            // 
            // ddlbEntity
            // 
            ddlbEntity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ddlbEntity.FormattingEnabled = true;
            ddlbEntity.Location = new System.Drawing.Point(132, 36);
            ddlbEntity.Name = "ddlbEntity";
            ddlbEntity.Size = new System.Drawing.Size(358, 28);
            ddlbEntity.TabIndex = 1;
            ddlbEntity.SelectedIndexChanged += ddlbEntity_SelectedIndexChanged;
            // 
            // txtComment
            // 
            txtComment.Location = new System.Drawing.Point(6, 216);
            txtComment.Multiline = true;
            txtComment.Name = "txtComment";
            txtComment.Size = new System.Drawing.Size(484, 89);
            txtComment.TabIndex = 4;
            // 
            // intradocTree
            // 
            intradocTree.Location = new System.Drawing.Point(6, 32);
            intradocTree.Name = "intradocTree";
            intradocTree.Size = new System.Drawing.Size(260, 523);
            intradocTree.TabIndex = 10;
            intradocTree.DrawNode += intradocTree_DrawNode;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label5.Location = new System.Drawing.Point(513, 9);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(302, 33);
            label5.TabIndex = 14;
            label5.Text = "Enregistrement GED";
            // 
            // pictureBox1
            // 
            pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            pictureBox1.Image = (System.Drawing.Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new System.Drawing.Point(783, 511);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(32, 32);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 15;
            pictureBox1.TabStop = false;
            pictureBox1.Click += pictureBox1_Click;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(cbxPdf);
            groupBox1.Controls.Add(cbxPpt);
            groupBox1.Controls.Add(btnImageSeach);
            groupBox1.Controls.Add(lblAffName);
            groupBox1.Controls.Add(txtAffaire);
            groupBox1.Controls.Add(cbxPublic);
            groupBox1.Controls.Add(txtFilename);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(cbxIsPrestation);
            groupBox1.Controls.Add(txtComment);
            groupBox1.Controls.Add(ddlbEntity);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(lblEntityId);
            groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            groupBox1.Location = new System.Drawing.Point(319, 55);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(496, 406);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Informations Document";
            // 
            // cbxPdf
            // 
            cbxPdf.AutoSize = true;
            cbxPdf.Location = new System.Drawing.Point(242, 311);
            cbxPdf.Name = "cbxPdf";
            cbxPdf.Size = new System.Drawing.Size(52, 24);
            cbxPdf.TabIndex = 20;
            cbxPdf.Text = "Pdf";
            cbxPdf.UseVisualStyleBackColor = true;
            // 
            // cbxPpt
            // 
            cbxPpt.AutoSize = true;
            cbxPpt.Checked = true;
            cbxPpt.CheckState = System.Windows.Forms.CheckState.Checked;
            cbxPpt.Location = new System.Drawing.Point(6, 311);
            cbxPpt.Name = "cbxPpt";
            cbxPpt.Size = new System.Drawing.Size(59, 24);
            cbxPpt.TabIndex = 19;
            cbxPpt.Text = "Pptx";
            cbxPpt.UseVisualStyleBackColor = true;
            // 
            // btnImageSeach
            // 
            btnImageSeach.Image = PrileLix.Properties.Resources.ico_search;
            btnImageSeach.Location = new System.Drawing.Point(452, 67);
            btnImageSeach.Name = "btnImageSeach";
            btnImageSeach.Size = new System.Drawing.Size(39, 38);
            btnImageSeach.TabIndex = 7;
            btnImageSeach.UseVisualStyleBackColor = true;
            btnImageSeach.Click += btnImageSeach_Click;
            // 
            // lblAffName
            // 
            lblAffName.AutoSize = true;
            lblAffName.Location = new System.Drawing.Point(138, 108);
            lblAffName.Name = "lblAffName";
            lblAffName.Size = new System.Drawing.Size(0, 20);
            lblAffName.TabIndex = 18;
            lblAffName.Visible = false;
            // 
            // txtAffaire
            // 
            txtAffaire.Location = new System.Drawing.Point(130, 76);
            txtAffaire.Name = "txtAffaire";
            txtAffaire.Size = new System.Drawing.Size(320, 26);
            txtAffaire.TabIndex = 2;
            txtAffaire.LostFocus += txtAffaire_LostFocus;
            // 
            // cbxPublic
            // 
            cbxPublic.AutoSize = true;
            cbxPublic.Location = new System.Drawing.Point(6, 341);
            cbxPublic.Name = "cbxPublic";
            cbxPublic.Size = new System.Drawing.Size(70, 24);
            cbxPublic.TabIndex = 5;
            cbxPublic.Text = "Public";
            cbxPublic.UseVisualStyleBackColor = true;
            // 
            // txtFilename
            // 
            txtFilename.Location = new System.Drawing.Point(16, 164);
            txtFilename.Name = "txtFilename";
            txtFilename.Size = new System.Drawing.Size(474, 26);
            txtFilename.TabIndex = 3;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(2, 141);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(117, 20);
            label3.TabIndex = 12;
            label3.Text = "Nom document";
            // 
            // cbxIsPrestation
            // 
            cbxIsPrestation.AutoSize = true;
            cbxIsPrestation.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxIsPrestation.Location = new System.Drawing.Point(6, 371);
            cbxIsPrestation.Name = "cbxIsPrestation";
            cbxIsPrestation.Size = new System.Drawing.Size(350, 24);
            cbxIsPrestation.TabIndex = 6;
            cbxIsPrestation.Text = "Saisie d'une prestation après l'enregistrement";
            cbxIsPrestation.UseVisualStyleBackColor = true;
            cbxIsPrestation.CheckedChanged += cbxIsPrestation_CheckedChanged;
            // 
            // groupBox2
            // 
            groupBox2.BackColor = System.Drawing.Color.Transparent;
            groupBox2.Controls.Add(intradocTree);
            groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            groupBox2.Location = new System.Drawing.Point(24, 55);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(272, 561);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            groupBox2.Text = "Arborescence";
            // 
            // btnUpdateDoc
            // 
            btnUpdateDoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnUpdateDoc.Location = new System.Drawing.Point(509, 505);
            btnUpdateDoc.Name = "btnUpdateDoc";
            btnUpdateDoc.Size = new System.Drawing.Size(104, 38);
            btnUpdateDoc.TabIndex = 3;
            btnUpdateDoc.Text = "Enregister";
            btnUpdateDoc.UseVisualStyleBackColor = true;
            btnUpdateDoc.Visible = false;
            btnUpdateDoc.Click += btnUpdateDoc_Click;
            // 
            // SaveDocument
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(837, 619);
            Controls.Add(btnUpdateDoc);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(pictureBox1);
            Controls.Add(label5);
            Controls.Add(btnSaveDoc);
            Controls.Add(btnCancel);
            Name = "SaveDocument";
            Text = "Enregistrer dans la GED";
            FormClosing += SaveDocument_FormClosing;
            Load += SaveDocument_Load;
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
