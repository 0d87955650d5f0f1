/*
 * Runs one SDK search session with user-set filters and collects each result as a timestamped text
 * line. The filters are kept in fields until Start and then passed to Search: track IDs, event
 * types, the time range and an optional VCA configuration. Empty lists and open time ends are sent
 * as null. Results, timeline rows and VCA configuration results arrive on the SDK's thread, are
 * formatted into Result objects and stored under m_lock. A run ends through Stop on the caller's
 * thread or through the SDK's Completed event. Whichever clears m_running first under the lock
 * unsubscribes and raises FinishedEvent, so it is raised once per run.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Bosch.VideoSDK;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.MediaDatabase;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Wraps one SDK search session with its filters. Start runs the search; every result becomes
    /// one text line in Results. Results arrive on the SDK's thread.
    /// </summary>
    public class VsdkSearchSession : IStartableNode, IVsdkEventReceiver
    {
        /// <summary>
        /// One result line; Time is the UTC time the line starts with.
        /// </summary>
        public class Result
        {
            /// <summary>
            /// For VCA configuration results this is the configuration's start time rather than an
            /// event time.
            /// </summary>
            public DateTime Time;
            public string Text;
        }

        public delegate void ResultReceivedEventDelegate(VsdkSearchSession sender, Result result);

        // IVsdkEventReceiver
        public event EventReceivedDelegate EventReceivedEvent;

        // IStartableNode
        public event StartedEventDelegate StartedEvent;
        public event FinishedEventDelegate FinishedEvent;

        // Raised on the SDK's thread for each result.
        public event ResultReceivedEventDelegate ResultReceivedEvent;

        private VsdkDeviceProxy m_deviceProxy;
        private int m_index;
        private SearchSession m_searchSession;
        private List<int> m_trackIDs = new List<int>();
        private List<EventTypeEnum> m_eventTypes = new List<EventTypeEnum>();
        // MinValue and MaxValue leave the time range open at that end.
        private DateTime m_startTime = DateTime.MinValue;
        private DateTime m_endTime = DateTime.MaxValue;
        private VsdkVcaConfigData m_vcaConfigDataFilter;
        /// <summary>
        /// Holds the StartableGuid. SetState replaces the whole object, and GetProperties copies
        /// its guid back out.
        /// </summary>
        private StateSearchSession m_state = new StateSearchSession();
        /// <summary>
        /// Cleared under m_lock by Stop and HandleCompleted and read under it by AddResult, so only
        /// one of the two ends a run.
        /// </summary>
        private bool m_running;
        /// <summary>
        /// Guards m_results and the transitions of the running flag.
        /// </summary>
        private object m_lock = new object();
        private List<Result> m_results = new List<Result>();
        // The context Start was called on; completion is reported there.
        private SynchronizationContext m_synchronizationContext;

        /// <summary>
        /// Used for every time shown in a result line.
        /// </summary>
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public VsdkSearchSession(VsdkDeviceProxy vsdkDeviceProxy, int index, SearchSession searchSession)
        {
            m_deviceProxy = vsdkDeviceProxy;
            m_index = index;
            m_searchSession = searchSession;
        }

        public SearchTypeEnum SearchType
        {
            get
            {
                // Falls back to STE_EVENTS when the SDK call throws and the error is ignored.
                SearchTypeEnum searchType = SearchTypeEnum.STE_EVENTS;
                try
                {
                    searchType = m_searchSession.SearchType;
                }
                catch (Exception e)
                {
                    if (Common.CheckException(e, "Search Session {0}: Failed to get search type", m_index) != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }
                return searchType;
            }
        }

        /// <summary>
        /// Example: "Search Session 1 (Events: ET_VIDEO_RECORDED)".
        /// </summary>
        public string Name
        {
            get
            {
                string text = GetSearchTypeText(SearchType);
                if (m_eventTypes.Count > 0)
                {
                    List<string> eventTypes = new List<string>();
                    foreach (EventTypeEnum eventType in m_eventTypes)
                    {
                        eventTypes.Add(eventType.ToString());
                    }
                    text += ": " + string.Join(", ", eventTypes.ToArray());
                }
                return string.Format("Search Session {0} ({1})", m_index, text);
            }
        }

        private static string GetSearchTypeText(SearchTypeEnum searchType)
        {
            switch (searchType)
            {
                case SearchTypeEnum.STE_TRACKS: return "Tracks";
                case SearchTypeEnum.STE_EVENTS: return "Events";
                case SearchTypeEnum.STE_AGGREGATION: return "Timeline";
                case SearchTypeEnum.STE_AGGREGATION_INTERVAL: return "Continuous Timeline";
                case SearchTypeEnum.STE_AGGREGATION_DATA_SIZE: return "Data Size";
                case SearchTypeEnum.STE_DATA_CLIPS: return "Protected Clips";
                case SearchTypeEnum.STE_VCA_CONFIGURATION: return "VCA Configuration";
                case SearchTypeEnum.STE_VCA_HISTOGRAMS: return "VCA Histograms";
                case SearchTypeEnum.STE_ALARM_TEXT_DATA: return "Alarm Text";
                // Any other search type is shown by its enum name.
                default: return searchType.ToString();
            }
        }

        public Guid StartableGuid
        {
            get { return m_state.StartableGuid; }
        }

        public bool IsRunning
        {
            get { return m_running; }
        }

        public string Progress
        {
            get
            {
                int progress = 0;
                try
                {
                    progress = m_searchSession.Progress;
                }
                catch (Exception e)
                {
                    if (Common.CheckException(e, "{0}: Failed to get search progress", Name) != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }
                // With 12 results and 40 percent progress reported, the text reads "12 results,
                // 40%". Results.Length copies the list under the lock.
                return string.Format("{0} results, {1}%", Results.Length, progress);
            }
        }

        public object Parent
        {
            get { return m_deviceProxy.Parent; }
        }

        /// <summary>
        /// Only used by VCA histogram searches; null searches without a configuration.
        /// </summary>
        public VsdkVcaConfigData VcaConfigDataFilter
        {
            get { return m_vcaConfigDataFilter; }
            set { m_vcaConfigDataFilter = value; }
        }

        /// <summary>
        /// A copy of the results so far.
        /// </summary>
        public Result[] Results
        {
            get
            {
                lock (m_lock)
                {
                    return m_results.ToArray();
                }
            }
        }

        public void AddIdentifierFilter(int trackID)
        {
            // A duplicate track ID is ignored. The list is read only at the next Start, so a
            // running search is not affected.
            if (!m_trackIDs.Contains(trackID))
            {
                m_trackIDs.Add(trackID);
            }
        }

        public void AddEventFilter(EventTypeEnum eventType)
        {
            // As with track IDs, a repeated event type is kept once.
            if (!m_eventTypes.Contains(eventType))
            {
                m_eventTypes.Add(eventType);
            }
        }

        public void Start()
        {
            if (m_running)
            {
                // A second Start while running is ignored and keeps the results gathered so far.
                return;
            }

            lock (m_lock)
            {
                // Earlier results are cleared before the handlers are attached, so the new run
                // starts empty.
                m_results.Clear();
            }

            // Null on a thread without a context. In that case HandleCompleted raises
            // FinishedEvent directly on the SDK's thread.
            m_synchronizationContext = SynchronizationContext.Current;

            Subscribe();

            // Set before searching, because Completed may arrive before Search returns.
            m_running = true;

            Common.Log("{0}: Starting search", Name);

            try
            {
                // Example: with track IDs 1 and 2, no event types, only a start time and no VCA
                // filter, Search receives {1, 2}, null, the start as Time64, null and null.
                m_searchSession.Search(
                    (m_trackIDs.Count > 0) ? m_trackIDs.ToArray() : null,
                    (m_eventTypes.Count > 0) ? m_eventTypes.ToArray() : null,
                    (m_startTime != DateTime.MinValue) ? Common.GetTime64(m_startTime) : null,
                    (m_endTime != DateTime.MaxValue) ? Common.GetTime64(m_endTime) : null,
                    (m_vcaConfigDataFilter != null) ? m_vcaConfigDataFilter.GetVcaConfigData() : null);
            }
            catch (Exception e)
            {
                // The flag and the handlers are undone so that the session can be started again.
                // StartedEvent is not raised.
                m_running = false;
                Unsubscribe();

                if (Common.CheckException(e, "{0}: Failed to start search", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
                return;
            }

            // Raised after Search returns. A completion posted to the UI context runs only after
            // Start has returned, so StartedEvent comes before FinishedEvent when Start was called
            // on that thread.
            if (StartedEvent != null)
            {
                StartedEvent(this);
            }
        }

        public void Stop()
        {
            lock (m_lock)
            {
                if (!m_running)
                {
                    // Returning here when HandleCompleted has already ended the run keeps
                    // FinishedEvent from being raised twice.
                    return;
                }
                m_running = false;
            }

            try
            {
                // Results that arrive after the flag was cleared, including any raised during
                // Cancel, are dropped by AddResult.
                m_searchSession.Cancel();
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to cancel search", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            Unsubscribe();

            Common.Log("{0}: Search stopped, {1} results", Name, Results.Length);

            if (FinishedEvent != null)
            {
                // Raised synchronously on the caller's thread. Unlike a completed search, a
                // stopped search does not raise EventReceivedEvent.
                FinishedEvent(this);
            }
        }

        public void Cleanup()
        {
            if (m_running)
            {
                Stop();
            }
        }

        /// <summary>
        /// Applies the filters of the state and keeps it; the VCA configuration filter in the state
        /// is only reported, not applied.
        /// </summary>
        public void SetState(StateSearchSession state)
        {
            m_state = state;

            // Null arrays in the state become empty filter lists, which Start sends as null.
            m_trackIDs = new List<int>(state.TrackIdentifiers ?? new int[0]);
            m_eventTypes = new List<EventTypeEnum>(state.EventTypes ?? new EventTypeEnum[0]);
            m_startTime = state.StartTime;
            m_endTime = state.EndTime;
        }

        /// <summary>
        /// Applies an edited configuration (StateSearchSession XML). Invalid XML is logged and the
        /// previous configuration stays; the StartableGuid is always kept.
        /// </summary>
        public void SetState(string xml)
        {
            StateSearchSession state;
            try
            {
                state = StateSearchSession.Deserialize(xml);
            }
            catch (Exception e)
            {
                Common.Log("{0}: Invalid search session configuration: {1}", Name, e.Message);
                return;
            }

            // The parsed state carries whatever guid the XML held, so the current guid is written
            // into it before SetState replaces m_state.
            state.StartableGuid = StartableGuid;
            SetState(state);
        }

        public void GetProperties(StateSearchSession state)
        {
            state.Index = m_index;
            state.StartableGuid = StartableGuid;
            // The search type is saved by its enum name, for example STE_EVENTS.
            state.SearchType = SearchType.ToString();
            state.TrackIdentifiers = m_trackIDs.ToArray();
            state.EventTypes = m_eventTypes.ToArray();
            state.StartTime = m_startTime;
            state.EndTime = m_endTime;

            StateVcaConfigData vcaConfigDataState = null;
            if (m_vcaConfigDataFilter != null)
            {
                vcaConfigDataState = new StateVcaConfigData();
                m_vcaConfigDataFilter.GetProperties(vcaConfigDataState);
            }
            // Null when no VCA filter is set.
            state.VcaConfigDataFilterState = vcaConfigDataState;
        }

        private void Subscribe()
        {
            try
            {
                // All four handlers are attached regardless of the search type.
                m_searchSession.ResultAvailable += new SearchSessionResultAvailableHandler(SearchSession_ResultAvailable);
                m_searchSession.TimelineRowAvailable += new SearchSessionTimelineRowAvailableHandler(SearchSession_TimelineRowAvailable);
                m_searchSession.VcaConfigResultAvailable += new SearchSessionVcaConfigResultAvailableHandler(SearchSession_VcaConfigResultAvailable);
                m_searchSession.Completed += new SearchSessionCompletedHandler(SearchSession_Completed);
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to subscribe to search session events", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        private void Unsubscribe()
        {
            try
            {
                // The new delegates wrap the same method on the same instance, so they compare
                // equal to the ones added and -= removes them.
                m_searchSession.ResultAvailable -= new SearchSessionResultAvailableHandler(SearchSession_ResultAvailable);
                m_searchSession.TimelineRowAvailable -= new SearchSessionTimelineRowAvailableHandler(SearchSession_TimelineRowAvailable);
                m_searchSession.VcaConfigResultAvailable -= new SearchSessionVcaConfigResultAvailableHandler(SearchSession_VcaConfigResultAvailable);
                m_searchSession.Completed -= new SearchSessionCompletedHandler(SearchSession_Completed);
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to unsubscribe from search session events", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        /// <summary>
        /// Results that arrive after Stop are dropped.
        /// </summary>
        private void AddResult(DateTime time, string text)
        {
            // The result is built outside the lock; only the running check and the Add need it.
            Result result = new Result();
            result.Time = time;
            result.Text = text;

            lock (m_lock)
            {
                if (!m_running)
                {
                    return;
                }
                m_results.Add(result);
            }

            // A result changes nothing in the session's state; EventReceivedEvent follows when it finishes.
            if (ResultReceivedEvent != null)
            {
                // Raised on the SDK's thread and outside the lock, so handlers do not run while it
                // is held.
                ResultReceivedEvent(this, result);
            }
        }

        private void HandleResultAvailable(SearchResult searchResult)
        {
            DateTime time = searchResult.StartTime.UTC;
            // For track 3 and a motion event the line reads "<start time> | Track 3 | ET_MOTION |
            // <text>", with the time formatted by TimeFormat.
            AddResult(time, string.Format("{0} | Track {1} | {2} | {3}",
                time.ToString(TimeFormat), searchResult.TrackID, searchResult.EventType, searchResult.Text));
        }

        private void HandleTimelineRowAvailable(TimelineRowInfo timelineRowInfo)
        {
            VsdkTimelineRowInfo vsdkTimelineRowInfo = new VsdkTimelineRowInfo(timelineRowInfo);
            DateTime time = timelineRowInfo.StartTime.UTC;
            // CellCount is read once, and each cell is copied into the wrapper by index before its
            // state is taken.
            int cellCount = timelineRowInfo.CellCount;
            for (int i = 0; i < cellCount; i++)
            {
                vsdkTimelineRowInfo.AddCell(timelineRowInfo.GetCell(i));
            }

            StateTimelineRowInfo state = new StateTimelineRowInfo();
            vsdkTimelineRowInfo.GetProperties(state);

            // Track, event type and cell text come from the wrapper's state, not from the raw row.
            AddResult(time, string.Format("{0} | Track {1} | {2} | {3}",
                time.ToString(TimeFormat), state.TrackID, state.EventType, state.Cells));
        }

        private void HandleVcaConfigResultAvailable(IVcaConfigSearchResult vcaConfigSearchResult)
        {
            VsdkVcaConfigSearchResult vsdkVcaConfigSearchResult = new VsdkVcaConfigSearchResult(vcaConfigSearchResult);

            StateVcaConfigSearchResult state = new StateVcaConfigSearchResult();
            vsdkVcaConfigSearchResult.GetProperties(state);

            // The line shows the configuration's start and end times, its ID and its buffer size.
            AddResult(state.ConfigStartTime, string.Format("{0} - {1} | VCA configuration ID {2} size {3}",
                state.ConfigStartTime.ToString(TimeFormat), state.ConfigEndTime.ToString(TimeFormat),
                state.VcaConfigDataState.ID, state.VcaConfigDataState.BufferSize));
        }

        /// <summary>
        /// A search that completes by itself ends here; FinishedEvent is raised on the context
        /// Start was called on (the UI thread), or directly when there is none.
        /// </summary>
        private void HandleCompleted(VideoSdkHresultEnum status)
        {
            lock (m_lock)
            {
                if (!m_running)
                {
                    // Stop may already have ended the run, in which case this completion is
                    // ignored.
                    return;
                }
                m_running = false;
            }

            // The handlers come off on the SDK's thread before FinishedEvent is scheduled.
            Unsubscribe();

            Common.Log("{0}: Search completed event received: {1}, {2} results", Name, status, Results.Length);

            if (m_synchronizationContext != null)
            {
                // Post queues the call and returns at once, so the SDK's thread is not held while
                // UI code runs.
                m_synchronizationContext.Post(new SendOrPostCallback(RaiseFinishedEvent), null);
            }
            else
            {
                RaiseFinishedEvent(null);
            }
        }

        /// <summary>
        /// The parameter exists only to match SendOrPostCallback. EventReceivedEvent follows
        /// FinishedEvent, so listeners already see the run as finished when it arrives.
        /// </summary>
        private void RaiseFinishedEvent(object unused)
        {
            if (FinishedEvent != null)
            {
                FinishedEvent(this);
            }

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        private void SearchSession_ResultAvailable(SearchTypeEnum type, SearchResult result, SearchSession searchSession)
        {
            // Runs on the SDK's thread. Exceptions are routed to AskForAbort instead of leaving
            // the handler; the three handlers below do the same.
            try
            {
                HandleResultAvailable(result);
            }
            catch (Exception e)
            {
                Common.AskForAbort("{0}: Error in ResultAvailable event handler: {1}", Name, e.Message);
            }
        }

        private void SearchSession_TimelineRowAvailable(SearchTypeEnum type, TimelineRowInfo result, SearchSession searchSession)
        {
            try
            {
                HandleTimelineRowAvailable(result);
            }
            catch (Exception e)
            {
                Common.AskForAbort("{0}: Error in TimelineRowAvailable event handler: {1}", Name, e.Message);
            }
        }

        private void SearchSession_VcaConfigResultAvailable(SearchTypeEnum type, IVcaConfigSearchResult result, SearchSession searchSession)
        {
            try
            {
                HandleVcaConfigResultAvailable(result);
            }
            catch (Exception e)
            {
                Common.AskForAbort("{0}: Error in VcaConfigResultAvailable event handler: {1}", Name, e.Message);
            }
        }

        private void SearchSession_Completed(SearchSession searchSession, VideoSdkHresultEnum status)
        {
            try
            {
                HandleCompleted(status);
            }
            catch (Exception e)
            {
                Common.AskForAbort("{0}: Error in Completed event handler: {1}", Name, e.Message);
            }
        }
    }
}
