/*
 * Saves the active Excel workbook to the document server and links it to a business record, either
 * an "affaire" or a "contact". The constructor reads the workbook's built-in and custom properties
 * and resolves the linked record over HTTP. It also checks whether the workbook matches an entry
 * in the add-in's list of known documents, then loads the server's folder tree for that record.
 * The two save handlers export a PDF and/or save the workbook under gedPath, post each file as
 * multipart data with its metadata in the query string, then reopen the stored copy and can open
 * the prestation dialog. The token, base URL, selected entity and several flags live in
 * Globals.ThisAddIn, shared with other forms.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Web;
using System.Windows.Forms;

namespace BeldaTor
{
    public partial class SaveDocument : Form
    {
        /// <summary>
        /// Holds the known document whose document_uuid matches the workbook's "document-uuid"
        /// custom property, or null when the workbook is new. It decides whether the update button
        /// is shown, whether the tree selection moves to the document's current folder, and whether
        /// the update handler sends "_method=PUT" to the document's own URL.
        /// </summary>
        Document findedDoc;

        public SaveDocument()
        {
            InitializeComponent();
            // These two texts are the only entity values the other handlers test for. "affaire"
            // selects the AFF tree and the optional prestation step; "contact" selects the contact
            // endpoints.
            ddlbEntity.Items.Add("affaire");
            ddlbEntity.Items.Add("contact");

            // Cleared on every opening so that a comment left by an earlier save does not reach
            // the prestation dialog.
            Globals.ThisAddIn.comment = String.Empty;

            // A previously opened entity is reused, except an empty one or "tarif", which have no
            // item in the list; both fall back to "affaire".
            if (Globals.ThisAddIn.openEntite.Trim() != String.Empty && Globals.ThisAddIn.openEntite.Trim() != "tarif")
            {
                // On a drop-down list, assigning Text selects the matching item and can raise
                // SelectedIndexChanged. That handler clears the code field and rewrites
                // openEntite, so the entity has to be set before the code fields are filled below.
                ddlbEntity.Text = Globals.ThisAddIn.openEntite.Trim();
            }
            else
            {
                ddlbEntity.Text = "affaire";
            }
            // The default document name is today's date in year-month-day form, so names sort by
            // date.
            txtFilename.Text = DateTime.Now.ToString("yyyy-MM-dd");
            string doc_uuid = String.Empty;
            // Read through dynamic because the property collection is a COM object. Its "Comments"
            // value prefills the comment box.
            dynamic sumInfo = Globals.ThisAddIn.Application.ActiveWorkbook.BuiltinDocumentProperties;
            txtComment.Text = sumInfo["Comments"].Value;
            dynamic customInfo = Globals.ThisAddIn.Application.ActiveWorkbook.CustomDocumentProperties;
            // Every custom property is scanned. "document-uuid" identifies an already stored
            // document, and "affCode" names the linked affaire.
            foreach (DocumentProperty prop in customInfo)
            {
                if (prop.Name == "document-uuid")
                {
                    doc_uuid = prop.Value;
                }
                if (prop.Name == "affCode")
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Headers.Add("x-token", Globals.ThisAddIn.token);
                        // The code is appended to the affaire endpoint with the session token in
                        // the x-token header. The server answers with a JSON array. An empty array
                        // leaves the fields unchanged, and otherwise only the first record is
                        // used.
                        var data = client.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/affaire/" + prop.Value.ToString());
                        var datastring = System.Text.Encoding.UTF8.GetString(data);
                        List<Affaire> affaire = JsonConvert.DeserializeObject<List<Affaire>>(datastring);
                        if (affaire.Count>0)
                        {
                            txtAffaire.Text = affaire[0].aff_code;
                            lblAffName.Text = affaire[0].aff_name;
                            lblAffName.Visible = true;
                            Globals.ThisAddIn.aff_code = txtAffaire.Text;
                        }
                    }
                }
            }
            // Default state for a new document: only the main button is shown, labelled as a plain
            // save.
            btnUpdateDoc.Visible = false;
            btnSaveDoc.Text = "Enregister";

            // Find returns the first entry with the same document_uuid, or null, which keeps the
            // form in new-document mode.
            if (Globals.ThisAddIn.docs.Count!=0)
            {
                findedDoc = Globals.ThisAddIn.docs.Find(item => item.document_uuid == doc_uuid);
                if (findedDoc != null)
                {
                    // The stored entity replaces the preselected one. This can clear the code
                    // field through the selection handler, so the code is fetched again from the
                    // document's entity_id below.
                    ddlbEntity.Text = findedDoc.entity;
                    // récupérer l'affaire en base

                    using (WebClient client = new WebClient())
                    {
                        // Affaire and contact ids are looked up on different endpoints and shown
                        // differently. A contact's label is its last name followed by its first
                        // name.
                        if (ddlbEntity.Text.Trim() == "affaire")
                        {
                            client.Headers.Add("x-token", Globals.ThisAddIn.token);
                            var data = client.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/affaire/" + findedDoc.entity_id.Trim());
                            var datastring = System.Text.Encoding.UTF8.GetString(data);
                            List<Affaire> affaire = JsonConvert.DeserializeObject<List<Affaire>>(datastring);
                            if (affaire.Count > 0)
                            {
                                txtAffaire.Text = affaire[0].aff_code;
                                lblAffName.Text = affaire[0].aff_name;
                                lblAffName.Visible = true;
                                Globals.ThisAddIn.aff_code = txtAffaire.Text;
                            }
                        }
                        else
                        {
                            client.Headers.Add("x-token", Globals.ThisAddIn.token);
                            var data = client.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/contact/" + findedDoc.entity_id.Trim());
                            var datastring = System.Text.Encoding.UTF8.GetString(data);
                            List<Contact> contacts = JsonConvert.DeserializeObject<List<Contact>>(datastring);
                            if (contacts.Count > 0)
                            {
                                txtAffaire.Text = contacts[0].co_code;
                                lblAffName.Text = contacts[0].co_last_name + " " + contacts[0].co_first_name;
                                lblAffName.Visible = true;
                            }
                        }
                    }

                    txtComment.Text = findedDoc.comment;
                    // The extension is stripped because both save paths add or choose their own
                    // extension.
                    txtFilename.Text = Path.GetFileNameWithoutExtension(findedDoc.filename);
                    // Set after both branches, so aff_code also holds a contact code when the
                    // document belongs to a contact.
                    Globals.ThisAddIn.aff_code = txtAffaire.Text.Trim();
                    // In edit mode "Enregistrer" updates the existing document, and the main
                    // button is relabelled to store a separate copy.
                    btnUpdateDoc.Visible = true;
                    btnUpdateDoc.Text = "Enregistrer";
                    btnSaveDoc.Text = "Enregister copie";
                }
            }
            // Assigning Checked raises CheckedChanged when the value differs, which writes the
            // same value back to the registry and to the user object.
            cbxIsPrestation.Checked = Globals.ThisAddIn.user.isPrestation;

            if (!String.IsNullOrEmpty(txtAffaire.Text))
            {
                // The tree type follows openEntite, which the entity handler keeps in step with
                // the drop-down: "CO" for contacts, "AFF" otherwise.
                string typeIntradoc = "AFF";
                if (Globals.ThisAddIn.openEntite == "contact")
                {
                    typeIntradoc = "CO";
                }
                GetIntradocTree(txtAffaire.Text.Trim(), typeIntradoc);
            }
        }

        private void SaveDocument_Load(object sender, EventArgs e)
        {
            // A fixed dialog with no maximize or minimize button keeps the absolute layout from
            // the designer intact.
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // HideSelection off and owner-drawn text keep the chosen folder highlighted by
            // intradocTree_DrawNode even while focus is in the other fields.
            intradocTree.HideSelection = false;
            intradocTree.DrawMode = TreeViewDrawMode.OwnerDrawText;

            toolTip1.SetToolTip(btnSaveDoc, "Enregister un nouveau document");
            toolTip2.SetToolTip(btnUpdateDoc, "Enregister le document");
        }

        /// <summary>
        /// Saves a new document every time, even in edit mode, where this button is labelled as a
        /// copy. The PDF branch runs before the xlsx branch because the xlsx branch closes the
        /// workbook.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e) 
        {
            try
            {
                // Every field must be filled, at least one format checked and a tree loaded. The
                // selected node is not checked here; if none is selected, the exception from
                // SelectedNode is caught below and shown.
                if (String.IsNullOrEmpty(ddlbEntity.Text) || String.IsNullOrEmpty(txtFilename.Text) || String.IsNullOrEmpty(txtAffaire.Text) || (!cbxXls.Checked && !cbxPdf.Checked) || intradocTree.Nodes.Count==0)
                {
                    MessageBox.Show("Veuillez remplir les données du formulaire avant la sauvegarde");
                }
                else
                {
                    // The name becomes part of a local file path, so characters not allowed in
                    // Windows file names are refused first.
                    if (!ContainsSpecialChars(txtFilename.Text))
                    {
                        // Both buttons stay disabled until the form closes. Only the catch block
                        // re-enables them, so a failed save can be retried.
                        btnSaveDoc.Enabled = false;
                        btnUpdateDoc.Enabled = false;
                        #region "Save PDF"

                        if (cbxPdf.Checked)
                        {
                            // Cleared before the export and the upload. Only the end of the xlsx
                            // branch sets it back to true.
                            Globals.ThisAddIn.activeDialogSave = false;
                            //Enregistrer en PDF
                            var path = Globals.ThisAddIn.gedPath + txtFilename.Text + ".pdf";
                            // gedPath is concatenated with no separator, so it must end with one.
                            // The PDF is written there before it is uploaded.
                            Globals.ThisAddIn.Application.ActiveWorkbook.ExportAsFixedFormat(Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypePDF, path);
                            var cookies = new CookieContainer();
                            var querystring = new NameValueCollection();

                            querystring["entity"] = ddlbEntity.Text;
                            querystring["entity_id"] = txtAffaire.Text.Trim();
                            querystring["comment"] = txtComment.Text;

                            string folder = String.Empty;
                            // Node texts carry a document count such as "(3)", which must not
                            // appear in the folder path. For example, "Contrats(3)\Signés(1)"
                            // splits into "Contrats(3)" and "Signés(1)", each is cut at "(", and
                            // the result is "Contrats\Signés\". A label that contains its own "("
                            // is cut there as well.
                            if (intradocTree.SelectedNode.FullPath.Contains("("))
                            {
                                var paths = intradocTree.SelectedNode.FullPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach(var sspath in paths)
                                {
                                    var temppaths = sspath.Split(new string[] { "(" }, StringSplitOptions.RemoveEmptyEntries);
                                    folder += temppaths[0] + "\\";
                                }
                            }
                            else
                            {
                                // Without counts the tree path is used as is, with the trailing
                                // separator the other branch also produces.
                                folder = intradocTree.SelectedNode.FullPath + "\\";
                            }
                            querystring["id_folder"] = folder;
                            // The node's Name holds the tree entry's "Code", whereas its Text
                            // holds the displayed label.
                            querystring["idtecode"] = intradocTree.SelectedNode.Name;
                            // A fixed value, sent the same way for affaires and contacts.
                            querystring["ntttcode"] = "AFF";
                            querystring["id_public"] = cbxPublic.Checked ? "1" : "0";
                            string Method = "POST";
                            string Url = Globals.ThisAddIn.smacUrl + "api/document";



                            // A null content type makes UploadFileEx send
                            // application/octet-stream. The cookie container starts empty, and the
                            // token travels in a header.
                            string result = UploadFileEx(path, Url, "file", null, querystring, cookies, Method);
                            responseSave response = JsonConvert.DeserializeObject<responseSave>(result);
                        }
                        #endregion

                        #region "Save Xls"
                        if (cbxXls.Checked)
                        {
                            //Enregistrer en XLSX
                            Globals.ThisAddIn.activeDialogSave = false;
                            // The name has no extension, and the workbook is saved in place under
                            // gedPath, so the open workbook now points at that file.
                            Globals.ThisAddIn.Application.ActiveWorkbook.SaveAs(Globals.ThisAddIn.gedPath + txtFilename.Text, AccessMode: XlSaveAsAccessMode.xlNoChange);
                            var cookies = new CookieContainer();
                            var querystring = new NameValueCollection();

                            querystring["entity"] = ddlbEntity.Text;
                            querystring["entity_id"] = txtAffaire.Text.Trim();
                            querystring["comment"] = txtComment.Text;

                            //idfolder
                            string folder = String.Empty;
                            if (intradocTree.SelectedNode.FullPath.Contains("("))
                            {
                                var paths = intradocTree.SelectedNode.FullPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (var sspath in paths)
                                {
                                    var temppaths = sspath.Split(new string[] { "(" }, StringSplitOptions.RemoveEmptyEntries);
                                    folder += temppaths[0] + "\\";
                                }
                            }
                            else
                            {
                                folder = intradocTree.SelectedNode.FullPath + "\\";
                            }
                            querystring["id_folder"] = folder;
                            // idtecode
                            querystring["idtecode"] = intradocTree.SelectedNode.Name;
                            // ntttcode
                            querystring["ntttcode"] = "AFF";
                            querystring["id_public"] = cbxPublic.Checked? "1": "0";

                            string Method = "POST";
                            string Url = Globals.ThisAddIn.smacUrl + "api/document";

                            // FullName is read after SaveAs so that the upload uses the path Excel
                            // actually wrote, extension included.
                            string uploadfile = Globals.ThisAddIn.Application.ActiveWorkbook.FullName;
                            // Closing the workbook releases Excel's hold on the file before
                            // UploadFileEx opens it for reading.
                            Globals.ThisAddIn.Application.ActiveWorkbook.Close();

                            string result = UploadFileEx(uploadfile, Url, "file", null, querystring, cookies, Method);
                            responseSave response = JsonConvert.DeserializeObject<responseSave>(result);

                            WebClient client = new WebClient();
                            client.Headers.Add("x-token", Globals.ThisAddIn.token);
                            // The upload's response gives the new document's uuid, which is used
                            // to ask the server for the URL of the stored file.
                            string data = client.DownloadString(Globals.ThisAddIn.smacUrl + "api/document/file/" + response.document_uuid);                            

                            DocumentUrl doc = JsonConvert.DeserializeObject<DocumentUrl>(data);

                            // The stored uuid is published to the add-in before the save flag is
                            // set back to true.
                            Globals.ThisAddIn.savedDoc = response.document_uuid.ToString();
                            Globals.ThisAddIn.activeDialogSave = true;

                            if (!Globals.ThisAddIn.saveDocBeforeClose)
                            {
                                // The URL arrives encoded and is decoded before Excel opens it, so
                                // the user goes on working in the stored copy. When
                                // saveDocBeforeClose is set, nothing is reopened.
                                Globals.ThisAddIn.Application.Workbooks.Open(HttpUtility.UrlDecode(doc.url));                                
                            }
                        }

            #endregion
                        // The form closes first. The prestation dialog, when requested, opens
                        // afterwards and only for affaires, with the comment handed over through
                        // the shared comment field.
                        Close();
                        if (cbxIsPrestation.Checked && ddlbEntity.Text.Trim() == "affaire")
                        {
                            Prestation prestationForm = new Prestation();
                            Globals.ThisAddIn.comment = txtComment.Text;
                            prestationForm.ShowDialog();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Caractère(s) interdit(s) dans le nom de fichier");
                    }
                }
            }catch(Exception err)
            {
                // Any failure, whether an export, a network error, a server error status or a
                // missing node, is shown as its message. The buttons are enabled again so the user
                // can retry.
                MessageBox.Show(err.Message); btnSaveDoc.Enabled = true;
                btnUpdateDoc.Enabled = true;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Upload Files using HttpWebRequest and multi-part encoding.
        /// </summary>
        /// <param name="url">Full Url to the remote form</param>
        /// <param name="uploadfile">
        /// fully qualified filename of the file to be
        /// uploaded to the server
        /// </param>
        /// <param name="fileFormName">
        /// Name of the file part of the POST
        /// operation passed to the server
        /// </param>
        /// <param name="contenttype">
        /// MIME contentype of the file or null
        /// </param>
        /// <param name="querystring">
        /// Any additional POST form values that
        /// need to be passed to the server
        /// in Name value pairs.
        /// Note: do not UrlEncode values!
        /// </param>
        /// <param name="cookies">Any cookies that need to be passed along</param>
        private static string UploadFileEx(string uploadfile, string url,
            string fileFormName, string contenttype,
            NameValueCollection querystring, CookieContainer cookies, string Method)
        {
            // Null or empty arguments fall back to defaults, so callers may pass null for the
            // content type.
            if (fileFormName == null ||
                fileFormName.Length == 0)
                fileFormName = "file";

            if (contenttype == null ||
                contenttype.Length == 0)
                contenttype = "application/octet-stream";

            // Every metadata value goes into the URL query, not into the multipart body. A null
            // value becomes empty, and the string keeps a trailing "&". For example, entity
            // "affaire" and comment "a b" give "?entity=affaire&comment=a%20b&".
            string querystringdata = "?";
            if (querystring != null)
            {
                foreach (string item in querystring.Keys)
                {
                    querystringdata += item + "=" + Uri.EscapeDataString(querystring.Get(item) ?? String.Empty) + "&";
                }
            }

            Uri Url = new Uri(url + querystringdata);

            // The boundary is the current tick count in hexadecimal behind ten dashes, which makes
            // it unlikely to occur inside the file bytes.
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");

            HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(Url);
            webrequest.CookieContainer = cookies;
            // The server reads the parts by the boundary given here, so the same string must open
            // the header part and the trailer.
            webrequest.ContentType = "multipart/form-data; boundary=" + boundary;
            // The verb comes from the caller. Both save handlers pass POST, and an update is
            // signalled by the "_method" query value instead.
            webrequest.Method = Method;


            // Uploads authenticate with the same x-token header as the WebClient calls.
            webrequest.Headers.Add("x-token", Globals.ThisAddIn.token);

            // Build the post data for a file upload
            StringBuilder sb = new StringBuilder();
            sb.Append("--");
            sb.Append(boundary);
            sb.Append("\r\n");
            sb.Append("Content-Disposition: form-data; name=\"");
            sb.Append(fileFormName);
            sb.Append("\"; filename=\"");
            // Only the file name travels, not the local folder. The header is encoded as UTF-8, so
            // accented names take more bytes than characters.
            sb.Append(Path.GetFileName(uploadfile));
            sb.Append("\"");
            sb.Append("\r\n");
            sb.Append("Content-Type: ");
            sb.Append(contenttype);
            sb.Append("\r\n");
            sb.Append("\r\n");

            string postHeader = sb.ToString();

            // The length must be counted in bytes, not characters, because ContentLength below has
            // to match exactly what is written.
            byte[] postHeaderBytes =
                System.Text.Encoding.UTF8.GetBytes(postHeader);

            // Build the trailing boundary string as a byte array
            // ensuring the boundary appears on a line by itself
            byte[] boundaryBytes =
                   System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

            using (FileStream fileStream = new FileStream(uploadfile,
                       FileMode.Open, FileAccess.Read))
            {
                // ContentLength is the header bytes plus the file size plus the trailer. If the
                // bytes written differ from this sum, the request fails. For example, a 120-byte
                // header, a 10,000-byte file and a 44-byte trailer give 10,164.
                long length = postHeaderBytes.Length + fileStream.Length +
                                                       boundaryBytes.Length;
                webrequest.ContentLength = length;

                // With ContentLength set before this call, the body is sent as it is written
                // rather than held in memory first.
                Stream requestStream = webrequest.GetRequestStream();

                // Write out our post header
                requestStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);

                // Write out the file contents
                byte[] buffer = new Byte[Math.Min(4096, (int)fileStream.Length)];
                int bytesRead = 0;
                // With a 4096-byte buffer, a 10,000-byte file is read in parts of 4096, 4096 and
                // 1808. For an empty file the buffer has length zero, Read returns 0 at once and
                // only the header and trailer are sent.
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    requestStream.Write(buffer, 0, bytesRead);

                // Write out the trailing boundary
                requestStream.Write(boundaryBytes, 0, boundaryBytes.Length);
                // The request stream must be closed before GetResponse. A server error status
                // makes GetResponse throw WebException, which reaches the caller's catch block.
                requestStream.Close();
                // The response body is returned as the raw string, and the callers parse it as
                // JSON.
                // Disposed so that the connection is freed for the next request.
                using (WebResponse response = webrequest.GetResponse())
                {
                    Stream s = response.GetResponseStream();
                    StreamReader sr = new StreamReader(s);

                    // The whole body is read as text, and each caller deserializes it into a
                    // responseSave.
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Rebuilds the folder tree for a code and a type ("AFF" or "CO"), then selects a folder.
        /// Each call clears the tree first, so repeated lookups do not duplicate nodes.
        /// </summary>
        private void GetIntradocTree(string affcode, string type)
        {
            intradocTree.Nodes.Clear();
            using (WebClient client = new WebClient())
            {
                client.Headers.Add("x-token", Globals.ThisAddIn.token);
                // The code and type are path segments of the tree endpoint. The JSON answer holds
                // the root folders in a "tree" array.
                var data = client.DownloadData(Globals.ThisAddIn.smacUrl + "api/document/tree/" + affcode + "/" + type);
                var datastring = System.Text.Encoding.UTF8.GetString(data);

                JObject o = JObject.Parse(datastring);

                foreach (JToken jitem in o.GetValue("tree"))
                {
                    JObject item = (JObject)jitem;
                    var nbDoc = item.GetValue("NbDoc").ToString();

                    TreeNode node = new TreeNode();
                    node.Name = item.GetValue("Code").ToString();
                    // The node's Name holds the folder code, used for lookups and for idtecode. A
                    // non-zero "NbDoc" is appended to the label, for example "Plans" with "2"
                    // becomes "Plans(2)", while "0" leaves the label bare.
                    node.Text = item.GetValue("Lib").ToString() + (nbDoc != "0" ? "(" + nbDoc + ")" : "");
                    intradocTree.Nodes.Add(node);
                    // Each root is added to the tree before addtree runs, because addtree finds
                    // the parent node by its code.
                    addtree(item);
                }
                intradocTree.EndUpdate();
                // Sort orders the nodes by their label text at each level, and ExpandAll opens all
                // of them so a nested selection is visible.
                intradocTree.Sort();
                intradocTree.ExpandAll();
               
               
                // Any failure in choosing the default folder, including a code the tree does not
                // contain, falls back to the first root. With no roots, nothing is selected.
                try
                {
                    getDefaultTreeAff(affcode.Trim());
                }
                catch(Exception)
                {
                    if (intradocTree.Nodes.Count>0)
                    {
                        intradocTree.SelectedNode = intradocTree.Nodes[0];
                    }
                }
                
            }
        }

        /// <summary>
        /// Selects the server's default xlsx folder for the code. For a known document it then
        /// moves the selection to the document's current folder, so the document's own folder wins
        /// when both exist.
        /// </summary>
        private void getDefaultTreeAff(string affcode)
        {
            using (WebClient client = new WebClient())
            {
                client.Headers.Add("x-token", Globals.ThisAddIn.token);
                // The endpoint always asks for the AFF default for xlsx, whatever the selected
                // entity. The answer is plain text holding a folder code.
                var data = client.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/getdefaulttree/AFF/" + affcode.Trim() + "/xlsx");
                var datastring = System.Text.Encoding.UTF8.GetString(data);
                if(!String.IsNullOrEmpty(datastring))
                {
                    // Find searches every level by node Name. When no node has the code, First
                    // throws and GetIntradocTree falls back to the first root.
                    intradocTree.SelectedNode = intradocTree.Nodes.Find(datastring.Trim(), true).First();
                }
                else
                {
                    // An empty answer selects the first root. If the tree is empty this throws,
                    // and the caller's catch handles it.
                    intradocTree.SelectedNode = intradocTree.Nodes[0];
                }
            }
            if (findedDoc!=null)
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers.Add("x-token", Globals.ThisAddIn.token);
                    var data = client.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/document/" + findedDoc.document_uuid);
                    var datastring = System.Text.Encoding.UTF8.GetString(data);
                    JObject document = JObject.Parse(datastring);
                    // "idte_Code" is the code of the folder in which the server keeps this
                    // document, matched against node Names like the default code.
                    var code = document.GetValue("idte_Code").ToString();
                    intradocTree.SelectedNode = intradocTree.Nodes.Find(code, true).First();
                }
            }
        }

        /// <summary>
        /// Adds the children of one JSON tree entry under the node that has the entry's code, then
        /// descends into each child. Entries without a "children" key add nothing.
        /// </summary>
        private void addtree(JObject item)
        {
            if(item.GetValue("children")!=null)
            {
                foreach (JToken jchild in item.GetValue("children"))
                {
                    JObject child = (JObject)jchild;
                    var nbDoc = child.GetValue("NbDoc").ToString();

                    TreeNode node = new TreeNode();
                    node.Name = child.GetValue("Code").ToString();
                    // The label is built the same way as for roots, with the count suffix only
                    // when "NbDoc" is not "0".
                    node.Text = child.GetValue("Lib").ToString() + (nbDoc!="0" ? "("+nbDoc+")":"");
                    // The parent is looked up across the whole tree by its code, so codes must be
                    // unique. With duplicates, every child lands under the first match.
                    intradocTree.Nodes.Find(item.GetValue("Code").ToString(), true).First().Nodes.Add(node);
                    if (child.GetValue("children") != null)
                    {
                        // The child node is already in the tree at this point, so the recursive
                        // call can find it as a parent.
                        addtree(child);
                    }
                }
            }
        }

        private void ddlbEntity_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the label changes with the entity. Unknown text keeps the generic "Valeur"
            // label.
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
            // A code belonging to the other entity kind would be meaningless, so the code and the
            // displayed name are cleared.
            txtAffaire.Text = String.Empty;
            lblAffName.Text = String.Empty;
            lblAffName.Visible = false;
            // openEntite drives the AFF or CO tree type in every later reload and is also reused
            // when the form next opens.
            Globals.ThisAddIn.openEntite = ddlbEntity.Text.Trim();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // Process.Start with a URL hands it to the shell, which opens it in the default
            // browser.
            System.Diagnostics.Process.Start("http://ws.vendor.example/");
        }

        private void SaveDocument_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detached so that focus leaving the field while the form closes does not start a
            // lookup or open the search form.
            txtAffaire.LostFocus -= txtAffaire_LostFocus;
        }

        /// <summary>
        /// Resolves the typed code when focus leaves the field. Moving to Cancel, Save or the
        /// search button skips this and the tree reload, so those actions are not interrupted by a
        /// dialog and keep the chosen folder. An empty field or an unknown code opens the search
        /// form. A known code is normalised to the server's value. The tree is reloaded whenever a
        /// code results. A failed request is shown in a message.
        /// </summary>
        private void txtAffaire_LostFocus(object sender, EventArgs e)
        {
            if (!btnCancel.ContainsFocus && !btnSaveDoc.ContainsFocus && !btnImageSeach.ContainsFocus)
            {
                try
                {
                    if (String.IsNullOrEmpty(txtAffaire.Text.Trim()))
                    {
                        // The current text is placed in the shared searchTxt field before the
                        // search form is created. The main form stays disabled while the dialog is
                        // open.
                        Globals.ThisAddIn.searchTxt = txtAffaire.Text.Trim();
                        this.Enabled = false;
                        Search searchForm = new Search();
                        DialogResult res = searchForm.ShowDialog();
                        if (res == DialogResult.OK)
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
                        // The code is appended to the affaire or contact endpoint as typed, and
                        // the server answers with a JSON array of matching records.
                        var searchUrl = Globals.ThisAddIn.smacUrl + "api/miridor/affaire/" + txtAffaire.Text;
                        if (ddlbEntity.Text.Trim() == "contact")
                        {
                            searchUrl = Globals.ThisAddIn.smacUrl + "api/miridor/contact/" + txtAffaire.Text;
                        }
                        using (WebClient client = new WebClient())
                        {
                            client.Headers.Add("x-token", Globals.ThisAddIn.token);
                            var data = client.DownloadData(searchUrl);
                            var datastring = System.Text.Encoding.UTF8.GetString(data);
                            JArray o = JArray.Parse(datastring);
                            if (o.Count > 0)
                            {
                                // Only the first record is used. It replaces the typed text with
                                // the server's code and fills the label, a contact's label being
                                // its last and first name.
                                JObject rec = (JObject)o[0];
                                if (ddlbEntity.Text.Trim() == "affaire")
                                {
                                    txtAffaire.Text = rec.GetValue("aff_code").ToString();
                                    lblAffName.Text = rec.GetValue("aff_name").ToString();
                                }
                                else
                                {
                                    txtAffaire.Text = rec.GetValue("co_code").ToString();
                                    lblAffName.Text = rec.GetValue("co_last_name").ToString() +" "+ rec.GetValue("co_first_name").ToString();
                                }
                                Globals.ThisAddIn.aff_code = txtAffaire.Text;
                                lblAffName.Visible = true;
                            }
                            else
                            {
                                Globals.ThisAddIn.searchTxt = txtAffaire.Text.Trim();
                                this.Enabled = false;
                                Search searchForm = new Search();
                                DialogResult res = searchForm.ShowDialog();
                                if (res == DialogResult.OK)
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
                    // Reached after every branch. A cancelled search with an empty field skips the
                    // reload and keeps the current tree.
                    if (!String.IsNullOrEmpty(txtAffaire.Text))
                    {
                        string typeIntradoc = "AFF";
                        if (Globals.ThisAddIn.openEntite == "contact")
                        {
                            typeIntradoc = "CO";
                        }
                        GetIntradocTree(txtAffaire.Text.Trim(), typeIntradoc);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Opens the search form with whatever is typed, even an empty field. The tree is reloaded
        /// whenever the field holds a code, including after a cancel.
        /// </summary>
        private void btnImageSeach_Click(object sender, EventArgs e)
        {
            Globals.ThisAddIn.searchTxt = txtAffaire.Text.Trim();
            this.Enabled = false;
            Search searchForm = new Search();
            DialogResult res = searchForm.ShowDialog();
            if (res == DialogResult.OK)
            {
                txtAffaire.Text = searchForm.code;
                lblAffName.Text = searchForm.name;
                lblAffName.Visible = true;
                Globals.ThisAddIn.aff_code = txtAffaire.Text;
            }
            this.Enabled = true;

            if (!String.IsNullOrEmpty(txtAffaire.Text))
            {
                string typeIntradoc = "AFF";
                if (Globals.ThisAddIn.openEntite == "contact")
                {
                    typeIntradoc = "CO";
                }
                GetIntradocTree(txtAffaire.Text.Trim(), typeIntradoc);
            }
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks Escape as handled, so no control receives it. The form closes
            // as with the Annuler button.
            if (keyData == Keys.Escape)
            {
                this.Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Same steps and checks as btnSave_Click, except the xlsx upload. For a known document it
        /// goes to that document's URL with "_method=PUT", so the stored document is replaced
        /// instead of copied. The PDF, if checked, is still posted as a new document.
        /// </summary>
        private void btnUpdateDoc_Click(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(ddlbEntity.Text) || String.IsNullOrEmpty(txtFilename.Text) || String.IsNullOrEmpty(txtAffaire.Text) || (!cbxXls.Checked && !cbxPdf.Checked) || intradocTree.Nodes.Count == 0)
                {
                    MessageBox.Show("Veuillez remplir les données du formulaire avant la sauvegarde");
                }
                else
                {
                    if (!ContainsSpecialChars(txtFilename.Text))
                    {
                        btnSaveDoc.Enabled = false;
                        btnUpdateDoc.Enabled = false;
                        #region "Save PDF"

                        if (cbxPdf.Checked)
                        {
                            Globals.ThisAddIn.activeDialogSave = false;
                            //Enregistrer en PDF
                            var path = Globals.ThisAddIn.gedPath + txtFilename.Text + ".pdf";
                            Globals.ThisAddIn.Application.ActiveWorkbook.ExportAsFixedFormat(Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypePDF, path);
                            var cookies = new CookieContainer();
                            var querystring = new NameValueCollection();

                            querystring["entity"] = ddlbEntity.Text;
                            querystring["entity_id"] = txtAffaire.Text.Trim();
                            querystring["comment"] = txtComment.Text;

                            string folder = String.Empty;
                            if (intradocTree.SelectedNode.FullPath.Contains("("))
                            {
                                var paths = intradocTree.SelectedNode.FullPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (var sspath in paths)
                                {
                                    var temppaths = sspath.Split(new string[] { "(" }, StringSplitOptions.RemoveEmptyEntries);
                                    folder += temppaths[0] + "\\";
                                }
                            }
                            else
                            {
                                folder = intradocTree.SelectedNode.FullPath + "\\";
                            }
                            querystring["id_folder"] = folder;
                            querystring["idtecode"] = intradocTree.SelectedNode.Name;
                            querystring["ntttcode"] = "AFF";
                            querystring["id_public"] = cbxPublic.Checked ? "1" : "0";
                            string Method = "POST";
                            string Url = Globals.ThisAddIn.smacUrl + "api/document";



                            string result = UploadFileEx(path, Url, "file", null, querystring, cookies, Method);
                            responseSave response = JsonConvert.DeserializeObject<responseSave>(result);
                        }
                        #endregion

                        #region "Save Xls"
                        if (cbxXls.Checked)
                        {
                            //Enregistrer en XLSX
                            Globals.ThisAddIn.activeDialogSave = false;
                            Globals.ThisAddIn.Application.ActiveWorkbook.SaveAs(Globals.ThisAddIn.gedPath + txtFilename.Text, AccessMode: XlSaveAsAccessMode.xlNoChange);
                            var cookies = new CookieContainer();
                            var querystring = new NameValueCollection();

                            querystring["entity"] = ddlbEntity.Text;
                            querystring["entity_id"] = txtAffaire.Text.Trim();
                            querystring["comment"] = txtComment.Text;

                            //idfolder
                            string folder = String.Empty;
                            if (intradocTree.SelectedNode.FullPath.Contains("("))
                            {
                                var paths = intradocTree.SelectedNode.FullPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (var sspath in paths)
                                {
                                    var temppaths = sspath.Split(new string[] { "(" }, StringSplitOptions.RemoveEmptyEntries);
                                    folder += temppaths[0] + "\\";
                                }
                            }
                            else
                            {
                                folder = intradocTree.SelectedNode.FullPath + "\\";
                            }
                            querystring["id_folder"] = folder;
                            // idtecode
                            querystring["idtecode"] = intradocTree.SelectedNode.Name;
                            // ntttcode
                            querystring["ntttcode"] = "AFF";
                            querystring["id_public"] = cbxPublic.Checked ? "1" : "0";

                            string Method = "POST";
                            string Url = Globals.ThisAddIn.smacUrl + "api/document";

                            string uploadfile = Globals.ThisAddIn.Application.ActiveWorkbook.FullName;

                            // The verb stays POST, and the override travels as the "_method" query
                            // value. The response is read the same way as for a new document.
                            if (findedDoc != null)
                            {
                                querystring["_method"] = "PUT";
                                Url = Globals.ThisAddIn.smacUrl + "api/document/" + findedDoc.document_uuid.ToString().Trim();
                            }

                            // The workbook closes only after FullName has been read, for the same
                            // file-release reason as in the save handler.
                            Globals.ThisAddIn.Application.ActiveWorkbook.Close();

                            string result = UploadFileEx(uploadfile, Url, "file", null, querystring, cookies, Method);
                            responseSave response = JsonConvert.DeserializeObject<responseSave>(result);

                            WebClient client = new WebClient();
                            client.Headers.Add("x-token", Globals.ThisAddIn.token);
                            string data = client.DownloadString(Globals.ThisAddIn.smacUrl + "api/document/file/" + response.document_uuid);

                            DocumentUrl doc = JsonConvert.DeserializeObject<DocumentUrl>(data);
                            
                            // The uuid comes from the server's response, so for an update it is
                            // expected to be the document's existing uuid.
                            Globals.ThisAddIn.savedDoc = response.document_uuid.ToString();
                            Globals.ThisAddIn.activeDialogSave = true;

                            if (!Globals.ThisAddIn.saveDocBeforeClose)
                            {
                                Globals.ThisAddIn.Application.Workbooks.Open(HttpUtility.UrlDecode(doc.url));
                            }
                        }

                        #endregion
                        Close();
                        if (cbxIsPrestation.Checked && ddlbEntity.Text.Trim() == "affaire")
                        {
                            Prestation prestationForm = new Prestation();
                            Globals.ThisAddIn.comment = txtComment.Text;
                            prestationForm.ShowDialog();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Caractère(s) interdit(s) dans le nom de fichier");
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                btnSaveDoc.Enabled = true;
                btnUpdateDoc.Enabled = true;
            }
        }

        /// <summary>
        /// Tests for any character that a Windows file name cannot hold. For example, "devis:v2"
        /// finds ':' at index 5 and returns true, while an empty string returns false.
        /// </summary>
        private bool ContainsSpecialChars(string s)
        {
            string specialChars = "\"*/\\<>|:?";
            return s.IndexOfAny(specialChars.ToCharArray()) != -1;
        }

        private void cbxIsPrestation_CheckedChanged(object sender, EventArgs e)
        {
            // Registry.SetValue creates the key under the current user when it is missing. The
            // choice is kept both there and in the shared user object the constructor reads from.
            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\Software\\Top System\\GED", "isPrest", cbxIsPrestation.Checked);
            Globals.ThisAddIn.user.isPrestation = cbxIsPrestation.Checked;
        }

        private void intradocTree_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Nodes without their own font or color inherit the tree's, because the owner-draw
            // path does not apply those defaults itself.
            Font nodeFont = e.Node.NodeFont ?? e.Node.TreeView.Font;
            Color foreColor = e.Node.ForeColor;
            if (foreColor == Color.Empty) foreColor = e.Node.TreeView.ForeColor;
            // The selected node is painted with the system highlight even when the tree is not
            // focused, which the default drawing would not do.
            if (e.Node == e.Node.TreeView.SelectedNode)
            {
                foreColor = SystemColors.HighlightText;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds, foreColor, SystemColors.Highlight);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, nodeFont, e.Bounds, foreColor, TextFormatFlags.GlyphOverhangPadding);
            }
            else
            {
                // Other nodes get the window background first, so no earlier highlight is left
                // behind when the selection moves.
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, nodeFont, e.Bounds, foreColor, TextFormatFlags.GlyphOverhangPadding);
            }
        }
    }
}
