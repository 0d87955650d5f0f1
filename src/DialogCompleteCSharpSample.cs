using System;
using System.Drawing;
using System.Windows.Forms;

namespace CompleteCSharpSample
{
    /// <summary>
    /// MDI main window. Hosts the main dialog and places MDI children that report their first size.
    /// Closing the main dialog closes this window.
    /// </summary>
    public partial class DialogCompleteCSharpSample : Form
    {
        //
        // View fields.
        //
        private DialogMain m_dialogMain = null;                 // The main dialog shown as MDI child.
        private bool m_dialogMainDetached = false;              // Flag whether the main dialog has been detached for closing.

        //
        // Model fields.
        //
        private string m_stateFileName;                         // Optional state file restored at start.
        private string m_expectedStateFileName;                 // Optional expected state file.
        private string m_expectedLogEntriesFileName;            // Optional expected log entries file.

        /// <summary>
        /// Creates the MDI main window. The file names are passed to the main dialog; "" means none.
        /// </summary>
        public DialogCompleteCSharpSample(string sdkVersion, string stateFileName, string expectedStateFileName, string expectedLogEntriesFileName)
        {
            // Create GUI components.
            InitializeComponent();

            // Title with the SDK version.
            Text = "Complete C# Sample - Video SDK " + sdkVersion;

            // Cover the working area of the screen (maximizing needs a window manager).
            Bounds = Screen.PrimaryScreen.WorkingArea;

            // Save file names for the main dialog.
            m_stateFileName = stateFileName;
            m_expectedStateFileName = expectedStateFileName;
            m_expectedLogEntriesFileName = expectedLogEntriesFileName;
        }

        /// <summary>
        /// The main dialog, created on Load; null before.
        /// </summary>
        public DialogMain MainDialog
        {
            get { return m_dialogMain; }
        }

        /// <summary>
        /// Creates and shows the main dialog as MDI child.
        /// </summary>
        private void DialogCompleteCSharpSample_Load(object sender, EventArgs e)
        {
            // Create main dialog.
            m_dialogMain = new DialogMain(m_stateFileName, m_expectedStateFileName, m_expectedLogEntriesFileName);
            m_dialogMain.MdiParent = this;
            m_dialogMain.InitialResizeFinishedEvent += new InitialResizeFinishedEventDelegate(MdiChild_InitialResizeFinishedEvent);
            m_dialogMain.FormClosing += new FormClosingEventHandler(DialogMain_FormClosing);
            m_dialogMain.FormClosed += new FormClosedEventHandler(DialogMain_FormClosed);

            // Show main dialog.
            m_dialogMain.Show();
        }

        /// <summary>
        /// Places the main dialog again once this window is shown with its final size.
        /// </summary>
        private void DialogCompleteCSharpSample_Shown(object sender, EventArgs e)
        {
            // Place main dialog at bottom right.
            if (null != m_dialogMain && !m_dialogMain.IsDisposed)
            {
                PlaceAtBottomRight(m_dialogMain);
            }
        }

        /// <summary>
        /// Places an MDI child after its first resize: the main dialog goes to the bottom right at its minimum size,
        /// other children keep their place.
        /// </summary>
        public void MdiChild_InitialResizeFinishedEvent(ISizeRestorer sender, Rectangle rectangle)
        {
            // Only the main dialog is moved.
            if (sender == m_dialogMain)
            {
                PlaceAtBottomRight(m_dialogMain);
            }
        }

        /// <summary>
        /// Moves a child to the bottom right of the MDI client area at its minimum size (its size if none is set).
        /// </summary>
        private void PlaceAtBottomRight(Form child)
        {
            // Find MDI client area.
            Size clientSize = ClientSize;
            foreach (Control control in Controls)
            {
                if (control is MdiClient)
                {
                    clientSize = control.ClientSize;
                }
            }

            // Minimum size, or current size if no minimum size is set.
            Size size = child.MinimumSize.IsEmpty ? child.Size : child.MinimumSize;

            // Place at bottom right, but not beyond the top left corner.
            child.WindowState = FormWindowState.Normal;
            child.Bounds = new Rectangle(Math.Max(0, clientSize.Width - size.Width), Math.Max(0, clientSize.Height - size.Height), size.Width, size.Height);
        }

        /// <summary>
        /// Closes the main dialog as a hidden top-level form. Under Mono an MDI child's controls are disposed before
        /// its FormClosed event, which the main dialog needs to check the expected state and close its child dialogs.
        /// Cancelling also stops this window from closing until the main dialog has closed.
        /// </summary>
        private void DialogMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The second close is the real one.
            if (m_dialogMainDetached)
            {
                return;
            }

            // Detach from this window and close again.
            e.Cancel = true;
            m_dialogMainDetached = true;
            m_dialogMain.Hide();
            m_dialogMain.MdiParent = null;
            m_dialogMain.BeginInvoke(new MethodInvoker(m_dialogMain.Close));
        }

        /// <summary>
        /// Closing the main dialog closes the main window.
        /// </summary>
        private void DialogMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Remove event handlers.
            m_dialogMain.InitialResizeFinishedEvent -= new InitialResizeFinishedEventDelegate(MdiChild_InitialResizeFinishedEvent);
            m_dialogMain.FormClosing -= new FormClosingEventHandler(DialogMain_FormClosing);
            m_dialogMain.FormClosed -= new FormClosedEventHandler(DialogMain_FormClosed);

            // Close main window.
            if (!IsDisposed)
            {
                BeginInvoke(new MethodInvoker(Close));
            }
        }
    }
}
