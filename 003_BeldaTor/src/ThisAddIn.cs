using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace BeldaTor
{
    /// <summary>
    /// The add-in as Excel loads it: its settings, the shared state of the dialogs and the ribbon
    /// actions.
    /// </summary>
    public partial class ThisAddIn
    {
        public Excel.Application Application;
        public string token = String.Empty;
        public string smacUrl = String.Empty;
        public string openEntite = String.Empty;
        public string searchTxt = String.Empty;
        public string aff_code = String.Empty;
        public string comment = String.Empty;
        public string gedPath = String.Empty;
        public string savedDoc = String.Empty;
        public List<Document> docs = new List<Document>();
        public User user = new User();
        public bool saveDocBeforeClose = false;
        public bool activeDialogSave = false;

        /// <summary>
        /// Reads the settings from the key SaveDocument writes isPrest to, loads the user from the
        /// store and warns when the configured database server cannot be reached.
        /// </summary>
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            string registryKeyPath = "HKEY_CURRENT_USER\\Software\\Top System\\GED";
            smacUrl = (string)Registry.GetValue(registryKeyPath, "smacUrl", null) ?? "http://localhost:8080/";
            token = (string)Registry.GetValue(registryKeyPath, "token", null) ?? String.Empty;
            string configFile = (string)Registry.GetValue(registryKeyPath, "configFile", null) ?? String.Empty;

            gedPath = Path.Combine(Path.GetTempPath(), "GED") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(gedPath);

            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers.Add("x-token", token);
                    user = JsonConvert.DeserializeObject<User>(client.DownloadString(smacUrl + "api/miridor/user"));
                }
            }
            catch (WebException)
            {
                user = new User();
            }
            object isPrest = Registry.GetValue(registryKeyPath, "isPrest", null);
            if (isPrest != null)
            {
                user.isPrestation = Convert.ToBoolean(isPrest);
            }

            try
            {
                ConfigParser config = new ConfigParser(configFile);
                if ((string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\Top System", "showOfflineAlertGed", null) != "False" && !config.IsServerAvailable())
                {
                    new FormOffline().ShowDialog();
                }
            }
            catch (FileNotFoundException)
            {
            }
        }

        protected Office.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new MiridorRuban();
        }

        public void OnAction(Office.IRibbonControl control)
        {
            switch (control.Id)
            {
                case "save":
                    docs = SearchDocuments();
                    new SaveDocument().ShowDialog();
                    break;
                case "help":
                    Process.Start(new Help(control.Tag).getUrlHelp(user));
                    break;
            }
        }

        /// <summary>
        /// All stored documents, as OpenDocument asks for them with empty criteria.
        /// </summary>
        private List<Document> SearchDocuments()
        {
            NameValueCollection criteria = new NameValueCollection { { "entity", "" }, { "entity_id", "" }, { "fulltext", "" } };
            using (WebClient client = new WebClient())
            {
                client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                client.Headers.Add("x-token", token);
                byte[] response = client.UploadValues(smacUrl + "api/document/search", "POST", criteria);
                return JsonConvert.DeserializeObject<List<Document>>(System.Text.Encoding.UTF8.GetString(response));
            }
        }
    }

    internal static class Globals
    {
        internal static ThisAddIn ThisAddIn { get; set; }
    }
}
