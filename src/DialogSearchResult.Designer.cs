namespace CompleteCSharpSample
{
    partial class DialogSearchResult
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
            this.ListBoxResults = new System.Windows.Forms.ListBox();
            this.LabelStatus = new System.Windows.Forms.Label();
            this.ToolTipSearchResult = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // ListBoxResults
            // 
            this.ListBoxResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListBoxResults.FormattingEnabled = true;
            this.ListBoxResults.HorizontalScrollbar = true;
            this.ListBoxResults.IntegralHeight = false;
            this.ListBoxResults.Location = new System.Drawing.Point(12, 12);
            this.ListBoxResults.Name = "ListBoxResults";
            this.ListBoxResults.Size = new System.Drawing.Size(536, 255);
            this.ListBoxResults.TabIndex = 0;
            this.ToolTipSearchResult.SetToolTip(this.ListBoxResults, "Select a result to seek the playback controller to its time.");
            this.ListBoxResults.SelectedIndexChanged += new System.EventHandler(this.ListBoxResults_SelectedIndexChanged);
            // 
            // LabelStatus
            // 
            this.LabelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelStatus.Location = new System.Drawing.Point(12, 275);
            this.LabelStatus.Name = "LabelStatus";
            this.LabelStatus.Size = new System.Drawing.Size(536, 18);
            this.LabelStatus.TabIndex = 1;
            this.LabelStatus.Text = "Running";
            // 
            // DialogSearchResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 302);
            this.Controls.Add(this.LabelStatus);
            this.Controls.Add(this.ListBoxResults);
            this.MinimumSize = new System.Drawing.Size(300, 160);
            this.Name = "DialogSearchResult";
            this.Text = "Search Result";
            this.Load += new System.EventHandler(this.DialogSearchResult_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DialogSearchResult_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox ListBoxResults;
        private System.Windows.Forms.Label LabelStatus;
        private System.Windows.Forms.ToolTip ToolTipSearchResult;
    }
}
