namespace EQBiathlon
{
    partial class Form1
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
            this.label1 = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.lblKeepAlive = new System.Windows.Forms.Label();
            this.lvLanes = new System.Windows.Forms.ListView();
            this.colLane = new System.Windows.Forms.ColumnHeader();
            this.colBib = new System.Windows.Forms.ColumnHeader();
            this.colPosition = new System.Windows.Forms.ColumnHeader();
            this.colShots = new System.Windows.Forms.ColumnHeader();
            this.colFlaps = new System.Windows.Forms.ColumnHeader();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.lstRecords = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "KES (COMx or host:port)";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(148, 12);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(160, 20);
            this.txtAddress.TabIndex = 1;
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(314, 10);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(85, 23);
            this.btnConnect.TabIndex = 2;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // lblKeepAlive
            // 
            this.lblKeepAlive.AutoSize = true;
            this.lblKeepAlive.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblKeepAlive.ForeColor = System.Drawing.Color.Red;
            this.lblKeepAlive.Location = new System.Drawing.Point(410, 15);
            this.lblKeepAlive.Name = "lblKeepAlive";
            this.lblKeepAlive.Size = new System.Drawing.Size(150, 13);
            this.lblKeepAlive.TabIndex = 3;
            this.lblKeepAlive.Text = "No keepalive from KES";
            this.lblKeepAlive.Visible = false;
            // 
            // lvLanes
            // 
            this.lvLanes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvLanes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLane,
            this.colBib,
            this.colPosition,
            this.colShots,
            this.colFlaps,
            this.colTime});
            this.lvLanes.FullRowSelect = true;
            this.lvLanes.GridLines = true;
            this.lvLanes.HideSelection = false;
            this.lvLanes.Location = new System.Drawing.Point(12, 41);
            this.lvLanes.Name = "lvLanes";
            this.lvLanes.Size = new System.Drawing.Size(420, 308);
            this.lvLanes.TabIndex = 4;
            this.lvLanes.UseCompatibleStateImageBehavior = false;
            this.lvLanes.View = System.Windows.Forms.View.Details;
            // 
            // colLane
            // 
            this.colLane.Text = "Lane";
            this.colLane.Width = 45;
            // 
            // colBib
            // 
            this.colBib.Text = "Bib";
            this.colBib.Width = 50;
            // 
            // colPosition
            // 
            this.colPosition.Text = "Position";
            this.colPosition.Width = 70;
            // 
            // colShots
            // 
            this.colShots.Text = "Shots";
            this.colShots.Width = 50;
            // 
            // colFlaps
            // 
            this.colFlaps.Text = "Hits/misses";
            this.colFlaps.Width = 85;
            // 
            // colTime
            // 
            this.colTime.Text = "Time used";
            this.colTime.Width = 80;
            // 
            // lstRecords
            // 
            this.lstRecords.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstRecords.FormattingEnabled = true;
            this.lstRecords.IntegralHeight = false;
            this.lstRecords.Location = new System.Drawing.Point(438, 41);
            this.lstRecords.Name = "lstRecords";
            this.lstRecords.Size = new System.Drawing.Size(170, 308);
            this.lstRecords.TabIndex = 5;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(620, 361);
            this.Controls.Add(this.lstRecords);
            this.Controls.Add(this.lvLanes);
            this.Controls.Add(this.lblKeepAlive);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.label1);
            this.Name = "Form1";
            this.Text = "EQBiathlon";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblKeepAlive;
        private System.Windows.Forms.ListView lvLanes;
        private System.Windows.Forms.ColumnHeader colLane;
        private System.Windows.Forms.ColumnHeader colBib;
        private System.Windows.Forms.ColumnHeader colPosition;
        private System.Windows.Forms.ColumnHeader colShots;
        private System.Windows.Forms.ColumnHeader colFlaps;
        private System.Windows.Forms.ColumnHeader colTime;
        private System.Windows.Forms.ListBox lstRecords;
    }
}
