using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Shows the cameos of one monitor wall in a grid. Each cameo is a sink node of the end node
    /// manager and has a context menu for its VCA, digital zoom, snapshot and properties.
    /// </summary>
    public partial class DialogMonitorWall : Form, IVsdkDoubleBufferedCameoHost
    {
        //
        // View fields.
        //
        private int m_menuRow = -1;                                             // Row of the cameo whose context menu is open.
        private int m_menuColumn = -1;                                          // Column of the cameo whose context menu is open.
        private bool m_closed = false;                                          // Flag whether the monitor wall has been cleaned up.

        //
        // Model fields.
        //
        private StateMonitorWall m_state;                                       // State of the monitor wall and its cameos.
        private EndNodeManager m_endNodeManager;                                // Manager the monitor wall is added to.
        private VsdkPlaybackController m_vsdkPlaybackController;                // Controller for playback streams shown in cameos.
        private VsdkMonitorWall m_monitorWall;                                  // The monitor wall with its cameos and salvo.

        /// <summary>
        /// Creates the monitor wall of the given state and shows its cameo controls in a grid.
        /// </summary>
        public DialogMonitorWall(StateMonitorWall monitorWallState, EndNodeManager endNodeManager, VsdkPlaybackController vsdkPlaybackController)
        {
            // Create GUI components.
            InitializeComponent();

            // Save model.
            m_state = monitorWallState;
            m_endNodeManager = endNodeManager;
            m_vsdkPlaybackController = vsdkPlaybackController;
            Text = string.Format("Monitor Wall {0}x{1} {2}", m_state.NumColumns, m_state.NumRows, m_state.Name);

            // Create monitor wall and apply saved cameo states.
            m_monitorWall = new VsdkMonitorWall(m_state.Name, m_state.NumRows, m_state.NumColumns, m_endNodeManager, m_vsdkPlaybackController, this);
            m_monitorWall.Init();
            m_monitorWall.SetState(m_state);

            // A new wall state gets one cameo state per cameo, so every cameo keeps its sink GUID.
            if (m_state.CameoStates.Length < m_state.NumRows * m_state.NumColumns)
            {
                m_monitorWall.GetProperties(m_state);
                m_monitorWall.SetState(m_state);
            }

            // Build grid of equally sized cells.
            TableLayoutPanelCameos.SuspendLayout();
            TableLayoutPanelCameos.RowCount = m_monitorWall.NumRows;
            TableLayoutPanelCameos.ColumnCount = m_monitorWall.NumColumns;
            for (int row = 0; row < m_monitorWall.NumRows; row++)
            {
                TableLayoutPanelCameos.RowStyles.Add(new RowStyle(SizeType.Percent, 100F / m_monitorWall.NumRows));
            }
            for (int column = 0; column < m_monitorWall.NumColumns; column++)
            {
                TableLayoutPanelCameos.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F / m_monitorWall.NumColumns));
            }

            // Add cameo controls and register to cameo events.
            for (int row = 0; row < m_monitorWall.NumRows; row++)
            {
                for (int column = 0; column < m_monitorWall.NumColumns; column++)
                {
                    IVsdkCameo cameo = m_monitorWall.GetCameo(row, column);
                    Control cameoControl = cameo.GetCameoControl();
                    cameoControl.Dock = DockStyle.Fill;
                    cameoControl.Margin = new Padding(1);
                    cameoControl.ContextMenuStrip = ContextMenuStripCameo;
                    TableLayoutPanelCameos.Controls.Add(cameoControl, column, row);

                    cameo.FirstFrameEventReceivedEvent += new FirstFrameEventReceivedDelegate(RequestSwitch);
                    cameo.EventReceivedEvent += new EventReceivedDelegate(Cameo_EventReceivedEvent);
                }
            }
            TableLayoutPanelCameos.ResumeLayout();
        }

        /// <summary>
        /// The state of the monitor wall shown by this dialog.
        /// </summary>
        public StateMonitorWall MonitorWallState
        {
            get { return m_state; }
        }

        /// <summary>
        /// True when the cameo is one of this monitor wall's cameos.
        /// </summary>
        public bool IsHostOf(IVsdkCameo vsdkCameo)
        {
            for (int row = 0; row < m_monitorWall.NumRows; row++)
            {
                for (int column = 0; column < m_monitorWall.NumColumns; column++)
                {
                    if (m_monitorWall.GetCameo(row, column) == vsdkCameo)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Called on the first frame of a cameo; the cameo shows its stream by itself, so this only logs.
        /// </summary>
        public void RequestSwitch(int row, int column)
        {
            Common.Log("Monitor wall {0}: first frame at cameo {1},{2}", m_monitorWall.Name, row + 1, column + 1);
        }

        /// <summary>
        /// Adds the monitor wall to the end nodes once the cameo controls exist.
        /// </summary>
        private void DialogMonitorWall_Load(object sender, EventArgs e)
        {
            // Add to end nodes; pending connections to the cameos are made now.
            m_endNodeManager.AddToEndNodes(m_monitorWall);
        }

        /// <summary>
        /// Removes the monitor wall from the end nodes, saves the cameo states and cleans up.
        /// </summary>
        private void DialogMonitorWall_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clean up only once.
            if (m_closed)
            {
                return;
            }
            m_closed = true;

            // Stop a running salvo through the manager, so its running entry leaves the state.
            m_endNodeManager.StopNode(m_monitorWall.Salvo);

            // Remove from end nodes, which disconnects all cameos.
            m_endNodeManager.RemoveFromEndNodes(m_monitorWall);

            // Remove event handlers.
            for (int row = 0; row < m_monitorWall.NumRows; row++)
            {
                for (int column = 0; column < m_monitorWall.NumColumns; column++)
                {
                    IVsdkCameo cameo = m_monitorWall.GetCameo(row, column);
                    cameo.FirstFrameEventReceivedEvent -= new FirstFrameEventReceivedDelegate(RequestSwitch);
                    cameo.EventReceivedEvent -= new EventReceivedDelegate(Cameo_EventReceivedEvent);
                }
            }

            // Save cameo states with their GUIDs and clean up.
            m_monitorWall.GetProperties(m_state);
            m_monitorWall.Cleanup();
        }

        /// <summary>
        /// Keeps the cameo states current; cameo events may come from SDK threads.
        /// </summary>
        void Cameo_EventReceivedEvent(object receiver)
        {
            if (IsHandleCreated && !IsDisposed)
            {
                BeginInvoke(new MethodInvoker(UpdateState));
            }
        }

        /// <summary>
        /// Reads the cameo states into the monitor wall state.
        /// </summary>
        private void UpdateState()
        {
            if (!m_closed)
            {
                m_monitorWall.GetProperties(m_state);
            }
        }

        /// <summary>
        /// Remembers the cameo whose control opened the context menu.
        /// </summary>
        private void ContextMenuStripCameo_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Find cameo of the source control.
            m_menuRow = -1;
            m_menuColumn = -1;
            for (int row = 0; row < m_monitorWall.NumRows; row++)
            {
                for (int column = 0; column < m_monitorWall.NumColumns; column++)
                {
                    if (m_monitorWall.GetCameo(row, column).GetCameoControl() == ContextMenuStripCameo.SourceControl)
                    {
                        m_menuRow = row;
                        m_menuColumn = column;
                    }
                }
            }

            // No menu outside the cameos; VCA items only for a cameo with VCA configuration.
            e.Cancel = (m_menuRow < 0);
            if (!e.Cancel)
            {
                bool hasVcaConfig = (MenuCameo.VcaConfig != null);
                ToolStripMenuItemVcaOnline.Enabled = hasVcaConfig;
                ToolStripMenuItemVcaOffline.Enabled = hasVcaConfig;
                ToolStripMenuItemApplyVcaConfiguration.Enabled = hasVcaConfig;
            }
        }

        /// <summary>
        /// The cameo whose context menu was opened last.
        /// </summary>
        private IVsdkCameo MenuCameo
        {
            get { return m_monitorWall.GetCameo(m_menuRow, m_menuColumn); }
        }

        /// <summary>
        /// Sets the VCA configuration online, live or for the recorded track of a playback stream.
        /// </summary>
        private void ToolStripMenuItemVcaOnline_Click(object sender, EventArgs e)
        {
            IVsdkCameo cameo = MenuCameo;

            // Recorded VCA information for a playback stream, none for a live stream or no stream.
            VsdkVcaConfig.RecordedVcaConfigInfo recordedVcaConfigInfo = null;
            VsdkDataStream dataStream = cameo.ConnectedDataStream;
            if (dataStream != null && !dataStream.IsLive && dataStream.DeviceProxy != null)
            {
                recordedVcaConfigInfo = new VsdkVcaConfig.RecordedVcaConfigInfo();
                recordedVcaConfigInfo.MediaDatabase = dataStream.DeviceProxy.MediaDatabase;
                recordedVcaConfigInfo.TrackID = dataStream.TrackID;
                recordedVcaConfigInfo.PlaybackController = m_vsdkPlaybackController;
            }

            try
            {
                cameo.VcaConfig.GoOnline(recordedVcaConfigInfo);
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0}: Failed to set VCA config online", cameo.Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        /// <summary>
        /// Sets the VCA configuration offline.
        /// </summary>
        private void ToolStripMenuItemVcaOffline_Click(object sender, EventArgs e)
        {
            IVsdkCameo cameo = MenuCameo;
            try
            {
                cameo.VcaConfig.GoOffline();
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0}: Failed to set VCA config offline", cameo.Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        /// <summary>
        /// Applies the VCA configuration.
        /// </summary>
        private void ToolStripMenuItemApplyVcaConfiguration_Click(object sender, EventArgs e)
        {
            IVsdkCameo cameo = MenuCameo;
            try
            {
                cameo.VcaConfig.ApplyConfiguration();
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0}: Failed to apply VCA configuration", cameo.Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        /// <summary>
        /// Zooms into the center quarter of the cameo.
        /// </summary>
        private void ToolStripMenuItemDigitalZoomIn_Click(object sender, EventArgs e)
        {
            IVsdkCameo cameo = MenuCameo;
            Size size = cameo.GetCameoControl().ClientSize;
            cameo.SetDigitalZoom(size.Width / 4, size.Height / 4, size.Width / 2, size.Height / 2);
        }

        /// <summary>
        /// Resets the digital zoom.
        /// </summary>
        private void ToolStripMenuItemResetDigitalZoom_Click(object sender, EventArgs e)
        {
            MenuCameo.SetDigitalZoom(0, 0, 0, 0);
        }

        /// <summary>
        /// Shows what the cameo shows now in a window of its own.
        /// </summary>
        private void ToolStripMenuItemSnapshot_Click(object sender, EventArgs e)
        {
            IVsdkCameo cameo = MenuCameo;
            VsdkCameoImageObject imageObject = cameo.GetImageObject();
            if (imageObject.Image == null)
            {
                Common.Log("{0}: No snapshot available", cameo.Name);
                return;
            }

            // Plain window with the image scaled to fit.
            Form snapshotForm = new Form();
            snapshotForm.Text = string.Format("Snapshot Cameo {0},{1}", m_menuRow + 1, m_menuColumn + 1);
            snapshotForm.ClientSize = imageObject.Image.Size;
            PictureBox pictureBox = new PictureBox();
            pictureBox.Dock = DockStyle.Fill;
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox.Image = imageObject.Image;
            snapshotForm.Controls.Add(pictureBox);
            snapshotForm.Show();
        }

        /// <summary>
        /// Edits the cameo state as XML and applies it on OK.
        /// </summary>
        private void ToolStripMenuItemProperties_Click(object sender, EventArgs e)
        {
            IVsdkCameo cameo = MenuCameo;

            // Get cameo properties as XML.
            StateCameo cameoState = new StateCameo();
            cameo.GetProperties(cameoState);
            XmlSerializer serializer = new XmlSerializer(typeof(StateCameo));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, cameoState);

            // Show XML and apply on OK.
            DialogXmlEdit dialogXmlEdit = new DialogXmlEdit("Properties " + cameo.Name, writer.ToString());
            if (DialogResult.OK == dialogXmlEdit.ShowDialog())
            {
                try
                {
                    cameoState = (StateCameo)serializer.Deserialize(new StringReader(dialogXmlEdit.GetValue()));
                }
                catch (InvalidOperationException ex)
                {
                    // Invalid XML keeps the previous state.
                    Common.Log("{0}: Invalid properties: {1}", cameo.Name, (ex.InnerException != null) ? ex.InnerException.Message : ex.Message);
                    dialogXmlEdit.Dispose();
                    return;
                }
                cameo.SetState(cameoState);
                m_monitorWall.GetProperties(m_state);
            }
            dialogXmlEdit.Dispose();
        }
    }
}
