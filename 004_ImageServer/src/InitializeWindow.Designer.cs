namespace ImageServer
{
    partial class InitializeWindow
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InitializeWindow));
            this.pbInitialize = new System.Windows.Forms.ProgressBar();
            this.pbAllOk = new System.Windows.Forms.PictureBox();
            this.lProgressStatusMessages = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbVastIP = new System.Windows.Forms.TextBox();
            this.tbVastUsername = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbVastPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.bVastConnect = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbAllOk)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbInitialize
            // 
            this.pbInitialize.Location = new System.Drawing.Point(12, 178);
            this.pbInitialize.Name = "pbInitialize";
            this.pbInitialize.Size = new System.Drawing.Size(278, 23);
            this.pbInitialize.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbInitialize.TabIndex = 0;
            // 
            // pbAllOk
            // 
            this.pbAllOk.Image = global::ImageServer.Properties.Resources.AllOkIcon;
            this.pbAllOk.Location = new System.Drawing.Point(122, 12);
            this.pbAllOk.Name = "pbAllOk";
            this.pbAllOk.Size = new System.Drawing.Size(62, 67);
            this.pbAllOk.TabIndex = 1;
            this.pbAllOk.TabStop = false;
            // 
            // lProgressStatusMessages
            // 
            this.lProgressStatusMessages.AutoSize = true;
            this.lProgressStatusMessages.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lProgressStatusMessages.Location = new System.Drawing.Point(12, 159);
            this.lProgressStatusMessages.Name = "lProgressStatusMessages";
            this.lProgressStatusMessages.Size = new System.Drawing.Size(0, 16);
            this.lProgressStatusMessages.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.bVastConnect);
            this.groupBox1.Controls.Add(this.tbVastPassword);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbVastUsername);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbVastIP);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(278, 193);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "VAST Server";
            this.groupBox1.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "IP Address";
            this.label1.Visible = false;
            // 
            // tbVastIP
            // 
            this.tbVastIP.Location = new System.Drawing.Point(36, 41);
            this.tbVastIP.Name = "tbVastIP";
            this.tbVastIP.Size = new System.Drawing.Size(206, 20);
            this.tbVastIP.TabIndex = 1;
            this.tbVastIP.Visible = false;
            // 
            // tbVastUsername
            // 
            this.tbVastUsername.Location = new System.Drawing.Point(36, 83);
            this.tbVastUsername.Name = "tbVastUsername";
            this.tbVastUsername.Size = new System.Drawing.Size(206, 20);
            this.tbVastUsername.TabIndex = 3;
            this.tbVastUsername.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(33, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Username";
            this.label2.Visible = false;
            // 
            // tbVastPassword
            // 
            this.tbVastPassword.Location = new System.Drawing.Point(36, 125);
            this.tbVastPassword.Name = "tbVastPassword";
            this.tbVastPassword.PasswordChar = '*';
            this.tbVastPassword.Size = new System.Drawing.Size(206, 20);
            this.tbVastPassword.TabIndex = 5;
            this.tbVastPassword.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(33, 109);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Password";
            this.label3.Visible = false;
            // 
            // bVastConnect
            // 
            this.bVastConnect.Location = new System.Drawing.Point(167, 160);
            this.bVastConnect.Name = "bVastConnect";
            this.bVastConnect.Size = new System.Drawing.Size(75, 23);
            this.bVastConnect.TabIndex = 6;
            this.bVastConnect.Text = "Connect";
            this.bVastConnect.UseVisualStyleBackColor = true;
            this.bVastConnect.Visible = false;
            this.bVastConnect.Click += new System.EventHandler(this.bVastConnect_Click);
            // 
            // InitializeWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(302, 217);
            this.Controls.Add(this.pbAllOk);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lProgressStatusMessages);
            this.Controls.Add(this.pbInitialize);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InitializeWindow";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "ImageServer Status Check";
            this.Load += new System.EventHandler(this.InitializeWindow_Load);
            this.Shown += new System.EventHandler(this.InitializeWindow_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pbAllOk)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar pbInitialize;
        private System.Windows.Forms.PictureBox pbAllOk;
        private System.Windows.Forms.Label lProgressStatusMessages;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button bVastConnect;
        private System.Windows.Forms.TextBox tbVastPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbVastUsername;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbVastIP;
        private System.Windows.Forms.Label label1;
    }
}
