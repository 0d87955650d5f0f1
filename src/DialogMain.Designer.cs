namespace CompleteCSharpSample
{
    partial class DialogMain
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogMain));
            this.ButtonDeviceConnector = new System.Windows.Forms.Button();
            this.ListBoxLog = new System.Windows.Forms.ListBox();
            this.ButtonSaveState = new System.Windows.Forms.Button();
            this.ButtonRestoreState = new System.Windows.Forms.Button();
            this.ButtonCloseChildDialogs = new System.Windows.Forms.Button();
            this.ButtonDeviceFinder = new System.Windows.Forms.Button();
            this.TabControlMain = new System.Windows.Forms.TabControl();
            this.TabPageLog = new System.Windows.Forms.TabPage();
            this.TabPageEndNodes = new System.Windows.Forms.TabPage();
            this.ButtonStopAllNodes = new System.Windows.Forms.Button();
            this.ButtonStopNode = new System.Windows.Forms.Button();
            this.ButtonStartNode = new System.Windows.Forms.Button();
            this.ButtonDisconnectAllNodes = new System.Windows.Forms.Button();
            this.ButtonDisconnectNodes = new System.Windows.Forms.Button();
            this.ButtonConnectNodes = new System.Windows.Forms.Button();
            this.SplitContainerEndNodes = new System.Windows.Forms.SplitContainer();
            this.TreeViewSourceNodes = new System.Windows.Forms.TreeView();
            this.TreeViewSinkNodes = new System.Windows.Forms.TreeView();
            this.ButtonMonitorWallFactory = new System.Windows.Forms.Button();
            this.ButtonPlaybackController = new System.Windows.Forms.Button();
            this.ButtonMediaFileReader = new System.Windows.Forms.Button();
            this.ButtonMediaFileWriter = new System.Windows.Forms.Button();
            this.ButtonAudioReceiver = new System.Windows.Forms.Button();
            this.ButtonAudioSource = new System.Windows.Forms.Button();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.TabControlMain.SuspendLayout();
            this.TabPageLog.SuspendLayout();
            this.TabPageEndNodes.SuspendLayout();
            this.SplitContainerEndNodes.Panel1.SuspendLayout();
            this.SplitContainerEndNodes.Panel2.SuspendLayout();
            this.SplitContainerEndNodes.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonDeviceConnector
            // 
            this.ButtonDeviceConnector.Location = new System.Drawing.Point(13, 13);
            this.ButtonDeviceConnector.Name = "ButtonDeviceConnector";
            this.ButtonDeviceConnector.Size = new System.Drawing.Size(149, 23);
            this.ButtonDeviceConnector.TabIndex = 0;
            this.ButtonDeviceConnector.Text = "Device Connector";
            this.ToolTipMain.SetToolTip(this.ButtonDeviceConnector, "Configure a device connector and connect device proxies.");
            this.ButtonDeviceConnector.UseVisualStyleBackColor = true;
            this.ButtonDeviceConnector.Click += new System.EventHandler(this.ButtonDeviceConnector_Click);
            // 
            // ListBoxLog
            // 
            this.ListBoxLog.BackColor = System.Drawing.SystemColors.Control;
            this.ListBoxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListBoxLog.FormattingEnabled = true;
            this.ListBoxLog.HorizontalScrollbar = true;
            this.ListBoxLog.Location = new System.Drawing.Point(3, 3);
            this.ListBoxLog.Name = "ListBoxLog";
            this.ListBoxLog.Size = new System.Drawing.Size(792, 433);
            this.ListBoxLog.TabIndex = 2;
            this.ToolTipMain.SetToolTip(this.ListBoxLog, "Double-click to open log file with full history.");
            this.ListBoxLog.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListBoxLog_MouseDoubleClick);
            // 
            // ButtonSaveState
            // 
            this.ButtonSaveState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonSaveState.Location = new System.Drawing.Point(663, 13);
            this.ButtonSaveState.Name = "ButtonSaveState";
            this.ButtonSaveState.Size = new System.Drawing.Size(149, 23);
            this.ButtonSaveState.TabIndex = 3;
            this.ButtonSaveState.Text = "Save State";
            this.ToolTipMain.SetToolTip(this.ButtonSaveState, "Save current end node states, established connections, and start actions.");
            this.ButtonSaveState.UseVisualStyleBackColor = true;
            this.ButtonSaveState.Click += new System.EventHandler(this.ButtonSaveState_Click);
            // 
            // ButtonRestoreState
            // 
            this.ButtonRestoreState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonRestoreState.Location = new System.Drawing.Point(663, 42);
            this.ButtonRestoreState.Name = "ButtonRestoreState";
            this.ButtonRestoreState.Size = new System.Drawing.Size(149, 23);
            this.ButtonRestoreState.TabIndex = 4;
            this.ButtonRestoreState.Text = "Restore State";
            this.ToolTipMain.SetToolTip(this.ButtonRestoreState, "Restore end nodes, end node states, end node connections, and start end nodes which had been started.");
            this.ButtonRestoreState.UseVisualStyleBackColor = true;
            this.ButtonRestoreState.Click += new System.EventHandler(this.ButtonRestoreState_Click);
            // 
            // ButtonCloseChildDialogs
            // 
            this.ButtonCloseChildDialogs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonCloseChildDialogs.Location = new System.Drawing.Point(663, 71);
            this.ButtonCloseChildDialogs.Name = "ButtonCloseChildDialogs";
            this.ButtonCloseChildDialogs.Size = new System.Drawing.Size(149, 23);
            this.ButtonCloseChildDialogs.TabIndex = 5;
            this.ButtonCloseChildDialogs.Text = "Close Child Dialogs";
            this.ToolTipMain.SetToolTip(this.ButtonCloseChildDialogs, "Close all child dialogs.");
            this.ButtonCloseChildDialogs.UseVisualStyleBackColor = true;
            this.ButtonCloseChildDialogs.Click += new System.EventHandler(this.ButtonCloseChildDialogs_Click);
            // 
            // ButtonDeviceFinder
            // 
            this.ButtonDeviceFinder.Location = new System.Drawing.Point(13, 42);
            this.ButtonDeviceFinder.Name = "ButtonDeviceFinder";
            this.ButtonDeviceFinder.Size = new System.Drawing.Size(149, 23);
            this.ButtonDeviceFinder.TabIndex = 6;
            this.ButtonDeviceFinder.Text = "Device Finder";
            this.ToolTipMain.SetToolTip(this.ButtonDeviceFinder, "Configure a device finder and detect devices on the network.");
            this.ButtonDeviceFinder.UseVisualStyleBackColor = true;
            this.ButtonDeviceFinder.Click += new System.EventHandler(this.ButtonDeviceFinder_Click);
            // 
            // TabControlMain
            // 
            this.TabControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TabControlMain.Controls.Add(this.TabPageLog);
            this.TabControlMain.Controls.Add(this.TabPageEndNodes);
            this.TabControlMain.Location = new System.Drawing.Point(13, 130);
            this.TabControlMain.Name = "TabControlMain";
            this.TabControlMain.SelectedIndex = 0;
            this.TabControlMain.Size = new System.Drawing.Size(806, 470);
            this.TabControlMain.TabIndex = 7;
            // 
            // TabPageLog
            // 
            this.TabPageLog.BackColor = System.Drawing.SystemColors.Control;
            this.TabPageLog.Controls.Add(this.ListBoxLog);
            this.TabPageLog.Location = new System.Drawing.Point(4, 22);
            this.TabPageLog.Name = "TabPageLog";
            this.TabPageLog.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageLog.Size = new System.Drawing.Size(798, 444);
            this.TabPageLog.TabIndex = 0;
            this.TabPageLog.Text = "Log";
            // 
            // TabPageEndNodes
            // 
            this.TabPageEndNodes.BackColor = System.Drawing.SystemColors.Control;
            this.TabPageEndNodes.Controls.Add(this.ButtonStopAllNodes);
            this.TabPageEndNodes.Controls.Add(this.ButtonStopNode);
            this.TabPageEndNodes.Controls.Add(this.ButtonStartNode);
            this.TabPageEndNodes.Controls.Add(this.ButtonDisconnectAllNodes);
            this.TabPageEndNodes.Controls.Add(this.ButtonDisconnectNodes);
            this.TabPageEndNodes.Controls.Add(this.ButtonConnectNodes);
            this.TabPageEndNodes.Controls.Add(this.SplitContainerEndNodes);
            this.TabPageEndNodes.Location = new System.Drawing.Point(4, 22);
            this.TabPageEndNodes.Name = "TabPageEndNodes";
            this.TabPageEndNodes.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageEndNodes.Size = new System.Drawing.Size(798, 444);
            this.TabPageEndNodes.TabIndex = 1;
            this.TabPageEndNodes.Text = "End Nodes";
            // 
            // ButtonStopAllNodes
            // 
            this.ButtonStopAllNodes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonStopAllNodes.Location = new System.Drawing.Point(6, 413);
            this.ButtonStopAllNodes.Name = "ButtonStopAllNodes";
            this.ButtonStopAllNodes.Size = new System.Drawing.Size(75, 23);
            this.ButtonStopAllNodes.TabIndex = 6;
            this.ButtonStopAllNodes.Text = "Stop All";
            this.ToolTipMain.SetToolTip(this.ButtonStopAllNodes, "Stop all running end nodes. Enabled when at least one end node is running.");
            this.ButtonStopAllNodes.UseVisualStyleBackColor = true;
            this.ButtonStopAllNodes.Click += new System.EventHandler(this.ButtonStopAllNodes_Click);
            // 
            // ButtonStopNode
            // 
            this.ButtonStopNode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonStopNode.Location = new System.Drawing.Point(87, 413);
            this.ButtonStopNode.Name = "ButtonStopNode";
            this.ButtonStopNode.Size = new System.Drawing.Size(75, 23);
            this.ButtonStopNode.TabIndex = 5;
            this.ButtonStopNode.Text = "Stop";
            this.ToolTipMain.SetToolTip(this.ButtonStopNode, "Stop selected end node. Enabled when selected end node is running.");
            this.ButtonStopNode.UseVisualStyleBackColor = true;
            this.ButtonStopNode.Click += new System.EventHandler(this.ButtonStopNode_Click);
            // 
            // ButtonStartNode
            // 
            this.ButtonStartNode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonStartNode.Location = new System.Drawing.Point(168, 413);
            this.ButtonStartNode.Name = "ButtonStartNode";
            this.ButtonStartNode.Size = new System.Drawing.Size(75, 23);
            this.ButtonStartNode.TabIndex = 4;
            this.ButtonStartNode.Text = "Start";
            this.ToolTipMain.SetToolTip(this.ButtonStartNode, "Start end node. Enabled when selected end node is startable and not running.");
            this.ButtonStartNode.UseVisualStyleBackColor = true;
            this.ButtonStartNode.Click += new System.EventHandler(this.ButtonStartNode_Click);
            // 
            // ButtonDisconnectAllNodes
            // 
            this.ButtonDisconnectAllNodes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonDisconnectAllNodes.Location = new System.Drawing.Point(452, 413);
            this.ButtonDisconnectAllNodes.Name = "ButtonDisconnectAllNodes";
            this.ButtonDisconnectAllNodes.Size = new System.Drawing.Size(125, 23);
            this.ButtonDisconnectAllNodes.TabIndex = 3;
            this.ButtonDisconnectAllNodes.Text = "Disconnect All Nodes";
            this.ToolTipMain.SetToolTip(this.ButtonDisconnectAllNodes, "Disconnect all end nodes. Enabled when at least one connection has been established.");
            this.ButtonDisconnectAllNodes.UseVisualStyleBackColor = true;
            this.ButtonDisconnectAllNodes.Click += new System.EventHandler(this.ButtonDisconnectAllNodes_Click);
            // 
            // ButtonDisconnectNodes
            // 
            this.ButtonDisconnectNodes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonDisconnectNodes.Location = new System.Drawing.Point(583, 413);
            this.ButtonDisconnectNodes.Name = "ButtonDisconnectNodes";
            this.ButtonDisconnectNodes.Size = new System.Drawing.Size(99, 23);
            this.ButtonDisconnectNodes.TabIndex = 2;
            this.ButtonDisconnectNodes.Text = "Disconnect Nodes";
            this.ToolTipMain.SetToolTip(this.ButtonDisconnectNodes, "Disconnect all connected source nodes from the selected sink node. Enabled when at least one connection has been established for the selected sink node.");
            this.ButtonDisconnectNodes.UseVisualStyleBackColor = true;
            this.ButtonDisconnectNodes.Click += new System.EventHandler(this.ButtonDisconnectNodes_Click);
            // 
            // ButtonConnectNodes
            // 
            this.ButtonConnectNodes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonConnectNodes.Location = new System.Drawing.Point(688, 413);
            this.ButtonConnectNodes.Name = "ButtonConnectNodes";
            this.ButtonConnectNodes.Size = new System.Drawing.Size(104, 23);
            this.ButtonConnectNodes.TabIndex = 1;
            this.ButtonConnectNodes.Text = "Connect Nodes";
            this.ToolTipMain.SetToolTip(this.ButtonConnectNodes, "Connect selected sink node with selected source node. Enabled when a pair of compatible sink and source nodes has been selected.");
            this.ButtonConnectNodes.UseVisualStyleBackColor = true;
            this.ButtonConnectNodes.Click += new System.EventHandler(this.ButtonConnectNodes_Click);
            // 
            // SplitContainerEndNodes
            // 
            this.SplitContainerEndNodes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SplitContainerEndNodes.Location = new System.Drawing.Point(6, 6);
            this.SplitContainerEndNodes.Name = "SplitContainerEndNodes";
            // 
            // SplitContainerEndNodes.Panel1
            // 
            this.SplitContainerEndNodes.Panel1.Controls.Add(this.TreeViewSourceNodes);
            // 
            // SplitContainerEndNodes.Panel2
            // 
            this.SplitContainerEndNodes.Panel2.Controls.Add(this.TreeViewSinkNodes);
            this.SplitContainerEndNodes.Size = new System.Drawing.Size(786, 401);
            this.SplitContainerEndNodes.SplitterDistance = 390;
            this.SplitContainerEndNodes.TabIndex = 0;
            // 
            // TreeViewSourceNodes
            // 
            this.TreeViewSourceNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeViewSourceNodes.Location = new System.Drawing.Point(0, 0);
            this.TreeViewSourceNodes.Name = "TreeViewSourceNodes";
            this.TreeViewSourceNodes.ShowNodeToolTips = true;
            this.TreeViewSourceNodes.Size = new System.Drawing.Size(390, 401);
            this.TreeViewSourceNodes.TabIndex = 0;
            this.ToolTipMain.SetToolTip(this.TreeViewSourceNodes, "Source nodes and startable source nodes.");
            this.TreeViewSourceNodes.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewSourceNodes_AfterSelect);
            // 
            // TreeViewSinkNodes
            // 
            this.TreeViewSinkNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeViewSinkNodes.Location = new System.Drawing.Point(0, 0);
            this.TreeViewSinkNodes.Name = "TreeViewSinkNodes";
            this.TreeViewSinkNodes.ShowNodeToolTips = true;
            this.TreeViewSinkNodes.Size = new System.Drawing.Size(392, 401);
            this.TreeViewSinkNodes.TabIndex = 0;
            this.ToolTipMain.SetToolTip(this.TreeViewSinkNodes, "Sink nodes and startable sink nodes.");
            this.TreeViewSinkNodes.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewSinkNodes_AfterSelect);
            // 
            // ButtonMonitorWallFactory
            // 
            this.ButtonMonitorWallFactory.Location = new System.Drawing.Point(13, 71);
            this.ButtonMonitorWallFactory.Name = "ButtonMonitorWallFactory";
            this.ButtonMonitorWallFactory.Size = new System.Drawing.Size(149, 23);
            this.ButtonMonitorWallFactory.TabIndex = 8;
            this.ButtonMonitorWallFactory.Text = "Monitor Wall Factory";
            this.ToolTipMain.SetToolTip(this.ButtonMonitorWallFactory, "Configure a monitor wall factory and create monitor walls.");
            this.ButtonMonitorWallFactory.UseVisualStyleBackColor = true;
            this.ButtonMonitorWallFactory.Click += new System.EventHandler(this.ButtonMonitorWallFactory_Click);
            // 
            // ButtonPlaybackController
            // 
            this.ButtonPlaybackController.Location = new System.Drawing.Point(13, 101);
            this.ButtonPlaybackController.Name = "ButtonPlaybackController";
            this.ButtonPlaybackController.Size = new System.Drawing.Size(149, 23);
            this.ButtonPlaybackController.TabIndex = 9;
            this.ButtonPlaybackController.Text = "Playback Controller";
            this.ToolTipMain.SetToolTip(this.ButtonPlaybackController, "Open playback controller with timeline control.");
            this.ButtonPlaybackController.UseVisualStyleBackColor = true;
            this.ButtonPlaybackController.Click += new System.EventHandler(this.ButtonPlaybackController_Click);
            // 
            // ButtonMediaFileReader
            // 
            this.ButtonMediaFileReader.Location = new System.Drawing.Point(168, 12);
            this.ButtonMediaFileReader.Name = "ButtonMediaFileReader";
            this.ButtonMediaFileReader.Size = new System.Drawing.Size(149, 23);
            this.ButtonMediaFileReader.TabIndex = 10;
            this.ButtonMediaFileReader.Text = "Media File Reader";
            this.ToolTipMain.SetToolTip(this.ButtonMediaFileReader, "Configure a media file reader.");
            this.ButtonMediaFileReader.UseVisualStyleBackColor = true;
            this.ButtonMediaFileReader.Click += new System.EventHandler(this.ButtonMediaFileReader_Click);
            // 
            // ButtonMediaFileWriter
            // 
            this.ButtonMediaFileWriter.Location = new System.Drawing.Point(168, 42);
            this.ButtonMediaFileWriter.Name = "ButtonMediaFileWriter";
            this.ButtonMediaFileWriter.Size = new System.Drawing.Size(149, 23);
            this.ButtonMediaFileWriter.TabIndex = 11;
            this.ButtonMediaFileWriter.Text = "Media File Writer";
            this.ToolTipMain.SetToolTip(this.ButtonMediaFileWriter, "Configure a media file writer.");
            this.ButtonMediaFileWriter.UseVisualStyleBackColor = true;
            this.ButtonMediaFileWriter.Click += new System.EventHandler(this.ButtonMediaFileWriter_Click);
            // 
            // ButtonAudioReceiver
            // 
            this.ButtonAudioReceiver.Location = new System.Drawing.Point(168, 71);
            this.ButtonAudioReceiver.Name = "ButtonAudioReceiver";
            this.ButtonAudioReceiver.Size = new System.Drawing.Size(149, 23);
            this.ButtonAudioReceiver.TabIndex = 12;
            this.ButtonAudioReceiver.Text = "Audio Receiver";
            this.ToolTipMain.SetToolTip(this.ButtonAudioReceiver, "Open audio receiver volume control.");
            this.ButtonAudioReceiver.UseVisualStyleBackColor = true;
            this.ButtonAudioReceiver.Click += new System.EventHandler(this.ButtonAudioReceiver_Click);
            // 
            // ButtonAudioSource
            // 
            this.ButtonAudioSource.Location = new System.Drawing.Point(168, 100);
            this.ButtonAudioSource.Name = "ButtonAudioSource";
            this.ButtonAudioSource.Size = new System.Drawing.Size(149, 23);
            this.ButtonAudioSource.TabIndex = 13;
            this.ButtonAudioSource.Text = "Audio Source";
            this.ToolTipMain.SetToolTip(this.ButtonAudioSource, "Configure audio sources.");
            this.ButtonAudioSource.UseVisualStyleBackColor = true;
            this.ButtonAudioSource.Click += new System.EventHandler(this.ButtonAudioSource_Click);
            // 
            // DialogMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(831, 612);
            this.Controls.Add(this.ButtonAudioSource);
            this.Controls.Add(this.ButtonAudioReceiver);
            this.Controls.Add(this.ButtonMediaFileWriter);
            this.Controls.Add(this.ButtonMediaFileReader);
            this.Controls.Add(this.ButtonPlaybackController);
            this.Controls.Add(this.ButtonMonitorWallFactory);
            this.Controls.Add(this.TabControlMain);
            this.Controls.Add(this.ButtonDeviceFinder);
            this.Controls.Add(this.ButtonCloseChildDialogs);
            this.Controls.Add(this.ButtonRestoreState);
            this.Controls.Add(this.ButtonSaveState);
            this.Controls.Add(this.ButtonDeviceConnector);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DialogMain";
            this.Text = "Main";
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainWindow_FormClosed);
            this.TabControlMain.ResumeLayout(false);
            this.TabPageLog.ResumeLayout(false);
            this.TabPageEndNodes.ResumeLayout(false);
            this.SplitContainerEndNodes.Panel1.ResumeLayout(false);
            this.SplitContainerEndNodes.Panel2.ResumeLayout(false);
            this.SplitContainerEndNodes.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button ButtonDeviceConnector;
        private System.Windows.Forms.ListBox ListBoxLog;
        private System.Windows.Forms.Button ButtonSaveState;
        private System.Windows.Forms.Button ButtonRestoreState;
        private System.Windows.Forms.Button ButtonCloseChildDialogs;
        private System.Windows.Forms.Button ButtonDeviceFinder;
        private System.Windows.Forms.TabControl TabControlMain;
        private System.Windows.Forms.TabPage TabPageLog;
        private System.Windows.Forms.TabPage TabPageEndNodes;
        private System.Windows.Forms.Button ButtonConnectNodes;
        private System.Windows.Forms.SplitContainer SplitContainerEndNodes;
        private System.Windows.Forms.TreeView TreeViewSourceNodes;
        private System.Windows.Forms.TreeView TreeViewSinkNodes;
        private System.Windows.Forms.Button ButtonDisconnectNodes;
        private System.Windows.Forms.Button ButtonDisconnectAllNodes;
        private System.Windows.Forms.Button ButtonMonitorWallFactory;
        private System.Windows.Forms.Button ButtonPlaybackController;
        private System.Windows.Forms.Button ButtonStartNode;
        private System.Windows.Forms.Button ButtonStopNode;
        private System.Windows.Forms.Button ButtonStopAllNodes;
        private System.Windows.Forms.Button ButtonMediaFileReader;
        private System.Windows.Forms.Button ButtonMediaFileWriter;
        private System.Windows.Forms.Button ButtonAudioReceiver;
        private System.Windows.Forms.Button ButtonAudioSource;
        private System.Windows.Forms.ToolTip ToolTipMain;
    }
}
