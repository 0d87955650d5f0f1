/*
 * Sets up the media database searches of one device and answers single VCA configuration requests.
 * Init subscribes to the database's Progress and Info events, creates the general and
 * per-event-type search sessions, and starts a track search whose completion raises
 * InitializedEvent. RequestVcaConfigData creates one short-lived search per request and keys it in
 * m_vcaConfigSearchSessions with the request's tag and time. Its Completed handler picks the
 * matching result, removes the entry and raises VcaConfigDataAvailableEvent. Cleanup cancels the
 * track search and every pending VCA request, removing each entry first so that a late completion
 * finds nothing and sends no answer.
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
        /// <summary>
        /// Creates the search sessions over all tracks and starts the track search. The tracks
        /// arrive on the SDK's thread; its completion raises InitializedEvent there.
        /// </summary>
        private void Init()
        {
            try
            {
                m_mediaDatabase.Progress += MediaDatabase_Progress;
                m_mediaDatabase.Info += MediaDatabase_Info;
            }
            catch (Exception ex)
            {
                // Unless CheckException returns IgnoreAndFixLater the application aborts.
                // Otherwise the subscription is skipped and the search sessions below are still
                // created.
                if (Common.CheckException(ex, "{0} > MediaDatabase: Failed to subscribe to media database events", m_vsdkDeviceProxy.Name) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();
            }

            // Each search type is created in its own try block so that one unsupported type does
            // not prevent the remaining sessions from being created.
            try
            {
                AddSearchSession(m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_EVENTS));
            }
            catch (Exception ex)
            {
                // The result of CheckException is ignored here, so a session that cannot be
                // created is only reported and never causes an abort.
                Common.CheckException(ex, "{0} > MediaDatabase: Failed to create event search session", m_vsdkDeviceProxy.Name);
            }

            try
            {
                AddSearchSession(m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_AGGREGATION));
            }
            catch (Exception ex)
            {
                Common.CheckException(ex, "{0} > MediaDatabase: Failed to create timeline search session", m_vsdkDeviceProxy.Name);
            }

            try
            {
                AddSearchSession(m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_DATA_CLIPS));
            }
            catch (Exception ex)
            {
                Common.CheckException(ex, "{0} > MediaDatabase: Failed to create protected clip search session", m_vsdkDeviceProxy.Name);
            }

            try
            {
                // Each of these calls passes a fresh STE_EVENTS session together with one event
                // type to AddEventSearchSession. As above, a failure only logs.
                AddEventSearchSession(m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_EVENTS), EventTypeEnum.ET_VIDEO_RECORDED);
            }
            catch (Exception ex)
            {
                Common.CheckException(ex, "{0} > MediaDatabase: Failed to create video recorded event search session", m_vsdkDeviceProxy.Name);
            }

            try
            {
                AddEventSearchSession(m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_EVENTS), EventTypeEnum.ET_ALARM_INPUT);
            }
            catch (Exception ex)
            {
                Common.CheckException(ex, "{0} > MediaDatabase: Failed to create alarm input event search session", m_vsdkDeviceProxy.Name);
            }

            try
            {
                AddEventSearchSession(m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_EVENTS), EventTypeEnum.ET_MOTION);
            }
            catch (Exception ex)
            {
                Common.CheckException(ex, "{0} > MediaDatabase: Failed to create motion event search session", m_vsdkDeviceProxy.Name);
            }

            // Search for the tracks; each found track is wrapped by TrackSearchSession_TrackAvailable.
            try
            {
                // The track session is kept in m_trackSearchSession so that Cleanup can detach and
                // cancel it while it is still running.
                m_trackSearchSession = m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_TRACKS);
                m_trackSearchSession.TrackAvailable += TrackSearchSession_TrackAvailable;
                m_trackSearchSession.Completed += TrackSearchSession_Completed;
                // All five filter arguments are null, so the search has no track, event or time
                // limits. Search returns before the tracks arrive, and InitializedEvent follows
                // only when Completed fires.
                m_trackSearchSession.Search(null, null, null, null, null);
            }
            catch (Exception ex)
            {
                // InitializedEvent is raised only from the track search's completion, so this
                // failure aborts unless CheckException returns IgnoreAndFixLater.
                if (Common.CheckException(ex, "{0} > MediaDatabase: Failed to search for tracks", m_vsdkDeviceProxy.Name) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();
            }
        }

        /// <summary>
        /// Runs on the SDK's thread. Any exception is caught here and offered to the user through
        /// AskForAbort instead of leaving the handler.
        /// </summary>
        private void TrackSearchSession_Completed(SearchSession searchSession, VideoSdkHresultEnum status)
        {
            try
            {
                HandleTrackSearchCompleted(searchSession, status);
            }
            catch (Exception ex)
            {
                Common.AskForAbort("Error in track search Completed event handler: {0}", ex.Message);
            }
        }

        private void HandleTrackSearchCompleted(SearchSession searchSession, VideoSdkHresultEnum status)
        {
            Common.Log("{0} > MediaDatabase: Track search completed with status {1}, {2} tracks found", m_vsdkDeviceProxy.Name, status.ToString(), Tracks.Count);

            // Both handlers are detached from the session that completed, so no track is added
            // after InitializedEvent. m_trackSearchSession itself stays set for Cleanup.
            searchSession.TrackAvailable -= TrackSearchSession_TrackAvailable;
            searchSession.Completed -= TrackSearchSession_Completed;

            // Listeners receive the device proxy, not this database. The count logged above is the
            // number of tracks gathered so far.
            if (InitializedEvent != null)
            {
                InitializedEvent(m_vsdkDeviceProxy);
            }
        }

        /// <summary>
        /// Ends the track search and the VCA config searches, then cleans up the children.
        /// </summary>
        public void Cleanup()
        {
            // Stays null when CreateSearchSession threw in Init and the error was ignored.
            if (m_trackSearchSession != null)
            {
                try
                {
                    // The handlers come off before Cancel, so a completion caused by the cancel
                    // cannot raise InitializedEvent during teardown.
                    m_trackSearchSession.TrackAvailable -= TrackSearchSession_TrackAvailable;
                    m_trackSearchSession.Completed -= TrackSearchSession_Completed;
                    m_trackSearchSession.Cancel();
                }
                catch (Exception ex)
                {
                    if (Common.CheckException(ex, "{0} > MediaDatabase: Failed to cancel track search", m_vsdkDeviceProxy.Name) != HRESULT.IgnoreAndFixLater)
                        Common.Abort();
                }
            }

            try
            {
                m_mediaDatabase.Progress -= MediaDatabase_Progress;
                m_mediaDatabase.Info -= MediaDatabase_Info;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > MediaDatabase: Failed to unsubscribe from media database events", m_vsdkDeviceProxy.Name) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();
            }

            List<SearchSession> vcaConfigSearchSessions;
            // The keys are copied under the lock because RemoveVcaConfigSearchSession changes the
            // dictionary inside the loop, and HandleVcaConfigSearchCompleted on the SDK's thread
            // reads and changes it too.
            lock (m_vcaConfigSearchSessions)
            {
                vcaConfigSearchSessions = new List<SearchSession>(m_vcaConfigSearchSessions.Keys);
            }

            foreach (SearchSession searchSession in vcaConfigSearchSessions)
            {
                // The entry and its handlers are removed before Cancel, so a cancelled request
                // never raises VcaConfigDataAvailableEvent.
                RemoveVcaConfigSearchSession(searchSession);

                try
                {
                    searchSession.Cancel();
                }
                catch (Exception ex)
                {
                    if (Common.CheckException(ex, "{0} > MediaDatabase: Failed to cancel VCA config search", m_vsdkDeviceProxy.Name) != HRESULT.IgnoreAndFixLater)
                        Common.Abort();
                }
            }

            CleanupExt();
        }

        /// <summary>
        /// Searches the VCA configuration of a track at a time; the answer comes through
        /// VcaConfigDataAvailableEvent with the tag, on the SDK's thread (null data when none).
        /// </summary>
        public void RequestVcaConfigData(object tag, int trackID, DateTime time)
        {
            SearchSession searchSession = null;

            try
            {
                searchSession = m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_VCA_CONFIGURATION);
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > MediaDatabase: Failed to create VCA config search session for track ID {1}", m_vsdkDeviceProxy.Name, trackID) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();

                // A failed creation returns before anything is registered, so this request gets no
                // VcaConfigDataAvailableEvent at all.
                return;
            }

            // The info keeps what the answer needs: the caller's tag, passed back unchanged, and
            // the requested time used to choose among the results.
            VcaConfigSearchInfo info = new VcaConfigSearchInfo();
            info.tag = tag;
            info.time = time;

            // Registered before the search starts, so no result is dropped.
            lock (m_vcaConfigSearchSessions)
            {
                m_vcaConfigSearchSessions[searchSession] = info;
            }

            try
            {
                searchSession.VcaConfigResultAvailable += VcaConfigSearchSession_VcaConfigResultAvailable;
                searchSession.Completed += VcaConfigSearchSession_Completed;
                // Start and end are both the requested time, so the search covers one instant of
                // one track. For example, a request for track 2 at 10:15:00 searches track 2 from
                // 10:15:00 to 10:15:00.
                searchSession.Search(new int[] { trackID }, null, Common.GetTime64(time), Common.GetTime64(time), null);
            }
            catch (Exception ex)
            {
                // On failure the entry and its handlers are removed again, so no stale session
                // stays in the dictionary. The requester gets no answer.
                RemoveVcaConfigSearchSession(searchSession);

                if (Common.CheckException(ex, "{0} > MediaDatabase: Failed to search VCA config for track ID {1}", m_vsdkDeviceProxy.Name, trackID) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();
            }
        }

        /// <summary>
        /// Used both when a request ends and during Cleanup. It drops the dictionary entry under
        /// the lock and detaches both handlers, but it does not cancel the session.
        /// </summary>
        private void RemoveVcaConfigSearchSession(SearchSession searchSession)
        {
            lock (m_vcaConfigSearchSessions)
            {
                m_vcaConfigSearchSessions.Remove(searchSession);
            }

            try
            {
                searchSession.VcaConfigResultAvailable -= VcaConfigSearchSession_VcaConfigResultAvailable;
                searchSession.Completed -= VcaConfigSearchSession_Completed;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > MediaDatabase: Failed to unsubscribe from VCA config search events", m_vsdkDeviceProxy.Name) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();
            }
        }

        /// <summary>
        /// Same guard as the track Completed handler: an exception raised on the SDK's thread ends
        /// in AskForAbort.
        /// </summary>
        private void VcaConfigSearchSession_Completed(SearchSession searchSession, VideoSdkHresultEnum status)
        {
            try
            {
                HandleVcaConfigSearchCompleted(searchSession, status);
            }
            catch (Exception ex)
            {
                Common.AskForAbort("Error in VCA config search Completed event handler: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Takes the first result whose configuration time range holds the requested time, else
        /// the first result, and hands it to the requester.
        /// </summary>
        private void HandleVcaConfigSearchCompleted(SearchSession searchSession, VideoSdkHresultEnum status)
        {
            VcaConfigSearchInfo info;
            lock (m_vcaConfigSearchSessions)
            {
                // No entry means RemoveVcaConfigSearchSession has already run, for example from
                // Cleanup, so this completion is ignored.
                if (!m_vcaConfigSearchSessions.TryGetValue(searchSession, out info))
                {
                    return;
                }
            }

            // The entry is removed before the answer is built, so each request is answered at most
            // once.
            RemoveVcaConfigSearchSession(searchSession);

            Common.Log("{0} > MediaDatabase: VCA config search completed with status {1}, {2} results", m_vsdkDeviceProxy.Name, status.ToString(), info.results.Count);

            IVcaConfigSearchResult found = null;
            try
            {
                // Both bounds are inclusive. With results covering 09:00–10:00 and 10:00–11:00, a
                // request for 10:00 takes the first and a request for 10:30 the second. A request
                // for 12:00 matches neither and falls back below.
                foreach (IVcaConfigSearchResult result in info.results)
                {
                    if (result.ConfigStartTime.UTC <= info.time && info.time <= result.ConfigEndTime.UTC)
                    {
                        found = result;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // If reading a time throws, the loop stops there and the first-result fallback
                // below still applies.
                Common.CheckException(ex, "{0} > MediaDatabase: Failed to get VCA config search result times", m_vsdkDeviceProxy.Name);
            }

            // With no results at all, found stays null and the requester receives null data.
            if (found == null && info.results.Count > 0)
            {
                found = info.results[0];
            }

            VsdkVcaConfigData vcaConfigData = null;
            if (found != null)
            {
                try
                {
                    vcaConfigData = new VsdkVcaConfigData("Vca Config Search Result", -1, found.Configuration);
                }
                catch (Exception ex)
                {
                    // If reading Configuration throws, vcaConfigData stays null and the requester
                    // still gets an answer, with null data.
                    Common.CheckException(ex, "{0} > MediaDatabase: Failed to get VCA config search result configuration", m_vsdkDeviceProxy.Name);
                }
            }

            // Raised on the SDK's thread. The tag lets the requester match this answer to its
            // request.
            if (VcaConfigDataAvailableEvent != null)
            {
                VcaConfigDataAvailableEvent(info.tag, vcaConfigData);
            }
        }
    }
}
