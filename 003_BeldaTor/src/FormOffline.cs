/*
 * Shows a dialog saying the GED server at Globals.ThisAddIn.smacUrl cannot be reached and that
 * offline mode will be used, with a checkbox to stop this alert. The label text is filled when the
 * form loads, and the checkbox is read only when the form closes, whatever closes it.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BeldaTor
{
    public class FormOffline : Form
    {
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox chkDisable;
        private System.Windows.Forms.Label lblInfo;
        private System.ComponentModel.IContainer components = null;
        public FormOffline()
        {
            this.InitializeComponent();
        }

        private void FormOffline_Load(object sender, EventArgs e)
        {
            lblInfo.Text = "Impossible d'accéder au serveur de la GED " + Globals.ThisAddIn.smacUrl + ". Le mode hors ligne pour les addins sera activé.";
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Runs on every close, from OK or from the title bar. When the box is checked, it stores
        /// the string False as showOfflineAlertGed under a current-user registry key, creating the
        /// key if absent. An unchecked box writes nothing, and any registry error is swallowed so
        /// it cannot stop the form from closing.
        /// </summary>
        private void FormOffline_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.chkDisable.Checked)
            {
                string registryKeyPath = @"HKEY_CURRENT_USER\Software\Top System";
                string valueName = "showOfflineAlertGed";
                string value = "False";

                try
                {
                    // Écrire dans le registre
                    Registry.SetValue(registryKeyPath, valueName, value, RegistryValueKind.String);
                }
                catch (Exception)
                {
                }
            }

        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        #region Code inutile de modifier !
        /// <summary>
        /// Initialisation du controle.
        /// NE PAS toucher au code !
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.chkDisable = new System.Windows.Forms.CheckBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(587, 91);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // chkDisable
            // 
            this.chkDisable.AutoSize = true;
            this.chkDisable.Location = new System.Drawing.Point(16, 55);
            this.chkDisable.Name = "chkDisable";
            this.chkDisable.Size = new System.Drawing.Size(156, 17);
            this.chkDisable.TabIndex = 4;
            this.chkDisable.Text = "Ne plus afficher cette alerte";
            this.chkDisable.UseVisualStyleBackColor = true;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(13, 27);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(0, 13);
            this.lblInfo.TabIndex = 3;
            // 
            // FormOffline
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(674, 140);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.chkDisable);
            this.Controls.Add(this.lblInfo);
            this.Name = "FormOffline";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Mode Hors Ligne";
            this.FormClosing += (object sender, FormClosingEventArgs e) => this.FormOffline_FormClosing(sender, e);
            this.Load += (object sender, EventArgs e) => this.FormOffline_Load(sender, e);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
