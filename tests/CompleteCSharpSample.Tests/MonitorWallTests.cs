/*
 * Checks monitor wall cameos as sinks of the end node manager. A 2x2 wall is reopened from saved
 * state beside a connected device. Live and recorded streams are then connected to its cameos
 * through the manager. Recorded VCA configuration is taken online on two cameos at once. The
 * wall's salvo is run and stopped by closing the wall container. The state's connection and
 * running lists are asserted after each step. A second test checks which stream kinds a cameo
 * accepts.
 */
using System;
using Bosch.VideoSDK.MediaDatabase;
using Xunit;

namespace CompleteCSharpSample.Tests
{
    public class MonitorWallTests
    {
        /// <summary>
        /// Built with the same arguments as the accepted video stream below, apart from its name,
        /// so it only shows that a derived stream type is refused.
        /// </summary>
        private class DerivedDataStream : VsdkDataStream
        {
            public DerivedDataStream() : base(null, "Derived", 0, null, false, true, 0, null)
            {
            }
        }

        [Fact]
        public void WallCameosAreSinksAndTheSalvoConnectsWhileRunning()
        {
            State state = new State();
            EndNodeManager endNodeManager = null;
            VsdkPlaybackController playbackController = null;
            DialogDeviceProxies deviceProxiesDialog = null;
            DialogMonitorWalls monitorWallsDialog = null;
            StateMonitorWall wallState = new StateMonitorWall();
            wallState.Name = "Test";
            wallState.NumRows = 2;
            wallState.NumColumns = 2;
            // One cameo state for each cell of the 2x2 wall.
            for (int i = 0; i < 4; i++)
            {
                wallState.Add(new StateCameo());
            }
            StateMonitorWallFactory factoryState = new StateMonitorWallFactory();
            factoryState.Add(wallState);

            // Connect the simulated device and open a factory with a saved 2x2 wall.
            UiThread.Run(delegate ()
            {
                endNodeManager = new EndNodeManager(null);
                endNodeManager.SetState(state);
                // This window ends at construction time, one hour after it starts.
                playbackController = new VsdkPlaybackController(DateTime.Now.AddHours(-1), DateTime.Now, 1, new PlaybackControllerClass(), false);
                StateDeviceConnector connectorState = new StateDeviceConnector();
                connectorState.Address = "127.0.0.1";
                deviceProxiesDialog = new DialogDeviceProxies(connectorState, state, endNodeManager, playbackController);
                deviceProxiesDialog.Show();
                monitorWallsDialog = new DialogMonitorWalls(factoryState, state, endNodeManager, playbackController);
                monitorWallsDialog.Show();
            });
            // The proxy and the wall both appear after their dialogs open, so both counts are
            // polled together.
            Assert.True(UiThread.WaitFor(() => endNodeManager.DeviceProxies.Count == 1 && endNodeManager.MonitorWalls.Count == 1));

            // The reopened wall's cameos keep their saved sink GUIDs.
            VsdkMonitorWall wall = endNodeManager.MonitorWalls[0];
            IVsdkCameo cameo = wall.GetCameo(1, 0);
            // The assert ties GetCameo(1, 0) to the third saved cameo state, so a change in how
            // cells map to state indexes shows up here.
            Assert.Equal(wallState.CameoStates[2].SinkGuid, cameo.SinkGuid);

            // Connect a live stream through the manager; the cameo shows it, then disconnect.
            VsdkDataStream stream = endNodeManager.DeviceProxies[0].VideoInputs[0].DataStream;
            UiThread.Run(() => endNodeManager.ConnectNodes(stream, cameo));
            Assert.Same(stream, cameo.ConnectedDataStream);
            Assert.Equal(cameo.SinkGuid, state.EndNodeConnectionStates[0].SinkGuid);
            // A rising item count shows that frames actually reach the cameo, not just that the
            // link exists.
            Assert.True(UiThread.WaitFor(() => cameo.CameoInformation.ItemCount > 0));
            UiThread.Run(() => endNodeManager.DisconnectNodes(cameo));
            Assert.Null(cameo.ConnectedDataStream);
            Assert.Empty(state.EndNodeConnectionStates);

            // Two cameos playing tracks of one media database each keep the recorded VCA
            // configuration that they asked for, as the wall's VCA Online menu sets it.
            VsdkMediaDatabase mediaDatabase = endNodeManager.DeviceProxies[0].MediaDatabase;
            // The loop below needs two recorded sessions, which appear some time after the device
            // connects.
            Assert.True(UiThread.WaitFor(() => mediaDatabase.MediaSessions.Count == 2));
            IVsdkCameo[] cameos = { wall.GetCameo(0, 0), wall.GetCameo(0, 1) };
            for (int i = 0; i < 2; i++)
            {
                VsdkVcaConfig.RecordedVcaConfigInfo info = new VsdkVcaConfig.RecordedVcaConfigInfo();
                info.MediaDatabase = mediaDatabase;
                info.TrackID = mediaDatabase.MediaSessions[i].TrackID;
                info.PlaybackController = playbackController;
                // Run and WaitFor return before i changes, so the lambdas that capture the loop
                // variable see the current cameo and session.
                UiThread.Run(() => endNodeManager.ConnectNodes(mediaDatabase.MediaSessions[i].VideoDataStream, cameos[i]));
                UiThread.Run(() => cameos[i].VcaConfig.GoOnline(info));
                Assert.True(UiThread.WaitFor(() => cameos[i].VcaConfig.GetViProcID() > 0));
            }
            // The first cameo still holds a processor ID after the second went online, so one
            // cameo going online does not take the other's configuration.
            Assert.True(cameos[0].VcaConfig.GetViProcID() > 0);
            UiThread.Run(() => endNodeManager.DisconnectNodes(cameos[0]));
            UiThread.Run(() => endNodeManager.DisconnectNodes(cameos[1]));

            // The running salvo connects sources to cameos; closing the container stops it and
            // removes the wall from the end nodes.
            UiThread.Run(() => endNodeManager.StartNode(wall.Salvo));
            // The salvo makes its connections over time; at least two must be recorded before the
            // container closes.
            Assert.True(UiThread.WaitFor(() => state.EndNodeConnectionStates.Length >= 2));
            UiThread.Run(() => monitorWallsDialog.Close());
            // Closing the container both stops the salvo and clears every running and connection
            // state the wall had.
            Assert.False(wall.Salvo.IsRunning);
            Assert.Empty(endNodeManager.MonitorWalls);
            Assert.Empty(state.RunningEndNodeStates);
            Assert.Empty(state.EndNodeConnectionStates);
            UiThread.Run(() => deviceProxiesDialog.Close());
        }

        [Fact]
        public void CameoAcceptsPlainVideoStreamsOnly()
        {
            VsdkCameo cameo = new VsdkCameo("Test", 0, 0, null);
            // Only the sixth argument differs between the accepted stream and the refused audio
            // stream.
            Assert.True(cameo.IsCompatible(new VsdkDataStream(null, "Video", 0, null, false, true, 0, null)));
            Assert.False(cameo.IsCompatible(new VsdkDataStream(null, "Audio", 0, null, false, false, 0, null)));
            Assert.False(cameo.IsCompatible(new DerivedDataStream()));
        }
    }
}
