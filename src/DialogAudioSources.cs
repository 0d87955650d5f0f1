using System;
using System.Windows.Forms;

using Bosch.VideoSDK.AudioLib;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Lists the audio capture devices and shows the inputs of the selected one as check boxes.
    /// The audio source's stream is a source node of the end node manager.
    /// </summary>
    public partial class DialogAudioSources : Form
    {
        //
        // Model fields.
        //
        private StateAudioSourceFactory m_state;                                // State of the audio source factory.
        private StateAudioSource m_audioSourceState;                            // State of the one audio source, kept in the factory state.
        private State m_rootState;                                              // Root state holding the factory state while open.
        private EndNodeManager m_endNodeManager;                                // Manager the audio source is added to.
        private AudioSource m_audioSource;                                      // The SDK audio source.
        private VsdkAudioSource m_vsdkAudioSource;                              // Own representative of the audio source.

        /// <summary>
        /// Creates the dialog with its audio source.
        /// </summary>
        public DialogAudioSources(StateAudioSourceFactory audioSourceFactoryState, State state, EndNodeManager endNodeManager)
        {
            // Create GUI components.
            InitializeComponent();

            // Save model.
            m_state = audioSourceFactoryState;
            m_rootState = state;
            m_endNodeManager = endNodeManager;

            // Create audio source.
            m_audioSource = new AudioSourceClass();
            m_vsdkAudioSource = new VsdkAudioSource(m_audioSource);
        }

        /// <summary>
        /// Lists the devices, applies the source state and adds the source to the end nodes.
        /// </summary>
        private void DialogAudioSources_Load(object sender, EventArgs e)
        {
            // Read device names into the factory state.
            m_vsdkAudioSource.GetProperties(m_state);

            // The factory keeps one audio source state; a new one starts with device 0.
            if (m_state.AudioSourceStates.Length == 0)
            {
                StateAudioSource audioSourceState = new StateAudioSource();
                audioSourceState.DeviceIndex = 0;
                m_state.Add(audioSourceState);
            }
            m_audioSourceState = m_state.AudioSourceStates[0];

            // Give the stream its saved GUIDs and settings.
            m_vsdkAudioSource.DataStream.SetState(m_audioSourceState.DataStreamState);

            // Add state unless a restored root state holds it already.
            if (!m_rootState.Contains(m_state))
            {
                m_rootState.Add(m_state);
            }

            // List devices; selecting the saved device applies the source state.
            foreach (string deviceName in m_state.DeviceNames)
            {
                ComboBoxDevices.Items.Add(deviceName);
            }
            if (m_audioSourceState.DeviceIndex >= 0 && m_audioSourceState.DeviceIndex < ComboBoxDevices.Items.Count)
            {
                ComboBoxDevices.SelectedIndex = m_audioSourceState.DeviceIndex;
            }
            else if (ComboBoxDevices.Items.Count > 0)
            {
                ComboBoxDevices.SelectedIndex = 0;
            }

            // Add to end nodes.
            m_endNodeManager.AddToEndNodes(m_vsdkAudioSource);
        }

        /// <summary>
        /// Removes the source from the end nodes, cleans it up and removes the factory state from the root state.
        /// </summary>
        private void DialogAudioSources_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Remove from end nodes, which disconnects the stream.
            m_endNodeManager.RemoveFromEndNodes(m_vsdkAudioSource);

            // Clean up and remove state.
            m_vsdkAudioSource.Cleanup();
            m_rootState.Remove(m_state);
        }

        /// <summary>
        /// Applies the selected device with its input flags and shows its inputs.
        /// </summary>
        private void ComboBoxDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            int deviceIndex = ComboBoxDevices.SelectedIndex;
            if (deviceIndex < 0)
            {
                return;
            }

            // Another device, or one with more inputs than saved, starts with one disabled entry per input.
            int inputCount = GetInputCount(deviceIndex);
            if (deviceIndex != m_audioSourceState.DeviceIndex || m_audioSourceState.AudioSourceInputStates.Length < inputCount)
            {
                foreach (StateAudioSourceInput inputState in m_audioSourceState.AudioSourceInputStates)
                {
                    m_audioSourceState.Remove(inputState);
                }
                for (int i = 0; i < inputCount; i++)
                {
                    m_audioSourceState.Add(new StateAudioSourceInput());
                }
                m_audioSourceState.DeviceIndex = deviceIndex;
            }

            // Apply device and input flags, then read back names and flags.
            m_vsdkAudioSource.SetState(m_audioSourceState);
            m_vsdkAudioSource.GetProperties(m_audioSourceState);

            // Show inputs as check boxes.
            FlowLayoutPanelInputs.SuspendLayout();
            while (FlowLayoutPanelInputs.Controls.Count > 0)
            {
                FlowLayoutPanelInputs.Controls[0].Dispose();
            }
            foreach (StateAudioSourceInput inputState in m_audioSourceState.AudioSourceInputStates)
            {
                CheckBox checkBox = new CheckBox();
                checkBox.AutoSize = true;
                checkBox.Text = inputState.Name;
                checkBox.Tag = inputState.Index;
                checkBox.Checked = inputState.Enabled;
                checkBox.CheckedChanged += new EventHandler(CheckBoxInput_CheckedChanged);
                FlowLayoutPanelInputs.Controls.Add(checkBox);
            }
            FlowLayoutPanelInputs.ResumeLayout();
        }

        /// <summary>
        /// Number of inputs of a capture device; the source selects the device again when its state is applied.
        /// </summary>
        private int GetInputCount(int deviceIndex)
        {
            int inputCount = 0;
            try
            {
                m_audioSource.SelectDevice(deviceIndex);
                inputCount = m_audioSource.InputCount;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0}: Failed to get input count of audio source device {1}", Text, deviceIndex) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
            return inputCount;
        }

        /// <summary>
        /// Enables or disables an input and keeps its flag in the state.
        /// </summary>
        void CheckBoxInput_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            m_vsdkAudioSource.SetInputState((int)checkBox.Tag, checkBox.Checked);
            m_vsdkAudioSource.GetProperties(m_audioSourceState);
        }
    }
}
