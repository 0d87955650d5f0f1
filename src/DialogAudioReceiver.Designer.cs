namespace CompleteCSharpSample
{
    partial class DialogAudioReceiver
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
            this.ListBoxDataStreams = new System.Windows.Forms.ListBox();
            this.LabelVolume = new System.Windows.Forms.Label();
            this.TrackBarVolume = new System.Windows.Forms.TrackBar();
            this.ToolTipAudioReceiver = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.TrackBarVolume)).BeginInit();
            this.SuspendLayout();
            // 
            // ListBoxDataStreams
            // 
            this.ListBoxDataStreams.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListBoxDataStreams.FormattingEnabled = true;
            this.ListBoxDataStreams.HorizontalScrollbar = true;
            this.ListBoxDataStreams.IntegralHeight = false;
            this.ListBoxDataStreams.Location = new System.Drawing.Point(12, 12);
            this.ListBoxDataStreams.Name = "ListBoxDataStreams";
            this.ListBoxDataStreams.Size = new System.Drawing.Size(376, 160);
            this.ListBoxDataStreams.TabIndex = 0;
            this.ToolTipAudioReceiver.SetToolTip(this.ListBoxDataStreams, "Streams connected to the audio receiver. Select one to set its volume.");
            this.ListBoxDataStreams.SelectedIndexChanged += new System.EventHandler(this.ListBoxDataStreams_SelectedIndexChanged);
            // 
            // LabelVolume
            // 
            this.LabelVolume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LabelVolume.AutoSize = true;
            this.LabelVolume.Location = new System.Drawing.Point(12, 186);
            this.LabelVolume.Name = "LabelVolume";
            this.LabelVolume.Size = new System.Drawing.Size(42, 13);
            this.LabelVolume.TabIndex = 1;
            this.LabelVolume.Text = "Volume";
            // 
            // TrackBarVolume
            // 
            this.TrackBarVolume.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TrackBarVolume.Enabled = false;
            this.TrackBarVolume.LargeChange = 10;
            this.TrackBarVolume.Location = new System.Drawing.Point(80, 178);
            this.TrackBarVolume.Maximum = 100;
            this.TrackBarVolume.Name = "TrackBarVolume";
            this.TrackBarVolume.Size = new System.Drawing.Size(308, 45);
            this.TrackBarVolume.TabIndex = 2;
            this.TrackBarVolume.TickFrequency = 10;
            this.ToolTipAudioReceiver.SetToolTip(this.TrackBarVolume, "Volume of the selected stream.");
            this.TrackBarVolume.Scroll += new System.EventHandler(this.TrackBarVolume_Scroll);
            // 
            // DialogAudioReceiver
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 230);
            this.Controls.Add(this.TrackBarVolume);
            this.Controls.Add(this.LabelVolume);
            this.Controls.Add(this.ListBoxDataStreams);
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "DialogAudioReceiver";
            this.Text = "Audio Receiver";
            this.Load += new System.EventHandler(this.DialogAudioReceiver_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DialogAudioReceiver_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.TrackBarVolume)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox ListBoxDataStreams;
        private System.Windows.Forms.Label LabelVolume;
        private System.Windows.Forms.TrackBar TrackBarVolume;
        private System.Windows.Forms.ToolTip ToolTipAudioReceiver;
    }
}
