namespace ImageServer
{
    partial class MainWindow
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.bLogin = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.cbEvents = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbStations = new System.Windows.Forms.ComboBox();
            this.lLoginStatus = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbQuery = new System.Windows.Forms.TextBox();
            this.bFind = new System.Windows.Forms.Button();
            this.lContestant = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbHandler = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.nudCameraId = new System.Windows.Forms.NumericUpDown();
            this.cbGpio = new System.Windows.Forms.CheckBox();
            this.cbAutoupload = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.label8 = new System.Windows.Forms.Label();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.label9 = new System.Windows.Forms.Label();
            this.nudOffset = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.tbResolution = new System.Windows.Forms.TextBox();
            this.bStart = new System.Windows.Forms.Button();
            this.bStop = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.bFiles = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.dtpPhoto = new System.Windows.Forms.DateTimePicker();
            this.bPhoto = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.lQueued = new System.Windows.Forms.Label();
            this.lProcessed = new System.Windows.Forms.Label();
            this.lPending = new System.Windows.Forms.Label();
            this.bFailedFiles = new System.Windows.Forms.Button();
            this.lbMessages = new System.Windows.Forms.ListBox();
            this.ofdFiles = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.nudCameraId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbUsername);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbPassword);
            this.groupBox1.Controls.Add(this.bLogin);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbEvents);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbStations);
            this.groupBox1.Controls.Add(this.lLoginStatus);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(340, 156);
            this.groupBox1.Text = "Results service";
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 22);
            this.label1.Name = "label1";
            this.label1.Text = "Username";
            this.label1.TabIndex = 0;
            // 
            // tbUsername
            // 
            this.tbUsername.Location = new System.Drawing.Point(80, 19);
            this.tbUsername.Name = "tbUsername";
            this.tbUsername.Size = new System.Drawing.Size(150, 20);
            this.tbUsername.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 48);
            this.label2.Name = "label2";
            this.label2.Text = "Password";
            this.label2.TabIndex = 2;
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(80, 45);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(150, 20);
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.TabIndex = 3;
            // 
            // bLogin
            // 
            this.bLogin.Location = new System.Drawing.Point(240, 43);
            this.bLogin.Name = "bLogin";
            this.bLogin.Size = new System.Drawing.Size(75, 23);
            this.bLogin.Text = "Login";
            this.bLogin.UseVisualStyleBackColor = true;
            this.bLogin.TabIndex = 4;
            this.bLogin.Click += new System.EventHandler(this.bLogin_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 76);
            this.label3.Name = "label3";
            this.label3.Text = "Event";
            this.label3.TabIndex = 5;
            // 
            // cbEvents
            // 
            this.cbEvents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEvents.Location = new System.Drawing.Point(80, 73);
            this.cbEvents.Name = "cbEvents";
            this.cbEvents.Size = new System.Drawing.Size(235, 21);
            this.cbEvents.TabIndex = 6;
            this.cbEvents.SelectedIndexChanged += new System.EventHandler(this.cbEvents_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 103);
            this.label4.Name = "label4";
            this.label4.Text = "Station";
            this.label4.TabIndex = 7;
            // 
            // cbStations
            // 
            this.cbStations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStations.Location = new System.Drawing.Point(80, 100);
            this.cbStations.Name = "cbStations";
            this.cbStations.Size = new System.Drawing.Size(235, 21);
            this.cbStations.TabIndex = 8;
            // 
            // lLoginStatus
            // 
            this.lLoginStatus.AutoSize = true;
            this.lLoginStatus.Location = new System.Drawing.Point(10, 130);
            this.lLoginStatus.Name = "lLoginStatus";
            this.lLoginStatus.Text = "Not logged in";
            this.lLoginStatus.TabIndex = 9;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbQuery);
            this.groupBox2.Controls.Add(this.bFind);
            this.groupBox2.Controls.Add(this.lContestant);
            this.groupBox2.Location = new System.Drawing.Point(12, 174);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(340, 74);
            this.groupBox2.Text = "Contestant";
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // tbQuery
            // 
            this.tbQuery.Location = new System.Drawing.Point(10, 19);
            this.tbQuery.Name = "tbQuery";
            this.tbQuery.Size = new System.Drawing.Size(150, 20);
            this.tbQuery.TabIndex = 0;
            // 
            // bFind
            // 
            this.bFind.Location = new System.Drawing.Point(170, 17);
            this.bFind.Name = "bFind";
            this.bFind.Size = new System.Drawing.Size(75, 23);
            this.bFind.Text = "Find";
            this.bFind.UseVisualStyleBackColor = true;
            this.bFind.TabIndex = 1;
            this.bFind.Click += new System.EventHandler(this.bFind_Click);
            // 
            // lContestant
            // 
            this.lContestant.AutoSize = true;
            this.lContestant.Location = new System.Drawing.Point(10, 48);
            this.lContestant.Name = "lContestant";
            this.lContestant.Text = "Chip or bib";
            this.lContestant.TabIndex = 2;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.cbHandler);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.nudCameraId);
            this.groupBox3.Controls.Add(this.cbGpio);
            this.groupBox3.Controls.Add(this.cbAutoupload);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.dtpFrom);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.dtpTo);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.nudOffset);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.tbResolution);
            this.groupBox3.Controls.Add(this.bStart);
            this.groupBox3.Controls.Add(this.bStop);
            this.groupBox3.Location = new System.Drawing.Point(364, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(344, 236);
            this.groupBox3.Text = "Camera";
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 22);
            this.label5.Name = "label5";
            this.label5.Text = "Handler";
            this.label5.TabIndex = 0;
            // 
            // cbHandler
            // 
            this.cbHandler.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHandler.Location = new System.Drawing.Point(90, 19);
            this.cbHandler.Name = "cbHandler";
            this.cbHandler.Size = new System.Drawing.Size(60, 21);
            this.cbHandler.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4"});
            this.cbHandler.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(170, 22);
            this.label6.Name = "label6";
            this.label6.Text = "Camera ID";
            this.label6.TabIndex = 2;
            // 
            // nudCameraId
            // 
            this.nudCameraId.Location = new System.Drawing.Point(240, 19);
            this.nudCameraId.Name = "nudCameraId";
            this.nudCameraId.Size = new System.Drawing.Size(60, 20);
            this.nudCameraId.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudCameraId.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudCameraId.TabIndex = 3;
            // 
            // cbGpio
            // 
            this.cbGpio.AutoSize = true;
            this.cbGpio.Location = new System.Drawing.Point(90, 48);
            this.cbGpio.Name = "cbGpio";
            this.cbGpio.Text = "GPIO passes";
            this.cbGpio.UseVisualStyleBackColor = true;
            this.cbGpio.TabIndex = 4;
            // 
            // cbAutoupload
            // 
            this.cbAutoupload.AutoSize = true;
            this.cbAutoupload.Location = new System.Drawing.Point(200, 48);
            this.cbAutoupload.Name = "cbAutoupload";
            this.cbAutoupload.Text = "Auto upload";
            this.cbAutoupload.UseVisualStyleBackColor = true;
            this.cbAutoupload.TabIndex = 5;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 78);
            this.label7.Name = "label7";
            this.label7.Text = "From";
            this.label7.TabIndex = 6;
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(90, 75);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(210, 20);
            this.dtpFrom.TabIndex = 7;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 104);
            this.label8.Name = "label8";
            this.label8.Text = "To";
            this.label8.TabIndex = 8;
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(90, 101);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(210, 20);
            this.dtpTo.TabIndex = 9;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 130);
            this.label9.Name = "label9";
            this.label9.Text = "Offset (ms)";
            this.label9.TabIndex = 10;
            // 
            // nudOffset
            // 
            this.nudOffset.Location = new System.Drawing.Point(90, 127);
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.Size = new System.Drawing.Size(80, 20);
            this.nudOffset.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudOffset.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.nudOffset.TabIndex = 11;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(10, 156);
            this.label10.Name = "label10";
            this.label10.Text = "Resolution";
            this.label10.TabIndex = 12;
            // 
            // tbResolution
            // 
            this.tbResolution.Location = new System.Drawing.Point(90, 153);
            this.tbResolution.Name = "tbResolution";
            this.tbResolution.Size = new System.Drawing.Size(80, 20);
            this.tbResolution.TabIndex = 13;
            // 
            // bStart
            // 
            this.bStart.Location = new System.Drawing.Point(144, 195);
            this.bStart.Name = "bStart";
            this.bStart.Size = new System.Drawing.Size(75, 23);
            this.bStart.Text = "Start";
            this.bStart.UseVisualStyleBackColor = true;
            this.bStart.TabIndex = 14;
            this.bStart.Click += new System.EventHandler(this.bStart_Click);
            // 
            // bStop
            // 
            this.bStop.Location = new System.Drawing.Point(225, 195);
            this.bStop.Name = "bStop";
            this.bStop.Size = new System.Drawing.Size(75, 23);
            this.bStop.Text = "Stop";
            this.bStop.UseVisualStyleBackColor = true;
            this.bStop.TabIndex = 15;
            this.bStop.Click += new System.EventHandler(this.bStop_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.bFiles);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.dtpPhoto);
            this.groupBox4.Controls.Add(this.bPhoto);
            this.groupBox4.Location = new System.Drawing.Point(12, 254);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(340, 104);
            this.groupBox4.Text = "Files and photo";
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            // 
            // bFiles
            // 
            this.bFiles.Location = new System.Drawing.Point(10, 19);
            this.bFiles.Name = "bFiles";
            this.bFiles.Size = new System.Drawing.Size(100, 23);
            this.bFiles.Text = "Upload files...";
            this.bFiles.UseVisualStyleBackColor = true;
            this.bFiles.TabIndex = 0;
            this.bFiles.Click += new System.EventHandler(this.bFiles_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 54);
            this.label11.Name = "label11";
            this.label11.Text = "Photo time";
            this.label11.TabIndex = 1;
            // 
            // dtpPhoto
            // 
            this.dtpPhoto.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpPhoto.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpPhoto.Location = new System.Drawing.Point(80, 51);
            this.dtpPhoto.Name = "dtpPhoto";
            this.dtpPhoto.Size = new System.Drawing.Size(160, 20);
            this.dtpPhoto.TabIndex = 2;
            // 
            // bPhoto
            // 
            this.bPhoto.Location = new System.Drawing.Point(250, 49);
            this.bPhoto.Name = "bPhoto";
            this.bPhoto.Size = new System.Drawing.Size(75, 23);
            this.bPhoto.Text = "Take photo";
            this.bPhoto.UseVisualStyleBackColor = true;
            this.bPhoto.TabIndex = 3;
            this.bPhoto.Click += new System.EventHandler(this.bPhoto_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.lQueued);
            this.groupBox5.Controls.Add(this.lProcessed);
            this.groupBox5.Controls.Add(this.lPending);
            this.groupBox5.Controls.Add(this.bFailedFiles);
            this.groupBox5.Location = new System.Drawing.Point(364, 254);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(344, 104);
            this.groupBox5.Text = "Upload";
            this.groupBox5.TabIndex = 4;
            this.groupBox5.TabStop = false;
            // 
            // lQueued
            // 
            this.lQueued.AutoSize = true;
            this.lQueued.Location = new System.Drawing.Point(10, 22);
            this.lQueued.Name = "lQueued";
            this.lQueued.Text = "Queued: 0";
            this.lQueued.TabIndex = 0;
            // 
            // lProcessed
            // 
            this.lProcessed.AutoSize = true;
            this.lProcessed.Location = new System.Drawing.Point(10, 44);
            this.lProcessed.Name = "lProcessed";
            this.lProcessed.Text = "Processed: 0";
            this.lProcessed.TabIndex = 1;
            // 
            // lPending
            // 
            this.lPending.AutoSize = true;
            this.lPending.Location = new System.Drawing.Point(10, 66);
            this.lPending.Name = "lPending";
            this.lPending.Text = "Pending: 0";
            this.lPending.TabIndex = 2;
            // 
            // bFailedFiles
            // 
            this.bFailedFiles.Location = new System.Drawing.Point(225, 71);
            this.bFailedFiles.Name = "bFailedFiles";
            this.bFailedFiles.Size = new System.Drawing.Size(100, 23);
            this.bFailedFiles.Text = "Failed files...";
            this.bFailedFiles.UseVisualStyleBackColor = true;
            this.bFailedFiles.TabIndex = 3;
            this.bFailedFiles.Click += new System.EventHandler(this.bFailedFiles_Click);
            // 
            // lbMessages
            // 
            this.lbMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbMessages.HorizontalScrollbar = true;
            this.lbMessages.Location = new System.Drawing.Point(12, 364);
            this.lbMessages.Name = "lbMessages";
            this.lbMessages.Size = new System.Drawing.Size(696, 134);
            this.lbMessages.TabIndex = 5;
            // 
            // ofdFiles
            // 
            this.ofdFiles.Filter = "Pictures (*.jpg)|*.jpg;*.jpeg|All files (*.*)|*.*";
            this.ofdFiles.Multiselect = true;
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(720, 510);
            this.Controls.Add(this.lbMessages);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "MainWindow";
            this.Text = "ImageServer";
            this.Load += new System.EventHandler(this.MainWindow_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudCameraId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbUsername;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Button bLogin;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbEvents;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbStations;
        private System.Windows.Forms.Label lLoginStatus;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbQuery;
        private System.Windows.Forms.Button bFind;
        private System.Windows.Forms.Label lContestant;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbHandler;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudCameraId;
        private System.Windows.Forms.CheckBox cbGpio;
        private System.Windows.Forms.CheckBox cbAutoupload;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown nudOffset;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbResolution;
        private System.Windows.Forms.Button bStart;
        private System.Windows.Forms.Button bStop;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button bFiles;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.DateTimePicker dtpPhoto;
        private System.Windows.Forms.Button bPhoto;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label lQueued;
        private System.Windows.Forms.Label lProcessed;
        private System.Windows.Forms.Label lPending;
        private System.Windows.Forms.Button bFailedFiles;
        private System.Windows.Forms.ListBox lbMessages;
        private System.Windows.Forms.OpenFileDialog ofdFiles;
    }
}
