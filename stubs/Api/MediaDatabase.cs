// Stand-in for the video SDK (not the SDK itself): the MediaDatabase namespace's types that the
// program calls, written from the program's callers. The simulation is in ../Simulation.
using System;

namespace Bosch.VideoSDK.MediaDatabase
{
    [Flags]
    public enum MediaDatabaseCapabilitiesEnum
    {
        MEDIADATABASE_CAP_NONE = 0,
        MEDIADATABASE_CAP_SEARCH = 1,
        MEDIADATABASE_CAP_PLAYBACK = 2,
        MEDIADATABASE_CAP_EXPORT = 4,
        MEDIADATABASE_CAP_VCA = 8
    }

    public enum SearchTypeEnum
    {
        STE_TRACKS = 0,
        STE_EVENTS = 1,
        STE_AGGREGATION = 2,
        STE_AGGREGATION_INTERVAL = 3,
        STE_AGGREGATION_DATA_SIZE = 4,
        STE_DATA_CLIPS = 5,
        STE_VCA_CONFIGURATION = 6,
        STE_VCA_HISTOGRAMS = 7,
        STE_ALARM_TEXT_DATA = 8
    }

    public enum EventTypeEnum
    {
        ET_VIDEO_RECORDED = 0,
        ET_ALARM_INPUT = 1,
        ET_MOTION = 2,
        ET_VCA_ALARM = 3,
        ET_ALARM_TEXT = 4,
        RecordingPlayback = 100
    }

    /// <summary>A playback controller as handed to media sessions and stream item providers.</summary>
    public interface PlaybackController
    {
    }

    public delegate void PlaybackControllerSpeedChangedHandler(int speed);
    public delegate void PlaybackControllerSeekedHandler(Bosch.VideoSDK.Time64 time);

    /// <summary>
    /// Playback time control: the time advances with Speed (0 is paused, 1 real time, negative
    /// backwards) while it is not 0; Seek moves it.
    /// </summary>
    public interface IPlaybackController
    {
        void Seek(Bosch.VideoSDK.Time64 time);
        Bosch.VideoSDK.Time64 CurrentTime { get; }
        int Speed { get; set; }
        event PlaybackControllerSpeedChangedHandler SpeedChanged;
        event PlaybackControllerSeekedHandler Seeked;
    }

    /// <summary>A recorded video and audio stream of one track, played by a playback controller.</summary>
    public interface MediaSession
    {
        int TrackID { get; }
        Bosch.VideoSDK.DataStream VideoStream { get; }
        /// <summary>Null when the track has no audio.</summary>
        Bosch.VideoSDK.DataStream AudioStream { get; }
    }

    public interface Track
    {
        int TrackID { get; }
        string Name { get; }
        string SourceURL { get; }
        string SourceID { get; }
        Bosch.VideoSDK.Time64 StartTime { get; }
        Bosch.VideoSDK.Time64 EndTime { get; }
        MediaSession GetMediaSession(PlaybackController playbackController);
        /// <summary>The media types recorded, from index 0; MT_UNKNOWN past the last one.</summary>
        Bosch.VideoSDK.MediaTypeEnum get_MediaType(int index);
    }

    /// <summary>One event, clip, data size or alarm text found by a search.</summary>
    public interface SearchResult
    {
        int TrackID { get; }
        EventTypeEnum EventType { get; }
        Bosch.VideoSDK.Time64 StartTime { get; }
        Bosch.VideoSDK.Time64 EndTime { get; }
        string Text { get; }
    }

    /// <summary>
    /// One row of a timeline search: the searched time range split into CellCount equal cells,
    /// each set where the track holds a recording of the event type.
    /// </summary>
    public interface TimelineRowInfo
    {
        int TrackID { get; }
        EventTypeEnum EventType { get; }
        Bosch.VideoSDK.Time64 StartTime { get; }
        Bosch.VideoSDK.Time64 EndTime { get; }
        int CellCount { get; }
        bool GetCell(int index);
    }

    public delegate void SearchSessionTrackAvailableHandler(SearchTypeEnum type, Track result, SearchSession searchSession);
    public delegate void SearchSessionVcaConfigResultAvailableHandler(SearchTypeEnum type, GCALib.IVcaConfigSearchResult result, SearchSession searchSession);
    public delegate void SearchSessionResultAvailableHandler(SearchTypeEnum type, SearchResult result, SearchSession searchSession);
    public delegate void SearchSessionTimelineRowAvailableHandler(SearchTypeEnum type, TimelineRowInfo result, SearchSession searchSession);
    public delegate void SearchSessionCompletedHandler(SearchSession searchSession, Bosch.VideoSDK.VideoSdkHresultEnum status);

    /// <summary>
    /// A search of one type. Search starts it with filters (a null or empty array filters
    /// nothing; a null time leaves that end open) and returns at once; the results and then
    /// Completed are raised on another thread. Cancel ends it early, without Completed.
    /// </summary>
    public interface SearchSession
    {
        SearchTypeEnum SearchType { get; }
        /// <summary>Percent done of the running or last search.</summary>
        int Progress { get; }
        void Search(int[] trackIDs, EventTypeEnum[] eventTypes, Bosch.VideoSDK.Time64 startTime, Bosch.VideoSDK.Time64 endTime, GCALib.VcaConfigData vcaConfigFilter);
        void Cancel();

        event SearchSessionTrackAvailableHandler TrackAvailable;
        event SearchSessionVcaConfigResultAvailableHandler VcaConfigResultAvailable;
        event SearchSessionResultAvailableHandler ResultAvailable;
        event SearchSessionTimelineRowAvailableHandler TimelineRowAvailable;
        event SearchSessionCompletedHandler Completed;
    }

    public delegate void MediaDatabaseProgressHandler(int transactionID, int progressPercent, Bosch.VideoSDK.VideoSdkHresultEnum status);
    public delegate void MediaDatabaseInfoHandler(string infoText);

    public interface MediaDatabase
    {
        MediaDatabaseCapabilitiesEnum Capabilities { get; }
        SearchSession CreateSearchSession(SearchTypeEnum searchType);
        MediaSession GetMediaSession(int trackID, PlaybackController playbackController);
        event MediaDatabaseProgressHandler Progress;
        event MediaDatabaseInfoHandler Info;
    }
}
