using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bosch.VideoSDK.MediaDatabase;
using Xunit;

namespace CompleteCSharpSample.Tests
{
    public class SearchSessionTests : IDisposable
    {
        // Yesterday 10:00 to 11:00 UTC, inside the simulated recording (yesterday and today). An event
        // starts every 5 minutes per track and lasts 60 s, so 12 events per track fall in the hour.
        private static readonly DateTime s_start = DateTime.UtcNow.Date.AddDays(-1).AddHours(10);
        private static readonly DateTime s_end = s_start.AddHours(1);
        private DialogDeviceProxies m_deviceProxiesDialog;

        /// <summary>
        /// Connects the stand-in device at 127.0.0.1 through the device proxies dialog and waits until
        /// its media database has reached the end node manager.
        /// </summary>
        private VsdkDeviceProxy Connect(EndNodeManager endNodeManager, VsdkPlaybackController playbackController)
        {
            State state = new State();
            StateDeviceConnector connectorState = new StateDeviceConnector();
            connectorState.Address = "127.0.0.1";
            UiThread.Run(delegate ()
            {
                endNodeManager.SetState(state);
                m_deviceProxiesDialog = new DialogDeviceProxies(connectorState, state, endNodeManager, playbackController);
                m_deviceProxiesDialog.Show();
            });
            Assert.True(UiThread.WaitFor(delegate () { return endNodeManager.DeviceProxies.Count == 1; }));
            return endNodeManager.DeviceProxies[0];
        }

        public void Dispose()
        {
            UiThread.Run(delegate () { m_deviceProxiesDialog.Close(); });
        }

        /// <summary>
        /// Edits the session's configuration XML as the Start button's dialog does, then runs the search
        /// through the end node manager until it completes by itself; returns the result lines.
        /// </summary>
        private static VsdkSearchSession.Result[] Search(EndNodeManager endNodeManager, VsdkSearchSession session, int[] trackIDs, EventTypeEnum[] eventTypes)
        {
            UiThread.Run(delegate ()
            {
                StateSearchSession configuration = new StateSearchSession();
                session.GetProperties(configuration);
                configuration.TrackIdentifiers = trackIDs;
                configuration.EventTypes = eventTypes;
                configuration.StartTime = s_start;
                configuration.EndTime = s_end;
                session.SetState(configuration.Serialize());
                endNodeManager.StartNode(session);
            });
            Assert.True(UiThread.WaitFor(delegate () { return !session.IsRunning; }));
            return session.Results;
        }

        [Fact]
        public void TrackSearchListsTheEventsOfItsTrackAndRangeAndSeeks()
        {
            EndNodeManager endNodeManager = new EndNodeManager(null);
            // The controller's range lies after the searched hour.
            VsdkPlaybackController playbackController = new VsdkPlaybackController(s_end, s_end.AddHours(1), 1, new PlaybackControllerClass(), false);
            VsdkDeviceProxy deviceProxy = Connect(endNodeManager, playbackController);

            // "Search Session 2 (Events)" of track 2, shown in its result window as DialogMain does.
            VsdkSearchSession session = deviceProxy.MediaDatabase.Tracks[1].SearchSessions[1];
            DialogSearchResult dialog = null;
            UiThread.Run(delegate () { dialog = new DialogSearchResult(session, playbackController); dialog.Show(); });

            // Run twice: a restart lists its results anew.
            Search(endNodeManager, session, new int[] { 2 }, null);
            VsdkSearchSession.Result[] results = Search(endNodeManager, session, new int[] { 2 }, null);
            ListBox listBox = (ListBox)dialog.Controls["ListBoxResults"];
            Assert.True(UiThread.WaitFor(delegate () { return listBox.Items.Count == 12; }));
            Assert.Equal(12, results.Length);
            for (int i = 0; i < results.Length; i++)
            {
                Assert.Equal(s_start.AddMinutes(5 * i), results[i].Time);
                Assert.Contains("| Track 2 |", results[i].Text);
            }

            // Choosing a result seeks the playback controller to its time, also outside its range.
            UiThread.Run(delegate () { listBox.SelectedIndex = 3; });
            Assert.Equal(results[3].Time, playbackController.GetPlaybackTime());
            UiThread.Run(delegate () { dialog.Close(); });
        }

        [Fact]
        public void EventTypeAndTrackFiltersLimitTheResults()
        {
            EndNodeManager endNodeManager = new EndNodeManager(null);
            VsdkPlaybackController playbackController = new VsdkPlaybackController(s_start, s_end, 1, new PlaybackControllerClass(), false);
            VsdkDeviceProxy deviceProxy = Connect(endNodeManager, playbackController);

            // "Search Session 0 (Events)" over all tracks: both tracks, the three types alternating.
            VsdkSearchSession session = deviceProxy.MediaDatabase.SearchSessions[0];
            Assert.Equal(24, Search(endNodeManager, session, null, null).Length);

            // One track and one type: every third event of the hour.
            VsdkSearchSession.Result[] results = Search(endNodeManager, session, new int[] { 1 }, new EventTypeEnum[] { EventTypeEnum.ET_MOTION });
            Assert.Equal(4, results.Length);
            foreach (VsdkSearchSession.Result result in results)
            {
                Assert.Contains("| Track 1 | ET_MOTION |", result.Text);
            }
            StateSearchSession reported = new StateSearchSession();
            session.GetProperties(reported);
            Assert.Equal(new int[] { 1 }, reported.TrackIdentifiers);
            Assert.Equal(new EventTypeEnum[] { EventTypeEnum.ET_MOTION }, reported.EventTypes);
        }

        [Fact]
        public void BrokenConfigurationIsLoggedAndThePreviousOneKept()
        {
            EndNodeManager endNodeManager = new EndNodeManager(null);
            VsdkPlaybackController playbackController = new VsdkPlaybackController(s_start, s_end, 1, new PlaybackControllerClass(), false);
            VsdkDeviceProxy deviceProxy = Connect(endNodeManager, playbackController);
            VsdkSearchSession session = deviceProxy.MediaDatabase.Tracks[0].SearchSessions[1];
            Assert.Equal(12, Search(endNodeManager, session, new int[] { 1 }, null).Length);

            // Broken XML: logged, the configuration stays and the session starts with it.
            List<string> lines = new List<string>();
            Logger.LogEventDelegate logHandler = delegate (string line) { lock (lines) { lines.Add(line); } };
            Common.LogEvent += logHandler;
            UiThread.Run(delegate () { session.SetState("<SearchSession><StartTime>broken"); endNodeManager.StartNode(session); });
            Common.LogEvent -= logHandler;
            Assert.True(UiThread.WaitFor(delegate () { return !session.IsRunning; }));
            Assert.Contains(lines, delegate (string line) { return line.Contains(session.Name + ": Invalid search session configuration"); });
            Assert.Equal(12, session.Results.Length);
            StateSearchSession kept = new StateSearchSession();
            session.GetProperties(kept);
            Assert.Equal(s_start, kept.StartTime.ToUniversalTime());
        }
    }
}
