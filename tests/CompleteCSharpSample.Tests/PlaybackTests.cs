using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Bosch.VideoSDK.MediaDatabase;
using Xunit;

namespace CompleteCSharpSample.Tests
{
    public class PlaybackTests : IDisposable
    {
        private State m_state = new State();
        private DialogMain m_dialogMain;
        private DialogDeviceProxies m_deviceProxiesDialog;
        private EndNodeManager m_endNodeManager;
        private VsdkPlaybackController m_playbackController;

        /// <summary>
        /// Connects the stand-in device at 127.0.0.1 through a device proxies dialog joined as DialogMain
        /// joins it (end node manager with the main window as its control, playback controller over the
        /// hour before and after now) and waits until the device proxy is in the end nodes.
        /// </summary>
        private VsdkDeviceProxy Connect()
        {
            UiThread.Run(delegate ()
            {
                DateTime now = DateTime.UtcNow;
                m_playbackController = new VsdkPlaybackController(now - TimeSpan.FromHours(1), now + TimeSpan.FromHours(1), 64, new PlaybackControllerClass(), false);
                m_dialogMain = new DialogMain("", "", "");
                m_dialogMain.Show();
                m_endNodeManager = new EndNodeManager(m_dialogMain);
                m_endNodeManager.SetState(m_state);
                StateDeviceConnector deviceConnectorState = new StateDeviceConnector();
                deviceConnectorState.Address = "127.0.0.1";
                m_deviceProxiesDialog = new DialogDeviceProxies(deviceConnectorState, m_state, m_endNodeManager, m_playbackController);
                m_deviceProxiesDialog.Show();
            });
            Assert.True(UiThread.WaitFor(() => m_endNodeManager.DeviceProxies.Count == 1));
            return m_endNodeManager.DeviceProxies[0];
        }

        public void Dispose()
        {
            UiThread.Run(delegate ()
            {
                m_deviceProxiesDialog.Close();
                m_dialogMain.Close();
                m_playbackController.Cleanup();
            });
        }

        /// <summary>
        /// Device times of the video items dumped by a stopped stream.
        /// </summary>
        private static List<DateTime> ReadItemTimes(VsdkDataStream dataStream)
        {
            string indexFile = Path.Combine(Common.GetLogFolder(), "DataStream_" + dataStream.StartableGuid.ToString("N") + "_Video.ind");
            return File.ReadAllLines(indexFile).Skip(1)
                .Select(line => DateTime.ParseExact(line.Split('|')[0], "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture))
                .ToList();
        }

        [Fact]
        public void DumpedItemTimesFollowThePlaybackTime()
        {
            VsdkDataStream dataStream = Connect().MediaDatabase.MediaSessions[0].VideoDataStream;
            DateTime startTime = m_playbackController.StartTime;
            DateTime seekTime = startTime.AddMinutes(30).AddTicks(-startTime.Ticks % TimeSpan.TicksPerSecond);
            UiThread.Run(delegate ()
            {
                m_endNodeManager.StartNode(dataStream);
                m_playbackController.Play(4);
            });
            Thread.Sleep(1000);

            // Paused the time stands; Seek moves it.
            DateTime pauseTime = DateTime.MinValue;
            UiThread.Run(delegate ()
            {
                m_playbackController.Pause();
                pauseTime = m_playbackController.GetPlaybackTime();
            });
            Thread.Sleep(300);
            UiThread.Run(delegate ()
            {
                Assert.Equal(pauseTime, m_playbackController.GetPlaybackTime());
                m_playbackController.Seek(seekTime);
                Assert.Equal(seekTime, m_playbackController.GetPlaybackTime());
                m_playbackController.Play(4);
            });
            Thread.Sleep(500);
            UiThread.Run(delegate () { m_endNodeManager.StopNode(dataStream); });

            // The dumped items ran at speed 4 from the start, none came while paused, the rest came from the seek time.
            List<DateTime> times = ReadItemTimes(dataStream);
            Assert.InRange(times.Where(time => time <= pauseTime).Max(), startTime + TimeSpan.FromSeconds(3), pauseTime);
            Assert.Contains(times, time => time >= seekTime);
            Assert.All(times, time => Assert.True(time <= pauseTime || time >= seekTime));
        }

        [Fact]
        public void ExportStopsAtItsEndTime()
        {
            VsdkDeviceProxy deviceProxy = Connect();
            VsdkDataStream dataStream = deviceProxy.MediaDatabase.ExportMediaSessions[0].VideoDataStream;
            DateTime now = DateTime.UtcNow;
            DateTime exportStartTime = now.AddHours(-2).AddTicks(-now.Ticks % TimeSpan.TicksPerSecond);
            DateTime exportEndTime = exportStartTime + TimeSpan.FromMinutes(2);
            UiThread.Run(delegate ()
            {
                // Set the export window in the device proxy's state, as its Properties do, and start the export.
                StateDeviceProxy deviceProxyState = m_state.DeviceConnectorStates[0].DeviceProxyStates[0];
                deviceProxy.GetProperties(deviceProxyState);
                deviceProxyState.MediaDatabaseState.ExportMediaSessionStates[0].ExportStartTime = exportStartTime;
                deviceProxyState.MediaDatabaseState.ExportMediaSessionStates[0].ExportEndTime = exportEndTime;
                deviceProxy.SetState(deviceProxyState);
                m_endNodeManager.StartNode(dataStream);
            });

            // The end time reached stops the stream through the end node manager, which drops its running entry.
            Assert.True(UiThread.WaitFor(() => !dataStream.IsRunning));
            Assert.Empty(m_state.RunningEndNodeStates);
            List<DateTime> times = ReadItemTimes(dataStream);
            Assert.NotEmpty(times);
            Assert.All(times, time => Assert.InRange(time, exportStartTime, exportEndTime));
        }
    }
}
