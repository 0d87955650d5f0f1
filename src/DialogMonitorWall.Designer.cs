namespace CompleteCSharpSample
{
    partial class DialogMonitorWall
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
            this.TableLayoutPanelCameos = new System.Windows.Forms.TableLayoutPanel();
            this.ContextMenuStripCameo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemVcaOnline = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemVcaOffline = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemApplyVcaConfiguration = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparatorVca = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItemDigitalZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemResetDigitalZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparatorZoom = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItemSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenuStripCameo.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableLayoutPanelCameos
            // 
            this.TableLayoutPanelCameos.BackColor = System.Drawing.Color.Black;
            this.TableLayoutPanelCameos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanelCameos.Location = new System.Drawing.Point(0, 0);
            this.TableLayoutPanelCameos.Name = "TableLayoutPanelCameos";
            this.TableLayoutPanelCameos.Size = new System.Drawing.Size(624, 441);
            this.TableLayoutPanelCameos.TabIndex = 0;
            // 
            // ContextMenuStripCameo
            // 
            this.ContextMenuStripCameo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemVcaOnline,
            this.ToolStripMenuItemVcaOffline,
            this.ToolStripMenuItemApplyVcaConfiguration,
            this.ToolStripSeparatorVca,
            this.ToolStripMenuItemDigitalZoomIn,
            this.ToolStripMenuItemResetDigitalZoom,
            this.ToolStripSeparatorZoom,
            this.ToolStripMenuItemSnapshot,
            this.ToolStripMenuItemProperties});
            this.ContextMenuStripCameo.Name = "ContextMenuStripCameo";
            this.ContextMenuStripCameo.Size = new System.Drawing.Size(202, 170);
            this.ContextMenuStripCameo.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStripCameo_Opening);
            // 
            // ToolStripMenuItemVcaOnline
            // 
            this.ToolStripMenuItemVcaOnline.Name = "ToolStripMenuItemVcaOnline";
            this.ToolStripMenuItemVcaOnline.Size = new System.Drawing.Size(201, 22);
            this.ToolStripMenuItemVcaOnline.Text = "VCA Online";
            this.ToolStripMenuItemVcaOnline.ToolTipText = "Set the VCA configuration online, live or for the recorded track of a playback stream.";
            this.ToolStripMenuItemVcaOnline.Click += new System.EventHandler(this.ToolStripMenuItemVcaOnline_Click);
            // 
            // ToolStripMenuItemVcaOffline
            // 
            this.ToolStripMenuItemVcaOffline.Name = "ToolStripMenuItemVcaOffline";
            this.ToolStripMenuItemVcaOffline.Size = new System.Drawing.Size(201, 22);
            this.ToolStripMenuItemVcaOffline.Text = "VCA Offline";
            this.ToolStripMenuItemVcaOffline.ToolTipText = "Set the VCA configuration offline.";
            this.ToolStripMenuItemVcaOffline.Click += new System.EventHandler(this.ToolStripMenuItemVcaOffline_Click);
            // 
            // ToolStripMenuItemApplyVcaConfiguration
            // 
            this.ToolStripMenuItemApplyVcaConfiguration.Name = "ToolStripMenuItemApplyVcaConfiguration";
            this.ToolStripMenuItemApplyVcaConfiguration.Size = new System.Drawing.Size(201, 22);
            this.ToolStripMenuItemApplyVcaConfiguration.Text = "Apply VCA Configuration";
            this.ToolStripMenuItemApplyVcaConfiguration.ToolTipText = "Apply the VCA configuration to the device or to the VCA histogram searches.";
            this.ToolStripMenuItemApplyVcaConfiguration.Click += new System.EventHandler(this.ToolStripMenuItemApplyVcaConfiguration_Click);
            // 
            // ToolStripSeparatorVca
            // 
            this.ToolStripSeparatorVca.Name = "ToolStripSeparatorVca";
            this.ToolStripSeparatorVca.Size = new System.Drawing.Size(198, 6);
            // 
            // ToolStripMenuItemDigitalZoomIn
            // 
            this.ToolStripMenuItemDigitalZoomIn.Name = "ToolStripMenuItemDigitalZoomIn";
            this.ToolStripMenuItemDigitalZoomIn.Size = new System.Drawing.Size(201, 22);
            this.ToolStripMenuItemDigitalZoomIn.Text = "Digital Zoom In";
            this.ToolStripMenuItemDigitalZoomIn.ToolTipText = "Zoom into the center quarter of the cameo.";
            this.ToolStripMenuItemDigitalZoomIn.Click += new System.EventHandler(this.ToolStripMenuItemDigitalZoomIn_Click);
            // 
            // ToolStripMenuItemResetDigitalZoom
            // 
            this.ToolStripMenuItemResetDigitalZoom.Name = "ToolStripMenuItemResetDigitalZoom";
            this.ToolStripMenuItemResetDigitalZoom.Size = new System.Drawing.Size(201, 22);
            this.ToolStripMenuItemResetDigitalZoom.Text = "Reset Digital Zoom";
            this.ToolStripMenuItemResetDigitalZoom.ToolTipText = "Show the whole image again.";
            this.ToolStripMenuItemResetDigitalZoom.Click += new System.EventHandler(this.ToolStripMenuItemResetDigitalZoom_Click);
            // 
            // ToolStripSeparatorZoom
            // 
            this.ToolStripSeparatorZoom.Name = "ToolStripSeparatorZoom";
            this.ToolStripSeparatorZoom.Size = new System.Drawing.Size(198, 6);
            // 
            // ToolStripMenuItemSnapshot
            // 
            this.ToolStripMenuItemSnapshot.Name = "ToolStripMenuItemSnapshot";
            this.ToolStripMenuItemSnapshot.Size = new System.Drawing.Size(201, 22);
            this.ToolStripMenuItemSnapshot.Text = "Snapshot...";
            this.ToolStripMenuItemSnapshot.ToolTipText = "Show what the cameo shows now in a window of its own.";
            this.ToolStripMenuItemSnapshot.Click += new System.EventHandler(this.ToolStripMenuItemSnapshot_Click);
            // 
            // ToolStripMenuItemProperties
            // 
            this.ToolStripMenuItemProperties.Name = "ToolStripMenuItemProperties";
            this.ToolStripMenuItemProperties.Size = new System.Drawing.Size(201, 22);
            this.ToolStripMenuItemProperties.Text = "Properties...";
            this.ToolStripMenuItemProperties.ToolTipText = "Edit the cameo state as XML.";
            this.ToolStripMenuItemProperties.Click += new System.EventHandler(this.ToolStripMenuItemProperties_Click);
            // 
            // DialogMonitorWall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 441);
            this.Controls.Add(this.TableLayoutPanelCameos);
            this.Name = "DialogMonitorWall";
            this.Text = "Monitor Wall";
            this.Load += new System.EventHandler(this.DialogMonitorWall_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DialogMonitorWall_FormClosed);
            this.ContextMenuStripCameo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel TableLayoutPanelCameos;
        private System.Windows.Forms.ContextMenuStrip ContextMenuStripCameo;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemVcaOnline;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemVcaOffline;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemApplyVcaConfiguration;
        private System.Windows.Forms.ToolStripSeparator ToolStripSeparatorVca;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemDigitalZoomIn;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemResetDigitalZoom;
        private System.Windows.Forms.ToolStripSeparator ToolStripSeparatorZoom;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemSnapshot;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemProperties;
    }
}
