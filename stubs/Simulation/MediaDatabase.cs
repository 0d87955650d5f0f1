// Stand-in for the video SDK: a simulation, not the SDK. The simulated device's recorder: one
// track per video input recording yesterday and today (UTC), media sessions and searches.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.MediaDatabase;

namespace Bosch.VideoSDK.Simulation
{
    /// <summary>The recorder of a simulated device: tracks 1..n, each recording yesterday and today (UTC).</summary>
    internal class SimMediaDatabase : MediaDatabase.MediaDatabase
    {
        private readonly SimDeviceProxy m_device;
        private readonly string m_deviceName;
        private readonly SimTrack[] m_tracks;
        private int m_transactionID;

        public SimMediaDatabase(SimDeviceProxy device, string deviceName, string ipAddress, int trackCount)
        {
            m_device = device;
            m_deviceName = deviceName;
            m_tracks = new SimTrack[trackCount];
            for (int i = 0; i < trackCount; i++)
            {
                m_tracks[i] = new SimTrack(this, i + 1, ipAddress);
            }
        }

        /// <summary>
        /// The recording holds yesterday and today (UTC), so a track's times stay the same all day
        /// and saved states compare equal.
        /// </summary>
        public static DateTime RecordingEnd
        {
            get { return DateTime.UtcNow.Date.AddDays(1); }
        }

        /// <summary>The first recorded time: yesterday 00:00 UTC.</summary>
        public static DateTime RecordingStart
        {
            get { return DateTime.UtcNow.Date.AddDays(-1); }
        }

        public SimTrack[] Tracks
        {
            get { return m_tracks; }
        }

        public MediaDatabaseCapabilitiesEnum Capabilities
        {
            get
            {
                return MediaDatabaseCapabilitiesEnum.MEDIADATABASE_CAP_SEARCH | MediaDatabaseCapabilitiesEnum.MEDIADATABASE_CAP_PLAYBACK
                    | MediaDatabaseCapabilitiesEnum.MEDIADATABASE_CAP_EXPORT | MediaDatabaseCapabilitiesEnum.MEDIADATABASE_CAP_VCA;
            }
        }

        public event MediaDatabaseProgressHandler Progress;

        // The simulated recorder has nothing to tell.
        public event MediaDatabaseInfoHandler Info { add { } remove { } }

        public SearchSession CreateSearchSession(SearchTypeEnum searchType)
        {
            return new SimSearchSession(this, searchType);
        }

        public MediaSession GetMediaSession(int trackID, PlaybackController playbackController)
        {
            if (trackID < 1 || trackID > m_tracks.Length)
            {
                throw new ArgumentOutOfRangeException("trackID", trackID, "No such track");
            }
            string description = string.Format("{0} > Track {1} (playback)", m_deviceName, trackID);
            return new SimMediaSession(trackID,
                new SimDataStream(MediaTypeEnum.MT_VIDEO, description, m_device, playbackController),
                new SimDataStream(MediaTypeEnum.MT_AUDIO, description + " audio", m_device, playbackController));
        }

        internal int NextTransactionID()
        {
            return Interlocked.Increment(ref m_transactionID);
        }

        internal void RaiseProgress(int transactionID, int percent)
        {
            MediaDatabaseProgressHandler handler = Progress;
            if (handler != null)
            {
                handler(transactionID, percent, VideoSdkHresultEnum.VSDK_S_OK);
            }
        }
    }

    internal class SimTrack : Track
    {
        private readonly SimMediaDatabase m_mediaDatabase;
        private readonly int m_trackID;
        private readonly string m_ipAddress;

        public SimTrack(SimMediaDatabase mediaDatabase, int trackID, string ipAddress)
        {
            m_mediaDatabase = mediaDatabase;
            m_trackID = trackID;
            m_ipAddress = ipAddress;
        }

        public int TrackID
        {
            get { return m_trackID; }
        }

        public string Name
        {
            get { return "Video Input " + m_trackID; }
        }

        public string SourceURL
        {
            get { return string.Format("rtsp://{0}/track{1}", m_ipAddress, m_trackID); }
        }

        public string SourceID
        {
            get { return m_trackID.ToString(); }
        }

