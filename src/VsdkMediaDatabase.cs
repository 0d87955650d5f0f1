/*
 * Wraps an SDK media database for one device and keeps wrapper lists of its tracks, its recording
 * and export media sessions, and its search sessions. Init stores the device, playback controller,
 * track filter and per-track session counts, and the track-available callback later reads them
 * when it builds VsdkTrack and VsdkMediaSession objects. Events from tracks, media sessions and
 * search sessions, and the database's own progress and info callbacks, all funnel into the single
 * EventReceivedEvent. GetProperties and SetState copy state to and from a StateMediaDatabase by
 * list index, so the order in which items were added has to stay the same between the two calls.
 */
using Bosch.VideoSDK;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.MediaDatabase;
using System;
using System.Collections.Generic;

namespace CompleteCSharpSample
{
    public partial class VsdkMediaDatabase : IVsdkEventReceiver
    {
        private Bosch.VideoSDK.MediaDatabase.MediaDatabase m_mediaDatabase;
        private VsdkDeviceProxy m_vsdkDeviceProxy;
        private VsdkPlaybackController m_vsdkPlaybackController;
        /// <summary>
        /// Track IDs that get full playback support. An empty list switches the track-available
        /// callback to a cap of 16 tracks. The callback reads this list without a null check, so
        /// Init must set it before any track arrives.
        /// </summary>
        private List<int> m_trackIDFilter;
        /// <summary>
        /// Number of recording media sessions opened on each accepted track; zero or less opens
        /// none.
        /// </summary>
        private int m_numCreatedMediaSessionsPerTrack;
        /// <summary>
        /// Number of export media sessions opened on each accepted track, each with its own export
        /// playback controller; zero or less opens none.
        /// </summary>
        private int m_numCreatedExportMediaSessionsPerTrack;
        private SearchSession m_trackSearchSession;
        /// <summary>
        /// The position of an item in these public lists is what SetState and GetPropertiesExt pair
        /// with the entries of the saved state arrays.
        /// </summary>
        public List<VsdkTrack> Tracks = new List<VsdkTrack>();
        public List<VsdkMediaSession> MediaSessions = new List<VsdkMediaSession>();
        public List<VsdkMediaSession> ExportMediaSessions = new List<VsdkMediaSession>();
        public List<VsdkSearchSession> SearchSessions = new List<VsdkSearchSession>();
        private StateMediaDatabase m_state;
        /// <summary>
        /// Collects VCA configuration results for one search session, together with the tag and
        /// time stored beside them.
        /// </summary>
        private class VcaConfigSearchInfo
        {
            public object tag;
            public DateTime time;
            public List<IVcaConfigSearchResult> results = new List<IVcaConfigSearchResult>();
        }
        /// <summary>
        /// Keyed by the SDK search session object. Results arrive for a session only once it has
        /// been registered here.
        /// </summary>
        private Dictionary<SearchSession, VcaConfigSearchInfo> m_vcaConfigSearchSessions = new Dictionary<SearchSession, VcaConfigSearchInfo>();

        public VsdkMediaDatabase(Bosch.VideoSDK.MediaDatabase.MediaDatabase mediaDatabase)
        {
            m_mediaDatabase = mediaDatabase;
        }

        /// <summary>
        /// Asks the database for a media session on one track, bound to the given playback
        /// controller. A failure is reported through Common.CheckException, and the program aborts
        /// unless that returns IgnoreAndFixLater; otherwise null is returned, so callers must check
        /// for null. The error message uses m_vsdkDeviceProxy, so Init must have run first.
        /// </summary>
        private MediaSession CreateMediaSession(int trackID, Bosch.VideoSDK.MediaDatabase.PlaybackController playbackController)
        {
            MediaSession mediaSession = null;

            try
            {
                mediaSession = m_mediaDatabase.GetMediaSession(trackID, playbackController);
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > MediaDatabase: Failed to create media session for track ID {1}", m_vsdkDeviceProxy.Name, trackID) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();

                mediaSession = null;
            }

            return mediaSession;
        }

