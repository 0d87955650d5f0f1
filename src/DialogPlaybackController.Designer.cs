namespace CompleteCSharpSample
{
    partial class DialogPlaybackController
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
            this.ButtonPlay = new System.Windows.Forms.Button();
            this.ButtonPause = new System.Windows.Forms.Button();
            this.LabelSpeed = new System.Windows.Forms.Label();
            this.ComboBoxSpeed = new System.Windows.Forms.ComboBox();
            this.LabelTime = new System.Windows.Forms.Label();
            this.TrackBarPosition = new System.Windows.Forms.TrackBar();
            this.PanelTimeline = new System.Windows.Forms.Panel();
            this.TimerUpdate = new System.Windows.Forms.Timer(this.components);
            this.ToolTipPlaybackController = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.TrackBarPosition)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonPlay
            // 
            this.ButtonPlay.Location = new System.Drawing.Point(12, 12);
            this.ButtonPlay.Name = "ButtonPlay";
            this.ButtonPlay.Size = new System.Drawing.Size(75, 23);
            this.ButtonPlay.TabIndex = 0;
            this.ButtonPlay.Text = "Play";
            this.ToolTipPlaybackController.SetToolTip(this.ButtonPlay, "Play at the selected speed.");
            this.ButtonPlay.UseVisualStyleBackColor = true;
            this.ButtonPlay.Click += new System.EventHandler(this.ButtonPlay_Click);
            // 
            // ButtonPause
            // 
            this.ButtonPause.Location = new System.Drawing.Point(93, 12);
            this.ButtonPause.Name = "ButtonPause";
            this.ButtonPause.Size = new System.Drawing.Size(75, 23);
            this.ButtonPause.TabIndex = 1;
            this.ButtonPause.Text = "Pause";
            this.ToolTipPlaybackController.SetToolTip(this.ButtonPause, "Pause playback.");
            this.ButtonPause.UseVisualStyleBackColor = true;
            this.ButtonPause.Click += new System.EventHandler(this.ButtonPause_Click);
            // 
            // LabelSpeed
            // 
            this.LabelSpeed.AutoSize = true;
            this.LabelSpeed.Location = new System.Drawing.Point(180, 17);
            this.LabelSpeed.Name = "LabelSpeed";
            this.LabelSpeed.Size = new System.Drawing.Size(38, 13);
            this.LabelSpeed.TabIndex = 2;
            this.LabelSpeed.Text = "Speed";
            // 
            // ComboBoxSpeed
            // 
            this.ComboBoxSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxSpeed.FormattingEnabled = true;
            this.ComboBoxSpeed.Items.AddRange(new object[] {
            "1",
            "2",
            "4",
            "8",
            "16",
            "64"});
            this.ComboBoxSpeed.Location = new System.Drawing.Point(224, 13);
            this.ComboBoxSpeed.Name = "ComboBoxSpeed";
            this.ComboBoxSpeed.Size = new System.Drawing.Size(60, 21);
            this.ComboBoxSpeed.TabIndex = 3;
            this.ToolTipPlaybackController.SetToolTip(this.ComboBoxSpeed, "Playback speed; changes the speed at once while playing.");
            this.ComboBoxSpeed.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSpeed_SelectedIndexChanged);
            // 
            // LabelTime
            // 
            this.LabelTime.AutoSize = true;
            this.LabelTime.Location = new System.Drawing.Point(300, 17);
            this.LabelTime.Name = "LabelTime";
            this.LabelTime.Size = new System.Drawing.Size(13, 13);
            this.LabelTime.TabIndex = 4;
            this.LabelTime.Text = "-";
            this.ToolTipPlaybackController.SetToolTip(this.LabelTime, "Current playback time.");
            // 
            // TrackBarPosition
            // 
            this.TrackBarPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TrackBarPosition.LargeChange = 600;
            this.TrackBarPosition.Location = new System.Drawing.Point(12, 44);
            this.TrackBarPosition.Maximum = 7200;
            this.TrackBarPosition.Name = "TrackBarPosition";
            this.TrackBarPosition.Size = new System.Drawing.Size(576, 45);
            this.TrackBarPosition.SmallChange = 60;
            this.TrackBarPosition.TabIndex = 5;
            this.TrackBarPosition.TickFrequency = 600;
            this.ToolTipPlaybackController.SetToolTip(this.TrackBarPosition, "Playback position within the range of the playback controller.");
            this.TrackBarPosition.Scroll += new System.EventHandler(this.TrackBarPosition_Scroll);
            // 
            // PanelTimeline
            // 
            this.PanelTimeline.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelTimeline.BackColor = System.Drawing.Color.White;
            this.PanelTimeline.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PanelTimeline.Location = new System.Drawing.Point(12, 95);
            this.PanelTimeline.Name = "PanelTimeline";
            this.PanelTimeline.Size = new System.Drawing.Size(576, 163);
            this.PanelTimeline.TabIndex = 6;
            this.ToolTipPlaybackController.SetToolTip(this.PanelTimeline, "Recorded slices of the tracks playing on the playback controller; the red line is the playback time.");
            this.PanelTimeline.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelTimeline_Paint);
            // 
            // TimerUpdate
            // 
            this.TimerUpdate.Interval = 500;
            this.TimerUpdate.Tick += new System.EventHandler(this.TimerUpdate_Tick);
            // 
            // DialogPlaybackController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 270);
            this.Controls.Add(this.PanelTimeline);
            this.Controls.Add(this.TrackBarPosition);
            this.Controls.Add(this.LabelTime);
            this.Controls.Add(this.ComboBoxSpeed);
            this.Controls.Add(this.LabelSpeed);
            this.Controls.Add(this.ButtonPause);
            this.Controls.Add(this.ButtonPlay);
            this.MinimumSize = new System.Drawing.Size(480, 200);
            this.Name = "DialogPlaybackController";
            this.Text = "Playback Controller";
            this.Load += new System.EventHandler(this.DialogPlaybackController_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DialogPlaybackController_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.TrackBarPosition)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button ButtonPlay;
        private System.Windows.Forms.Button ButtonPause;
        private System.Windows.Forms.Label LabelSpeed;
        private System.Windows.Forms.ComboBox ComboBoxSpeed;
        private System.Windows.Forms.Label LabelTime;
        private System.Windows.Forms.TrackBar TrackBarPosition;
        private System.Windows.Forms.Panel PanelTimeline;
        private System.Windows.Forms.Timer TimerUpdate;
        private System.Windows.Forms.ToolTip ToolTipPlaybackController;
    }
}