        public Time64 StartTime
        {
            get { return SimTime.ToTime64(SimMediaDatabase.RecordingStart); }
        }

        public Time64 EndTime
        {
            get { return SimTime.ToTime64(SimMediaDatabase.RecordingEnd); }
        }

        public MediaSession GetMediaSession(PlaybackController playbackController)
        {
            return m_mediaDatabase.GetMediaSession(m_trackID, playbackController);
        }

        public MediaTypeEnum get_MediaType(int index)
        {
            switch (index)
            {
                case 0: return MediaTypeEnum.MT_VIDEO;
                case 1: return MediaTypeEnum.MT_AUDIO;
                default: return MediaTypeEnum.MT_UNKNOWN;
            }
        }
    }

    internal class SimMediaSession : MediaSession
    {
        private readonly int m_trackID;
        private readonly DataStream m_videoStream;
        private readonly DataStream m_audioStream;

        public SimMediaSession(int trackID, DataStream videoStream, DataStream audioStream)
        {
            m_trackID = trackID;
            m_videoStream = videoStream;
            m_audioStream = audioStream;
        }

        public int TrackID
        {
            get { return m_trackID; }
        }

        public DataStream VideoStream
        {
            get { return m_videoStream; }
        }

        public DataStream AudioStream
        {
            get { return m_audioStream; }
        }
    }

    /// <summary>
    /// A search of one type over the simulated recording. Search computes the results and raises
    /// them in time order on a thread-pool thread, then Completed; Cancel stops the raising.
    /// </summary>
    internal class SimSearchSession : SearchSession
    {
        private static readonly EventTypeEnum[] s_eventTypes = { EventTypeEnum.ET_VIDEO_RECORDED, EventTypeEnum.ET_ALARM_INPUT, EventTypeEnum.ET_MOTION };
        private readonly SimMediaDatabase m_mediaDatabase;
        private readonly SearchTypeEnum m_searchType;
        private readonly object m_lock = new object();
        private int m_generation;
        private int m_progress;

        public SimSearchSession(SimMediaDatabase mediaDatabase, SearchTypeEnum searchType)
        {
            m_mediaDatabase = mediaDatabase;
            m_searchType = searchType;
        }

        public SearchTypeEnum SearchType
        {
            get { return m_searchType; }
        }

        public int Progress
        {
            get { lock (m_lock) { return m_progress; } }
        }

        public event SearchSessionTrackAvailableHandler TrackAvailable;
        public event SearchSessionVcaConfigResultAvailableHandler VcaConfigResultAvailable;
        public event SearchSessionResultAvailableHandler ResultAvailable;
        public event SearchSessionTimelineRowAvailableHandler TimelineRowAvailable;
        public event SearchSessionCompletedHandler Completed;

        /// <summary>The VCA filter is accepted and not applied.</summary>
        public void Search(int[] trackIDs, EventTypeEnum[] eventTypes, Time64 startTime, Time64 endTime, VcaConfigData vcaConfigFilter)
        {
            int generation;
            lock (m_lock)
            {
                generation = ++m_generation;
                m_progress = 0;
            }
            List<int> tracks = new List<int>();
            foreach (SimTrack track in m_mediaDatabase.Tracks)
            {
                if (trackIDs == null || trackIDs.Length == 0 || Array.IndexOf(trackIDs, track.TrackID) >= 0)
                {
                    tracks.Add(track.TrackID);
                }
            }
            List<EventTypeEnum> types = new List<EventTypeEnum>(eventTypes ?? new EventTypeEnum[0]);
            DateTime? start = (startTime == null) ? (DateTime?)null : startTime.UTC;
            DateTime? end = (endTime == null) ? (DateTime?)null : endTime.UTC;
            ThreadPool.QueueUserWorkItem(delegate { Run(generation, tracks, types, start, end); });
        }

        public void Cancel()
        {
            lock (m_lock)
            {
                m_generation++;
            }
        }

        private bool IsCurrent(int generation)
        {
            lock (m_lock)
            {
                return generation == m_generation;
            }
        }

