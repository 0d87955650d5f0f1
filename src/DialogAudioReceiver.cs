using System;
using System.Windows.Forms;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Shows the streams connected to the audio receiver and sets the volume of the selected one.
    /// </summary>
    public partial class DialogAudioReceiver : Form
    {
        //
        // View fields.
        //
        private VsdkDataStream[] m_dataStreams = new VsdkDataStream[0];         // Connected streams in list order.

        //
        // Model fields.
        //
        private StateAudioReceiver m_state;                                     // State of the audio receiver.
        private State m_rootState;                                              // Root state holding the receiver state while open.
        private EndNodeManager m_endNodeManager;                                // Manager the audio receiver is added to.
        private VsdkAudioReceiver m_vsdkAudioReceiver;                          // The audio receiver.

        /// <summary>
        /// Creates the dialog for the given audio receiver.
        /// </summary>
        public DialogAudioReceiver(StateAudioReceiver audioReceiverState, State state, EndNodeManager endNodeManager, VsdkAudioReceiver vsdkAudioReceiver)
        {
            // Create GUI components.
            InitializeComponent();

            // Save model.
            m_state = audioReceiverState;
            m_rootState = state;
            m_endNodeManager = endNodeManager;
            m_vsdkAudioReceiver = vsdkAudioReceiver;
        }

        /// <summary>
        /// Applies the state, adds it to the root state and the receiver to the end nodes.
        /// </summary>
        private void DialogAudioReceiver_Load(object sender, EventArgs e)
        {
            // Apply state, which gives the receiver its sink GUID.
            m_vsdkAudioReceiver.SetState(m_state);

            // Add state unless a restored root state holds it already.
            if (!m_rootState.Contains(m_state))
            {
                m_rootState.Add(m_state);
            }

            // Register to receiver events and add to end nodes.
            m_vsdkAudioReceiver.EventReceivedEvent += new EventReceivedDelegate(AudioReceiver_EventReceivedEvent);
            m_endNodeManager.AddToEndNodes(m_vsdkAudioReceiver);

            // Show connected streams.
            UpdateDataStreams();
        }

        /// <summary>
        /// Removes the receiver from the end nodes, which disconnects its streams, and its state from the root state.
        /// </summary>
        private void DialogAudioReceiver_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Remove from end nodes.
            m_endNodeManager.RemoveFromEndNodes(m_vsdkAudioReceiver);

            // Remove event handler and state.
            m_vsdkAudioReceiver.EventReceivedEvent -= new EventReceivedDelegate(AudioReceiver_EventReceivedEvent);
            m_rootState.Remove(m_state);
        }

        /// <summary>
        /// Receiver events may come from SDK threads.
        /// </summary>
        void AudioReceiver_EventReceivedEvent(object receiver)
        {
            if (IsHandleCreated && !IsDisposed)
            {
                BeginInvoke(new MethodInvoker(UpdateDataStreams));
            }
        }

        /// <summary>
        /// Lists the connected streams and keeps the selection if the stream is still connected.
        /// </summary>
        private void UpdateDataStreams()
        {
            // Remember selection.
            VsdkDataStream selectedDataStream = SelectedDataStream;

            // List connected streams.
            m_dataStreams = m_vsdkAudioReceiver.ConnectedDataStreams.ToArray();
            ListBoxDataStreams.BeginUpdate();
            ListBoxDataStreams.Items.Clear();
            foreach (VsdkDataStream dataStream in m_dataStreams)
            {
                ListBoxDataStreams.Items.Add(dataStream.Name);
            }
            ListBoxDataStreams.SelectedIndex = Array.IndexOf(m_dataStreams, selectedDataStream);
            ListBoxDataStreams.EndUpdate();

            // Show volume of the selection.
            UpdateVolume();
        }

        /// <summary>
        /// The selected stream, null if none.
        /// </summary>
        private VsdkDataStream SelectedDataStream
        {
            get
            {
                int index = ListBoxDataStreams.SelectedIndex;
                return (index >= 0 && index < m_dataStreams.Length) ? m_dataStreams[index] : null;
            }
        }

        /// <summary>
        /// Shows the volume of the selected stream.
        /// </summary>
        private void UpdateVolume()
        {
            VsdkDataStream dataStream = SelectedDataStream;
            TrackBarVolume.Enabled = (dataStream != null);
            if (dataStream != null)
            {
                TrackBarVolume.Value = Math.Max(TrackBarVolume.Minimum, Math.Min(TrackBarVolume.Maximum, dataStream.GetVolume()));
            }
            LabelVolume.Text = TrackBarVolume.Enabled ? string.Format("Volume {0}", TrackBarVolume.Value) : "Volume";
        }

        /// <summary>
        /// Shows the volume of the newly selected stream.
        /// </summary>
        private void ListBoxDataStreams_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateVolume();
        }

        /// <summary>
        /// Sets the volume of the selected stream.
        /// </summary>
        private void TrackBarVolume_Scroll(object sender, EventArgs e)
        {
            VsdkDataStream dataStream = SelectedDataStream;
            if (dataStream != null)
            {
                dataStream.SetVolume(TrackBarVolume.Value);
                LabelVolume.Text = string.Format("Volume {0}", TrackBarVolume.Value);
            }
        }
    }
}
