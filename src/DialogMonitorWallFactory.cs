using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CompleteCSharpSample
{
    /// <summary>
    /// MDI child of a monitor walls container: creates monitor walls of the given size and name
    /// and opens a monitor wall dialog for each, in the same container.
    /// </summary>
    public partial class DialogMonitorWallFactory : Form
    {
        //
        // View fields.
        //
        private List<DialogMonitorWall> m_monitorWallDialogs = new List<DialogMonitorWall>();    // Open monitor wall dialogs.
        /// <summary>
        /// Set when this dialog closes: walls closed with it keep their states.
        /// </summary>
        private bool m_closing = false;                                                         // Flag whether this dialog is closing.

        //
        // Model fields.
        //
        private StateMonitorWallFactory m_state;                                // State holding one state per monitor wall.
        private EndNodeManager m_endNodeManager;                                // Manager the monitor walls are added to.
        private VsdkPlaybackController m_vsdkPlaybackController;                // Controller for playback streams shown in cameos.

        /// <summary>
        /// Creates the factory dialog for the given factory state.
        /// </summary>
        public DialogMonitorWallFactory(StateMonitorWallFactory monitorWallFactoryState, EndNodeManager endNodeManager, VsdkPlaybackController vsdkPlaybackController)
        {
            // Create GUI components.
            InitializeComponent();

            // Save model.
            m_state = monitorWallFactoryState;
            m_endNodeManager = endNodeManager;
            m_vsdkPlaybackController = vsdkPlaybackController;
        }

        /// <summary>
        /// The open monitor wall dialogs.
        /// </summary>
        public List<DialogMonitorWall> MonitorWallDialogs
        {
            get { return m_monitorWallDialogs; }
        }

        /// <summary>
        /// Reopens a monitor wall for each saved monitor wall state.
        /// </summary>
        private void DialogMonitorWallFactory_Load(object sender, EventArgs e)
        {
            // Reopen saved monitor walls.
            foreach (StateMonitorWall monitorWallState in m_state.MonitorWallStates)
            {
                OpenMonitorWall(monitorWallState);
            }

            // Propose next name.
            TextBoxName.Text = string.Format("Wall {0}", m_state.MonitorWallStates.Length + 1);
        }

        /// <summary>
        /// Creates a monitor wall state of the given size and name and opens its dialog.
        /// </summary>
        private void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Create monitor wall state.
            StateMonitorWall monitorWallState = new StateMonitorWall();
            monitorWallState.Name = TextBoxName.Text;
            monitorWallState.NumRows = (int)NumericUpDownRows.Value;
            monitorWallState.NumColumns = (int)NumericUpDownColumns.Value;
            m_state.Add(monitorWallState);

            // Open monitor wall dialog.
            OpenMonitorWall(monitorWallState);

            // Propose next name.
            TextBoxName.Text = string.Format("Wall {0}", m_state.MonitorWallStates.Length + 1);
        }

        /// <summary>
        /// Creates and shows a monitor wall dialog in the same container.
        /// </summary>
        private void OpenMonitorWall(StateMonitorWall monitorWallState)
        {
            DialogMonitorWall monitorWallDialog = new DialogMonitorWall(monitorWallState, m_endNodeManager, m_vsdkPlaybackController);
            monitorWallDialog.MdiParent = MdiParent;

            // Place walls cascaded right of this dialog, so they do not hide it.
            monitorWallDialog.StartPosition = FormStartPosition.Manual;
            monitorWallDialog.Location = new Point(Right + 20 * m_monitorWallDialogs.Count, 20 * m_monitorWallDialogs.Count);
            monitorWallDialog.FormClosed += new FormClosedEventHandler(MonitorWallDialog_FormClosed);

            // Add to open monitor wall dialogs.
            m_monitorWallDialogs.Add(monitorWallDialog);

            // Show dialog.
            monitorWallDialog.Show();
        }

        /// <summary>
        /// Removes a closed monitor wall; its state is dropped only when the user closed the wall itself.
        /// </summary>
        void MonitorWallDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            DialogMonitorWall monitorWallDialog = (DialogMonitorWall)sender;

            // Remove event handler.
            monitorWallDialog.FormClosed -= new FormClosedEventHandler(MonitorWallDialog_FormClosed);

            // Remove from open monitor wall dialogs.
            m_monitorWallDialogs.Remove(monitorWallDialog);

            // Walls closed together with the factory or the container keep their states.
            if (!m_closing && e.CloseReason != CloseReason.MdiFormClosing)
            {
                m_state.Remove(monitorWallDialog.MonitorWallState);
            }
        }

        /// <summary>
        /// Closes all monitor walls; they keep their states.
        /// </summary>
        private void DialogMonitorWallFactory_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Remember closing.
            m_closing = true;

            // Close all monitor wall dialogs; each FormClosed removes its dialog from the list.
            foreach (DialogMonitorWall monitorWallDialog in m_monitorWallDialogs.ToArray())
            {
                monitorWallDialog.Close();
            }
        }
    }
}