        private void Run(int generation, List<int> tracks, List<EventTypeEnum> types, DateTime? start, DateTime? end)
        {
            // A recorder answers after a while; the caller has subscribed its handlers by then.
            Thread.Sleep(200);
            List<object> results = GetResults(tracks, types, start, end);
            int transactionID = m_mediaDatabase.NextTransactionID();
            int reported = -1;
            for (int i = 0; i <= results.Count; i++)
            {
                if (!IsCurrent(generation))
                {
                    return;
                }
                if (i < results.Count)
                {
                    Raise(results[i]);
                }
                int percent = (results.Count == 0) ? 100 : i * 100 / results.Count;
                lock (m_lock)
                {
                    m_progress = percent;
                }
                if (percent / 25 > reported / 25)
                {
                    reported = percent;
                    m_mediaDatabase.RaiseProgress(transactionID, percent);
                }
            }
            if (IsCurrent(generation))
            {
                SearchSessionCompletedHandler handler = Completed;
                if (handler != null)
                {
                    handler(this, VideoSdkHresultEnum.VSDK_S_OK);
                }
            }
        }

        private void Raise(object result)
        {
            try
            {
                if (result is Track)
                {
                    SearchSessionTrackAvailableHandler handler = TrackAvailable;
                    if (handler != null) handler(m_searchType, (Track)result, this);
                }
                else if (result is IVcaConfigSearchResult)
                {
                    SearchSessionVcaConfigResultAvailableHandler handler = VcaConfigResultAvailable;
                    if (handler != null) handler(m_searchType, (IVcaConfigSearchResult)result, this);
                }
                else if (result is TimelineRowInfo)
                {
                    SearchSessionTimelineRowAvailableHandler handler = TimelineRowAvailable;
                    if (handler != null) handler(m_searchType, (TimelineRowInfo)result, this);
                }
                else
                {
                    SearchSessionResultAvailableHandler handler = ResultAvailable;
                    if (handler != null) handler(m_searchType, (SearchResult)result, this);
                }
            }
            catch (Exception)
            {
                // A failing handler does not end the search, as with the SDK.
            }
        }

