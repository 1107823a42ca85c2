/*
 * Collects where and how the active Word document should be filed on a remote document server,
 * then saves it locally as PDF and/or docx, uploads each file as multipart HTTP with the x-token
 * header, and can reopen the stored copy. The constructor reads the document's properties and the
 * add-in's shared state on Globals.ThisAddIn (openEntite, docs, token, smacUrl, user) to prefill
 * the entity, code, file name and folder tree. The folder tree is fetched again each time the code
 * is set by the constructor, by lookup on leaving the code box, or by the search button. Both save
 * buttons validate, save the PDF before the docx (the docx step closes the active document), close
 * the form, may open the Prestation dialog, and then reopen the file through the docUrl that
 * HandlePostUploadActions fills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.IO.IsolatedStorage;
using System.Diagnostics;
using Microsoft.Win32;
using System.Web;
using System.Collections.Specialized;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Linq;

namespace DravaRio
{
    public partial class SaveDocument : Form
    {
        /// <summary>
        /// Entry of Globals.ThisAddIn.docs whose document_uuid equals the document's
        /// "document-uuid" property. When it is non-null the update button is shown,
        /// getDefaultTreeAff selects the folder stored for it, and a docx upload from the update
        /// button targets its existing server record.
        /// </summary>
        Document findedDoc;
        /// <summary>
        /// Sent as the last path segment of the getdefaulttree request; the constructor switches it
        /// to "fac" when the document carries a FacCode property.
        /// </summary>
        private string typeDoc = "docx";
        /// <summary>
        /// Filled by HandlePostUploadActions with the URL-decoded location of the uploaded docx and
        /// read by OpenDocument; it stays empty when no docx upload reached that step or when
        /// saveDocBeforeClose is set.
        /// </summary>
        public  string docUrl = String.Empty;

        /// <summary>
        /// All server calls here run synchronously and none is wrapped in try/catch, so a failed
        /// request or an unparsable response throws out of the constructor to the code creating the
        /// form.
        /// </summary>
        public SaveDocument()
        {
            InitializeComponent();

            // These two texts are compared literally in the rest of the form and sent as the
            // "entity" query value, so the spelling must stay in step with those comparisons.
            ddlbEntity.Items.Add("affaire");
            ddlbEntity.Items.Add("contact");

            // Reset so the shared comment only carries a value once ShowPrestationDialog has
            // stored the comment of this save.
            Globals.ThisAddIn.comment = string.Empty;
            // A blank or "tarif" openEntite falls back to "affaire". Selecting an item here raises
            // ddlbEntity_SelectedIndexChanged, which clears the code box and rewrites openEntite,
            // so the code lookups below must come after this step.
            if ((Globals.ThisAddIn.openEntite.Trim() != string.Empty) && (Globals.ThisAddIn.openEntite.Trim() != "tarif"))
            {
                ddlbEntity.Text = Globals.ThisAddIn.openEntite.Trim();
            }
            else
            {
                ddlbEntity.Text = "affaire";
            }

            // Default name in yyyy-MM-dd form; it is replaced below for "fac" documents and for
            // documents already known to the server.
            txtFilename.Text = DateTime.Now.ToString("yyyy-MM-dd");

            string doc_uuid = String.Empty;
            dynamic builtInProperties = Globals.ThisAddIn.Application.ActiveDocument.BuiltInDocumentProperties;
            // The built-in Comments property prefills the comment box; a known server record later
            // overwrites it.
            txtComment.Text = builtInProperties["Comments"].Value;

            dynamic properties = Globals.ThisAddIn.Application.ActiveDocument.CustomDocumentProperties;
            // Walks every custom property once: "document-uuid" is kept for the match against
            // Globals.ThisAddIn.docs, and "affCode" triggers a server lookup that fills the code
            // box.
            foreach (Microsoft.Office.Core.DocumentProperty docProperty in properties)
            {
                if (docProperty.Name == "document-uuid")
                {
                    doc_uuid = docProperty.Value;
                }
                if (docProperty.Name == "affCode")
                {
                    using (WebClient webClient = new WebClient())
                    {
                        // An empty affCode value makes no request, leaving the code box empty.
                        if (!string.IsNullOrEmpty(docProperty.Value.ToString()))
                        {
                            webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                            // smacUrl is joined to the relative path by plain concatenation, so it
                            // must already end with a slash; the same holds for every request in
                            // this form.
                            byte[] resultb = webClient.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/affaire/" + docProperty.Value.ToString());
                            var result = Encoding.UTF8.GetString(resultb);
                            // The endpoint answers with a JSON array; only its first element is
                            // used, and an empty array leaves the fields untouched.
                            var affaires = JsonConvert.DeserializeObject<List<Affaire>>(result);                            
                            if (affaires.Count > 0)
                            {
                                txtAffaire.Text = affaires[0].aff_code;
                                lblAffName.Text = affaires[0].aff_name;
                                lblAffName.Visible = true;
                                Globals.ThisAddIn.aff_code = txtAffaire.Text;
                            }                            
                        }                        
                    }
                }                
            }

            // A FacCode property puts the form in "fac" mode: the default-folder request uses
            // "fac", PDF output is ticked, and the file name comes from the FacFileName property.
            if (!string.IsNullOrEmpty(getAvoWordProperty("FacCode")))
            {
                typeDoc = "fac";
                cbxPdf.Checked = true;
                txtFilename.Text = getAvoWordProperty("FacFileName");                
            }

            // Defaults for a document unknown to the server; the block below swaps them when a
            // matching record exists.
            btnUpdateDoc.Visible = false;
            btnSaveDoc.Text = "Enregistrer";
            if (Globals.ThisAddIn.docs.Count != 0)
            {
                // List.Find returns null when no entry carries this uuid, which keeps the form in
                // new-document mode.
                findedDoc = Globals.ThisAddIn.docs.Find(item => item.document_uuid == doc_uuid);

                if (findedDoc != null)
                {
                    // The stored entity replaces the one chosen above; the selection change clears
                    // the code box, which the lookup below then fills again from entity_id.
                    ddlbEntity.Text = findedDoc.entity;
                    using (WebClient webClient = new WebClient())
                    {
                        // Any entity other than "affaire" is looked up on the contact endpoint.
                        if (ddlbEntity.Text.Trim() == "affaire")
                        {
                            webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                            byte[] resultb = webClient.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/affaire/" + findedDoc.entity_id.Trim());
                            var result = Encoding.UTF8.GetString(resultb);
                            var affaires = JsonConvert.DeserializeObject<List<Affaire>>(result);

                            if (affaires.Count > 0)
                            {
                                txtAffaire.Text = affaires[0].aff_code;
                                lblAffName.Text = affaires[0].aff_name;
                                lblAffName.Visible = true;
                                Globals.ThisAddIn.aff_code = txtAffaire.Text;                                
                            }
                        }
                        else
                        {
                            webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                            byte[] resultb = webClient.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/contact/" + findedDoc.entity_id.Trim());
                            var result = Encoding.UTF8.GetString(resultb);
                            var contacts = JsonConvert.DeserializeObject<List<Contact>>(result);

                            if (contacts.Count > 0)
                            {
                                txtAffaire.Text = contacts[0].co_code;
                                // The display name is the last name, a space, then the first name.
                                lblAffName.Text = contacts[0].co_last_name + ' ' + contacts[0].co_first_name;
                                lblAffName.Visible = true;                                
                            }
                        }
                    }
                    // The server record supplies the comment and the name without extension, e.g.
                    // "Report.docx" becomes "Report".
                    txtComment.Text = findedDoc.comment;
                    txtFilename.Text = Path.GetFileNameWithoutExtension(findedDoc.filename);
                    Globals.ThisAddIn.aff_code = txtAffaire.Text.Trim();

                    // Known documents get two buttons: the update button writes over the stored
                    // record, the renamed save button creates a new copy.
                    btnUpdateDoc.Visible = true;
                    btnUpdateDoc.Text = "Enregistrer";
                    btnSaveDoc.Text = "Enregister copie";
                }
            }

            // Assigning Checked raises cbxIsPrestation_CheckedChanged when the value changes,
            // which writes the value back to the registry.
            cbxIsPrestation.Checked = Globals.ThisAddIn.user.isPrestation;

            // The tree is loaded only once a code is known; with an empty code the tree stays
            // empty and IsFormInvalid blocks saving.
            if (!string.IsNullOrEmpty(txtAffaire.Text))
            {
                //*** get intradoc tree
                string type = "AFF";
                // openEntite was just written by ddlbEntity_SelectedIndexChanged, so it mirrors
                // the entity currently selected.
                if (Globals.ThisAddIn.openEntite == "contact")
                {
                    type = "CO";
                }
                GetIntradocTree(txtAffaire.Text.Trim(), type);
            }           

        }

        /// <summary>
        /// Relabels the code field for the chosen entity and clears any code and name so a code of
        /// one entity is never sent with the other.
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
            txtAffaire.Text = string.Empty;
            lblAffName.Text = string.Empty;
            lblAffName.Visible = false;

            // Shared with the rest of the add-in; the constructor reads it to preselect the entity
            // next time, and the tree loaders pick "AFF" or "CO" from it.
            Globals.ThisAddIn.openEntite = ddlbEntity.Text.Trim();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // Opens the link through the shell, so the system's default browser handles it.
            Process.Start("http://ws.miridor.be/");
        }

        /// <summary>
        /// Returns the value of the custom document property with the given name, or an empty
        /// string when there is none; the loop does not stop early, so the last match wins.
        /// </summary>
        private string getAvoWordProperty(string name)
        {
            dynamic properties = Globals.ThisAddIn.Application.ActiveDocument.CustomDocumentProperties;
            string value = string.Empty;
            foreach (Microsoft.Office.Core.DocumentProperty docProperty in properties)
            {
                if (docProperty.Name == name)
                {
                    value = docProperty.Value;
                }
            }
            return value;
        }

        /// <summary>
        /// Rebuilds the folder tree for a code from the api/document/tree response, whose "tree"
        /// array holds root items with Code, Lib, NbDoc and optional "children". Afterwards it
        /// selects a default folder, falling back to the first root when that selection fails in
        /// any way.
        /// </summary>
        private void GetIntradocTree(string affcode, string type)
        {
            intradocTree.Nodes.Clear();

            using (WebClient webClient = new WebClient())
            {
                webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                byte[] resultb = webClient.DownloadData(Globals.ThisAddIn.smacUrl + "api/document/tree/" + affcode + "/" + type);
                var result = Encoding.UTF8.GetString(resultb);

                JObject jsonTreeObject = JObject.Parse(result);

                foreach (JToken token in jsonTreeObject.GetValue("tree"))
                {                    
                    JObject treeitem = (JObject)token;
                    string nbDoc = treeitem.GetValue("NbDoc").ToString();
                    // Name holds the Code, which Nodes.Find and the idtecode upload field rely on;
                    // Text appends the document count, e.g. Lib "Contracts" with NbDoc "3" shows
                    // "Contracts(3)", while NbDoc "0" shows just "Contracts".
                    var treenode = new TreeNode();
                    treenode.Name = treeitem.GetValue("Code").ToString();
                    treenode.Text = treeitem.GetValue("Lib").ToString() + (nbDoc!="0" ? "(" + nbDoc + ")" : "");
                    intradocTree.Nodes.Add(treenode);

                    // Children are attached by looking up the parent's Code in the whole tree, so
                    // Codes need to be unique across all levels or children land under the first
                    // node found.
                    addtree(treeitem);
                }
                intradocTree.EndUpdate();
                // Sorting by node text at every level must happen after all nodes are added;
                // ExpandAll then shows every folder.
                intradocTree.Sort();
                intradocTree.ExpandAll();

                // getDefaultTreeAff throws when the server's code matches no node (First on an
                // empty result) or a request fails; the catch then selects the first root, and
                // with no nodes nothing is selected.
                try
                {
                    getDefaultTreeAff(affcode.Trim(), typeDoc);
                }
                catch (Exception)
                {
                    if (intradocTree.Nodes.Count > 0)
                    {
                        intradocTree.SelectedNode = intradocTree.Nodes[0];
                    }
                }
            }
        }

        /// <summary>
        /// Selects the folder the server proposes for this code and document type, returned as a
        /// plain-text node Code; an empty answer selects the first root. For a document already on
        /// the server, its stored folder (idte_Code) then replaces that choice.
        /// </summary>
        private void getDefaultTreeAff(string affcode, string type = "docx")
        {
            using (WebClient webClient = new WebClient())
            {
                webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                byte[] resultb = webClient.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/getdefaulttree/AFF/" + affcode.Trim() + "/" + type);
                var result = Encoding.UTF8.GetString(resultb);

                if (!string.IsNullOrEmpty(result))
                {
                    // Find searches all levels because the proposed folder can be nested; a Code
                    // not present in the tree makes First throw, which GetIntradocTree catches.
                    intradocTree.SelectedNode = intradocTree.Nodes.Find(result.Trim(), true).First();
                }
                else {
                    intradocTree.SelectedNode = intradocTree.Nodes[0];
                }
            }

            // This second request runs only for a known document, so its folder wins over the
            // default chosen just above.
            if (findedDoc != null)
            {
                using (WebClient webClient = new WebClient())
                {
                    webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                    byte[] resultb = webClient.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/document/" + findedDoc.document_uuid);
                    var result = Encoding.UTF8.GetString(resultb);

                    JObject jsonObject = JObject.Parse(result);
                    string treecode = jsonObject.GetValue("idte_Code").ToString();
                    intradocTree.SelectedNode = intradocTree.Nodes.Find(treecode, true).First();
                }
            }
        }

        /// <summary>
        /// Recursively adds each child of the item under the tree node whose Name equals the item's
        /// Code, building node texts the same way as the roots. The parent node must already be in
        /// the tree, which holds because the roots are added before this is called and each child
        /// is added before its own children.
        /// </summary>
        private void addtree(JObject item)
        {
            if (item.GetValue("children") != null)
            {
                foreach (JToken itemtoken in item.GetValue("children"))
                {
                    JObject childitem = (JObject)itemtoken;

                    string nbDoc = childitem.GetValue("NbDoc").ToString();
                    var treenode = new TreeNode();
                    treenode.Name = childitem.GetValue("Code").ToString();
                    treenode.Text = childitem.GetValue("Lib").ToString() + (nbDoc != "0" ? "(" + nbDoc + ")" : "");
                    intradocTree.Nodes.Find(item.GetValue("Code").ToString(), true).First().Nodes.Add(treenode);

                    if (childitem.GetValue("children") != null)
                    {
                        addtree(childitem);
                    }
                }
            }
        }

        /// <summary>
        /// Sends one file as a hand-built multipart/form-data body with the query parameters in the
        /// URL, and returns the response body as a string. A null or empty field name becomes
        /// "file" and a null or empty content type becomes application/octet-stream.
        /// </summary>
        public static string UploadFileEx(string uploadfile, string url, string fileFormName,
                                        string contenttype, NameValueCollection querystring,
                                        CookieContainer cookies, string Method)
        {
            if ((fileFormName == null) ||
                (fileFormName.Length == 0))
            {
                fileFormName = "file";
            }

            if ((contenttype == null) ||
                (contenttype.Length == 0))
            {
                contenttype = "application/octet-stream";
            }

            // Only values are URL-encoded and every pair ends with "&", e.g. {entity=affaire,
            // id_public=1} gives "?entity=affaire&id_public=1&"; a null collection leaves just
            // "?".
            string querystr = "?";

            if (querystring != null)
            {
                foreach (string key in querystring.Keys)
                {
                    querystr += key + "=" + HttpUtility.UrlEncode(querystring.Get(key)) + "&";
                }
            }

            Uri uri = new Uri(url + querystr);
            // The boundary is the current tick count in hex; it opens the single part below and
            // closes it in the trailer.
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(uri);
            webrequest.CookieContainer = cookies;
            webrequest.ContentType = "multipart/form-data; boundary=" + boundary;
            webrequest.Method = Method;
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
            byte[] postHeaderBytes = Encoding.UTF8.GetBytes(postHeader);

            // Build the trailing boundary string as a byte array
            // ensuring the boundary appears on a line by itself
            byte[] boundaryBytes =
                   Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

            // The file is opened read-only; for the docx this works once SaveDocumentAsDoc has
            // closed the document in Word.
            using (FileStream fileStream = new FileStream(uploadfile,
                                        FileMode.Open, FileAccess.Read))
            {
                // ContentLength must equal exactly the header, file and trailer bytes written
                // below, since HttpWebRequest rejects a body that differs from the declared
                // length.
                long length = postHeaderBytes.Length + fileStream.Length +
                                                       boundaryBytes.Length;
                webrequest.ContentLength = length;

                Stream requestStream = webrequest.GetRequestStream();

                // Write out our post header
                requestStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);

                // Write out the file contents
                byte[] buffer = new Byte[Math.Min(4096, (int)fileStream.Length)];
                int bytesRead = 0;
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    requestStream.Write(buffer, 0, bytesRead);

                // Write out the trailing boundary
                requestStream.Write(boundaryBytes, 0, boundaryBytes.Length);
                // Closing the request stream finishes the body before the response is requested.
                requestStream.Close();
                // Disposed so that the connection is freed for the next request.
                using (WebResponse responce = webrequest.GetResponse())
                {
                    Stream s = responce.GetResponseStream();
                    StreamReader sr = new StreamReader(s);

                    // GetResponse throws WebException for an error status, so server failures
                    // reach the caller's catch and its message box.
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Fixes the dialog's size and prepares the tree: HideSelection false keeps the chosen
        /// folder visible when the tree loses focus, and OwnerDrawText routes node text painting to
        /// intradocTree_DrawNode.
        /// </summary>
        private void SaveDocument_Load(object sender, EventArgs e)
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;

            intradocTree.HideSelection = false;
            intradocTree.DrawMode = TreeViewDrawMode.OwnerDrawText;

            // The two tooltips tell apart saving a new copy from saving over the existing record.
            toolTip1.SetToolTip(this.btnSaveDoc, "Enregister un nouveau document");
            toolTip2.SetToolTip(this.btnUpdateDoc, "Enregister le document");
        }

        /// <summary>
        /// Resolves the typed code when the box loses focus. An empty box opens the search dialog;
        /// otherwise the code is looked up on the affaire or contact endpoint, the first hit sets
        /// the code and name, and no hit opens the search dialog seeded with the typed text. The
        /// tree is then reloaded and any error is shown in a message box.
        /// </summary>
        private void txtAffaire_LostFocus(object sender, EventArgs e)
        {
            // Focus moving to one of the four buttons skips the lookup, so pressing Cancel, Save,
            // Update or search does not first start a lookup or pop up a search dialog.
            if (!this.btnCancel.ContainsFocus && !this.btnSaveDoc.ContainsFocus && !this.btnImageSeach.ContainsFocus && !this.btnUpdateDoc.ContainsFocus)
            {              
                try
                {
                    if (string.IsNullOrEmpty(txtAffaire.Text.Trim()))
                    {
                        Globals.ThisAddIn.searchTxt = txtAffaire.Text.Trim();
                        // The form is disabled while the modal search dialog is open and enabled
                        // again afterwards.
                        this.Enabled = false;
                        Search s = new Search();
                        DialogResult dr = s.ShowDialog();
                        if (dr == DialogResult.OK)
                        {
                            txtAffaire.Text = s.code;
                            lblAffName.Text = s.name;
                            Globals.ThisAddIn.aff_code = txtAffaire.Text;
                            lblAffName.Visible = true;
                        }
                        this.Enabled = true;
                    }
                    else
                    {
                        string url = Globals.ThisAddIn.smacUrl + "api/miridor/affaire/" + txtAffaire.Text;
                        if (ddlbEntity.Text.Trim() == "contact")
                        {
                            url = Globals.ThisAddIn.smacUrl + "api/miridor/contact/" + txtAffaire.Text;
                        }
                        using (WebClient webClient = new WebClient())
                        {
                            webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                            byte[] resultb = webClient.DownloadData(url);
                            var result = Encoding.UTF8.GetString(resultb);

                            JArray jsonFolderArray = JArray.Parse(result);
                            if (jsonFolderArray.Count > 0)
                            {
                                JObject folderitem = (JObject)jsonFolderArray[0];
                                if (ddlbEntity.Text.Trim() == "affaire")
                                {
                                    // The server's code replaces the typed one, so the box shows
                                    // the code as the server stores it.
                                    txtAffaire.Text = folderitem.GetValue("aff_code").ToString();
                                    lblAffName.Text = folderitem.GetValue("aff_name").ToString();
                                }
                                else
                                {
                                    txtAffaire.Text = folderitem.GetValue("co_code").ToString();
                                    lblAffName.Text = folderitem.GetValue("co_last_name").ToString() + ' ' + folderitem.GetValue("co_first_name").ToString();
                                }
                                Globals.ThisAddIn.aff_code = txtAffaire.Text;
                                lblAffName.Visible = true;
                            }
                            else
                            {
                                Globals.ThisAddIn.searchTxt = txtAffaire.Text.Trim();
                                this.Enabled = false;
                                Search s = new Search();
                                DialogResult dr = s.ShowDialog();
                                if (dr == DialogResult.OK)
                                {
                                    txtAffaire.Text = s.code;
                                    lblAffName.Text = s.name;
                                    Globals.ThisAddIn.aff_code = txtAffaire.Text;
                                    lblAffName.Visible = true;
                                }
                                this.Enabled = true;

                            }
                        }
                    }

                    // The tree is reloaded whenever the box is not empty, including when the
                    // search dialog was cancelled over typed text.
                    if (!string.IsNullOrEmpty(txtAffaire.Text))
                    {
                        //*** get intradoc tree
                        string type = "AFF";
                        if (Globals.ThisAddIn.openEntite == "contact")
                        {
                            type = "CO";
                        }
                        GetIntradocTree(txtAffaire.Text.Trim(), type);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

        }

        /// <summary>
        /// Detaching the handler stops focus leaving the code box during closing from starting a
        /// lookup or a search dialog.
        /// </summary>
        private void SaveDocument_FormClosing(object sender, FormClosingEventArgs e)
        {
            txtAffaire.LostFocus -= txtAffaire_LostFocus;
        }

        /// <summary>
        /// Always opens the search dialog seeded with the current text, whether or not it already
        /// matches, and reloads the tree when a code is present afterwards.
        /// </summary>
        private void btnImageSeach_Click(object sender, EventArgs e)
        {
            Globals.ThisAddIn.searchTxt = txtAffaire.Text.Trim();
            this.Enabled = false;
            Search s = new Search();
            DialogResult dr = s.ShowDialog();
            if (dr == DialogResult.OK)
            {
                txtAffaire.Text = s.code;
                lblAffName.Text = s.name;
                lblAffName.Visible = true;
                Globals.ThisAddIn.aff_code = txtAffaire.Text;
            }
            this.Enabled = true;
            
            if (!string.IsNullOrEmpty(txtAffaire.Text))
            {
                //*** get intradoc tree
                string type = "AFF";
                if (Globals.ThisAddIn.openEntite == "contact")
                {
                    type = "CO";
                }
                GetIntradocTree(txtAffaire.Text.Trim(), type);
            }
        }

        /// <summary>
        /// Escape closes the form from any control; returning true stops the key from reaching the
        /// focused control.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// True when the name holds any of the characters listed below, e.g. "a:b" gives true and
        /// "Report" gives false; an empty string gives false, but IsFormInvalid already rejects an
        /// empty name.
        /// </summary>
        bool ContainsSpecialChars(string s)
        {
            string specialChars = "\"*/\\<>|:?";
            return s.IndexOfAny(specialChars.ToCharArray()) != -1;
        }
        /// <summary>
        /// The choice is kept both in a current-user registry value and in user.isPrestation, which
        /// the constructor reads to preset the checkbox.
        /// </summary>
        private void cbxIsPrestation_CheckedChanged(object sender, EventArgs e)
        {            
            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\Software\\Sample Vendor\\GED", "isPrest", cbxIsPrestation.Checked);
            Globals.ThisAddIn.user.isPrestation = cbxIsPrestation.Checked;
        }

        /// <summary>
        /// Paints node text itself so the selected folder keeps its highlight and focus rectangle
        /// even when the tree has no focus. The node's font and colour are used when set, else the
        /// tree's; other nodes are drawn on the window background.
        /// </summary>
        private void intradocTree_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            Font font = e.Node.NodeFont ?? e.Node.TreeView.Font;
            Color fore;
            fore = e.Node.ForeColor;
            if (fore == Color.Empty) fore = e.Node.TreeView.ForeColor;

            if (e.Node == e.Node.TreeView.SelectedNode)
            {
                fore = SystemColors.HighlightText;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds, fore, SystemColors.Highlight);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, font, e.Bounds, fore, TextFormatFlags.Default);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, font, e.Bounds, fore, TextFormatFlags.Default);
            }
        }

        /// <summary>
        /// Same sequence as btnSave_Click, except that the docx is uploaded with isUpdate true, so
        /// a known document's server record is updated instead of a new one being created.
        /// </summary>
        private void btnUpdateDoc_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsFormInvalid())
                {
                    MessageBox.Show("Veuillez remplir les champs du formulaire avant la sauvegarde !");
                    return;
                }

                if (ContainsSpecialChars(txtFilename.Text))
                {
                    MessageBox.Show("Caractère(s) interdit(s) dans le nom de fichier");
                    return;
                }

                // Both buttons are disabled to prevent a second click from starting another save;
                // the catch enables them again.
                btnSaveDoc.Enabled = false;
                btnUpdateDoc.Enabled = false;

                // The PDF is made first because SaveDocumentAsDoc closes the active document,
                // after which there is nothing left to export.
                if (cbxPdf.Checked)
                {
                    SaveDocumentAsPdf();
                }

                if (cbxDoc.Checked)
                {
                    SaveDocumentAsDoc(true);
                }

                // The form closes before the Prestation dialog and the reopen; those steps still
                // run in this handler.
                CloseForm();

                // The Prestation dialog opens only for the "affaire" entity.
                if (cbxIsPrestation.Checked && ddlbEntity.Text.Trim() == "affaire")
                {
                    ShowPrestationDialog();
                }

                this.OpenDocument();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                btnSaveDoc.Enabled = true;
                btnUpdateDoc.Enabled = true;
            }
        }

        /// <summary>
        /// Saves as a new server document: validate, export and upload the PDF and/or docx, close,
        /// optionally show the Prestation dialog, then reopen the stored docx. Any failure shows
        /// its message and enables the buttons again.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsFormInvalid())
                {
                    MessageBox.Show("Veuillez remplir les champs du formulaire avant la sauvegarde !");
                    return;
                }

                if (ContainsSpecialChars(txtFilename.Text))
                {
                    MessageBox.Show("Caractère(s) interdit(s) dans le nom de fichier");
                    return;
                }

                btnSaveDoc.Enabled = false;
                btnUpdateDoc.Enabled = false;

                if (cbxPdf.Checked)
                {
                    SaveDocumentAsPdf();
                }

                if (cbxDoc.Checked)
                {
                    SaveDocumentAsDoc(false);
                }

                CloseForm();

                if (cbxIsPrestation.Checked && ddlbEntity.Text.Trim() == "affaire")
                {
                    ShowPrestationDialog();
                }

                this.OpenDocument();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                btnSaveDoc.Enabled = true;
                btnUpdateDoc.Enabled = true;
            }
        }

        /// <summary>
        /// True when an entity, file name or code is missing, neither output format is ticked, or
        /// the folder tree is empty.
        /// </summary>
        private bool IsFormInvalid()
        {
            return string.IsNullOrEmpty(ddlbEntity.Text) ||
                   string.IsNullOrEmpty(txtFilename.Text) ||
                   string.IsNullOrEmpty(txtAffaire.Text) ||
                   (!cbxDoc.Checked && !cbxPdf.Checked) ||
                   intradocTree.Nodes.Count == 0;
        }

        /// <summary>
        /// Exports the active document to PDF in gedPath and uploads it as a new server document.
        /// The path is plain concatenation, so gedPath needs a trailing separator, e.g. "D:\Ged\"
        /// with "Report" gives "D:\Ged\Report.pdf".
        /// </summary>
        private void SaveDocumentAsPdf()
        {
            // The shared flag stays false until HandlePostUploadActions sets it back after a docx
            // upload, so a PDF-only save leaves it false.
            Globals.ThisAddIn.activedialogsave = false;

            string filePath = Globals.ThisAddIn.gedPath + txtFilename.Text + ".pdf";
            Microsoft.Office.Interop.Word.Document docWord = Globals.ThisAddIn.Application.ActiveDocument;
            docWord.SaveAs2(filePath,
                            Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatPDF,
                            Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                            Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                            Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                            Type.Missing, Type.Missing, Type.Missing);

            // Called with the defaults, so the PDF is always posted as a new document and no
            // post-upload actions run.
            UploadDocument(filePath);
        }

        /// <summary>
        /// Saves the active document as docx in gedPath, closes it in Word, and uploads the saved
        /// file; isUpdate is passed on to UploadDocument.
        /// </summary>
        private void SaveDocumentAsDoc(bool isUpdate = false)

        {                                                               
            try
            {
                Globals.ThisAddIn.activedialogsave = false;

                string filePath = Globals.ThisAddIn.gedPath + txtFilename.Text + ".docx";
                Microsoft.Office.Interop.Word.Document docWord = Globals.ThisAddIn.Application.ActiveDocument;
                // The seventh SaveAs2 argument is ReadOnlyRecommended, set to false; the rest keep
                // Word's defaults.
                docWord.SaveAs2(filePath,
                                Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatDocumentDefault,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                false, Type.Missing, Type.Missing, Type.Missing,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Type.Missing, Type.Missing, Type.Missing);
                // After SaveAs2 the active document is the new docx, so its FullName is the path
                // that Word actually wrote.
                filePath = Globals.ThisAddIn.Application.ActiveDocument.FullName;

                Microsoft.Office.Interop.Word.Document closeDoc = Globals.ThisAddIn.Application.ActiveDocument;
                // Closing without saving again releases Word's hold on the file before
                // UploadFileEx opens it; from here on ActiveDocument no longer refers to this
                // document.
                closeDoc.Close(false, Type.Missing, Type.Missing);

                UploadDocument(filePath, true, isUpdate);
            }
            catch (Exception)
            {
                // The caller reports the failure and keeps the dialog open.
                throw;
            }
        }

        /// <summary>
        /// Uploads a file with the form's fields as query parameters and parses the reply into
        /// responseSave. Only a docx upload with isUpdate true and a known document targets
        /// api/document/{uuid} with _method=PUT; all other uploads post to api/document. The HTTP
        /// verb sent stays POST in both cases.
        /// </summary>
        private void UploadDocument(string filepath, bool isDoc = false, bool isUpdate = false)
        {
            CookieContainer cookies = new CookieContainer();
            NameValueCollection col = GetQueryString();
            string url = Globals.ThisAddIn.smacUrl + "api/document";
            string method = "POST";

            if (isUpdate)
            {
                if (isDoc)
                {
                    if (findedDoc != null)
                    {
                        col["_method"] = "PUT";
                        url = Globals.ThisAddIn.smacUrl + "api/document/" + findedDoc.document_uuid.ToString().Trim();
                    }
                }
            }

            string html = UploadFileEx(filepath, url, "file", null, col, cookies, method);
            var result = JsonConvert.DeserializeObject<responseSave>(html);
            

            // Only the docx upload fetches the stored file's location and sets the shared flags; a
            // PDF upload's reply is parsed and otherwise ignored.
            if (isDoc)
            {
                HandlePostUploadActions(result);
            }
        }

        /// <summary>
        /// Builds the upload fields: entity, trimmed code, comment, folder path from the tree, the
        /// selected node's Code as idtecode, a fixed ntttcode of "AFF", and id_public as "1" or
        /// "0".
        /// </summary>
        private NameValueCollection GetQueryString()
        {
            NameValueCollection col = new NameValueCollection();
            col["entity"] = ddlbEntity.Text;
            col["entity_id"] = txtAffaire.Text.Trim();
            col["comment"] = txtComment.Text;
            col["id_folder"] = GetFolderPath();
            col["idtecode"] = intradocTree.SelectedNode.Name;
            col["ntttcode"] = "AFF";
            col["id_public"] = cbxPublic.Checked ? "1" : "0";
            return col;
        }


        /// <summary>
        /// Turns the selected node's path into a folder path without the document counts, ending
        /// with a backslash: "Contracts(3)\Signed" gives "Contracts\Signed\". Any text after the
        /// first "(" in a level is dropped with the count.
        /// </summary>
        private string GetFolderPath()
        {
            string folderpath = string.Empty;
            string fullpath = intradocTree.SelectedNode.FullPath;
            // FullPath joins node texts with the tree's PathSeparator, which is a backslash unless
            // changed, so the split matches it.
            string[] arrayfullpath = fullpath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string element in arrayfullpath)
            {
                string[] arrayelement = element.Split(new string[] { "(" }, StringSplitOptions.RemoveEmptyEntries);
                folderpath = folderpath + arrayelement[0] + '\\';
            }

            return folderpath;
        }

        /// <summary>
        /// Asks the server for the uploaded document's file location, records its uuid in savedDoc,
        /// sets activedialogsave back to true, and, unless saveDocBeforeClose is set, stores the
        /// URL-decoded location in docUrl. An empty decoded location leaves docUrl unchanged.
        /// </summary>
        private void HandlePostUploadActions(responseSave result)
        {
            using (WebClient webClient = new WebClient())
            {
                webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                string jsonres = webClient.DownloadString(Globals.ThisAddIn.smacUrl + "api/document/file/" + result.document_uuid.ToString());
                var resultdocUrl = JsonConvert.DeserializeObject<DocumentUrl>(jsonres);

                Globals.ThisAddIn.activedialogsave = true;
                Globals.ThisAddIn.savedDoc = result.document_uuid.ToString();

                if (!Globals.ThisAddIn.saveDocBeforeClose)
                {
                    try
                    {
                        string doc_url = HttpUtility.UrlDecode(resultdocUrl.url);
                        if (!string.IsNullOrEmpty(doc_url))
                        {
                            docUrl = doc_url;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Error getting document: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Closing from within a click handler lets the caller go on running after this returns.
        /// </summary>
        private void CloseForm()
        {
            this.Close();
        }

        /// <summary>
        /// The comment is placed in the shared field before the modal dialog opens.
        /// </summary>
        private void ShowPrestationDialog()
        {
            Prestation p = new Prestation();
            Globals.ThisAddIn.comment = txtComment.Text;
            p.ShowDialog();
        }

        private void OpenDocument()
        {
            try
            {
                // The document is reopened only when its Word copy was uploaded and
                // saveDocBeforeClose is not set, which matches the condition under which
                // HandlePostUploadActions sets docUrl. A PDF alone leaves the document open.
                if (!Globals.ThisAddIn.saveDocBeforeClose && cbxDoc.Checked)
                {
                    if (FileExistsInNetworkFolder(docUrl))
                    {
                        // The document is opened from docUrl and made visible.
                        Globals.ThisAddIn.Application.Documents.Open(docUrl, ReadOnly: false, Visible: true);
                    }
                    else
                    {
                        MessageBox.Show("The document does not exist or the network folder is not accessible.");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error opening document: " + ex.Message);
            }
        }

        // Checks, with retries, that the file exists in its network folder
        private bool FileExistsInNetworkFolder(string filePath, int maxAttempts = 3)
        {
            int attempts = 0;

            while (attempts < maxAttempts)
            {
                try
                {
                    // Get the folder path of the document
                    string folderPath = Path.GetDirectoryName(filePath);

                    // Create a DirectoryInfo object and force a refresh
                    DirectoryInfo dirInfo = new DirectoryInfo(folderPath);
                    // Refresh makes DirectoryInfo read the folder's state again before Exists is
                    // checked.
                    dirInfo.Refresh();

                    if (dirInfo.Exists)
                    {
                        // Now check if the file exists
                        if (File.Exists(filePath))
                        {
                            return true;
                        }
                    }
                }
                catch
                {
                }

                // Wait for 1 second before retrying
                Thread.Sleep(1000);
                attempts++;
            }

            // Return false if file does not exist after retries
            return false;
        }
    }
}
