namespace ZALLERIA {
    partial class cBackupRestore {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.btmDelete = new System.Windows.Forms.Button();
            this.lblOS_i = new System.Windows.Forms.Label();
            this.lblOS = new System.Windows.Forms.Label();
            this.lblDate_i = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblPC_i = new System.Windows.Forms.Label();
            this.lblPC = new System.Windows.Forms.Label();
            this.lblUser_i = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtBackupPfad = new System.Windows.Forms.TextBox();
            this.lblBackupPfad = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.btmStart = new System.Windows.Forms.Button();
            this.btmfolder1 = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvData
            // 
            this.dgvData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Location = new System.Drawing.Point(0, 269);
            this.dgvData.Name = "dgvData";
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvData.Size = new System.Drawing.Size(401, 186);
            this.dgvData.TabIndex = 0;
            // 
            // btmDelete
            // 
            this.btmDelete.Location = new System.Drawing.Point(123, 226);
            this.btmDelete.Name = "btmDelete";
            this.btmDelete.Size = new System.Drawing.Size(95, 25);
            this.btmDelete.TabIndex = 32;
            this.btmDelete.Text = "btmDelete";
            this.btmDelete.UseVisualStyleBackColor = true;
            this.btmDelete.Click += new System.EventHandler(this.btmDelete_Click);
            // 
            // lblOS_i
            // 
            this.lblOS_i.AutoSize = true;
            this.lblOS_i.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOS_i.Location = new System.Drawing.Point(120, 66);
            this.lblOS_i.Name = "lblOS_i";
            this.lblOS_i.Size = new System.Drawing.Size(53, 17);
            this.lblOS_i.TabIndex = 31;
            this.lblOS_i.Text = "lblOS_i";
            // 
            // lblOS
            // 
            this.lblOS.AutoSize = true;
            this.lblOS.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOS.Location = new System.Drawing.Point(6, 66);
            this.lblOS.Name = "lblOS";
            this.lblOS.Size = new System.Drawing.Size(42, 17);
            this.lblOS.TabIndex = 30;
            this.lblOS.Text = "lblOS";
            // 
            // lblDate_i
            // 
            this.lblDate_i.AutoSize = true;
            this.lblDate_i.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDate_i.Location = new System.Drawing.Point(120, 83);
            this.lblDate_i.Name = "lblDate_i";
            this.lblDate_i.Size = new System.Drawing.Size(63, 17);
            this.lblDate_i.TabIndex = 29;
            this.lblDate_i.Text = "lblDate_i";
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDate.Location = new System.Drawing.Point(6, 83);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(52, 17);
            this.lblDate.TabIndex = 28;
            this.lblDate.Text = "lblDate";
            // 
            // lblPC_i
            // 
            this.lblPC_i.AutoSize = true;
            this.lblPC_i.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPC_i.Location = new System.Drawing.Point(120, 49);
            this.lblPC_i.Name = "lblPC_i";
            this.lblPC_i.Size = new System.Drawing.Size(51, 17);
            this.lblPC_i.TabIndex = 27;
            this.lblPC_i.Text = "lblPC_i";
            // 
            // lblPC
            // 
            this.lblPC.AutoSize = true;
            this.lblPC.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPC.Location = new System.Drawing.Point(6, 49);
            this.lblPC.Name = "lblPC";
            this.lblPC.Size = new System.Drawing.Size(40, 17);
            this.lblPC.TabIndex = 26;
            this.lblPC.Text = "lblPC";
            // 
            // lblUser_i
            // 
            this.lblUser_i.AutoSize = true;
            this.lblUser_i.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUser_i.Location = new System.Drawing.Point(120, 32);
            this.lblUser_i.Name = "lblUser_i";
            this.lblUser_i.Size = new System.Drawing.Size(63, 17);
            this.lblUser_i.TabIndex = 25;
            this.lblUser_i.Text = "lblUser_i";
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(5, 4);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(393, 28);
            this.lblCaption.TabIndex = 24;
            this.lblCaption.Text = "lblCaption";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUser.Location = new System.Drawing.Point(6, 32);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(52, 17);
            this.lblUser.TabIndex = 23;
            this.lblUser.Text = "lblUser";
            // 
            // txtBackupPfad
            // 
            this.txtBackupPfad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBackupPfad.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBackupPfad.Location = new System.Drawing.Point(9, 133);
            this.txtBackupPfad.Name = "txtBackupPfad";
            this.txtBackupPfad.Size = new System.Drawing.Size(333, 23);
            this.txtBackupPfad.TabIndex = 22;
            // 
            // lblBackupPfad
            // 
            this.lblBackupPfad.AutoSize = true;
            this.lblBackupPfad.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBackupPfad.Location = new System.Drawing.Point(5, 113);
            this.lblBackupPfad.Name = "lblBackupPfad";
            this.lblBackupPfad.Size = new System.Drawing.Size(98, 17);
            this.lblBackupPfad.TabIndex = 21;
            this.lblBackupPfad.Text = "lblBackupPfad";
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDescription.Location = new System.Drawing.Point(8, 162);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(378, 58);
            this.txtDescription.TabIndex = 20;
            // 
            // btmStart
            // 
            this.btmStart.Location = new System.Drawing.Point(8, 226);
            this.btmStart.Name = "btmStart";
            this.btmStart.Size = new System.Drawing.Size(100, 26);
            this.btmStart.TabIndex = 19;
            this.btmStart.Text = "btmStart";
            this.btmStart.UseVisualStyleBackColor = true;
            this.btmStart.Click += new System.EventHandler(this.btmStart_Click);
            // 
            // btmfolder1
            // 
            this.btmfolder1.AccessibleDescription = "cOptFolder_btmfolder1_AD";
            this.btmfolder1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btmfolder1.Location = new System.Drawing.Point(348, 133);
            this.btmfolder1.Name = "btmfolder1";
            this.btmfolder1.Size = new System.Drawing.Size(38, 23);
            this.btmfolder1.TabIndex = 33;
            this.btmfolder1.Text = "...";
            this.btmfolder1.UseVisualStyleBackColor = true;
            this.btmfolder1.Click += new System.EventHandler(this.btmfolder1_Click);
            // 
            // cBackupRestore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btmfolder1);
            this.Controls.Add(this.btmDelete);
            this.Controls.Add(this.lblOS_i);
            this.Controls.Add(this.lblOS);
            this.Controls.Add(this.lblDate_i);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblPC_i);
            this.Controls.Add(this.lblPC);
            this.Controls.Add(this.lblUser_i);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtBackupPfad);
            this.Controls.Add(this.lblBackupPfad);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.btmStart);
            this.Controls.Add(this.dgvData);
            this.Name = "cBackupRestore";
            this.Size = new System.Drawing.Size(401, 455);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.Button btmDelete;
        private System.Windows.Forms.Label lblOS_i;
        private System.Windows.Forms.Label lblOS;
        private System.Windows.Forms.Label lblDate_i;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblPC_i;
        private System.Windows.Forms.Label lblPC;
        private System.Windows.Forms.Label lblUser_i;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox txtBackupPfad;
        private System.Windows.Forms.Label lblBackupPfad;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Button btmStart;
        private System.Windows.Forms.Button btmfolder1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    }
}