        /// <summary>
        /// A real recorder answers from what it has actually recorded. Here every result is
        /// computed from the current UTC day, the period and the track numbers instead. So two
        /// searches over the same range on the same day give identical lists, and the data sizes
        /// and object counts are arithmetic on the index rather than measured values.
        /// </summary>
        private List<object> GetResults(List<int> tracks, List<EventTypeEnum> types, DateTime? start, DateTime? end)
        {
            DateTime recordingEnd = SimMediaDatabase.RecordingEnd;
            DateTime recordingStart = SimMediaDatabase.RecordingStart;
            List<object> results = new List<object>();
            switch (m_searchType)
            {
                case SearchTypeEnum.STE_TRACKS:
                    foreach (SimTrack track in m_mediaDatabase.Tracks)
                    {
                        if (tracks.Contains(track.TrackID)) results.Add(track);
                    }
                    break;
                case SearchTypeEnum.STE_EVENTS:
                    // An event every 5 minutes, lasting 60 s, its type alternating.
                    results.AddRange(Periodic(tracks, TimeSpan.FromMinutes(5), recordingStart, recordingEnd, start, end, delegate (int track, DateTime time, long index)
                    {
                        EventTypeEnum type = s_eventTypes[index % s_eventTypes.Length];
                        if (types.Count > 0 && !types.Contains(type)) return null;
                        string text = (type == EventTypeEnum.ET_VIDEO_RECORDED) ? "Video recorded" : (type == EventTypeEnum.ET_ALARM_INPUT) ? "Alarm input" : "Motion";
                        return new SimSearchResult(track, type, time, time.AddSeconds(60), text + " on Track " + track);
                    }));
                    break;
                case SearchTypeEnum.STE_AGGREGATION:
                case SearchTypeEnum.STE_AGGREGATION_INTERVAL:
                    foreach (int track in tracks)
                    {
                        // The cells of these rows only mark overlap with the whole simulated
                        // recording span, not with any recorded events. They are the same for
                        // every event type, while a recorder's timeline reflects its actual
                        // recordings.
                        results.Add(new SimTimelineRowInfo(track, (types.Count > 0) ? types[0] : EventTypeEnum.ET_VIDEO_RECORDED,
                            start ?? recordingStart, end ?? recordingEnd, recordingStart, recordingEnd));
                    }
                    break;
                case SearchTypeEnum.STE_AGGREGATION_DATA_SIZE:
                    results.AddRange(Periodic(tracks, TimeSpan.FromHours(1), recordingStart, recordingEnd, start, end, delegate (int track, DateTime time, long index)
                    {
                        return new SimSearchResult(track, EventTypeEnum.ET_VIDEO_RECORDED, time, time.AddHours(1),
                            string.Format("Data size of Track {0}: {1} MB", track, 1500 + (index * 37 + track * 101) % 500));
                    }));
                    break;
                case SearchTypeEnum.STE_DATA_CLIPS:
                    results.AddRange(Periodic(tracks, TimeSpan.FromHours(2), recordingStart, recordingEnd, start, end, delegate (int track, DateTime time, long index)
                    {
                        return new SimSearchResult(track, EventTypeEnum.ET_VIDEO_RECORDED, time, time.AddMinutes(10), "Protected clip on Track " + track);
                    }));
                    break;
                case SearchTypeEnum.STE_ALARM_TEXT_DATA:
                    results.AddRange(Periodic(tracks, TimeSpan.FromMinutes(30), recordingStart, recordingEnd, start, end, delegate (int track, DateTime time, long index)
                    {
                        return new SimSearchResult(track, EventTypeEnum.ET_ALARM_TEXT, time, time.AddSeconds(10),
                            string.Format("Alarm text \"Simulated alarm {0}\" on Track {1}", index % 100, track));
                    }));
                    break;
                case SearchTypeEnum.STE_VCA_HISTOGRAMS:
                    results.AddRange(Periodic(tracks, TimeSpan.FromHours(1), recordingStart, recordingEnd, start, end, delegate (int track, DateTime time, long index)
                    {
                        return new SimSearchResult(track, EventTypeEnum.ET_VCA_ALARM, time, time.AddHours(1),
                            string.Format("VCA histogram of Track {0}: {1} objects", track, (index * 7 + track) % 20));
                    }));
                    break;
                case SearchTypeEnum.STE_VCA_CONFIGURATION:
                    foreach (int track in tracks)
                    {
                        // Each selected track gets the same fixed configuration, stretched over
                        // the whole requested range. A recorder instead returns the configurations
                        // that were in effect during that range, and the trackIDs only decide how
                        // many copies appear here.
                        results.Add(new SimVcaConfigSearchResult(SimVcaConfigData.Create(), start ?? recordingStart, end ?? recordingEnd));
                    }
                    break;
            }
            return results;
        }

        /// <summary>
        /// The results made at each multiple of period within the recording, for each track, that
        /// overlap [start, end) (a null end is open), in time order.
        /// </summary>
        private static List<SimSearchResult> Periodic(List<int> tracks, TimeSpan period, DateTime recordingStart, DateTime recordingEnd,
            DateTime? start, DateTime? end, Func<int, DateTime, long, SimSearchResult> make)
        {
            List<SimSearchResult> results = new List<SimSearchResult>();
            foreach (int track in tracks)
            {
                for (long i = (recordingStart.Ticks + period.Ticks - 1) / period.Ticks; i * period.Ticks < recordingEnd.Ticks; i++)
                {
                    SimSearchResult result = make(track, new DateTime(i * period.Ticks, DateTimeKind.Utc), i);
                    if (result != null && (start == null || result.End > start.Value) && (end == null || result.Start < end.Value))
                    {
                        results.Add(result);
                    }
                }
            }
            results.Sort(delegate (SimSearchResult a, SimSearchResult b)
            {
                int order = a.Start.CompareTo(b.Start);
                return (order != 0) ? order : a.TrackID.CompareTo(b.TrackID);
            });
            return results;
        }
    }

    internal class SimSearchResult : SearchResult
    {
        private readonly int m_trackID;
        private readonly EventTypeEnum m_eventType;
        private readonly DateTime m_start;
        private readonly DateTime m_end;
        private readonly string m_text;

