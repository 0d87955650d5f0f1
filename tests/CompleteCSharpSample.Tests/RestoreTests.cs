/*
 * Saves a setup made with the program's own dialogs to a temporary XML file. It then starts
 * DialogMain with that file, as the command line does, and waits until the receiver's saved
 * connection is remade. The second constructor argument names an expected-state file. The exit
 * code is 0 when the restored state contains it and 1 when it does not. Reflection reaches
 * DialogMain's private manager field and its RestoreState method.
 */
using System;
using System.IO;
using System.Reflection;
using Bosch.VideoSDK.AudioLib;
using Bosch.VideoSDK.Device;
using Bosch.VideoSDK.MediaDatabase;
using Xunit;

namespace CompleteCSharpSample.Tests
{
    public class RestoreTests
    {
        /// <summary>
        /// Writes a state with a device connector for the address, an audio receiver and the
        /// receiver connected to the device's audio input, made with the program's own dialogs.
        /// </summary>
        private static string SaveConnectedSetup(string address)
        {
            State state = new State();
            EndNodeManager endNodeManager = new EndNodeManager(null);
            StateDeviceConnector connector = new StateDeviceConnector();
            connector.Address = address;
            DialogDeviceProxies deviceProxiesDialog = null;
            DialogAudioReceiver audioReceiverDialog = null;
            UiThread.Run(delegate ()
            {
                endNodeManager.SetState(state);
                DateTime now = DateTime.UtcNow;
                VsdkPlaybackController playbackController = new VsdkPlaybackController(now.AddHours(-1), now.AddHours(1), 64, new PlaybackControllerClass(), false);
                deviceProxiesDialog = new DialogDeviceProxies(connector, state, endNodeManager, playbackController);
                deviceProxiesDialog.Show();
                // The receiver is built here, and its dialog adds it to the manager that the
                // connection below uses.
                audioReceiverDialog = new DialogAudioReceiver(new StateAudioReceiver(), state, endNodeManager, new VsdkAudioReceiver(new AudioReceiverClass(), playbackController));
                audioReceiverDialog.Show();
            });
            Assert.True(UiThread.WaitFor(() => endNodeManager.DeviceProxies.Count == 1));
            // A random file name keeps the saved states of separate calls and tests apart.
            string stateFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            UiThread.Run(delegate ()
            {
                endNodeManager.ConnectNodes(endNodeManager.DeviceProxies[0].AudioInputs[0].DataStream, endNodeManager.AudioReceivers[0]);
                // The state is serialized before the dialogs close, because closing removes their
                // entries from it.
                File.WriteAllText(stateFile, state.Serialize());
                audioReceiverDialog.Close();
                deviceProxiesDialog.Close();
            });
            return stateFile;
        }

        private static EndNodeManager GetEndNodeManager(DialogMain dialogMain)
        {
            // A rename of the private field makes GetField return null, and this line then throws.
            return (EndNodeManager)typeof(DialogMain).GetField("m_endNodeManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialogMain);
        }

        /// <summary>
        /// Starts the main dialog with a state file as the command line does, and waits until the
        /// saved connection of the receiver is made again.
        /// </summary>
        private static DialogMain StartRestored(string stateFile, string expectedStateFile)
        {
            DialogMain dialogMain = null;
            UiThread.Run(delegate ()
            {
                dialogMain = new DialogMain(stateFile, expectedStateFile, "");
                dialogMain.Show();
            });
            EndNodeManager endNodeManager = GetEndNodeManager(dialogMain);
            // The restore connects asynchronously, so the test waits for one receiver holding
            // exactly one stream.
            Assert.True(UiThread.WaitFor(() => endNodeManager.AudioReceivers.Count == 1 && endNodeManager.AudioReceivers[0].ConnectedDataStreams.Count == 1));
            return dialogMain;
        }

        [Fact]
        public void RestoreRemakesTheSavedConnectionAndMatchesTheSavedState()
        {
            string stateFile = SaveConnectedSetup("127.0.0.1");
            State saved = State.Deserialize(File.ReadAllText(stateFile));
            // A loaded stream starts terminated, whatever it was when saved.
            Assert.Equal(ConnectResultEnum.ConnectionTerminated, saved.DeviceConnectorStates[0].DeviceProxyStates[0].VideoInputStates[0].DataStreamState.ConnectionState);

            DialogMain dialogMain = StartRestored(stateFile, stateFile);
            VsdkAudioReceiver audioReceiver = GetEndNodeManager(dialogMain).AudioReceivers[0];
            // The remade connection joins the same source and sink GUIDs that were saved.
            Assert.Equal(saved.EndNodeConnectionStates[0].SourceGuid, audioReceiver.ConnectedDataStreams[0].SourceGuid);
            Assert.Equal(saved.EndNodeConnectionStates[0].SinkGuid, audioReceiver.SinkGuid);
            UiThread.Run(delegate () { dialogMain.Close(); });
            // A state compared against its own file contains it, so the run exits with 0.
            Assert.Equal(0, dialogMain.ExitCode);

            // An expected state holding a part of the state, here only the second video input's
            // index, is contained in it.
            string expectedStateFile = stateFile + ".expected.xml";
            // A partial state naming only one field of one video input is enough to count as
            // contained.
            File.WriteAllText(expectedStateFile, "<State><DeviceConnectors><DeviceConnector><DeviceProxies><DeviceProxy><VideoInputs><VideoInput><Index>2</Index></VideoInput></VideoInputs></DeviceProxy></DeviceProxies></DeviceConnector></DeviceConnectors></State>");
            dialogMain = StartRestored(stateFile, expectedStateFile);
            UiThread.Run(delegate () { dialogMain.Close(); });
            Assert.Equal(0, dialogMain.ExitCode);

            // An expected state naming a node that is not there fails the run.
            saved.EndNodeConnectionStates[0].SinkGuid = Guid.NewGuid();
            File.WriteAllText(expectedStateFile, saved.Serialize());
            dialogMain = StartRestored(stateFile, expectedStateFile);
            UiThread.Run(delegate () { dialogMain.Close(); });
            Assert.Equal(1, dialogMain.ExitCode);
        }

        [Fact]
        public void RestoreReplacesTheOpenSetup()
        {
            string firstStateFile = SaveConnectedSetup("127.0.0.2");
            string secondStateFile = SaveConnectedSetup("127.0.0.1");
            // No expected state is given for this start.
            DialogMain dialogMain = StartRestored(firstStateFile, "");
            EndNodeManager endNodeManager = GetEndNodeManager(dialogMain);

            UiThread.Run(delegate ()
            {
                // RestoreState is private, so it is invoked by reflection, on the UI thread, with
                // the second file.
                typeof(DialogMain).GetMethod("RestoreState", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialogMain, new object[] { secondStateFile });
            });
            Assert.True(UiThread.WaitFor(() => endNodeManager.AudioReceivers.Count == 1 && endNodeManager.AudioReceivers[0].ConnectedDataStreams.Count == 1));
            // One proxy, with the second file's address, means the restore closed the first setup
            // rather than adding to it.
            Assert.Single(endNodeManager.DeviceProxies);
            Assert.Equal("127.0.0.1", endNodeManager.DeviceProxies[0].IPAddress);
            UiThread.Run(delegate () { dialogMain.Close(); });
        }
    }
}
