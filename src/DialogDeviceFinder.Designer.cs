namespace CompleteCSharpSample
{
    partial class DialogDeviceFinder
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
            this.ButtonScan = new System.Windows.Forms.Button();
            this.ButtonConnect = new System.Windows.Forms.Button();
            this.ListViewDevices = new System.Windows.Forms.ListView();
            this.ColumnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderAddress = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderDetails = new System.Windows.Forms.ColumnHeader();
            this.ToolTipDeviceFinder = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // ButtonScan
            // 
            this.ButtonScan.Location = new System.Drawing.Point(12, 12);
            this.ButtonScan.Name = "ButtonScan";
            this.ButtonScan.Size = new System.Drawing.Size(100, 23);
            this.ButtonScan.TabIndex = 0;
            this.ButtonScan.Text = "Scan";
            this.ToolTipDeviceFinder.SetToolTip(this.ButtonScan, "Scan the network for devices.");
            this.ButtonScan.UseVisualStyleBackColor = true;
            this.ButtonScan.Click += new System.EventHandler(this.ButtonScan_Click);
            // 
            // ButtonConnect
            // 
            this.ButtonConnect.Location = new System.Drawing.Point(118, 12);
            this.ButtonConnect.Name = "ButtonConnect";
            this.ButtonConnect.Size = new System.Drawing.Size(100, 23);
            this.ButtonConnect.TabIndex = 1;
            this.ButtonConnect.Text = "Connect";
            this.ToolTipDeviceFinder.SetToolTip(this.ButtonConnect, "Connect the checked devices, each in its own device connector.");
            this.ButtonConnect.UseVisualStyleBackColor = true;
            this.ButtonConnect.Click += new System.EventHandler(this.ButtonConnect_Click);
            // 
            // ListViewDevices
            // 
            this.ListViewDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewDevices.CheckBoxes = true;
            this.ListViewDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderName,
            this.ColumnHeaderAddress,
            this.ColumnHeaderType,
            this.ColumnHeaderDetails});
            this.ListViewDevices.FullRowSelect = true;
            this.ListViewDevices.HideSelection = false;
            this.ListViewDevices.Location = new System.Drawing.Point(12, 41);
            this.ListViewDevices.Name = "ListViewDevices";
            this.ListViewDevices.Size = new System.Drawing.Size(536, 249);
            this.ListViewDevices.TabIndex = 2;
            this.ListViewDevices.UseCompatibleStateImageBehavior = false;
            this.ListViewDevices.View = System.Windows.Forms.View.Details;
            // 
            // ColumnHeaderName
            // 
            this.ColumnHeaderName.Text = "Name";
            this.ColumnHeaderName.Width = 150;
            // 
            // ColumnHeaderAddress
            // 
            this.ColumnHeaderAddress.Text = "Address";
            this.ColumnHeaderAddress.Width = 100;
            // 
            // ColumnHeaderType
            // 
            this.ColumnHeaderType.Text = "Type";
            this.ColumnHeaderType.Width = 120;
            // 
            // ColumnHeaderDetails
            // 
            this.ColumnHeaderDetails.Text = "Scan Response Details";
            this.ColumnHeaderDetails.Width = 160;
            // 
            // DialogDeviceFinder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 302);
            this.Controls.Add(this.ListViewDevices);
            this.Controls.Add(this.ButtonConnect);
            this.Controls.Add(this.ButtonScan);
            this.MinimumSize = new System.Drawing.Size(320, 200);
            this.Name = "DialogDeviceFinder";
            this.Text = "Device Finder";
            this.Load += new System.EventHandler(this.DialogDeviceFinder_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DialogDeviceFinder_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button ButtonScan;
        private System.Windows.Forms.Button ButtonConnect;
        private System.Windows.Forms.ListView ListViewDevices;
        private System.Windows.Forms.ColumnHeader ColumnHeaderName;
        private System.Windows.Forms.ColumnHeader ColumnHeaderAddress;
        private System.Windows.Forms.ColumnHeader ColumnHeaderType;
        private System.Windows.Forms.ColumnHeader ColumnHeaderDetails;
        private System.Windows.Forms.ToolTip ToolTipDeviceFinder;
    }
}
