namespace BeldaTor
{
    partial class Prestation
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.ddlbClient = new System.Windows.Forms.ComboBox();
            this.lblCoFull = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ddlbCollabo = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtNumTarif = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbxUrgent = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtNbrUnit = new System.Windows.Forms.TextBox();
            this.txtAmount = new System.Windows.Forms.TextBox();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.cbxFact = new System.Windows.Forms.CheckBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.dataGridPrest = new System.Windows.Forms.DataGridView();
            this.code = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aff_code = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.co_code = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pre_fact = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tarif = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Urgent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.qty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.total = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Memo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblTarType = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnImageSeach = new System.Windows.Forms.Button();
            this.lblTarName = new System.Windows.Forms.Label();
            this.txtPrest = new System.Windows.Forms.TextBox();
            this.ddlbPrestMethodes = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPrest)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Client";
            // 
            // ddlbClient
            // 
            this.ddlbClient.DisplayMember = "Text";
            this.ddlbClient.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlbClient.FormattingEnabled = true;
            this.ddlbClient.Location = new System.Drawing.Point(204, 19);
            this.ddlbClient.Name = "ddlbClient";
            this.ddlbClient.Size = new System.Drawing.Size(257, 28);
            this.ddlbClient.TabIndex = 1;
            this.ddlbClient.ValueMember = "Value";
            this.ddlbClient.SelectedIndexChanged += new System.EventHandler(this.ddlbClient_SelectedIndexChanged);
            // 
            // lblCoFull
            // 
            this.lblCoFull.AutoSize = true;
            this.lblCoFull.Location = new System.Drawing.Point(204, 50);
            this.lblCoFull.Name = "lblCoFull";
            this.lblCoFull.Size = new System.Drawing.Size(51, 20);
            this.lblCoFull.TabIndex = 2;
            this.lblCoFull.Text = "coFull";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 89);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "Collaborateur";
            // 
            // ddlbCollabo
            // 
            this.ddlbCollabo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlbCollabo.FormattingEnabled = true;
            this.ddlbCollabo.Location = new System.Drawing.Point(204, 81);
            this.ddlbCollabo.Name = "ddlbCollabo";
            this.ddlbCollabo.Size = new System.Drawing.Size(257, 28);
            this.ddlbCollabo.TabIndex = 4;
            this.ddlbCollabo.SelectedIndexChanged += new System.EventHandler(this.ddlbCollabo_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 120);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 20);
            this.label3.TabIndex = 5;
            this.label3.Text = "Date";
            // 
            // dtpDate
            // 
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDate.Location = new System.Drawing.Point(204, 115);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(257, 26);
            this.dtpDate.TabIndex = 6;
            this.dtpDate.ValueChanged += new System.EventHandler(this.dtpDate_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 150);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(81, 20);
            this.label4.TabIndex = 7;
            this.label4.Text = "Prestation";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 216);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(171, 20);
            this.label5.TabIndex = 10;
            this.label5.Text = "Méthode de tarification";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 257);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(96, 20);
            this.label6.TabIndex = 12;
            this.label6.Text = "Numéro tarif";
            // 
            // txtNumTarif
            // 
            this.txtNumTarif.Location = new System.Drawing.Point(204, 256);
            this.txtNumTarif.Name = "txtNumTarif";
            this.txtNumTarif.Size = new System.Drawing.Size(47, 26);
            this.txtNumTarif.TabIndex = 13;
            this.txtNumTarif.TextChanged += new System.EventHandler(this.txtNumTarif_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(364, 257);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(58, 20);
            this.label7.TabIndex = 14;
            this.label7.Text = "Urgent";
            // 
            // cbxUrgent
            // 
            this.cbxUrgent.AutoSize = true;
            this.cbxUrgent.Location = new System.Drawing.Point(446, 261);
            this.cbxUrgent.Name = "cbxUrgent";
            this.cbxUrgent.Size = new System.Drawing.Size(15, 14);
            this.cbxUrgent.TabIndex = 15;
            this.cbxUrgent.UseVisualStyleBackColor = true;
            this.cbxUrgent.CheckedChanged += new System.EventHandler(this.cbxUrgent_CheckedChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(15, 291);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(124, 20);
            this.label8.TabIndex = 16;
            this.label8.Text = "Nombre d'unités";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(15, 323);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(68, 20);
            this.label9.TabIndex = 19;
            this.label9.Text = "Montant";
            // 
            // txtNbrUnit
            // 
            this.txtNbrUnit.Location = new System.Drawing.Point(204, 288);
            this.txtNbrUnit.Name = "txtNbrUnit";
            this.txtNbrUnit.Size = new System.Drawing.Size(100, 26);
            this.txtNbrUnit.TabIndex = 17;
            this.txtNbrUnit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNbrUnit_KeyPress);
            this.txtNbrUnit.LostFocus += new System.EventHandler(this.txtNbrUnit_LostFocus);
            // 
            // txtAmount
            // 
            this.txtAmount.Location = new System.Drawing.Point(204, 320);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(257, 26);
            this.txtAmount.TabIndex = 20;
            this.txtAmount.TextChanged += new System.EventHandler(this.txtAmount_TextChanged);
            this.txtAmount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAmount_KeyPress);
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(19, 388);
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(442, 103);
            this.txtComment.TabIndex = 24;
            this.txtComment.TextChanged += new System.EventHandler(this.txtComment_TextChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(15, 359);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(104, 20);
            this.label10.TabIndex = 21;
            this.label10.Text = "Commentaire";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(343, 361);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(79, 20);
            this.label11.TabIndex = 22;
            this.label11.Text = "A facturer";
            // 
            // cbxFact
            // 
            this.cbxFact.AutoSize = true;
            this.cbxFact.Location = new System.Drawing.Point(446, 365);
            this.cbxFact.Name = "cbxFact";
            this.cbxFact.Size = new System.Drawing.Size(15, 14);
            this.cbxFact.TabIndex = 23;
            this.cbxFact.UseVisualStyleBackColor = true;
            this.cbxFact.CheckedChanged += new System.EventHandler(this.cbxFact_CheckedChanged);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(277, 503);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 29);
            this.btnAdd.TabIndex = 25;
            this.btnAdd.Text = "Ajouter";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(371, 503);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(90, 29);
            this.btnDelete.TabIndex = 26;
            this.btnDelete.Text = "Effacer";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // dataGridPrest
            // 
            this.dataGridPrest.AllowUserToAddRows = false;
            this.dataGridPrest.AllowUserToDeleteRows = false;
            this.dataGridPrest.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridPrest.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.code,
            this.aff_code,
            this.co_code,
            this.date,
            this.pre_fact,
            this.tarif,
            this.Urgent,
            this.qty,
            this.total,
            this.Memo});
            this.dataGridPrest.Location = new System.Drawing.Point(499, 18);
            this.dataGridPrest.MultiSelect = false;
            this.dataGridPrest.Name = "dataGridPrest";
            this.dataGridPrest.ReadOnly = true;
            this.dataGridPrest.Size = new System.Drawing.Size(735, 533);
            this.dataGridPrest.TabIndex = 1;
            this.dataGridPrest.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridPrest_CellClick);
            // 
            // code
            // 
            this.code.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.code.HeaderText = "Code";
            this.code.Name = "code";
            this.code.ReadOnly = true;
            // 
            // aff_code
            // 
            this.aff_code.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.aff_code.HeaderText = "Affaire";
            this.aff_code.Name = "aff_code";
            this.aff_code.ReadOnly = true;
            // 
            // co_code
            // 
            this.co_code.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.co_code.HeaderText = "Client";
            this.co_code.Name = "co_code";
            this.co_code.ReadOnly = true;
            // 
            // date
            // 
            this.date.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.date.HeaderText = "Date";
            this.date.Name = "date";
            this.date.ReadOnly = true;
            // 
            // pre_fact
            // 
            this.pre_fact.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.pre_fact.HeaderText = "à Facturer";
            this.pre_fact.Name = "pre_fact";
            this.pre_fact.ReadOnly = true;
            // 
            // tarif
            // 
            this.tarif.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.tarif.HeaderText = "Tarif";
            this.tarif.Name = "tarif";
            this.tarif.ReadOnly = true;
            // 
            // Urgent
            // 
            this.Urgent.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Urgent.HeaderText = "Urgent";
            this.Urgent.Name = "Urgent";
            this.Urgent.ReadOnly = true;
            // 
            // qty
            // 
            this.qty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.qty.HeaderText = "Quantité";
            this.qty.Name = "qty";
            this.qty.ReadOnly = true;
            // 
            // total
            // 
            this.total.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.total.HeaderText = "Total";
            this.total.Name = "total";
            this.total.ReadOnly = true;
            // 
            // Memo
            // 
            this.Memo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Memo.HeaderText = "Memo";
            this.Memo.Name = "Memo";
            this.Memo.ReadOnly = true;
            // 
            // lblTarType
            // 
            this.lblTarType.AutoSize = true;
            this.lblTarType.Location = new System.Drawing.Point(311, 291);
            this.lblTarType.Name = "lblTarType";
            this.lblTarType.Size = new System.Drawing.Size(66, 20);
            this.lblTarType.TabIndex = 18;
            this.lblTarType.Text = "TarType";
            this.lblTarType.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnImageSeach);
            this.groupBox1.Controls.Add(this.lblTarName);
            this.groupBox1.Controls.Add(this.txtPrest);
            this.groupBox1.Controls.Add(this.ddlbClient);
            this.groupBox1.Controls.Add(this.lblTarType);
            this.groupBox1.Controls.Add(this.cbxFact);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.btnDelete);
            this.groupBox1.Controls.Add(this.btnAdd);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lblCoFull);
            this.groupBox1.Controls.Add(this.ddlbCollabo);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.dtpDate);
            this.groupBox1.Controls.Add(this.txtComment);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtAmount);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.ddlbPrestMethodes);
            this.groupBox1.Controls.Add(this.txtNbrUnit);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.txtNumTarif);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.cbxUrgent);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(13, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(480, 539);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Paramètres";
            // 
            // btnImageSeach
            // 
            this.btnImageSeach.Image = global::BeldaTor.Properties.Resources.ico_search;
            this.btnImageSeach.Location = new System.Drawing.Point(428, 142);
            this.btnImageSeach.Name = "btnImageSeach";
            this.btnImageSeach.Size = new System.Drawing.Size(39, 38);
            this.btnImageSeach.TabIndex = 27;
            this.btnImageSeach.UseVisualStyleBackColor = true;
            this.btnImageSeach.Click += new System.EventHandler(this.btnImageSeach_Click);
            // 
            // lblTarName
            // 
            this.lblTarName.AutoSize = true;
            this.lblTarName.Location = new System.Drawing.Point(213, 181);
            this.lblTarName.Name = "lblTarName";
            this.lblTarName.Size = new System.Drawing.Size(0, 20);
            this.lblTarName.TabIndex = 9;
            // 
            // txtPrest
            // 
            this.txtPrest.Location = new System.Drawing.Point(204, 147);
            this.txtPrest.Name = "txtPrest";
            this.txtPrest.Size = new System.Drawing.Size(218, 26);
            this.txtPrest.TabIndex = 8;
            this.txtPrest.LostFocus += new System.EventHandler(this.txtPrest_LostFocus);
            // 
            // ddlbPrestMethodes
            // 
            this.ddlbPrestMethodes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlbPrestMethodes.FormattingEnabled = true;
            this.ddlbPrestMethodes.Location = new System.Drawing.Point(204, 213);
            this.ddlbPrestMethodes.Name = "ddlbPrestMethodes";
            this.ddlbPrestMethodes.Size = new System.Drawing.Size(257, 28);
            this.ddlbPrestMethodes.TabIndex = 11;
            this.ddlbPrestMethodes.SelectedIndexChanged += new System.EventHandler(this.ddlbPrestMethodes_SelectedIndexChanged);
            // 
            // Prestation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1247, 557);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.dataGridPrest);
            this.Name = "Prestation";
            this.Text = "Prestation";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Prestation_FormClosed);
            this.Load += new System.EventHandler(this.Prestation_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPrest)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox ddlbClient;
        private System.Windows.Forms.Label lblCoFull;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox ddlbCollabo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtNumTarif;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox cbxUrgent;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtNbrUnit;
        private System.Windows.Forms.TextBox txtAmount;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox cbxFact;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.DataGridView dataGridPrest;
        private System.Windows.Forms.Label lblTarType;
        private System.Windows.Forms.DataGridViewTextBoxColumn code;
        private System.Windows.Forms.DataGridViewTextBoxColumn aff_code;
        private System.Windows.Forms.DataGridViewTextBoxColumn co_code;
        private System.Windows.Forms.DataGridViewTextBoxColumn date;
        private System.Windows.Forms.DataGridViewTextBoxColumn pre_fact;
        private System.Windows.Forms.DataGridViewTextBoxColumn tarif;
        private System.Windows.Forms.DataGridViewTextBoxColumn Urgent;
        private System.Windows.Forms.DataGridViewTextBoxColumn qty;
        private System.Windows.Forms.DataGridViewTextBoxColumn total;
        private System.Windows.Forms.DataGridViewTextBoxColumn Memo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox ddlbPrestMethodes;
        private System.Windows.Forms.Button btnImageSeach;
        private System.Windows.Forms.Label lblTarName;
        private System.Windows.Forms.TextBox txtPrest;
    }
}
