using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Shows the results of a search session as they arrive, one line each. Selecting a result seeks the
    /// playback controller to its time.
    /// </summary>
    public partial class DialogSearchResult : Form
    {
        //
        // Model fields.
        //
        private VsdkSearchSession m_searchSession;                                          // The search session whose results are shown.
        private VsdkPlaybackController m_vsdkPlaybackController;                            // Playback controller to seek.
        private List<VsdkSearchSession.Result> m_results = new List<VsdkSearchSession.Result>(); // Shown results, in list order.

        /// <summary>
        /// Creates the dialog for a search session; results are listed from Load on.
        /// </summary>
        public DialogSearchResult(VsdkSearchSession searchSession, VsdkPlaybackController vsdkPlaybackController)
        {
            // Create GUI components.
            InitializeComponent();

            // Save model.
            m_searchSession = searchSession;
            m_vsdkPlaybackController = vsdkPlaybackController;

            // Title is the session name.
            Text = m_searchSession.Name;
        }

        /// <summary>
        /// The search session whose results are shown.
        /// </summary>
        public VsdkSearchSession SearchSession
        {
            get { return m_searchSession; }
        }

        /// <summary>
        /// Subscribes to the session and lists the results it already has.
        /// </summary>
        private void DialogSearchResult_Load(object sender, EventArgs e)
        {
            // Register for results and state changes first, so no result is missed.
            m_searchSession.ResultReceivedEvent += new VsdkSearchSession.ResultReceivedEventDelegate(SearchSession_ResultReceivedEvent);
            m_searchSession.StartedEvent += new StartedEventDelegate(SearchSession_StartedEvent);
            m_searchSession.FinishedEvent += new FinishedEventDelegate(SearchSession_FinishedEvent);

            // List results received so far.
            ListResults();
        }

        /// <summary>
        /// Unsubscribes from the session.
        /// </summary>
        private void DialogSearchResult_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Remove event handlers.
            m_searchSession.ResultReceivedEvent -= new VsdkSearchSession.ResultReceivedEventDelegate(SearchSession_ResultReceivedEvent);
            m_searchSession.StartedEvent -= new StartedEventDelegate(SearchSession_StartedEvent);
            m_searchSession.FinishedEvent -= new FinishedEventDelegate(SearchSession_FinishedEvent);
        }

        /// <summary>
        /// Result received, raised on an SDK thread.
        /// </summary>
        private void SearchSession_ResultReceivedEvent(VsdkSearchSession searchSession, VsdkSearchSession.Result result)
        {
            // Add on the UI thread.
            RunOnUIThread(new VsdkSearchSession.ResultReceivedEventDelegate(AddResult), searchSession, result);
        }

        /// <summary>
        /// Search session started, possibly raised on an SDK thread.
        /// </summary>
        private void SearchSession_StartedEvent(IStartableNode sender)
        {
            // A restart clears the session's results; list them anew on the UI thread.
            RunOnUIThread(new MethodInvoker(ListResults));
        }

        /// <summary>
        /// Search session finished, possibly raised on an SDK thread.
        /// </summary>
        private void SearchSession_FinishedEvent(IStartableNode sender)
        {
            // Update on the UI thread.
            RunOnUIThread(new MethodInvoker(UpdateStatus));
        }

        /// <summary>
        /// Runs a method on the UI thread while the dialog exists.
        /// </summary>
        private void RunOnUIThread(Delegate method, params object[] args)
        {
            // No UI thread left.
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }

            // Queue call.
            try
            {
                BeginInvoke(method, args);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Adds a result line unless it is listed already.
        /// </summary>
        private void AddResult(VsdkSearchSession searchSession, VsdkSearchSession.Result result)
        {
            // Ignore results arriving after closing.
            if (IsDisposed)
            {
                return;
            }

            AddResult(result);
            UpdateStatus();
        }

        /// <summary>
        /// Adds a result line unless it is listed already.
        /// </summary>
        private void AddResult(VsdkSearchSession.Result result)
        {
            // A result may come both from Results and from the event.
            if (m_results.Contains(result))
            {
                return;
            }

            // Add line.
            m_results.Add(result);
            ListBoxResults.Items.Add(result.Text);
        }

        /// <summary>
        /// Lists the session's results anew and shows the status.
        /// </summary>
        private void ListResults()
        {
            // Ignore updates after closing.
            if (IsDisposed)
            {
                return;
            }

            // Replace lines.
            m_results.Clear();
            ListBoxResults.Items.Clear();
            foreach (VsdkSearchSession.Result result in m_searchSession.Results)
            {
                AddResult(result);
            }

            // Show status.
            UpdateStatus();
        }

        /// <summary>
        /// Shows whether the session runs, its progress and the number of results.
        /// </summary>
        private void UpdateStatus()
        {
            // Ignore updates after closing.
            if (IsDisposed)
            {
                return;
            }

            LabelStatus.Text = string.Format("{0}, progress {1}, {2} result(s)", m_searchSession.IsRunning ? "Running" : "Finished", m_searchSession.Progress, m_results.Count);
        }

        /// <summary>
        /// Seek the playback controller to the selected result's time.
        /// </summary>
        private void ListBoxResults_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing selected.
            int index = ListBoxResults.SelectedIndex;
            if (index < 0 || index >= m_results.Count)
            {
                return;
            }

            // Seek.
            DateTime time = m_results[index].Time;
            Common.Log("{0}: Seeking playback controller to {1}", m_searchSession.Name, time);
            m_vsdkPlaybackController.Seek(time);
        }
    }
}
