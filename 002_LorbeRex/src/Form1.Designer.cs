namespace LorbeRex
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
			this.cbEvents = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.nudBib = new System.Windows.Forms.NumericUpDown();
			this.bPrint = new System.Windows.Forms.Button();
			this.lStatus = new System.Windows.Forms.Label();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			((System.ComponentModel.ISupportInitialize)(this.nudBib)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Event";
			// 
			// cbEvents
			// 
			this.cbEvents.DisplayMember = "Navn";
			this.cbEvents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbEvents.Location = new System.Drawing.Point(60, 12);
			this.cbEvents.Name = "cbEvents";
			this.cbEvents.Size = new System.Drawing.Size(280, 21);
			this.cbEvents.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 44);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(22, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Bib";
			// 
			// nudBib
			// 
			this.nudBib.Location = new System.Drawing.Point(60, 42);
			this.nudBib.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
			this.nudBib.Name = "nudBib";
			this.nudBib.Size = new System.Drawing.Size(80, 20);
			this.nudBib.TabIndex = 3;
			// 
			// bPrint
			// 
			this.bPrint.Location = new System.Drawing.Point(146, 40);
			this.bPrint.Name = "bPrint";
			this.bPrint.Size = new System.Drawing.Size(75, 23);
			this.bPrint.TabIndex = 4;
			this.bPrint.Text = "Print";
			this.bPrint.UseVisualStyleBackColor = true;
			this.bPrint.Click += new System.EventHandler(this.bPrint_Click);
			// 
			// lStatus
			// 
			this.lStatus.AutoSize = true;
			this.lStatus.Location = new System.Drawing.Point(12, 75);
			this.lStatus.Name = "lStatus";
			this.lStatus.Size = new System.Drawing.Size(0, 13);
			this.lStatus.TabIndex = 5;
			// 
			// printDocument1
			// 
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			// 
			// printDialog1
			// 
			this.printDialog1.Document = this.printDocument1;
			this.printDialog1.UseEXDialog = true;
			// 
			// Form1
			// 
			this.AcceptButton = this.bPrint;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(352, 100);
			this.Controls.Add(this.lStatus);
			this.Controls.Add(this.bPrint);
			this.Controls.Add(this.nudBib);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbEvents);
			this.Controls.Add(this.label1);
			this.Name = "Form1";
			this.Text = "DiplomaPrint";
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudBib)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.Label label1;
		internal System.Windows.Forms.ComboBox cbEvents;
		private System.Windows.Forms.Label label2;
		internal System.Windows.Forms.NumericUpDown nudBib;
		internal System.Windows.Forms.Button bPrint;
		internal System.Windows.Forms.Label lStatus;
		internal System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.PrintDialog printDialog1;
	}
}
