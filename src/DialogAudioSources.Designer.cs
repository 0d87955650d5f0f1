namespace CompleteCSharpSample
{
    partial class DialogAudioSources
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
            this.LabelDevice = new System.Windows.Forms.Label();
            this.ComboBoxDevices = new System.Windows.Forms.ComboBox();
            this.LabelInputs = new System.Windows.Forms.Label();
            this.FlowLayoutPanelInputs = new System.Windows.Forms.FlowLayoutPanel();
            this.ToolTipAudioSources = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // LabelDevice
            // 
            this.LabelDevice.AutoSize = true;
            this.LabelDevice.Location = new System.Drawing.Point(12, 15);
            this.LabelDevice.Name = "LabelDevice";
            this.LabelDevice.Size = new System.Drawing.Size(41, 13);
            this.LabelDevice.TabIndex = 0;
            this.LabelDevice.Text = "Device";
            // 
            // ComboBoxDevices
            // 
            this.ComboBoxDevices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ComboBoxDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxDevices.FormattingEnabled = true;
            this.ComboBoxDevices.Location = new System.Drawing.Point(60, 12);
            this.ComboBoxDevices.Name = "ComboBoxDevices";
            this.ComboBoxDevices.Size = new System.Drawing.Size(248, 21);
            this.ComboBoxDevices.TabIndex = 1;
            this.ToolTipAudioSources.SetToolTip(this.ComboBoxDevices, "Audio capture device of the audio source.");
            this.ComboBoxDevices.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDevices_SelectedIndexChanged);
            // 
            // LabelInputs
            // 
            this.LabelInputs.AutoSize = true;
            this.LabelInputs.Location = new System.Drawing.Point(12, 44);
            this.LabelInputs.Name = "LabelInputs";
            this.LabelInputs.Size = new System.Drawing.Size(36, 13);
            this.LabelInputs.TabIndex = 2;
            this.LabelInputs.Text = "Inputs";
            // 
            // FlowLayoutPanelInputs
            // 
            this.FlowLayoutPanelInputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FlowLayoutPanelInputs.AutoScroll = true;
            this.FlowLayoutPanelInputs.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.FlowLayoutPanelInputs.Location = new System.Drawing.Point(60, 42);
            this.FlowLayoutPanelInputs.Name = "FlowLayoutPanelInputs";
            this.FlowLayoutPanelInputs.Size = new System.Drawing.Size(248, 96);
            this.FlowLayoutPanelInputs.TabIndex = 3;
            this.ToolTipAudioSources.SetToolTip(this.FlowLayoutPanelInputs, "Check the inputs whose audio the audio source stream carries.");
            // 
            // DialogAudioSources
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 150);
            this.Controls.Add(this.FlowLayoutPanelInputs);
            this.Controls.Add(this.LabelInputs);
            this.Controls.Add(this.ComboBoxDevices);
            this.Controls.Add(this.LabelDevice);
            this.MinimumSize = new System.Drawing.Size(260, 150);
            this.Name = "DialogAudioSources";
            this.Text = "Audio Sources";
            this.Load += new System.EventHandler(this.DialogAudioSources_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DialogAudioSources_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label LabelDevice;
        private System.Windows.Forms.ComboBox ComboBoxDevices;
        private System.Windows.Forms.Label LabelInputs;
        private System.Windows.Forms.FlowLayoutPanel FlowLayoutPanelInputs;
        private System.Windows.Forms.ToolTip ToolTipAudioSources;
    }
}
