namespace CompleteCSharpSample
{
    partial class DialogMonitorWallFactory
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
            this.LabelRows = new System.Windows.Forms.Label();
            this.NumericUpDownRows = new System.Windows.Forms.NumericUpDown();
            this.LabelColumns = new System.Windows.Forms.Label();
            this.NumericUpDownColumns = new System.Windows.Forms.NumericUpDown();
            this.LabelName = new System.Windows.Forms.Label();
            this.TextBoxName = new System.Windows.Forms.TextBox();
            this.ButtonCreate = new System.Windows.Forms.Button();
            this.ToolTipMonitorWallFactory = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // LabelRows
            // 
            this.LabelRows.AutoSize = true;
            this.LabelRows.Location = new System.Drawing.Point(12, 15);
            this.LabelRows.Name = "LabelRows";
            this.LabelRows.Size = new System.Drawing.Size(34, 13);
            this.LabelRows.TabIndex = 0;
            this.LabelRows.Text = "Rows";
            // 
            // NumericUpDownRows
            // 
            this.NumericUpDownRows.Location = new System.Drawing.Point(70, 13);
            this.NumericUpDownRows.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            this.NumericUpDownRows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.NumericUpDownRows.Name = "NumericUpDownRows";
            this.NumericUpDownRows.Size = new System.Drawing.Size(50, 20);
            this.NumericUpDownRows.TabIndex = 1;
            this.NumericUpDownRows.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.ToolTipMonitorWallFactory.SetToolTip(this.NumericUpDownRows, "Number of cameo rows of the new monitor wall.");
            // 
            // LabelColumns
            // 
            this.LabelColumns.AutoSize = true;
            this.LabelColumns.Location = new System.Drawing.Point(12, 41);
            this.LabelColumns.Name = "LabelColumns";
            this.LabelColumns.Size = new System.Drawing.Size(47, 13);
            this.LabelColumns.TabIndex = 2;
            this.LabelColumns.Text = "Columns";
            // 
            // NumericUpDownColumns
            // 
            this.NumericUpDownColumns.Location = new System.Drawing.Point(70, 39);
            this.NumericUpDownColumns.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            this.NumericUpDownColumns.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.NumericUpDownColumns.Name = "NumericUpDownColumns";
            this.NumericUpDownColumns.Size = new System.Drawing.Size(50, 20);
            this.NumericUpDownColumns.TabIndex = 3;
            this.NumericUpDownColumns.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.ToolTipMonitorWallFactory.SetToolTip(this.NumericUpDownColumns, "Number of cameo columns of the new monitor wall.");
            // 
            // LabelName
            // 
            this.LabelName.AutoSize = true;
            this.LabelName.Location = new System.Drawing.Point(12, 67);
            this.LabelName.Name = "LabelName";
            this.LabelName.Size = new System.Drawing.Size(35, 13);
            this.LabelName.TabIndex = 4;
            this.LabelName.Text = "Name";
            // 
            // TextBoxName
            // 
            this.TextBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TextBoxName.Location = new System.Drawing.Point(70, 65);
            this.TextBoxName.Name = "TextBoxName";
            this.TextBoxName.Size = new System.Drawing.Size(132, 20);
            this.TextBoxName.TabIndex = 5;
            this.TextBoxName.Text = "Wall 1";
            this.ToolTipMonitorWallFactory.SetToolTip(this.TextBoxName, "Name of the new monitor wall.");
            // 
            // ButtonCreate
            // 
            this.ButtonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonCreate.Location = new System.Drawing.Point(127, 95);
            this.ButtonCreate.Name = "ButtonCreate";
            this.ButtonCreate.Size = new System.Drawing.Size(75, 23);
            this.ButtonCreate.TabIndex = 6;
            this.ButtonCreate.Text = "Create";
            this.ToolTipMonitorWallFactory.SetToolTip(this.ButtonCreate, "Create a monitor wall of the given size and name.");
            this.ButtonCreate.UseVisualStyleBackColor = true;
            this.ButtonCreate.Click += new System.EventHandler(this.ButtonCreate_Click);
            // 
            // DialogMonitorWallFactory
            // 
            this.AcceptButton = this.ButtonCreate;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(214, 130);
            this.ControlBox = false;
            this.Controls.Add(this.ButtonCreate);
            this.Controls.Add(this.TextBoxName);
            this.Controls.Add(this.LabelName);
            this.Controls.Add(this.NumericUpDownColumns);
            this.Controls.Add(this.LabelColumns);
            this.Controls.Add(this.NumericUpDownRows);
            this.Controls.Add(this.LabelRows);
            this.MinimumSize = new System.Drawing.Size(230, 168);
            this.Name = "DialogMonitorWallFactory";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Create Monitor Wall";
            this.Load += new System.EventHandler(this.DialogMonitorWallFactory_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DialogMonitorWallFactory_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownColumns)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label LabelRows;
        private System.Windows.Forms.NumericUpDown NumericUpDownRows;
        private System.Windows.Forms.Label LabelColumns;
        private System.Windows.Forms.NumericUpDown NumericUpDownColumns;
        private System.Windows.Forms.Label LabelName;
        private System.Windows.Forms.TextBox TextBoxName;
        private System.Windows.Forms.Button ButtonCreate;
        private System.Windows.Forms.ToolTip ToolTipMonitorWallFactory;
    }
}
