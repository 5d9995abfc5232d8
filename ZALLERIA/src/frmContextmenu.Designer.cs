namespace ZALLERIA
{
    partial class frmContextmenu
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            this.lblMenuText = new System.Windows.Forms.Label();
            this.lblCMDLine = new System.Windows.Forms.Label();
            this.txtMenuText = new System.Windows.Forms.TextBox();
            this.txtCMDLine = new System.Windows.Forms.TextBox();
            this.btmOK = new System.Windows.Forms.Button();
            this.btmCancel = new System.Windows.Forms.Button();
            this.btmfolder1 = new System.Windows.Forms.Button();
            this.lblInternalName = new System.Windows.Forms.Label();
            this.txtInternalName = new System.Windows.Forms.TextBox();
            this.gbDDE = new cCheckGroupBox();
            this.lblDDEMessage = new System.Windows.Forms.Label();
            this.lblApplication = new System.Windows.Forms.Label();
            this.lblAPPNotRun = new System.Windows.Forms.Label();
            this.lblTopic = new System.Windows.Forms.Label();
            this.txtApplication = new System.Windows.Forms.TextBox();
            this.txtAPPNotRun = new System.Windows.Forms.TextBox();
            this.txtTopic = new System.Windows.Forms.TextBox();
            this.txtDDEMessage = new System.Windows.Forms.TextBox();
            this.gbDDE.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblMenuText
            // 
            this.lblMenuText.AutoSize = true;
            this.lblMenuText.Location = new System.Drawing.Point(10, 48);
            this.lblMenuText.Name = "lblMenuText";
            this.lblMenuText.Size = new System.Drawing.Size(54, 13);
            this.lblMenuText.TabIndex = 0;
            this.lblMenuText.Text = "frmContextmenu_lblMenuText";
            // 
            // lblCMDLine
            // 
            this.lblCMDLine.AutoSize = true;
            this.lblCMDLine.Location = new System.Drawing.Point(10, 88);
            this.lblCMDLine.Name = "lblCMDLine";
            this.lblCMDLine.Size = new System.Drawing.Size(58, 13);
            this.lblCMDLine.TabIndex = 1;
            this.lblCMDLine.Text = "frmContextmenu_lblCMDLine";
            // 
            // txtMenuText
            // 
            this.txtMenuText.Location = new System.Drawing.Point(12, 64);
            this.txtMenuText.Name = "txtMenuText";
            this.txtMenuText.Size = new System.Drawing.Size(291, 20);
            this.txtMenuText.TabIndex = 2;
            this.txtMenuText.Leave += new System.EventHandler(this.txtMenuText_Leave);
            // 
            // txtCMDLine
            // 
            this.txtCMDLine.Location = new System.Drawing.Point(12, 103);
            this.txtCMDLine.Name = "txtCMDLine";
            this.txtCMDLine.Size = new System.Drawing.Size(291, 20);
            this.txtCMDLine.TabIndex = 3;
            // 
            // btmOK
            // 
            this.btmOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btmOK.Location = new System.Drawing.Point(11, 320);
            this.btmOK.Name = "btmOK";
            this.btmOK.Size = new System.Drawing.Size(75, 23);
            this.btmOK.TabIndex = 20;
            this.btmOK.Text = "btmOK";
            this.btmOK.UseVisualStyleBackColor = true;
            this.btmOK.Click += new System.EventHandler(this.btmOK_Click);
            // 
            // btmCancel
            // 
            this.btmCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btmCancel.Location = new System.Drawing.Point(264, 320);
            this.btmCancel.Name = "btmCancel";
            this.btmCancel.Size = new System.Drawing.Size(75, 23);
            this.btmCancel.TabIndex = 21;
            this.btmCancel.Text = "btmCancel";
            this.btmCancel.UseVisualStyleBackColor = true;
            this.btmCancel.Click += new System.EventHandler(this.btmCancel_Click);
            // 
            // btmfolder1
            // 
            this.btmfolder1.AccessibleDescription = "";
            this.btmfolder1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btmfolder1.Location = new System.Drawing.Point(308, 100);
            this.btmfolder1.Name = "btmfolder1";
            this.btmfolder1.Size = new System.Drawing.Size(38, 23);
            this.btmfolder1.TabIndex = 4;
            this.btmfolder1.Text = "...";
            this.btmfolder1.UseVisualStyleBackColor = true;
            this.btmfolder1.Click += new System.EventHandler(this.btmfolder1_Click);
            // 
            // lblInternalName
            // 
            this.lblInternalName.AutoSize = true;
            this.lblInternalName.Location = new System.Drawing.Point(9, 9);
            this.lblInternalName.Name = "lblInternalName";
            this.lblInternalName.Size = new System.Drawing.Size(77, 13);
            this.lblInternalName.TabIndex = 7;
            this.lblInternalName.Text = "frmContextmenu_lblInternalName";
            // 
            // txtInternalName
            // 
            this.txtInternalName.Location = new System.Drawing.Point(13, 24);
            this.txtInternalName.Name = "txtInternalName";
            this.txtInternalName.Size = new System.Drawing.Size(290, 20);
            this.txtInternalName.TabIndex = 1;
            this.txtInternalName.Leave += new System.EventHandler(this.txtInternalName_Leave);
            // 
            // gbDDE
            // 
            this.gbDDE.Controls.Add(this.txtDDEMessage);
            this.gbDDE.Controls.Add(this.txtTopic);
            this.gbDDE.Controls.Add(this.txtAPPNotRun);
            this.gbDDE.Controls.Add(this.txtApplication);
            this.gbDDE.Controls.Add(this.lblTopic);
            this.gbDDE.Controls.Add(this.lblAPPNotRun);
            this.gbDDE.Controls.Add(this.lblApplication);
            this.gbDDE.Controls.Add(this.lblDDEMessage);
            this.gbDDE.Location = new System.Drawing.Point(13, 129);
            this.gbDDE.Name = "gbDDE";
            this.gbDDE.Size = new System.Drawing.Size(327, 185);
            this.gbDDE.TabIndex = 10;
            // 
            // lblDDEMessage
            // 
            this.lblDDEMessage.AutoSize = true;
            this.lblDDEMessage.ForeColor = System.Drawing.Color.Gray;
            this.lblDDEMessage.Location = new System.Drawing.Point(6, 18);
            this.lblDDEMessage.Name = "lblDDEMessage";
            this.lblDDEMessage.Size = new System.Drawing.Size(82, 13);
            this.lblDDEMessage.TabIndex = 0;
            this.lblDDEMessage.Text = "frmContextmenu_lblDDEMessage";
            // 
            // lblApplication
            // 
            this.lblApplication.AutoSize = true;
            this.lblApplication.ForeColor = System.Drawing.Color.Gray;
            this.lblApplication.Location = new System.Drawing.Point(6, 58);
            this.lblApplication.Name = "lblApplication";
            this.lblApplication.Size = new System.Drawing.Size(67, 13);
            this.lblApplication.TabIndex = 1;
            this.lblApplication.Text = "frmContextmenu_lblApplication";
            // 
            // lblAPPNotRun
            // 
            this.lblAPPNotRun.AutoSize = true;
            this.lblAPPNotRun.ForeColor = System.Drawing.Color.Gray;
            this.lblAPPNotRun.Location = new System.Drawing.Point(6, 97);
            this.lblAPPNotRun.Name = "lblAPPNotRun";
            this.lblAPPNotRun.Size = new System.Drawing.Size(145, 13);
            this.lblAPPNotRun.TabIndex = 2;
            this.lblAPPNotRun.Text = "frmContextmenu_lblAPPNotRun";
            // 
            // lblTopic
            // 
            this.lblTopic.AutoSize = true;
            this.lblTopic.ForeColor = System.Drawing.Color.Gray;
            this.lblTopic.Location = new System.Drawing.Point(6, 138);
            this.lblTopic.Name = "lblTopic";
            this.lblTopic.Size = new System.Drawing.Size(43, 13);
            this.lblTopic.TabIndex = 3;
            this.lblTopic.Text = "frmContextmenu_lblTopic";
            // 
            // txtApplication
            // 
            this.txtApplication.ForeColor = System.Drawing.Color.Gray;
            this.txtApplication.Location = new System.Drawing.Point(9, 74);
            this.txtApplication.Name = "txtApplication";
            this.txtApplication.Size = new System.Drawing.Size(307, 20);
            this.txtApplication.TabIndex = 12;
            // 
            // txtAPPNotRun
            // 
            this.txtAPPNotRun.ForeColor = System.Drawing.Color.Gray;
            this.txtAPPNotRun.Location = new System.Drawing.Point(9, 115);
            this.txtAPPNotRun.Name = "txtAPPNotRun";
            this.txtAPPNotRun.Size = new System.Drawing.Size(307, 20);
            this.txtAPPNotRun.TabIndex = 13;
            // 
            // txtTopic
            // 
            this.txtTopic.ForeColor = System.Drawing.Color.Gray;
            this.txtTopic.Location = new System.Drawing.Point(9, 156);
            this.txtTopic.Name = "txtTopic";
            this.txtTopic.Size = new System.Drawing.Size(307, 20);
            this.txtTopic.TabIndex = 14;
            // 
            // txtDDEMessage
            // 
            this.txtDDEMessage.ForeColor = System.Drawing.Color.Gray;
            this.txtDDEMessage.Location = new System.Drawing.Point(9, 35);
            this.txtDDEMessage.Name = "txtDDEMessage";
            this.txtDDEMessage.Size = new System.Drawing.Size(307, 20);
            this.txtDDEMessage.TabIndex = 11;
            // 
            // frmContextmenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(351, 355);
            this.Controls.Add(this.gbDDE);
            this.Controls.Add(this.txtInternalName);
            this.Controls.Add(this.lblInternalName);
            this.Controls.Add(this.btmfolder1);
            this.Controls.Add(this.btmCancel);
            this.Controls.Add(this.btmOK);
            this.Controls.Add(this.txtCMDLine);
            this.Controls.Add(this.txtMenuText);
            this.Controls.Add(this.lblCMDLine);
            this.Controls.Add(this.lblMenuText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmContextmenu";
            this.Text = "frmContextmenu";
            this.gbDDE.ResumeLayout(false);
            this.gbDDE.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblMenuText;
        private System.Windows.Forms.Label lblCMDLine;
        private System.Windows.Forms.TextBox txtMenuText;
        private System.Windows.Forms.TextBox txtCMDLine;
        private System.Windows.Forms.Button btmOK;
        private System.Windows.Forms.Button btmCancel;
        private System.Windows.Forms.Button btmfolder1;
        private System.Windows.Forms.Label lblInternalName;
        private System.Windows.Forms.TextBox txtInternalName;
        private cCheckGroupBox gbDDE;
        private System.Windows.Forms.TextBox txtTopic;
        private System.Windows.Forms.TextBox txtAPPNotRun;
        private System.Windows.Forms.TextBox txtApplication;
        private System.Windows.Forms.Label lblTopic;
        private System.Windows.Forms.Label lblAPPNotRun;
        private System.Windows.Forms.Label lblApplication;
        private System.Windows.Forms.Label lblDDEMessage;
        private System.Windows.Forms.TextBox txtDDEMessage;
    }
}