        public delegate void VcaConfigDataAvailableEventDelegate(object tag, VsdkVcaConfigData vcaConfigData);
        public event VcaConfigDataAvailableEventDelegate VcaConfigDataAvailableEvent;

        /// <summary>
        /// A result whose search session is not in m_vcaConfigSearchSessions is dropped without
        /// notice.
        /// </summary>
        private void VcaConfigSearchSession_VcaConfigResultAvailable(SearchTypeEnum type, IVcaConfigSearchResult result, SearchSession searchSession)
        {
            VcaConfigSearchInfo info;
            if (m_vcaConfigSearchSessions.TryGetValue(searchSession, out info))
            {
                info.results.Add(result);
            }
        }

        /// <summary>
        /// Exceptions from the handler are caught here so they do not travel back into the SDK
        /// callback. The user is asked whether to abort instead.
        /// </summary>
        private void MediaDatabase_Progress(int transactionID, int progressPercent, VideoSdkHresultEnum status)
        {
            try
            {
                HandleProgressEvent(transactionID, progressPercent, status);
            }
            catch (Exception ex)
            {
                Common.AskForAbort("Error in Progress event handler: {0}", ex.Message);
            }
        }
        private void MediaDatabase_Info(string infoText)
        {
            try
            {
                HandleInfoEvent(infoText);
            }
            catch (Exception ex)
            {
                Common.AskForAbort("Error in Info event handler: {0}", ex.Message);
            }
        }

        public delegate void InitializedEventDelegate(VsdkDeviceProxy vsdkDeviceProxy);
        public event InitializedEventDelegate InitializedEvent;

