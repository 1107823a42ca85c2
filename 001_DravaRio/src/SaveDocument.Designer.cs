namespace DravaRio
{
    partial class SaveDocument
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveDocument));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSaveDoc = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblEntityId = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ddlbEntity = new System.Windows.Forms.ComboBox();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.intradocTree = new System.Windows.Forms.TreeView();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxPdf = new System.Windows.Forms.CheckBox();
            this.cbxDoc = new System.Windows.Forms.CheckBox();
            this.cbxPublic = new System.Windows.Forms.CheckBox();
            this.btnImageSeach = new System.Windows.Forms.Button();
            this.lblAffName = new System.Windows.Forms.Label();
            this.txtAffaire = new System.Windows.Forms.TextBox();
            this.txtFilename = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbxIsPrestation = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnUpdateDoc = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(401, 504);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(104, 38);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Annuler";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSaveDoc
            // 
            this.btnSaveDoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveDoc.Location = new System.Drawing.Point(619, 504);
            this.btnSaveDoc.Name = "btnSaveDoc";
            this.btnSaveDoc.Size = new System.Drawing.Size(142, 38);
            this.btnSaveDoc.TabIndex = 4;
            this.btnSaveDoc.Text = "Enregistrer copie";
            this.btnSaveDoc.UseVisualStyleBackColor = true;
            this.btnSaveDoc.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 20);
            this.label1.TabIndex = 7;
            this.label1.Text = "Catégorie";
            // 
            // lblEntityId
            // 
            this.lblEntityId.AutoSize = true;
            this.lblEntityId.Location = new System.Drawing.Point(12, 79);
            this.lblEntityId.Name = "lblEntityId";
            this.lblEntityId.Size = new System.Drawing.Size(55, 20);
            this.lblEntityId.TabIndex = 8;
            this.lblEntityId.Text = "Valeur";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(2, 193);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 20);
            this.label2.TabIndex = 9;
            this.label2.Text = "Commentaire";
            // 
            // ddlbEntity
            // 
            this.ddlbEntity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlbEntity.FormattingEnabled = true;
            this.ddlbEntity.Location = new System.Drawing.Point(132, 36);
            this.ddlbEntity.Name = "ddlbEntity";
            this.ddlbEntity.Size = new System.Drawing.Size(358, 28);
            this.ddlbEntity.TabIndex = 1;
            this.ddlbEntity.SelectedIndexChanged += new System.EventHandler(this.ddlbEntity_SelectedIndexChanged);
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(6, 216);
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(474, 68);
            this.txtComment.TabIndex = 4;
            // 
            // intradocTree
            // 
            this.intradocTree.Location = new System.Drawing.Point(6, 32);
            this.intradocTree.Name = "intradocTree";
            this.intradocTree.Size = new System.Drawing.Size(260, 522);
            this.intradocTree.TabIndex = 0;
            this.intradocTree.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.intradocTree_DrawNode);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(513, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(302, 33);
            this.label5.TabIndex = 10;
            this.label5.Text = "Enregistrement GED";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxPdf);
            this.groupBox1.Controls.Add(this.cbxDoc);
            this.groupBox1.Controls.Add(this.cbxPublic);
            this.groupBox1.Controls.Add(this.btnImageSeach);
            this.groupBox1.Controls.Add(this.lblAffName);
            this.groupBox1.Controls.Add(this.txtAffaire);
            this.groupBox1.Controls.Add(this.txtFilename);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbxIsPrestation);
            this.groupBox1.Controls.Add(this.txtComment);
            this.groupBox1.Controls.Add(this.ddlbEntity);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.lblEntityId);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(319, 55);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(496, 396);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Informations Document";
            // 
            // cbxPdf
            // 
            this.cbxPdf.AutoSize = true;
            this.cbxPdf.Location = new System.Drawing.Point(242, 290);
            this.cbxPdf.Name = "cbxPdf";
            this.cbxPdf.Size = new System.Drawing.Size(52, 24);
            this.cbxPdf.TabIndex = 12;
            this.cbxPdf.Text = "Pdf";
            this.cbxPdf.UseVisualStyleBackColor = true;
            // 
            // cbxDoc
            // 
            this.cbxDoc.AutoSize = true;
            this.cbxDoc.Checked = true;
            this.cbxDoc.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxDoc.Location = new System.Drawing.Point(6, 290);
            this.cbxDoc.Name = "cbxDoc";
            this.cbxDoc.Size = new System.Drawing.Size(64, 24);
            this.cbxDoc.TabIndex = 11;
            this.cbxDoc.Text = "Docx";
            this.cbxDoc.UseVisualStyleBackColor = true;
            // 
            // cbxPublic
            // 
            this.cbxPublic.AutoSize = true;
            this.cbxPublic.Location = new System.Drawing.Point(6, 319);
            this.cbxPublic.Name = "cbxPublic";
            this.cbxPublic.Size = new System.Drawing.Size(70, 24);
            this.cbxPublic.TabIndex = 5;
            this.cbxPublic.Text = "Public";
            this.cbxPublic.UseVisualStyleBackColor = true;
            // 
            // btnImageSeach
            // 
            this.btnImageSeach.Image = global::DravaRio.Properties.Resources.ico_search;
            this.btnImageSeach.Location = new System.Drawing.Point(454, 70);
            this.btnImageSeach.Name = "btnImageSeach";
            this.btnImageSeach.Size = new System.Drawing.Size(39, 38);
            this.btnImageSeach.TabIndex = 7;
            this.btnImageSeach.UseVisualStyleBackColor = true;
            this.btnImageSeach.Click += new System.EventHandler(this.btnImageSeach_Click);
            // 
            // lblAffName
            // 
            this.lblAffName.AutoSize = true;
            this.lblAffName.Location = new System.Drawing.Point(140, 111);
            this.lblAffName.Name = "lblAffName";
            this.lblAffName.Size = new System.Drawing.Size(0, 20);
            this.lblAffName.TabIndex = 0;
            this.lblAffName.Visible = false;
            // 
            // txtAffaire
            // 
            this.txtAffaire.Location = new System.Drawing.Point(132, 79);
            this.txtAffaire.Name = "txtAffaire";
            this.txtAffaire.Size = new System.Drawing.Size(320, 26);
            this.txtAffaire.TabIndex = 2;
            this.txtAffaire.LostFocus += new System.EventHandler(this.txtAffaire_LostFocus);
            // 
            // txtFilename
            // 
            this.txtFilename.Location = new System.Drawing.Point(6, 164);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.Size = new System.Drawing.Size(474, 26);
            this.txtFilename.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 141);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(117, 20);
            this.label3.TabIndex = 10;
            this.label3.Text = "Nom document";
            // 
            // cbxIsPrestation
            // 
            this.cbxIsPrestation.AutoSize = true;
            this.cbxIsPrestation.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxIsPrestation.Location = new System.Drawing.Point(6, 349);
            this.cbxIsPrestation.Name = "cbxIsPrestation";
            this.cbxIsPrestation.Size = new System.Drawing.Size(350, 24);
            this.cbxIsPrestation.TabIndex = 6;
            this.cbxIsPrestation.Text = "Saisie d\'une prestation après l\'enregistrement";
            this.cbxIsPrestation.UseVisualStyleBackColor = true;
            this.cbxIsPrestation.CheckedChanged += new System.EventHandler(this.cbxIsPrestation_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.intradocTree);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(24, 55);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(272, 560);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Arborescence";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(777, 504);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // btnUpdateDoc
            // 
            this.btnUpdateDoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpdateDoc.Location = new System.Drawing.Point(511, 504);
            this.btnUpdateDoc.Name = "btnUpdateDoc";
            this.btnUpdateDoc.Size = new System.Drawing.Size(102, 38);
            this.btnUpdateDoc.TabIndex = 3;
            this.btnUpdateDoc.Text = "Enregistrer";
            this.btnUpdateDoc.UseVisualStyleBackColor = true;
            this.btnUpdateDoc.Visible = false;
            this.btnUpdateDoc.Click += new System.EventHandler(this.btnUpdateDoc_Click);
            // 
            // SaveDocument
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(837, 619);
            this.Controls.Add(this.btnUpdateDoc);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnSaveDoc);
            this.Controls.Add(this.btnCancel);
            this.Name = "SaveDocument";
            this.Text = "Enregistrer dans la GED";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SaveDocument_FormClosing);
            this.Load += new System.EventHandler(this.SaveDocument_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSaveDoc;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblEntityId;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox ddlbEntity;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.TreeView intradocTree;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbxIsPrestation;
        private System.Windows.Forms.TextBox txtFilename;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtAffaire;
        private System.Windows.Forms.Label lblAffName;
        private System.Windows.Forms.Button btnImageSeach;
        private System.Windows.Forms.CheckBox cbxPublic;
        private System.Windows.Forms.Button btnUpdateDoc;
        private System.Windows.Forms.CheckBox cbxPdf;
        private System.Windows.Forms.CheckBox cbxDoc;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolTip toolTip2;
    }
}
