namespace CompleteCSharpSample
{
    partial class DialogDeviceProxies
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
            this.LabelAddress = new System.Windows.Forms.Label();
            this.TextBoxAddress = new System.Windows.Forms.TextBox();
            this.ButtonSettings = new System.Windows.Forms.Button();
            this.ButtonConnect = new System.Windows.Forms.Button();
            this.ListViewDeviceProxies = new System.Windows.Forms.ListView();
            this.ColumnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderAddress = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderConnection = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderAlarm = new System.Windows.Forms.ColumnHeader();
            this.ButtonProperties = new System.Windows.Forms.Button();
            this.ButtonAcknowledgeAlarm = new System.Windows.Forms.Button();
            this.ButtonDisconnect = new System.Windows.Forms.Button();
            this.LabelAuxCommands = new System.Windows.Forms.Label();
            this.ComboBoxAuxCommands = new System.Windows.Forms.ComboBox();
            this.ButtonActivate = new System.Windows.Forms.Button();
            this.ButtonDeactivate = new System.Windows.Forms.Button();
            this.ToolTipDeviceProxies = new System.Windows.Forms.ToolTip(this.components);
            this.PanelControls = new System.Windows.Forms.Panel();
            this.PanelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // LabelAddress
            // 
            this.LabelAddress.AutoSize = true;
            this.LabelAddress.Location = new System.Drawing.Point(12, 17);
            this.LabelAddress.Name = "LabelAddress";
            this.LabelAddress.Size = new System.Drawing.Size(48, 13);
            this.LabelAddress.TabIndex = 0;
            this.LabelAddress.Text = "Address:";
            // 
            // TextBoxAddress
            // 
            this.TextBoxAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TextBoxAddress.Location = new System.Drawing.Point(66, 14);
            this.TextBoxAddress.Name = "TextBoxAddress";
            this.TextBoxAddress.Size = new System.Drawing.Size(320, 20);
            this.TextBoxAddress.TabIndex = 1;
            this.ToolTipDeviceProxies.SetToolTip(this.TextBoxAddress, "Address of the device to connect.");
            // 
            // ButtonSettings
            // 
            this.ButtonSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonSettings.Location = new System.Drawing.Point(392, 12);
            this.ButtonSettings.Name = "ButtonSettings";
            this.ButtonSettings.Size = new System.Drawing.Size(75, 23);
            this.ButtonSettings.TabIndex = 2;
            this.ButtonSettings.Text = "Settings";
            this.ToolTipDeviceProxies.SetToolTip(this.ButtonSettings, "Edit the device connector settings.");
            this.ButtonSettings.UseVisualStyleBackColor = true;
            this.ButtonSettings.Click += new System.EventHandler(this.ButtonSettings_Click);
            // 
            // ButtonConnect
            // 
            this.ButtonConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonConnect.Location = new System.Drawing.Point(473, 12);
            this.ButtonConnect.Name = "ButtonConnect";
            this.ButtonConnect.Size = new System.Drawing.Size(75, 23);
            this.ButtonConnect.TabIndex = 3;
            this.ButtonConnect.Text = "Connect";
            this.ToolTipDeviceProxies.SetToolTip(this.ButtonConnect, "Connect a device proxy to the address.");
            this.ButtonConnect.UseVisualStyleBackColor = true;
            this.ButtonConnect.Click += new System.EventHandler(this.ButtonConnect_Click);
            // 
            // ListViewDeviceProxies
            // 
            this.ListViewDeviceProxies.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewDeviceProxies.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderName,
            this.ColumnHeaderAddress,
            this.ColumnHeaderConnection,
            this.ColumnHeaderAlarm});
            this.ListViewDeviceProxies.FullRowSelect = true;
            this.ListViewDeviceProxies.HideSelection = false;
            this.ListViewDeviceProxies.Location = new System.Drawing.Point(12, 41);
            this.ListViewDeviceProxies.MultiSelect = false;
            this.ListViewDeviceProxies.Name = "ListViewDeviceProxies";
            this.ListViewDeviceProxies.Size = new System.Drawing.Size(536, 190);
            this.ListViewDeviceProxies.TabIndex = 4;
            this.ListViewDeviceProxies.UseCompatibleStateImageBehavior = false;
            this.ListViewDeviceProxies.View = System.Windows.Forms.View.Details;
            this.ListViewDeviceProxies.SelectedIndexChanged += new System.EventHandler(this.ListViewDeviceProxies_SelectedIndexChanged);
            // 
            // ColumnHeaderName
            // 
            this.ColumnHeaderName.Text = "Name";
            this.ColumnHeaderName.Width = 160;
            // 
            // ColumnHeaderAddress
            // 
            this.ColumnHeaderAddress.Text = "Address";
            this.ColumnHeaderAddress.Width = 120;
            // 
            // ColumnHeaderConnection
            // 
            this.ColumnHeaderConnection.Text = "Connection";
            this.ColumnHeaderConnection.Width = 120;
            // 
            // ColumnHeaderAlarm
            // 
            this.ColumnHeaderAlarm.Text = "Alarm";
            this.ColumnHeaderAlarm.Width = 120;
            // 
            // ButtonProperties
            // 
            this.ButtonProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonProperties.Location = new System.Drawing.Point(12, 237);
            this.ButtonProperties.Name = "ButtonProperties";
            this.ButtonProperties.Size = new System.Drawing.Size(120, 23);
            this.ButtonProperties.TabIndex = 5;
            this.ButtonProperties.Text = "Properties";
            this.ToolTipDeviceProxies.SetToolTip(this.ButtonProperties, "Show and change the properties of the selected device proxy.");
            this.ButtonProperties.UseVisualStyleBackColor = true;
            this.ButtonProperties.Click += new System.EventHandler(this.ButtonProperties_Click);
            // 
            // ButtonAcknowledgeAlarm
            // 
            this.ButtonAcknowledgeAlarm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonAcknowledgeAlarm.Location = new System.Drawing.Point(138, 237);
            this.ButtonAcknowledgeAlarm.Name = "ButtonAcknowledgeAlarm";
            this.ButtonAcknowledgeAlarm.Size = new System.Drawing.Size(120, 23);
            this.ButtonAcknowledgeAlarm.TabIndex = 6;
            this.ButtonAcknowledgeAlarm.Text = "Acknowledge Alarm";
            this.ToolTipDeviceProxies.SetToolTip(this.ButtonAcknowledgeAlarm, "Acknowledge the alarm of the selected device proxy.");
            this.ButtonAcknowledgeAlarm.UseVisualStyleBackColor = true;
            this.ButtonAcknowledgeAlarm.Click += new System.EventHandler(this.ButtonAcknowledgeAlarm_Click);
            // 
            // ButtonDisconnect
            // 
            this.ButtonDisconnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonDisconnect.Location = new System.Drawing.Point(428, 237);
            this.ButtonDisconnect.Name = "ButtonDisconnect";
            this.ButtonDisconnect.Size = new System.Drawing.Size(120, 23);
            this.ButtonDisconnect.TabIndex = 7;
            this.ButtonDisconnect.Text = "Disconnect";
            this.ToolTipDeviceProxies.SetToolTip(this.ButtonDisconnect, "Disconnect the selected device proxy.");
            this.ButtonDisconnect.UseVisualStyleBackColor = true;
            this.ButtonDisconnect.Click += new System.EventHandler(this.ButtonDisconnect_Click);
            // 
            // LabelAuxCommands
            // 
            this.LabelAuxCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LabelAuxCommands.AutoSize = true;
            this.LabelAuxCommands.Location = new System.Drawing.Point(12, 271);
            this.LabelAuxCommands.Name = "LabelAuxCommands";
            this.LabelAuxCommands.Size = new System.Drawing.Size(72, 13);
            this.LabelAuxCommands.TabIndex = 8;
            this.LabelAuxCommands.Text = "Aux command:";
            // 
            // ComboBoxAuxCommands
            // 
            this.ComboBoxAuxCommands.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ComboBoxAuxCommands.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxAuxCommands.FormattingEnabled = true;
            this.ComboBoxAuxCommands.Location = new System.Drawing.Point(90, 268);
            this.ComboBoxAuxCommands.Name = "ComboBoxAuxCommands";
            this.ComboBoxAuxCommands.Size = new System.Drawing.Size(296, 21);
            this.ComboBoxAuxCommands.TabIndex = 9;
            this.ToolTipDeviceProxies.SetToolTip(this.ComboBoxAuxCommands, "Aux commands of the cameras of the selected device proxy.");
            this.ComboBoxAuxCommands.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAuxCommands_SelectedIndexChanged);
            // 
            // ButtonActivate
            // 
            this.ButtonActivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonActivate.Location = new System.Drawing.Point(392, 267);
            this.ButtonActivate.Name = "ButtonActivate";
            this.ButtonActivate.Size = new System.Drawing.Size(75, 23);
            this.ButtonActivate.TabIndex = 10;
            this.ButtonActivate.Text = "Activate";
            this.ToolTipDeviceProxies.SetToolTip(this.ButtonActivate, "Activate the selected aux command.");
            this.ButtonActivate.UseVisualStyleBackColor = true;
            this.ButtonActivate.Click += new System.EventHandler(this.ButtonActivate_Click);
            // 
            // ButtonDeactivate
            // 
            this.ButtonDeactivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonDeactivate.Location = new System.Drawing.Point(473, 267);
            this.ButtonDeactivate.Name = "ButtonDeactivate";
            this.ButtonDeactivate.Size = new System.Drawing.Size(75, 23);
            this.ButtonDeactivate.TabIndex = 11;
            this.ButtonDeactivate.Text = "Deactivate";
            this.ToolTipDeviceProxies.SetToolTip(this.ButtonDeactivate, "Deactivate the selected aux command.");
            this.ButtonDeactivate.UseVisualStyleBackColor = true;
            this.ButtonDeactivate.Click += new System.EventHandler(this.ButtonDeactivate_Click);
            // 
            // PanelControls
            // 
            this.PanelControls.Controls.Add(this.ButtonDeactivate);
            this.PanelControls.Controls.Add(this.ButtonActivate);
            this.PanelControls.Controls.Add(this.ComboBoxAuxCommands);
            this.PanelControls.Controls.Add(this.LabelAuxCommands);
            this.PanelControls.Controls.Add(this.ButtonDisconnect);
            this.PanelControls.Controls.Add(this.ButtonAcknowledgeAlarm);
            this.PanelControls.Controls.Add(this.ButtonProperties);
            this.PanelControls.Controls.Add(this.ListViewDeviceProxies);
            this.PanelControls.Controls.Add(this.ButtonConnect);
            this.PanelControls.Controls.Add(this.ButtonSettings);
            this.PanelControls.Controls.Add(this.TextBoxAddress);
            this.PanelControls.Controls.Add(this.LabelAddress);
            this.PanelControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelControls.Location = new System.Drawing.Point(0, 0);
            this.PanelControls.Name = "PanelControls";
            this.PanelControls.Size = new System.Drawing.Size(560, 302);
            this.PanelControls.TabIndex = 0;
            // 
            // DialogDeviceProxies
            // 
            this.AcceptButton = this.ButtonConnect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 602);
            this.Controls.Add(this.PanelControls);
            this.IsMdiContainer = true;
            this.MinimumSize = new System.Drawing.Size(480, 400);
            this.Name = "DialogDeviceProxies";
            this.Text = "Device Connector";
            this.Load += new System.EventHandler(this.DialogDeviceProxies_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DialogDeviceProxies_FormClosed);
            this.PanelControls.ResumeLayout(false);
            this.PanelControls.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label LabelAddress;
        private System.Windows.Forms.TextBox TextBoxAddress;
        private System.Windows.Forms.Button ButtonSettings;
        private System.Windows.Forms.Button ButtonConnect;
        private System.Windows.Forms.ListView ListViewDeviceProxies;
        private System.Windows.Forms.ColumnHeader ColumnHeaderName;
        private System.Windows.Forms.ColumnHeader ColumnHeaderAddress;
        private System.Windows.Forms.ColumnHeader ColumnHeaderConnection;
        private System.Windows.Forms.ColumnHeader ColumnHeaderAlarm;
        private System.Windows.Forms.Button ButtonProperties;
        private System.Windows.Forms.Button ButtonAcknowledgeAlarm;
        private System.Windows.Forms.Button ButtonDisconnect;
        private System.Windows.Forms.Label LabelAuxCommands;
        private System.Windows.Forms.ComboBox ComboBoxAuxCommands;
        private System.Windows.Forms.Button ButtonActivate;
        private System.Windows.Forms.Button ButtonDeactivate;
        private System.Windows.Forms.ToolTip ToolTipDeviceProxies;
        private System.Windows.Forms.Panel PanelControls;
    }
}
