namespace CompleteCSharpSample
{
    partial class DialogMonitorWalls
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
            this.SuspendLayout();
            // 
            // DialogMonitorWalls
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 700);
            this.IsMdiContainer = true;
            this.Name = "DialogMonitorWalls";
            this.Text = "Monitor Wall Factory";
            this.Load += new System.EventHandler(this.DialogMonitorWalls_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DialogMonitorWalls_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DialogMonitorWalls_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