        /// <summary>
        /// Builds a pipe-separated list of capability names and then fills the child states through
        /// GetPropertiesExt. Example: with two flags set in Capabilities, the result is their two
        /// names joined by "|", in enum declaration order.
        /// </summary>
        public void GetProperties(StateMediaDatabase state)
        {
            state.Capabilities = "";
            try
            {
                foreach (MediaDatabaseCapabilitiesEnum cap in Enum.GetValues(typeof(MediaDatabaseCapabilitiesEnum)))
                {
                    // An enum value of zero always ANDs to zero and is never listed, so the NONE
                    // name can only appear through the fallback below.
                    if ((cap & m_mediaDatabase.Capabilities) > 0)
                    {
                        if (state.Capabilities.Length > 0)
                        {
                            state.Capabilities += "|";
                        }
                        state.Capabilities += cap.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // If Capabilities throws after some names were appended, the partial string is
                // kept. The fallback below applies only when nothing was appended.
                if (Common.CheckException(ex, "{0} > MediaDatabase: Failed to get media database capabilities", m_vsdkDeviceProxy.Name) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();
            }
            if (state.Capabilities.Length == 0)
            {
                state.Capabilities = MediaDatabaseCapabilitiesEnum.MEDIADATABASE_CAP_NONE.ToString();
            }

            GetPropertiesExt(state);
        }

        /// <summary>
        /// Stores the device and session settings that the track callback relies on, then runs the
        /// parameterless Init overload and hooks search session events.
        /// </summary>
        public void Init(VsdkDeviceProxy vsdkDeviceProxy, VsdkPlaybackController vsdkPlaybackController, List<int> trackIDFilter, int numCreatedMediaSessionsPerTrack, int numCreatedExportMediaSessionsPerTrack)
        {
            m_vsdkDeviceProxy = vsdkDeviceProxy;
            m_vsdkPlaybackController = vsdkPlaybackController;
            m_trackIDFilter = trackIDFilter;
            m_numCreatedMediaSessionsPerTrack = numCreatedMediaSessionsPerTrack;
            m_numCreatedExportMediaSessionsPerTrack = numCreatedExportMediaSessionsPerTrack;

            // Subscription happens after this call, so the loop covers whatever SearchSessions
            // holds when it returns. Sessions added afterwards are not subscribed here.
            Init();

            foreach (VsdkSearchSession vsdkSearchSession in SearchSessions)
            {
                vsdkSearchSession.EventReceivedEvent += new EventReceivedDelegate(SearchSession_EventReceivedEvent);
            }
        }

        public event EventReceivedDelegate EventReceivedEvent;

        public Bosch.VideoSDK.MediaDatabase.MediaDatabase GetMediaDatabase()
        {
            return m_mediaDatabase;
        }

        private void AddSearchSession(SearchSession searchSession)
        {
            // The wrapper's index is the current list count, so indices run 0, 1, 2, ... as long
            // as sessions are only appended.
            VsdkSearchSession vsdkSearchSession = new VsdkSearchSession(m_vsdkDeviceProxy, SearchSessions.Count, searchSession);
            SearchSessions.Add(vsdkSearchSession);
        }

        /// <summary>
        /// Same as AddSearchSession, but restricts the wrapper to one event type before adding it.
        /// </summary>
        private void AddEventSearchSession(SearchSession searchSession, EventTypeEnum eventType)
        {
            VsdkSearchSession vsdkSearchSession = new VsdkSearchSession(m_vsdkDeviceProxy, SearchSessions.Count, searchSession);
            vsdkSearchSession.AddEventFilter(eventType);
            SearchSessions.Add(vsdkSearchSession);
        }

        /// <summary>
        /// Adds every reported track to Tracks, but only accepted tracks get the playback
        /// controller, the database and media sessions. Example: with an empty filter and 20
        /// tracks, the first 16 are accepted and the last 4 are listed without playback. With a
        /// non-empty filter there is no cap, and only the listed IDs are accepted.
        /// </summary>
        private void TrackSearchSession_TrackAvailable(SearchTypeEnum type, Track result, SearchSession searchSession)
        {
            // Filter the tracks to be opened by track IDs
            if ((m_trackIDFilter.Count == 0 && Tracks.Count < 16) || m_trackIDFilter.Contains(result.TrackID))
            {
                VsdkTrack vsdkTrack = new VsdkTrack(m_vsdkDeviceProxy, m_vsdkPlaybackController, m_mediaDatabase, result);
                vsdkTrack.EventReceivedEvent += new EventReceivedDelegate(Track_EventReceivedEvent);
                Tracks.Add(vsdkTrack);

                // Create a given number of persistent REC track sessions for test purposes
                for (int i = 0; i < m_numCreatedMediaSessionsPerTrack; i++)
                {
                    // Every recording session shares the one playback controller passed to Init. A
                    // null result is skipped, so MediaSessions can hold fewer than count ×
                    // accepted tracks entries.
                    MediaSession mediaSession = CreateMediaSession(result.TrackID, m_vsdkPlaybackController.GetPlaybackController());
                    if (mediaSession != null)
                    {
                        VsdkMediaSession vsdkMediaSession = new VsdkMediaSession(m_vsdkDeviceProxy, result.Name, result.TrackID, result.TrackID, m_vsdkPlaybackController, mediaSession);
                        vsdkMediaSession.EventReceivedEvent += new EventReceivedDelegate(MediaSession_EventReceivedEvent);
                        MediaSessions.Add(vsdkMediaSession);
                    }
                }

                // Create a given number of persistent export track sessions for test purposes
                // and subscribe to end time reached events
                for (int i = 0; i < m_numCreatedExportMediaSessionsPerTrack; i++)
                {
                    // Each export session gets its own controller wrapping a new
                    // ExportPlaybackControllerClass over the full DateTime range, so export
                    // sessions are not tied to the shared controller.
                    VsdkPlaybackController playbackController = new VsdkPlaybackController(DateTime.MinValue, DateTime.MaxValue, 1, (Bosch.VideoSDK.MediaDatabase.PlaybackController)new ExportPlaybackControllerClass(), true);
                    MediaSession mediaSession = CreateMediaSession(result.TrackID, playbackController.GetPlaybackController());
                    if (mediaSession != null)
                    {
                        VsdkMediaSession vsdkMediaSession = new VsdkMediaSession(m_vsdkDeviceProxy, result.Name, result.TrackID, result.TrackID, playbackController, mediaSession);
                        vsdkMediaSession.EventReceivedEvent += new EventReceivedDelegate(MediaSession_EventReceivedEvent);
                        // Only export sessions have their end-time event relayed, through
                        // ExportMediaSession_EndTimeReachedEvent.
                        vsdkMediaSession.EndTimeReachedEvent += new VsdkDataStream.EndTimeReachedEventDelegate(ExportMediaSession_EndTimeReachedEvent);
                        ExportMediaSessions.Add(vsdkMediaSession);
                    }
                }
            }
            else
            {
                // Tracks outside the filter or past the cap are created with null controller and
                // database, but are still listed, so GetTrackName and GetSourceURL can find them.
                VsdkTrack vsdkTrack = new VsdkTrack(m_vsdkDeviceProxy, null, null, result);
                vsdkTrack.EventReceivedEvent += new EventReceivedDelegate(Track_EventReceivedEvent);
                Tracks.Add(vsdkTrack);
            }
        }

        public event VsdkDataStream.EndTimeReachedEventDelegate EndTimeReachedEvent;

        private void ExportMediaSession_EndTimeReachedEvent(IStartableNode sender)
        {
            if (EndTimeReachedEvent != null)
            {
                EndTimeReachedEvent(sender);
            }
        }

        /// <summary>
        /// Calls Cleanup on every wrapper and removes this object's handlers. Removing with a fresh
        /// delegate instance works because delegates compare equal when their target and method
        /// match. The lists are not cleared, so the wrappers stay in them afterwards.
        /// </summary>
        private void CleanupExt()
        {
            foreach (VsdkTrack vsdkTrack in Tracks)
            {
                vsdkTrack.Cleanup();
                vsdkTrack.EventReceivedEvent -= new EventReceivedDelegate(Track_EventReceivedEvent);
            }

            foreach (VsdkMediaSession vsdkMediaSession in MediaSessions)
            {
                vsdkMediaSession.Cleanup();
                vsdkMediaSession.EventReceivedEvent -= new EventReceivedDelegate(MediaSession_EventReceivedEvent);
            }
            foreach (VsdkMediaSession vsdkMediaSession in ExportMediaSessions)
            {
                vsdkMediaSession.Cleanup();
                vsdkMediaSession.EventReceivedEvent -= new EventReceivedDelegate(MediaSession_EventReceivedEvent);
                vsdkMediaSession.EndTimeReachedEvent -= new VsdkDataStream.EndTimeReachedEventDelegate(ExportMediaSession_EndTimeReachedEvent);
            }

            foreach (VsdkSearchSession vsdkSearchSession in SearchSessions)
            {
                vsdkSearchSession.Cleanup();
                vsdkSearchSession.EventReceivedEvent -= new EventReceivedDelegate(SearchSession_EventReceivedEvent);
            }
        }

        /// <summary>
        /// The three forwarders pass the originating wrapper through unchanged, while the progress
        /// and info handlers below pass this database wrapper as the receiver.
        /// </summary>
        private void Track_EventReceivedEvent(object receiver)
        {
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(receiver);
            }
        }

        private void MediaSession_EventReceivedEvent(object receiver)
        {
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(receiver);
            }
        }

        private void SearchSession_EventReceivedEvent(object receiver)
        {
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(receiver);
            }
        }

