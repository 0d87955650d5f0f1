/*
 * Wraps a media-database track and builds its sessions during construction. A playback media
 * session is created when a playback controller is given. A fixed sequence of search sessions,
 * each filtered to the track's ID, is created when a media database is given. Events from every
 * session are passed on through the track's own EventReceivedEvent. SetState and GetProperties
 * match sessions to state entries by position, so the order in which Init adds search sessions
 * decides which state slot each one uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bosch.VideoSDK;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.MediaDatabase;

namespace CompleteCSharpSample
{
	public class VsdkTrack : IVsdkEventReceiver
	{
		public VsdkTrack(VsdkDeviceProxy vsdkDeviceProxy, VsdkPlaybackController vsdkPlaybackController, MediaDatabase mediaDatabase, Track track)
		{
			m_vsdkDeviceProxy = vsdkDeviceProxy;
			m_vsdkPlaybackController = vsdkPlaybackController;
			m_mediaDatabase = mediaDatabase;
			m_track = track;
			// Init runs after all fields are assigned, because the Name it uses in error messages
			// reads m_track.
			Init();
		}

		// IVsdkEventReceiver
		public event EventReceivedDelegate EventReceivedEvent;
		// ~IVsdkEventReceiver

		public string Name
		{
			get
			{
				// For example, track ID 3 named "Cam" gives "Track 3 (Cam)".
				return String.Format("Track {0} ({1})", m_track.TrackID, m_track.Name);
			}
		}

		public int TrackID
		{
			get
			{
				return m_track.TrackID;
			}
		}

		public string TrackName
		{
			get
			{
				return m_track.Name;
			}
		}

		public string SourceURL
		{
			get
			{
				return m_track.SourceURL;
			}
		}

		private void Init()
		{
			// Without a playback controller, MediaSession stays null, and Cleanup, SetState and
			// GetProperties each check for that.
			if (m_vsdkPlaybackController != null)
			{
				try
				{
					// The session is taken from the track for this controller's underlying
					// playback controller. If any call here throws, MediaSession stays null and no
					// handler is attached.
					MediaSession = new VsdkMediaSession(m_vsdkDeviceProxy, m_track.Name, -1, m_track.TrackID, m_vsdkPlaybackController, m_track.GetMediaSession(m_vsdkPlaybackController.GetPlaybackController()));
					MediaSession.EventReceivedEvent += new EventReceivedDelegate(MediaSession_EventReceivedEvent);
				}
				catch (Exception ex)
				{
					Common.CheckException(ex, "{0}: Failed to get media session from track", Name);
				}
			}

			if (m_mediaDatabase != null)
			{
				// Numbers the search sessions from 1. The number is taken before the session is
				// created, so a failed creation still uses up its number: if the second session
				// fails, the third still gets 3.
				int index = 1;
				// Each session has its own try, so one failure does not stop the others. A failed
				// session is just absent from SearchSessions, which moves every later session to a
				// lower list position and state slot.
				try
				{
					// Event search limited to video-recorded events of this track.
					VsdkSearchSession searchSession = new VsdkSearchSession(m_vsdkDeviceProxy, index++, m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_EVENTS));
					searchSession.AddIdentifierFilter(m_track.TrackID);
					searchSession.AddEventFilter(EventTypeEnum.ET_VIDEO_RECORDED);
					SearchSessions.Add(searchSession);
				}
				catch (Exception ex)
				{ 
					Common.CheckException(ex, "{0}: Failed to create track-specific video recorded event search session", Name); 
				}

				try
				{
					// The same kind of event search with no event-type filter, so it covers every
					// event type of this track.
					VsdkSearchSession searchSession = new VsdkSearchSession(m_vsdkDeviceProxy, index++, m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_EVENTS));
					searchSession.AddIdentifierFilter(m_track.TrackID);
					SearchSessions.Add(searchSession);
				}
				catch (Exception ex) 
				{ 
					Common.CheckException(ex, "{0}: Failed to create track-specific event search session", Name); 
				}

				try
				{
					// Aggregation searches (plain, interval and data size) follow, each restricted
					// to this track.
					VsdkSearchSession searchSession = new VsdkSearchSession(m_vsdkDeviceProxy, index++, m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_AGGREGATION));
					searchSession.AddIdentifierFilter(m_track.TrackID);
					SearchSessions.Add(searchSession);
				}
				catch (Exception ex)
				{ 
					Common.CheckException(ex, "{0}: Failed to create track-specific timeline search session", Name); 
				}

				try
				{
					VsdkSearchSession searchSession = new VsdkSearchSession(m_vsdkDeviceProxy, index++, m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_AGGREGATION_INTERVAL));
					searchSession.AddIdentifierFilter(m_track.TrackID);
					SearchSessions.Add(searchSession);
				}
				catch (Exception ex) 
				{ 
					Common.CheckException(ex, "{0}: Failed to create track-specific continuous timeline search session", Name); 
				}

				try
				{
					VsdkSearchSession searchSession = new VsdkSearchSession(m_vsdkDeviceProxy, index++, m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_AGGREGATION_DATA_SIZE));
					searchSession.AddIdentifierFilter(m_track.TrackID);
					SearchSessions.Add(searchSession);
				}
				catch (Exception ex) 
				{ 
					Common.CheckException(ex, "{0}: Failed to create track-specific data size search session", Name); 
				}

				try
				{
					// Data clip, VCA configuration, VCA histogram and alarm text searches complete
					// the fixed order.
					VsdkSearchSession searchSession = new VsdkSearchSession(m_vsdkDeviceProxy, index++, m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_DATA_CLIPS));
					searchSession.AddIdentifierFilter(m_track.TrackID);
					SearchSessions.Add(searchSession);
				}
				catch (Exception ex) 
				{ 
					Common.CheckException(ex, "{0}: Failed to create track-specific protected clip search session", Name); 
				}

				try
				{
					VsdkSearchSession searchSession = new VsdkSearchSession(m_vsdkDeviceProxy, index++, m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_VCA_CONFIGURATION));
					searchSession.AddIdentifierFilter(m_track.TrackID);
					SearchSessions.Add(searchSession);
				}
				catch (Exception ex)
				{ 
					Common.CheckException(ex, "{0}: Failed to create track-specific VCA config search session", Name); 
				}

				try
				{
					VsdkSearchSession searchSession = new VsdkSearchSession(m_vsdkDeviceProxy, index++, m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_VCA_HISTOGRAMS));
					searchSession.AddIdentifierFilter(m_track.TrackID);
					SearchSessions.Add(searchSession);
				}
				catch (Exception ex)
				{ 
					Common.CheckException(ex, "{0}: Failed to create track-specific VCA search session", Name); 
				}

				try
				{
					VsdkSearchSession searchSession = new VsdkSearchSession(m_vsdkDeviceProxy, index++, m_mediaDatabase.CreateSearchSession(SearchTypeEnum.STE_ALARM_TEXT_DATA));
					searchSession.AddIdentifierFilter(m_track.TrackID);
					SearchSessions.Add(searchSession);
				}
				catch (Exception ex)
				{
					Common.CheckException(ex, "{0}: Failed to create track-specific alarm text search session", Name); 
				}
			}

			// Handlers are attached only after creation ends, and only to sessions that made it
			// into the list.
			foreach (VsdkSearchSession searchSession in SearchSessions)
			{
				searchSession.EventReceivedEvent += new EventReceivedDelegate(SearchSession_EventReceivedEvent);
			}
		}

		public void Cleanup()
		{
			if (MediaSession != null)
			{
				// Each session is cleaned up before its handler is removed, so events raised
				// during cleanup are still passed on. Removing a new delegate instance works
				// because delegate removal matches target and method.
				MediaSession.Cleanup();
				MediaSession.EventReceivedEvent -= new EventReceivedDelegate(MediaSession_EventReceivedEvent);
			}
			foreach (VsdkSearchSession searchSession in SearchSessions)
			{
				searchSession.Cleanup();
				searchSession.EventReceivedEvent -= new EventReceivedDelegate(SearchSession_EventReceivedEvent);
			}
		}

		void MediaSession_EventReceivedEvent(object receiver)
		{
			// The receiver argument is passed on unchanged, so subscribers get the session's
			// argument rather than this track.
			if (EventReceivedEvent != null) EventReceivedEvent.Invoke(receiver);
		}

		void SearchSession_EventReceivedEvent(object receiver)
		{
			if (EventReceivedEvent != null) EventReceivedEvent.Invoke(receiver);
		}

		public void SetState(StateTrack state)
		{
			if (MediaSession != null)
			{
				// Only the first media-session state is used; state.MediaSessionStates must hold
				// at least one entry when MediaSession exists.
				MediaSession.SetState(state.MediaSessionStates[0]);
			}

			// state.SearchSessionStates must have at least SearchSessions.Count entries, in
			// creation order, such as those GetProperties appends.
			for (int i = 0; i < SearchSessions.Count; i++)
			{
				SearchSessions[i].SetState(state.SearchSessionStates[i]);
			}
		}

		public void GetProperties(StateTrack state)
		{
			// Track properties
			try
			{
				// Index is filled with the track ID, the same value as TrackID.
				state.Index = m_track.TrackID;

				state.TrackID = m_track.TrackID;
				state.Name = m_track.Name;
				state.SourceID = m_track.SourceID;
				state.SourceURL = m_track.SourceURL;
			}
			catch (Exception ex) 
			{ 
				Common.CheckException(ex, "{0}: Failed to get track properties", Name); 
			}
			try
			{
				// Times are read in their own try, so a failure here does not lose the ID, name
				// and source fields set above.
				state.StartTime = m_track.StartTime.UTC;
				state.EndTime = m_track.EndTime.UTC;
			}
			catch (Exception ex)
			{
				HRESULT hr = Common.CheckException(ex, "{0}: Failed to get track start and end time", Name);
				// This block alone calls Common.Abort, for any CheckException result other than
				// E_NOTIMPL or IgnoreAndFixLater.
				if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater) Common.Abort();
			}
			try
			{
				// Previously reported media types are removed first, so repeated calls do not pile
				// up stale entries.
				foreach (MediaTypeEnum mediaType in state.MediaTypes)
					state.Remove(mediaType);

				// The loop has no bound and asks for indexes 0, 1, 2 and so on until the track
				// reports MT_UNKNOWN. For example, types at 0 and 1 and MT_UNKNOWN at 2 add two
				// types. An exception also ends the loop and keeps the types added so far.
				for (int i = 0; ; i++)
				{
					MediaTypeEnum mediaType = m_track.get_MediaType(i);
					if (mediaType == MediaTypeEnum.MT_UNKNOWN) break;
					else state.Add(mediaType);
				}
			}
			catch (Exception ex)
			{
				Common.CheckException(ex, "{0}: Failed to get track media types", Name);
			}

			// Media Session properties
			if (MediaSession != null)
			{
				// Creates the single media-session state slot on the first call and reuses it
				// afterwards.
				if (state.MediaSessionStates.Length == 0) state.Add(new StateMediaSession());
				MediaSession.GetProperties(state.MediaSessionStates[0]);
			}

			// SearchSession properties
			for (int i = 0; i < SearchSessions.Count; i++)
			{
				// The search-state array grows by one entry each time i reaches its length. After
				// one call it therefore matches SearchSessions.Count, and later calls reuse the
				// existing entries.
				if (i == state.SearchSessionStates.Length) state.Add(new StateSearchSession());
				SearchSessions[i].GetProperties(state.SearchSessionStates[i]);
			}
		}

		public VsdkMediaSession MediaSession;
		public List<VsdkSearchSession> SearchSessions = new List<VsdkSearchSession>();

		private VsdkDeviceProxy m_vsdkDeviceProxy;
		private VsdkPlaybackController m_vsdkPlaybackController;
		private MediaDatabase m_mediaDatabase;
		private Track m_track;
	}
}
