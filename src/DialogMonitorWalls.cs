using System;
using System.Windows.Forms;

namespace CompleteCSharpSample
{
    /// <summary>
    /// MDI container of one monitor wall factory: holds the factory dialog and the monitor wall
    /// dialogs it creates. Closing it closes the factory and its walls.
    /// </summary>
    public partial class DialogMonitorWalls : Form
    {
        //
        // View fields.
        //
        private DialogMonitorWallFactory m_monitorWallFactoryDialog;           // Factory dialog shown as MDI child.

        //
        // Model fields.
        //
        private StateMonitorWallFactory m_state;                                // State of the monitor wall factory.
        private State m_rootState;                                              // Root state holding the factory state while open.

        /// <summary>
        /// Creates the container with its factory dialog as MDI child.
        /// </summary>
        public DialogMonitorWalls(StateMonitorWallFactory monitorWallFactoryState, State state, EndNodeManager endNodeManager, VsdkPlaybackController vsdkPlaybackController)
        {
            // Create GUI components.
            InitializeComponent();

            // Save states.
            m_state = monitorWallFactoryState;
            m_rootState = state;

            // Create factory dialog inside this container.
            m_monitorWallFactoryDialog = new DialogMonitorWallFactory(monitorWallFactoryState, endNodeManager, vsdkPlaybackController);
            m_monitorWallFactoryDialog.MdiParent = this;
        }

        /// <summary>
        /// The factory dialog, whose MonitorWallDialogs are the walls of this container.
        /// </summary>
        public DialogMonitorWallFactory MonitorWallFactoryDialog
        {
            get { return m_monitorWallFactoryDialog; }
        }

        /// <summary>
        /// Adds the factory state to the root state and shows the factory dialog.
        /// </summary>
        private void DialogMonitorWalls_Load(object sender, EventArgs e)
        {
            // Add state unless a restored root state holds it already.
            if (!m_rootState.Contains(m_state))
            {
                m_rootState.Add(m_state);
            }

            // Show factory dialog, which reopens the saved monitor walls.
            m_monitorWallFactoryDialog.Show();
        }

        /// <summary>
        /// Closes the factory dialog, which closes its monitor walls.
        /// </summary>
        private void DialogMonitorWalls_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The factory may have been closed already together with this container.
            if (!m_monitorWallFactoryDialog.IsDisposed)
            {
                m_monitorWallFactoryDialog.Close();
            }
        }

        /// <summary>
        /// Removes the factory state from the root state.
        /// </summary>
        private void DialogMonitorWalls_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Remove state.
            m_rootState.Remove(m_state);
        }
    }
}
