/*
 * Lets the user record entries for the current case (client, collaborator, date, tariff, pricing
 * method, quantity, amount, memo and two Y/N flags) through a remote HTTP API, and lists and
 * deletes saved lines in a grid. Load fills the client, collaborator and pricing-method lists,
 * then execFormPrest posts the whole form with the name of the field that changed and rewrites the
 * controls from the Prest object the server returns, kept in prest. The firstLoad flag must be
 * true whenever code sets controls in bulk, because each change handler otherwise posts again.
 * Adding saves from prest, deleting removes the line held in preCode, and both reload the grid
 * through getPrestLines.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Collections.Specialized;

namespace BeldaTor
{
    public partial class Prestation : Form
    {
        /// <summary>
        /// Last form state returned by the server. Handlers compare against it to skip posting
        /// unchanged values, and btnAdd_Click and getPrestLines take their keys from it, so
        /// execFormPrest must have set it before either runs.
        /// </summary>
        public Prest prest;
        /// <summary>
        /// While true, every change handler returns without calling the server; it is set around
        /// programmatic control updates so they are not sent back as user edits.
        /// </summary>
        private bool firstLoad = false;
        /// <summary>
        /// Code of the grid line that btnDelete_Click removes; taken from the first cell of the
        /// first row after each reload, or of the row last clicked.
        /// </summary>
        private string preCode = string.Empty;

        public Prestation()
        {
            InitializeComponent();
        }

        private void Prestation_Load(object sender, EventArgs e)
        {
            // Suppress the change handlers while the lists and default values are filled below.
            firstLoad = true;
            
            dataGridPrest.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The client list comes first because no entry can be built without at least one
            // client for the case.
            getClients();
            if (ddlbClient.Items.Count > 0)
            {
                // The lists are filled before execFormPrest, whose answer is matched against their
                // items to set the selections; a value with no matching item leaves that list
                // without a selection.
                getCollabos();
                getMethodeTarifs();
                // Defaults sent with the init request: one unit, amount 0 and today's date.
                txtNbrUnit.Text = "1";
                txtAmount.Text = "0";
                dtpDate.Value = DateTime.Now;
                // Asks the server for the initial state; this sets prest, which getPrestLines
                // needs for its keys.
                execFormPrest("init");
                getPrestLines();
                // The comment held by the add-in is written while handlers are still suppressed,
                // so it is not posted now.
                txtComment.Text = Globals.ThisAddIn.comment;
                firstLoad = false;

            }
            else
            {
                // With no client the form closes right after loading.
                MessageBox.Show("Votre fichier a bien été sauvegardé. Mais vous ne pouvez pas entrer de prestation, car aucun client n'a été assigné à cette affaire.");
                Close();
            }
        }

        /// <summary>
        /// Execution du formulaire de prestation, renvoi un objet fiche prestation
        /// </summary>
        /// <param name="itemChanged">Nom de la variable ou clé obligatoire ayant changé</param>
        private void execFormPrest(string itemChanged)
        {
            // Every call sends the full form, not only the changed field; itemChanged tells the
            // server which field triggered the request.
            NameValueCollection nameValueCollection = new NameValueCollection();
            nameValueCollection.Add("mode", "");
            nameValueCollection.Add("itemChanged", itemChanged);
            nameValueCollection.Add("sysDep", Globals.ThisAddIn.user.sys_Dep);
            nameValueCollection.Add("sysYear", Globals.ThisAddIn.user.sys_Year);
            nameValueCollection.Add("affCode", Globals.ThisAddIn.aff_code);
            // SelectedItem is read through dynamic because the lists hold Contact, Collabo and
            // MethodTarif objects; with no selection an empty code is sent.
            nameValueCollection.Add("coCode", ddlbClient.SelectedItem != null ? ((dynamic)ddlbClient.SelectedItem).key : "");
            // With no collaborator selected, the signed-in user's own trimmed code is sent
            // instead.
            nameValueCollection.Add("colCode", ddlbCollabo.SelectedItem != null ? ((dynamic)ddlbCollabo.SelectedItem).col_code : Globals.ThisAddIn.user.col_Code.Trim());
            // The date is always sent as year-month-day, independent of the current culture.
            nameValueCollection.Add("preDate", dtpDate.Value.ToString("yyyy-MM-dd"));
            nameValueCollection.Add("tarCode", txtPrest.Text);
            nameValueCollection.Add("MethodTarif", ddlbPrestMethodes.SelectedItem != null ? ((dynamic)ddlbPrestMethodes.SelectedItem).dd_code : "" );
            nameValueCollection.Add("preTarif", txtNumTarif.Text);
            // Check boxes travel as Y or N.
            nameValueCollection.Add("preUrgent", cbxUrgent.Checked ? "Y" : "N");
            nameValueCollection.Add("preQty", txtNbrUnit.Text);
            nameValueCollection.Add("preAmount", txtAmount.Text);
            nameValueCollection.Add("preMemo", txtComment.Text);
            nameValueCollection.Add("preToBill", cbxFact.Checked ? "Y" : "N");

            // A failed request or answer is shown here instead of escaping the handler that called
            // this, so the form stays usable and the caller goes on.
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    webClient.Headers.Add("x-token", Globals.ThisAddIn.token);

                    // The JSON answer replaces prest before any control is updated, so handlers
                    // fired by the updates below compare against the new values and do not post
                    // them again.
                    byte[] response =
                        webClient.UploadValues(Globals.ThisAddIn.smacUrl + "api/miridor/formExecPres", "POST", nameValueCollection);
                    string responseInString = System.Text.Encoding.UTF8.GetString(response);
                    prest = JsonConvert.DeserializeObject<Prest>(responseInString);

                    // Lookup client and keep the index
                    ddlbClient.SelectedIndex = ddlbClient.FindStringExact(prest.co_code.Trim());
                    lblCoFull.Text = prest.co_Full;

                    // FindIndex returns -1 when no collaborator code matches, which clears the
                    // selection.
                    ddlbCollabo.SelectedIndex = ddlbCollabo.Items.Cast<Collabo>().ToList().FindIndex(collabo => collabo.col_code.Trim() == prest.col_Code.Trim());
                    // Convert.ToDateTime reads the server date with the current culture; a value
                    // it cannot read throws into the catch below.
                    dtpDate.Value = Convert.ToDateTime(prest.pre_Date.Trim());

                    //Tarif
                    txtPrest.Text = prest.tar_Code.Trim();
                    lblTarName.Text = prest.tar_Name;

                    //Lookup Method tarif
                    foreach (var methodTarif in ddlbPrestMethodes.Items.Cast<MethodTarif>())
                    {
                        // Method codes are compared trimmed; with no match the previous selection
                        // stays as it was.
                        if (methodTarif.dd_code.Trim() == prest.pre_Method_Tarif.Trim())
                        {
                            ddlbPrestMethodes.SelectedItem = methodTarif;
                            break;
                        }
                    }

                    // tar type
                    lblTarType.Text = prest.tar_Unit != null ? prest.tar_Unit.Trim() : "";
                    // The unit label stays hidden until the first server answer.
                    lblTarType.Visible = true;
                    // The pricing method can be changed only when the server sends a lock value of
                    // "0"; null or any other value disables the list.
                    ddlbPrestMethodes.Enabled =
                        prest.pre_Method_Tarif_Lock != null && prest.pre_Method_Tarif_Lock.Trim() == "0";



                    // Writing a different tariff number raises txtNumTarif_TextChanged, which
                    // posts again unless firstLoad is set.
                    txtNumTarif.Text = prest.pre_Tarif;
                    // Any value other than Y leaves the box unchecked.
                    cbxUrgent.Checked = prest.pre_Urgent == "Y" ? true : false;
                    // The server sends quantity and amount with "." as the decimal point, and they are
                    // shown and sent back with it whatever the current culture. A null or non-numeric
                    // value throws here.
                    txtNbrUnit.Text = decimal
                        .Parse(prest.pre_Qty,
                            new System.Globalization.NumberFormatInfo {NumberDecimalSeparator = "."}).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // Same conversion as the quantity, e.g. "12.50" is shown as 12.50 in any
                    // culture; a changed amount text also raises txtAmount_TextChanged.
                    txtAmount.Text = decimal
                        .Parse(prest.pre_Amount,
                            new System.Globalization.NumberFormatInfo {NumberDecimalSeparator = "."}).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    cbxFact.Checked = prest.pre_to_Bill == "Y" ? true : false;



                }
            }
            catch (Exception exception)
            {
                // Network, JSON and parse errors end here; controls already updated keep their new
                // values and prest may already hold the new answer.
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Liste des clients
        /// </summary>
        private void getClients()
        {
            // Refills the client list from scratch for the current case. Each item's key and
            // display text are the trimmed client code, which is what FindStringExact in execFormPrest
            // matches.
            using (WebClient webClient = new WebClient())
            {
                ddlbClient.Items.Clear();
                webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                // The case code from the add-in selects which clients are returned; errors are not
                // caught here and pass to Prestation_Load.
                byte[] response =
                    webClient.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/clients/" + Globals.ThisAddIn.aff_code);
                string responseInString = System.Text.Encoding.UTF8.GetString(response);
                var clients = JsonConvert.DeserializeObject<List<Contact>>(responseInString);
                foreach (var client in clients)
                {
                    client.key = client.co_code.Trim();
                    client.co_display = client.co_code.Trim();
                    // The member names are the same on each pass; they make the list show
                    // co_display and use key as its value.
                    ddlbClient.ValueMember = "key";
                    ddlbClient.DisplayMember = "co_display";
                    ddlbClient.Items.Add(client);
                }
            }

        }

        /// <summary>
        /// Liste des collaborateurs
        /// </summary>
        private void getCollabos()
        {
            using (WebClient webClient = new WebClient())
            {
                // Cleared first so a reload does not duplicate items.
                ddlbCollabo.Items.Clear();
                webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                byte[] response =
                    webClient.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/collabos");
                string responseInString = System.Text.Encoding.UTF8.GetString(response);
                var collabos = JsonConvert.DeserializeObject<List<Collabo>>(responseInString);
                foreach (var collabo in collabos)
                {
                    // Items show col_name; execFormPrest reads col_code from the selected item.
                    ddlbCollabo.ValueMember = "col_code";
                    ddlbCollabo.DisplayMember = "col_name";
                    ddlbCollabo.Items.Add(collabo);
                }
            }

        }

        /// <summary>
        /// Methode de tarification
        /// </summary>
        public void getMethodeTarifs()
        {
            using (WebClient webClient = new WebClient())
            {
                // Cleared first so a reload does not duplicate items.
                ddlbPrestMethodes.Items.Clear();
                webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                // The user's col_Lg value, lower-cased, is appended to the URL.
                byte[] response =
                    webClient.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/methodesTarifs/" + Globals.ThisAddIn.user.col_Lg.ToLower());
                string responseInString = System.Text.Encoding.UTF8.GetString(response);
                var methodTarifs = JsonConvert.DeserializeObject<List<MethodTarif>>(responseInString);
                
                foreach (var methodTar in methodTarifs)
                {
                    // Items show dd_label; dd_code is what execFormPrest sends and matches against
                    // the server answer.
                    ddlbPrestMethodes.ValueMember = "dd_code";
                    ddlbPrestMethodes.DisplayMember = "dd_label";
                    ddlbPrestMethodes.Items.Add(methodTar);
                }
            }
        }

        private void ddlbClient_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (firstLoad == false)
            {
                // The comparison with prest skips the post when execFormPrest itself has just
                // selected the client the server returned, so the update does not loop.
                if (ddlbClient.SelectedItem != null && prest.co_code.Trim() != ((dynamic)ddlbClient.SelectedItem).key.Trim())
                {
                    execFormPrest("co_Code");
                }
            }
        }

        private void ddlbCollabo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (firstLoad == false)
            {

                // Same guard as for clients, on the trimmed collaborator code.
                if (ddlbCollabo.SelectedItem != null && prest.col_Code.Trim() != ((dynamic)ddlbCollabo.SelectedItem).col_code.Trim())
                {
                    execFormPrest("col_Code");

                }
            }
        }

        private void dtpDate_ValueChanged(object sender, EventArgs e)
        {
            if (firstLoad == false)
            {
                // No comparison here: any date change posts, including one made by execFormPrest
                // when the server date differs from the picker.
                execFormPrest("pre_Date");
            }
        }

        private void ddlbPrestMethodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (firstLoad == false)
            {

                // Posts only when the chosen method differs from the one in prest, so the
                // selection made by execFormPrest is not sent back.
                if (prest.pre_Method_Tarif.Trim() != ((dynamic)ddlbPrestMethodes.SelectedItem).dd_code.Trim())
                {
                    execFormPrest("pre_Method_Tarif");

                }
            }
        }

        /// <summary>
        /// The quantity is sent once when the field is left rather than on each keystroke.
        /// </summary>
        private void txtNbrUnit_LostFocus(object sender, EventArgs e)
        {
            if (firstLoad == false)
            {
                // The answer from this post also rewrites the amount field with the server's
                // pre_Amount.
                execFormPrest("pre_Qty");
            }
        }

        private void txtAmount_TextChanged(object sender, EventArgs e)
        {
            if (firstLoad == false)
            {
                // Fires on each keystroke, so every character typed posts the whole form once.
                execFormPrest("pre_Amount");
            }
        }

        private void txtComment_TextChanged(object sender, EventArgs e)
        {
            if (firstLoad == false)
            {
                // Each keystroke posts the form; the memo returned is never written back into this
                // box.
                execFormPrest("pre_Memo");
            }
        }

        private void cbxUrgent_CheckedChanged(object sender, EventArgs e)
        {
            if (firstLoad == false)
            {
                // Toggling the box posts at once.
                execFormPrest("pre_Urgent");
            }
        }

        private void cbxFact_CheckedChanged(object sender, EventArgs e)
        {
            if (firstLoad == false)
            {
                // Toggling the box posts at once.
                execFormPrest("pre_to_Bill");
            }
        }

        private void txtNumTarif_TextChanged(object sender, EventArgs e)
        {
            if (firstLoad == false)
            {
                // Each keystroke posts; execFormPrest then writes the server's pre_Tarif back,
                // which raises this handler again only if the text differs.
                execFormPrest("pre_Tarif");
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // A tariff code is required before anything else is checked.
                if (string.IsNullOrEmpty(txtPrest.Text) == false)
                {
                    // The quantity is parsed with "." as decimal separator; 0 is refused, and text
                    // that does not parse, such as an empty box, throws into the catch below.
                    if (decimal
                        .Parse(txtNbrUnit.Text,
                            new System.Globalization.NumberFormatInfo {NumberDecimalSeparator = "."}) == 0)
                    {
                        MessageBox.Show("La saisie du nombre d'unités est obligatoire");
                    }
                    else
                    {
                        NameValueCollection nameValueCollection = new NameValueCollection();
                        // Apart from the date and the two check boxes, the saved values come from
                        // prest, the server's last answer, so they reflect the last edit that was
                        // posted.
                        nameValueCollection.Add("sysDep", prest.sys_Dep.Trim());
                        nameValueCollection.Add("sysYear", prest.sys_Year.Trim());
                        nameValueCollection.Add("affCode", prest.aff_Code.Trim());
                        nameValueCollection.Add("coCode", prest.co_code.Trim());
                        nameValueCollection.Add("colCode", prest.col_Code.Trim());
                        nameValueCollection.Add("preDate", dtpDate.Value.ToString("yyyy-MM-dd"));
                        nameValueCollection.Add("tarCode", prest.tar_Code.Trim());
                        nameValueCollection.Add("preTarif", prest.pre_Tarif.Trim());
                        nameValueCollection.Add("preUrgent", cbxUrgent.Checked ? "Y" : "N");
                        // Urgency is sent twice: preUrgent from the check box and preUrgency from
                        // prest.
                        nameValueCollection.Add("preUrgency", prest.pre_Urgent.Trim());
                        nameValueCollection.Add("preQty", prest.pre_Qty.Trim());
                        nameValueCollection.Add("preAmount", prest.pre_Amount.Trim());
                        nameValueCollection.Add("preMemo", prest.pre_Memo.Trim());
                        nameValueCollection.Add("preToBill", cbxFact.Checked ? "Y" : "N");
                        nameValueCollection.Add("preMethodTarif", prest.pre_Method_Tarif.Trim());
                        using (WebClient webClient = new WebClient())
                        {
                            webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                            webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                            // The response body is not inspected. A failing request surfaces
                            // only as a WebException, caught below.
                            webClient.UploadValues(Globals.ThisAddIn.smacUrl + "api/miridor/savePrest", "POST",
                                    nameValueCollection);
                        }

                        // Reload the grid; its first line becomes the delete target.
                        getPrestLines();
                        // Handlers are suppressed while quantity and amount are reset, then the
                        // server is asked for a fresh state built on those defaults.
                        firstLoad = true;
                        txtNbrUnit.Text = "1";
                        txtAmount.Text = "0";
                        execFormPrest("pre_Qty");
                        // The tariff fields are cleared after execFormPrest has written the
                        // server's tariff into them, so the next entry starts blank.
                        txtPrest.Text = string.Empty;
                        lblTarName.Text = string.Empty;
                        firstLoad = false;
                    }
                }
                else
                {
                    MessageBox.Show("La saisie d'une presation est obligatoire");
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        private void getPrestLines()
        {
            // Lines are filtered by the case, client and collaborator held in prest, so prest must
            // already be set; Lg comes from the user.
            NameValueCollection postData = new NameValueCollection()
            {
                {"affCode", prest.aff_Code.Trim()},
                {"coCode", prest.co_code.Trim()},
                {"colCode", prest.col_Code.Trim()},
                {"Lg", Globals.ThisAddIn.user.col_Lg.Trim()}
            };
            dataGridPrest.Rows.Clear();

            using (WebClient webClient = new WebClient())
            {
                webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                byte[] response =
                    webClient.UploadValues(Globals.ThisAddIn.smacUrl + "api/miridor/prestLines", "POST", postData);
                string responseInString = System.Text.Encoding.UTF8.GetString(response);
                // The answer is a JSON array of objects whose keys are the grid's column titles;
                // each object must carry every key read below.
                var jArray = JArray.Parse(responseInString);
                dataGridPrest.Rows.Clear();

                foreach (var item in jArray)
                {
                    JObject rss = (JObject)item;
                    // The date is read with the current culture and shown in its short date form.
                    DateTime date = Convert.ToDateTime(rss.GetValue("Date").ToString());

                    // Values are added in the order of the grid's ten columns, with the line code
                    // first.
                    dataGridPrest.Rows.Add(rss.GetValue("Code").ToString(), rss.GetValue("Affaire").ToString(),
                        rss.GetValue("Client").ToString(), date.ToShortDateString(), rss.GetValue("à Facturer").ToString(),
                        rss.GetValue("Tarif").ToString(),
                        rss.GetValue("Urgent").ToString(), rss.GetValue("Quantité").ToString(),
                        rss.GetValue("Total").ToString(), rss.GetValue("Memo").ToString());       
                }

                // After each reload the first line is selected and becomes the delete target; with
                // no lines the delete button is disabled, while preCode keeps its last value.
                if (dataGridPrest.Rows.Count > 0)
                {
                    dataGridPrest.Rows[0].Selected = true;
                    preCode = dataGridPrest.Rows[0].Cells[0].Value.ToString();
                    btnDelete.Enabled = true;
                }
                else
                {
                    btnDelete.Enabled = false;
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Nothing is sent while no line has been chosen since the form opened.
            if (preCode.Trim() != string.Empty)
            {
                try
                {
                    NameValueCollection nameValueCollection = new NameValueCollection();
                    nameValueCollection.Add("preCode", preCode.Trim());
                    using (WebClient webClient = new WebClient())
                    {
                        webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        webClient.Headers.Add("x-token", Globals.ThisAddIn.token);

                        // The response body is not read; after a successful call the grid reloads
                        // and its first line becomes the next target.
                        webClient.UploadValues(Globals.ThisAddIn.smacUrl + "api/miridor/deletePrest", "POST",
                                nameValueCollection);
                        getPrestLines();
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message);
                }

            }
            
        }

        /// <summary>
        /// RowIndex is -1 for a header click, which must not change preCode.
        /// </summary>
        private void dataGridPrest_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                // Column 0 holds the line code; clicking any cell of a row makes that line the
                // delete target.
                preCode = dataGridPrest.Rows[e.RowIndex].Cells[0].Value.ToString();
                btnDelete.Enabled = true;
            }
        }

        /// <summary>
        /// Inactivation du focus Lost
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Prestation_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Detaches the handler so focus leaving the tariff box while the form closes does not
            // start a lookup.
            txtPrest.LostFocus -= txtPrest_LostFocus;
        }

        private void txtPrest_LostFocus(object sender, EventArgs e)
        {
            // No lookup when focus went to one of these three buttons, so clicking Add, Delete or
            // the search button runs that button without a lookup first.
            if (btnDelete.ContainsFocus == false &&
                btnAdd.ContainsFocus == false &&
                btnImageSeach.ContainsFocus == false)
                
            {
                if (firstLoad == false)
                {
                    // Sets the entity kind and starting text on the add-in before any Search
                    // dialog is opened.
                    Globals.ThisAddIn.openEntite = "tarif";
                    Globals.ThisAddIn.searchTxt = txtPrest.Text;
                    // The form is disabled while a dialog or request is open, so no other control
                    // changes the entry meanwhile. It is re-enabled at the end of this block, also
                    // when a request fails.
                    this.Enabled = false;
                    
                    try
                    {
                        // An empty code opens the search dialog straight away.
                        if (String.IsNullOrEmpty(txtPrest.Text))
                        {
                            Search searchForm = new Search();
                            DialogResult dialogResult = searchForm.ShowDialog();
                            if (dialogResult == DialogResult.OK)
                            {
                                txtPrest.Text = searchForm.code;
                                lblTarName.Text = searchForm.name;
                                if (firstLoad == false)
                                {
                                    if (prest.tar_Code.Trim() != txtPrest.Text.Trim()) 
                                    {
                                        execFormPrest("tar_Code");
                                    }
                                }
                                // Written again because execFormPrest has just replaced the label
                                // with prest.tar_Name.
                                lblTarName.Text = searchForm.name;
                            }
                        }
                        else
                        {
                            using (WebClient webClient = new WebClient())
                            {
                                webClient.Headers.Add("x-token", Globals.ThisAddIn.token);
                                // The typed text is appended to the URL path as entered.
                                byte[] response =
                                    webClient.DownloadData(Globals.ThisAddIn.smacUrl + "api/miridor/tarif/" +
                                                           txtPrest.Text);
                                string responseInString = System.Text.Encoding.UTF8.GetString(response);
                                var tarifs = JsonConvert.DeserializeObject<List<Tarif>>(responseInString);
                                // The first tariff returned is used, and its stored code replaces
                                // the text as typed.
                                if (tarifs.Count > 0)
                                {
                                    txtPrest.Text = tarifs[0].tar_code;
                                    lblTarName.Text = tarifs[0].tar_name;
                                    if (prest.tar_Code.Trim() != txtPrest.Text.Trim()) 
                                    {
                                        execFormPrest("tar_Code");
                                    }
                                    // Written again because execFormPrest may have replaced the
                                    // label with prest.tar_Name.
                                    lblTarName.Text = tarifs[0].tar_name;
                                }
                                else
                                {
                                    // No tariff matched the text, so the user picks one in the
                                    // search dialog.
                                    Search searchForm = new Search();
                                    DialogResult dialogResult = searchForm.ShowDialog();
                                    if (dialogResult == DialogResult.OK)
                                    {
                                        txtPrest.Text = searchForm.code;
                                        lblTarName.Text = searchForm.name;
                                        if (firstLoad == false)
                                        {
                                            if (prest.tar_Code.Trim() != txtPrest.Text.Trim()) 
                                            {
                                                execFormPrest("tar_Code");
                                            }
                                        }
                                        lblTarName.Text = searchForm.name;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message);
                    }

                    this.Enabled = true;
                }
            }
            
        }

        private void btnImageSeach_Click(object sender, EventArgs e)
        {
            // Suppresses change handlers while the dialog result is applied; execFormPrest is
            // still called directly when the tariff changes.
            firstLoad = true;
            Globals.ThisAddIn.openEntite = "tarif";
            Globals.ThisAddIn.searchTxt = txtPrest.Text;
            // The form stays disabled while the modal dialog is open and is re-enabled whatever
            // the dialog returns.
            this.Enabled = false;
            Search searchForm = new Search();
            DialogResult dialogResult = searchForm.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                txtPrest.Text = searchForm.code;
                lblTarName.Text = searchForm.name;
                if (prest.tar_Code.Trim() != txtPrest.Text.Trim()) 
                {
                    execFormPrest("tar_Code");
                }

                lblTarName.Text = searchForm.name;
            }
            this.Enabled = true;
            firstLoad = false;
        }

        /// <summary>
        /// Escape button
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape closes the form from any control; returning true keeps the key from reaching
            // the focused control.
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Pour ne taper que des nombres
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtNbrUnit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and control keys such as Backspace get through, so no decimal point or
            // minus sign can be typed into the quantity.
            if (!Char.IsControl(e.KeyChar)
                && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void txtAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same filter for the amount; a decimal amount can still arrive from the server
            // through execFormPrest.
            if (!Char.IsControl(e.KeyChar)
                && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }
    }
}