        /// <summary>
        /// Logs the transaction's progress and status, then signals listeners. Called only through
        /// MediaDatabase_Progress, which catches any exception thrown here.
        /// </summary>
        private void HandleProgressEvent(int transactionID, int progressPercent, VideoSdkHresultEnum status)
        {
            Common.Log("{0} > MediaDatabase: Progress {1} event received for transaction ID {2}, status {3}", m_vsdkDeviceProxy.Name, progressPercent, transactionID, status.ToString());

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        private void HandleInfoEvent(string infoText)
        {
            Common.Log("{0} > MediaDatabase: Info event received, info text: {1}", m_vsdkDeviceProxy.Name, infoText);

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        /// <summary>
        /// Restores children from a saved state by index, one category at a time. Each category is
        /// restored only when its count matches the saved array. A mismatch skips just that
        /// category and is logged, while the others still restore. Example: 3 tracks against 2
        /// saved track states restores no track.
        /// </summary>
        public void SetState(StateMediaDatabase state)
        {
            m_state = state;

            if (Tracks.Count == state.TrackStates.Length)
            {
                for (int i = 0; i < Tracks.Count; i++)
                {
                    Tracks[i].SetState(state.TrackStates[i]);
                }
            }
            else
            {
                Common.Log("{0} > MediaDatabase: Number of tracks has changed, cannot restore state", m_vsdkDeviceProxy.Name);
            }

            if (MediaSessions.Count == state.MediaSessionStates.Length)
            {
                for (int i = 0; i < MediaSessions.Count; i++)
                {
                    MediaSessions[i].SetState(state.MediaSessionStates[i]);
                }
            }
            else
            {
                Common.Log("{0} > MediaDatabase: Number of media sessions has changed, cannot restore state", m_vsdkDeviceProxy.Name);
            }

            if (ExportMediaSessions.Count == state.ExportMediaSessionStates.Length)
            {
                for (int i = 0; i < ExportMediaSessions.Count; i++)
                {
                    ExportMediaSessions[i].SetState(state.ExportMediaSessionStates[i]);
                }
            }
            else
            {
                Common.Log("{0} > MediaDatabase: Number of export media sessions has changed, cannot restore state", m_vsdkDeviceProxy.Name);
            }

            if (SearchSessions.Count == state.SearchSessionStates.Length)
            {
                for (int i = 0; i < SearchSessions.Count; i++)
                {
                    SearchSessions[i].SetState(state.SearchSessionStates[i]);
                }
            }
            else
            {
                Common.Log("{0} > MediaDatabase: Number of search sessions has changed, cannot restore state", m_vsdkDeviceProxy.Name);
            }
        }

        /// <summary>
        /// Writes each child's properties into the matching saved entry, one category after
        /// another.
        /// </summary>
        private void GetPropertiesExt(StateMediaDatabase state)
        {
            for (int i = 0; i < Tracks.Count; i++)
            {
                // Grows the saved array one entry at a time when the index reaches its end. This
                // relies on state.Add appending to the array that matches the argument's type.
                // Saved entries beyond the current count are kept as they are.
                if (i == state.TrackStates.Length)
                {
                    state.Add(new StateTrack());
                }

                Tracks[i].GetProperties(state.TrackStates[i]);
            }
            for (int i = 0; i < MediaSessions.Count; i++)
            {
                if (i == state.MediaSessionStates.Length)
                {
                    state.Add(new StateMediaSession());
                }

                MediaSessions[i].GetProperties(state.MediaSessionStates[i]);
            }
            for (int i = 0; i < ExportMediaSessions.Count; i++)
            {
                if (i == state.ExportMediaSessionStates.Length)
                {
                    state.Add(new StateExportMediaSession());
                }

                ExportMediaSessions[i].GetProperties(state.ExportMediaSessionStates[i]);
            }
            for (int i = 0; i < SearchSessions.Count; i++)
            {
                if (i == state.SearchSessionStates.Length)
                {
                    state.Add(new StateSearchSession());
                }

                SearchSessions[i].GetProperties(state.SearchSessionStates[i]);
            }
        }

        /// <summary>
        /// Linear search that returns the first track with the ID. An ID not found in Tracks yields
        /// the fixed fallback text, never null.
        /// </summary>
        public string GetTrackName(int trackID)
        {
            foreach (VsdkTrack track in Tracks)
            {
                if (track.TrackID == trackID)
                {
                    return track.TrackName;
                }
            }

            return "Nameless Track";
        }

        /// <summary>
        /// Same lookup as GetTrackName, but it returns the source URL, with its own fixed fallback.
        /// </summary>
        public string GetSourceURL(int trackID)
        {
            foreach (VsdkTrack track in Tracks)
            {
                if (track.TrackID == trackID)
                {
                    return track.SourceURL;
                }
            }

            return "Unknown Source";
        }
    }
}
