namespace ImageServer
{
    partial class FailedFiles
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FailedFiles));
            this.lvFailedFiles = new System.Windows.Forms.ListView();
            this.btnFailedUpload = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDirectory = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lvFailedFiles
            // 
            this.lvFailedFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvFailedFiles.GridLines = true;
            this.lvFailedFiles.HideSelection = false;
            this.lvFailedFiles.Location = new System.Drawing.Point(12, 32);
            this.lvFailedFiles.Name = "lvFailedFiles";
            this.lvFailedFiles.Size = new System.Drawing.Size(691, 261);
            this.lvFailedFiles.TabIndex = 13;
            this.lvFailedFiles.UseCompatibleStateImageBehavior = false;
            this.lvFailedFiles.View = System.Windows.Forms.View.Details;
            // 
            // btnFailedUpload
            // 
            this.btnFailedUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFailedUpload.Location = new System.Drawing.Point(628, 299);
            this.btnFailedUpload.Name = "btnFailedUpload";
            this.btnFailedUpload.Size = new System.Drawing.Size(75, 23);
            this.btnFailedUpload.TabIndex = 14;
            this.btnFailedUpload.Text = "Upload all";
            this.btnFailedUpload.UseVisualStyleBackColor = true;
            this.btnFailedUpload.Click += new System.EventHandler(this.btnFailedUpload_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Directory of failed files";
            // 
            // txtDirectory
            // 
            this.txtDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDirectory.Location = new System.Drawing.Point(128, 6);
            this.txtDirectory.Name = "txtDirectory";
            this.txtDirectory.ReadOnly = true;
            this.txtDirectory.Size = new System.Drawing.Size(575, 20);
            this.txtDirectory.TabIndex = 16;
            // 
            // FailedFiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(715, 334);
            this.Controls.Add(this.txtDirectory);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnFailedUpload);
            this.Controls.Add(this.lvFailedFiles);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FailedFiles";
            this.Text = "Failed files";
            this.Shown += new System.EventHandler(this.FailedFiles_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListView lvFailedFiles;
        private System.Windows.Forms.Button btnFailedUpload;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDirectory;
    }
}