        public SimSearchResult(int trackID, EventTypeEnum eventType, DateTime start, DateTime end, string text)
        {
            m_trackID = trackID;
            m_eventType = eventType;
            m_start = start;
            m_end = end;
            m_text = text;
        }

        public DateTime Start
        {
            get { return m_start; }
        }

        public DateTime End
        {
            get { return m_end; }
        }

        public int TrackID
        {
            get { return m_trackID; }
        }

        public EventTypeEnum EventType
        {
            get { return m_eventType; }
        }

        public Time64 StartTime
        {
            get { return SimTime.ToTime64(m_start); }
        }

        public Time64 EndTime
        {
            get { return SimTime.ToTime64(m_end); }
        }

        public string Text
        {
            get { return m_text; }
        }
    }

    /// <summary>16 cells over [start, end); a cell is set where it overlaps the recording.</summary>
    internal class SimTimelineRowInfo : TimelineRowInfo
    {
        private const int Cells = 16;
        private readonly int m_trackID;
        private readonly EventTypeEnum m_eventType;
        private readonly DateTime m_start;
        private readonly DateTime m_end;
        private readonly bool[] m_cells = new bool[Cells];

        public SimTimelineRowInfo(int trackID, EventTypeEnum eventType, DateTime start, DateTime end, DateTime recordingStart, DateTime recordingEnd)
        {
            m_trackID = trackID;
            m_eventType = eventType;
            m_start = start;
            m_end = end;
            if (end > start)
            {
                long width = (end.Ticks - start.Ticks) / Cells;
                for (int i = 0; i < Cells; i++)
                {
                    long cellStart = start.Ticks + i * width;
                    long cellEnd = (i == Cells - 1) ? end.Ticks : cellStart + width;
                    m_cells[i] = cellEnd > recordingStart.Ticks && cellStart < recordingEnd.Ticks;
                }
            }
        }

        public int TrackID
        {
            get { return m_trackID; }
        }

        public EventTypeEnum EventType
        {
            get { return m_eventType; }
        }

        public Time64 StartTime
        {
            get { return SimTime.ToTime64(m_start); }
        }

        public Time64 EndTime
        {
            get { return SimTime.ToTime64(m_end); }
        }

        public int CellCount
        {
            get { return Cells; }
        }

        public bool GetCell(int index)
        {
            if (index < 0 || index >= Cells)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return m_cells[index];
        }
    }

    internal class SimVcaConfigSearchResult : IVcaConfigSearchResult
    {
        private readonly VcaConfigData m_configuration;
        private readonly DateTime m_start;
        private readonly DateTime m_end;

        public SimVcaConfigSearchResult(VcaConfigData configuration, DateTime start, DateTime end)
        {
            m_configuration = configuration;
            m_start = start;
            m_end = end;
        }

        public VcaConfigData Configuration
        {
            get { return m_configuration; }
        }

        public Time64 ConfigStartTime
        {
            get { return SimTime.ToTime64(m_start); }
        }

        public Time64 ConfigEndTime
        {
            get { return SimTime.ToTime64(m_end); }
        }
    }

    /// <summary>A VCA configuration: an ID and a buffer whose first 4 bytes are its first tag.</summary>
    internal class SimVcaConfigData : VcaConfigData
    {
        private readonly uint m_id;
        private readonly byte[] m_buffer;

        public SimVcaConfigData(uint id, byte[] buffer)
        {
            m_id = id;
            m_buffer = buffer;
        }

        /// <summary>The configuration of the simulated VCA (ID 1).</summary>
        public static SimVcaConfigData Create()
        {
            return new SimVcaConfigData(1, Encoding.ASCII.GetBytes("VCA1 simulated VCA configuration"));
        }

        public byte[] Buffer
        {
            get { return (byte[])m_buffer.Clone(); }
        }

        public int BufferSize
        {
            get { return m_buffer.Length; }
        }

        public byte[] FirstTag
        {
            get
            {
                byte[] tag = new byte[Math.Min(4, m_buffer.Length)];
                Array.Copy(m_buffer, tag, tag.Length);
                return tag;
            }
        }

        public uint ID
        {
            get { return m_id; }
        }
    }
}
