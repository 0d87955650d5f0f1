/*
 * Exercises the audio receiver and audio source dialogs together with the end node manager. The
 * constructor builds a fresh State, manager, playback controller and receiver on the UI thread for
 * each test. Forms opened through Show are recorded and closed in Dispose. Each test connects
 * streams through the manager. It then checks that the receiver, the controller's tracks and the
 * State collections agree, both while the dialog is open and after it closes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Bosch.VideoSDK.AudioLib;
using Bosch.VideoSDK.MediaDatabase;
using Xunit;

namespace CompleteCSharpSample.Tests
{
    public class AudioTests : IDisposable
    {
        /// <summary>
        /// The manager's state; the connection, receiver and source states asserted on are read
        /// from this object.
        /// </summary>
        private State m_state = new State();
        private EndNodeManager m_endNodeManager = new EndNodeManager(null);
        /// <summary>
        /// Recorded streams connected to the receiver appear in this controller's Tracks, and leave
        /// them again when the receiver is removed.
        /// </summary>
        private VsdkPlaybackController m_playbackController;
        private VsdkAudioReceiver m_audioReceiver;
        /// <summary>
        /// Every form opened through Show, so Dispose can close the ones a test left open.
        /// </summary>
        private List<Form> m_forms = new List<Form>();

        /// <summary>
        /// Makes the parts as DialogMain makes them.
        /// </summary>
        public AudioTests()
        {
            UiThread.Run(delegate ()
            {
                m_endNodeManager.SetState(m_state);
                DateTime now = DateTime.UtcNow;
                // The playback window runs from one hour before to one hour after construction, so
                // recordings around the test's time fall inside it.
                m_playbackController = new VsdkPlaybackController(now.AddHours(-1), now.AddHours(1), 64, new PlaybackControllerClass(), false);
                m_audioReceiver = new VsdkAudioReceiver(new AudioReceiverClass(), m_playbackController);
            });
        }

        public void Dispose()
        {
            UiThread.Run(delegate ()
            {
                // Forms a test has already closed are disposed, and the IsDisposed check skips
                // them.
                foreach (Form form in m_forms)
                {
                    if (!form.IsDisposed)
                    {
                        form.Close();
                    }
                }
            });
        }

        /// <summary>
        /// Makes and shows a dialog on the UI thread; it is closed after the test.
        /// </summary>
        private T Show<T>(Func<T> create) where T : Form
        {
            T form = null;
            // form is assigned inside the delegate and read once Run returns, so the dialog exists
            // before it is recorded and returned.
            UiThread.Run(delegate () { form = create(); form.Show(); });
            m_forms.Add(form);
            return form;
        }

        /// <summary>
        /// Connects the stand-in device at 127.0.0.1 through a device proxies dialog.
        /// </summary>
        private VsdkDeviceProxy ConnectDevice()
        {
            StateDeviceConnector connector = new StateDeviceConnector();
            connector.Address = "127.0.0.1";
            Show(() => new DialogDeviceProxies(connector, m_state, m_endNodeManager, m_playbackController));
            // The connection completes after the dialog opens, so the test polls until the manager
            // holds exactly one proxy before indexing it.
            Assert.True(UiThread.WaitFor(() => m_endNodeManager.DeviceProxies.Count == 1));
            return m_endNodeManager.DeviceProxies[0];
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // The search covers nested controls; an unknown name leaves an empty array, and the
            // [0] index then throws and fails the test.
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void ReceiverDialogConnectsAudioStreamsAndSetsTheVolume()
        {
            VsdkDeviceProxy device = ConnectDevice();
            // One live stream from the first audio input and one recorded stream from the first
            // media session, so the receiver is checked against both kinds.
            VsdkDataStream liveAudio = device.AudioInputs[0].DataStream;
            VsdkDataStream recordedAudio = device.MediaDatabase.MediaSessions[0].AudioDataStream;
            DialogAudioReceiver dialog = Show(() => new DialogAudioReceiver(new StateAudioReceiver(), m_state, m_endNodeManager, m_audioReceiver));
            UiThread.Run(delegate ()
            {
                // Connecting through the manager, not the receiver, is what records each
                // connection in the shared state.
                m_endNodeManager.ConnectNodes(liveAudio, m_audioReceiver);
                m_endNodeManager.ConnectNodes(recordedAudio, m_audioReceiver);
            });
            ListBox list = Find<ListBox>(dialog, "ListBoxDataStreams");
            // The dialog's list fills in as connections arrive, so the test waits until it shows
            // both streams.
            Assert.True(UiThread.WaitFor(() => list.Items.Count == 2));
            Assert.Contains(recordedAudio, m_playbackController.Tracks);

            // The user selects the live stream and moves the volume slider.
            List<string> log = new List<string>();
            // The log list is locked because log events may be raised on another thread than the
            // test's.
            Logger.LogEventDelegate logged = delegate (string line) { lock (log) { log.Add(line); } };
            Common.LogEvent += logged;
            UiThread.Run(delegate ()
            {
                list.SelectedIndex = 0;
                Find<TrackBar>(dialog, "TrackBarVolume").Value = 40;
                // Setting TrackBar.Value in code does not raise Scroll, so the dialog's private
                // handler is invoked by reflection, with a null sender, to apply the volume.
                typeof(DialogAudioReceiver).GetMethod("TrackBarVolume_Scroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
            });
            Common.LogEvent -= logged;
            Assert.Equal(40, liveAudio.GetVolume());
            // The line is matched on its end because text before the stream name is not fixed.
            Assert.Contains(log, line => line.EndsWith(liveAudio.Name + ": Audio datastream volume changed event received: 40"));

            // Closing takes the receiver, its connections and its state away.
            UiThread.Run(delegate () { dialog.Close(); });
            // After the close, the receiver must be gone from the manager, its connections, the
            // controller's tracks and both state lists.
            Assert.Empty(m_endNodeManager.AudioReceivers);
            Assert.Empty(m_audioReceiver.ConnectedDataStreams);
            Assert.DoesNotContain(recordedAudio, m_playbackController.Tracks);
            Assert.Empty(m_state.EndNodeConnectionStates);
            Assert.Empty(m_state.AudioReceiverStates);
        }

        [Fact]
        public void AudioSourceDeviceAndInputFlagsRoundTripThroughItsState()
        {
            StateAudioSource sourceState = new StateAudioSource();
            // Device 1 with only the second input enabled, so the dialog must show the first box
            // clear and the second checked.
            sourceState.DeviceIndex = 1;
            sourceState.Add(new StateAudioSourceInput());
            sourceState.Add(new StateAudioSourceInput());
            sourceState.AudioSourceInputStates[1].Enabled = true;
            StateAudioSourceFactory factoryState = new StateAudioSourceFactory();
            factoryState.Add(sourceState);

            // The dialog shows the saved device's inputs; the user enables the first one too.
            DialogAudioSources dialog = Show(() => new DialogAudioSources(factoryState, m_state, m_endNodeManager));
            string xml = null;
            UiThread.Run(delegate ()
            {
                Control.ControlCollection checkBoxes = Find<FlowLayoutPanel>(dialog, "FlowLayoutPanelInputs").Controls;
                Assert.False(((CheckBox)checkBoxes[0]).Checked);
                Assert.True(((CheckBox)checkBoxes[1]).Checked);
                ((CheckBox)checkBoxes[0]).Checked = true;
                // Serialized before the close, while the factory state is still in m_state.
                xml = m_state.Serialize();
                dialog.Close();
            });
            Assert.Empty(m_endNodeManager.AudioSources);
            Assert.Empty(m_state.AudioSourceFactoryStates);

            // A restored factory gives its source the same device, input flags and stream.
            State restored = State.Deserialize(xml);
            // The manager takes the restored state before the dialog that reads it is created.
            m_endNodeManager.SetState(restored);
            Show(() => new DialogAudioSources(restored.AudioSourceFactoryStates[0], restored, m_endNodeManager));
            UiThread.Run(delegate ()
            {
                VsdkAudioSource audioSource = m_endNodeManager.AudioSources[0];
                StateAudioSource properties = new StateAudioSource();
                audioSource.GetProperties(properties);
                Assert.Equal(1, properties.DeviceIndex);
                // The name is the one the source reports for device index 1, showing that the
                // saved index was applied.
                Assert.Equal("Simulated Line In 2", properties.Name);
                Assert.True(properties.AudioSourceInputStates[0].Enabled);
                Assert.True(properties.AudioSourceInputStates[1].Enabled);
                // The restored stream keeps the GUID saved in the source's data stream state, so
                // saved connections can find it again.
                Assert.Equal(sourceState.DataStreamState.SourceGuid, audioSource.DataStream.SourceGuid);

                // Its stream is a source for the audio receiver.
                m_audioReceiver.SetState(new StateAudioReceiver());
                m_endNodeManager.ConnectNodes(audioSource.DataStream, m_audioReceiver);
                Assert.Contains(audioSource.DataStream, m_audioReceiver.ConnectedDataStreams);
            });
        }

        [Fact]
        public void ReceiverTakesEachAudioStreamOnceAndNoVideo()
        {
            VsdkDeviceProxy device = ConnectDevice();
            UiThread.Run(delegate ()
            {
                VsdkDataStream audio = device.AudioInputs[0].DataStream;
                m_audioReceiver.SetState(new StateAudioReceiver());
                m_endNodeManager.AddToEndNodes(m_audioReceiver);

                // Video streams are rejected whether they are live or recorded; only the audio
                // stream is accepted.
                Assert.False(m_audioReceiver.IsCompatible(device.VideoInputs[0].DataStream));
                Assert.False(m_audioReceiver.IsCompatible(device.MediaDatabase.MediaSessions[0].VideoDataStream));
                Assert.True(m_audioReceiver.IsCompatible(audio));

                m_endNodeManager.ConnectNodes(audio, m_audioReceiver);
                // Connecting the same pair a second time is a duplicate. The asserts show that it
                // adds no second link on either side and no second state entry.
                m_endNodeManager.ConnectNodes(audio, m_audioReceiver);
                Assert.Single(m_audioReceiver.ConnectedDataStreams);
                Assert.Single(audio.ConnectedSinkNodes);
                Assert.Single(m_state.EndNodeConnectionStates);
            });
        }
    }
}
