/*
 * Builds a four-level index of recorded content for a timeline display: device proxies by name,
 * their tracks by numeric ID, each track's event tracks by event type, and each event track's time
 * slices keyed by start time. Both Merge overloads that take slice data route through MergeInt,
 * which creates any missing level on the way down and then stores the slice. Min and max times are
 * aggregated bottom-up. The outer timeline caches its pair, using DateTime.MaxValue and
 * DateTime.MinValue as 'not computed' markers that its mutating methods reset. Each public
 * mutating method raises ChangedEvent once after its work, so listeners see one update per call.
 */
using Bosch.VideoSDK;
using Bosch.VideoSDK.Live;
using Bosch.VideoSDK.Recording;
using Bosch.VideoSDK.WindowControl;
using Bosch.VideoSDK.MediaDatabase;
using System;
using System.Linq;
using System.Collections.Generic;

namespace CompleteCSharpSample
{
/// <summary>
/// Class to create sorted structure of devices and tracks for a timeline. 
/// </summary>
public class Timeline
{
    /// <summary>
    /// A content slice has a start and an end time. It can contain a comment, but does not need to.
    /// </summary>
    public class Slice
    {
        /// <summary>
        /// Both times default to DateTime.MinValue. The constructor overwrites them, and nothing
        /// checks that StartTime is not after EndTime.
        /// </summary>
        public DateTime StartTime = DateTime.MinValue;
        public DateTime EndTime   = DateTime.MinValue;
        public string   Info         = "";

        public Slice(DateTime startTime, DateTime endTime, string info)
        {
            StartTime = startTime;
            EndTime   = endTime;
            Info      = info;
        }
    }

    /// <summary>
    /// An event track is identified by a specific event type and contains content slices.
    /// </summary>
    public class EventTrack
    {
        public string DeviceProxyName = "";
        public int    TrackID;
        public EventTypeEnum EventType;
        /// <summary>
        /// Keyed by slice start time, so iteration runs in start order. A second slice with the
        /// same start replaces the first instead of being added.
        /// </summary>
        public SortedDictionary<DateTime, Slice> Slices = new SortedDictionary<DateTime, Slice>();

        public EventTrack(string deviceProxyName, int trackID, EventTypeEnum eventType)
        {
            DeviceProxyName = deviceProxyName;
            TrackID         = trackID;
            EventType       = eventType;
        }

        /// <summary>
        /// The earliest start comes from the first key. On an empty track this returns
        /// DateTime.MaxValue, so min comparisons in the parent levels skip it.
        /// </summary>
        public DateTime MinTime
        {
            get
            {
                if (Slices.Count == 0)
                {
                    return DateTime.MaxValue;
                }
                return Slices.First().Value.StartTime;
            }
        }

        /// <summary>
        /// Returns the EndTime of the slice with the latest start, read from the last key rather
        /// than by scanning every EndTime. An empty track yields DateTime.MinValue, the neutral
        /// value for max comparisons.
        /// </summary>
        public DateTime MaxTime
        {
            get
            {
                if (Slices.Count == 0)
                {
                    return DateTime.MinValue;
                }
                return Slices.Last().Value.EndTime;
            }
        }

        /// <summary>
        /// Drops each slice that ends strictly before time. A slice that straddles time is kept
        /// whole, not trimmed: with time 10:00, a slice 09:00–09:59 is removed while 09:30–10:30
        /// stays.
        /// </summary>
        public void CutBefore(DateTime time)
        {
            // The copy is needed because removing entries from a SortedDictionary while
            // enumerating its own Keys throws InvalidOperationException.
            List<DateTime> tmp = new List<DateTime>(Slices.Keys); // make copy of all slice keys
            foreach (DateTime e in tmp)                           // iterate through copy
            {
                if (Slices[e].EndTime < time)                     // if slice ends before time
                {
                    Slices.Remove(e);                             // remove the slice from 'Slices'
                }
            }
        }

        /// <summary>
        /// Drops each slice whose start, its key, lies strictly after time. A slice starting at or
        /// before time is kept whole even if it ends later, so 09:30–10:30 survives
        /// CutAfter(10:00).
        /// </summary>
        public void CutAfter(DateTime time)
        {
            List<DateTime> tmp = new List<DateTime>(Slices.Keys); // make copy of all slice keys
            foreach (DateTime e in tmp)                           // iterate through copy
            {
                if (e > time)                                     // if slice starts after time
                {
                    Slices.Remove(e);                             // remove the slice from 'Slices'
                }
            }
        }
    }

    /// <summary>
    /// A track is identified by ID and contains event tracks.
    /// </summary>
    public class Track
    {
        public string  DeviceProxyName = "";
        public int     TrackID;
        public string  TrackName       = "";
        public string  SourceURL       = "";
        /// <summary>
        /// Caller-supplied flag. The HasSubStructure getter ORs it with the event-type count, so
        /// the flag can only add sub-structure, never hide it.
        /// </summary>
        private bool   m_hasSubStructure;

        /// <summary>
        /// Holds one event track per event type; MergeInt creates each entry on first use.
        /// </summary>
        public Dictionary<EventTypeEnum, EventTrack> EventTracks = new Dictionary<EventTypeEnum, EventTrack>();

        public Track(string deviceProxyName, int trackID, string trackName, string sourceURL, bool hasSubStructure)
        {
            DeviceProxyName   = deviceProxyName;
            TrackID           = trackID;
            TrackName         = trackName;
            SourceURL         = sourceURL;
            m_hasSubStructure = hasSubStructure;
        }

        /// <summary>
        /// Takes the minimum over all event tracks. With no event tracks the seed DateTime.MaxValue
        /// is returned, matching an empty EventTrack.
        /// </summary>
        public DateTime MinTime
        {
            get
            {
                DateTime result = DateTime.MaxValue;
                foreach (EventTrack e in EventTracks.Values)
                {
                    DateTime tmp = e.MinTime;
                    if (result > tmp)
                    {
                        result = tmp;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Mirrors MinTime with DateTime.MinValue as the seed, so a track without event tracks
        /// reports MinValue.
        /// </summary>
        public DateTime MaxTime
        {
            get
            {
                DateTime result = DateTime.MinValue;
                foreach (EventTrack e in EventTracks.Values)
                {
                    DateTime tmp = e.MaxTime;
                    if (result < tmp)
                    {
                        result = tmp;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Only Timeline.CutBefore resets the timeline's cached bounds afterwards. Calling this
        /// directly leaves Timeline.MinTime and MaxTime at their old values.
        /// </summary>
        public void CutBefore(DateTime time)
        {
            foreach (EventTrack e in EventTracks.Values)
            {
                e.CutBefore(time);
            }
        }

        public void CutAfter(DateTime time)
        {
            foreach (EventTrack e in EventTracks.Values)
            {
                e.CutAfter(time);
            }
        }

        public bool HasSubStructure
        {
            get
            {
                // With two or more event types this is true even if the track was created with
                // false.
                return m_hasSubStructure || EventTracks.Keys.Count > 1;
            }
            set
            {
                m_hasSubStructure = value;
            }
        }
    }

    /// <summary>
    /// A device proxy is identified by its name and contains tracks.
    /// </summary>
    public class DeviceProxy
    {
        public string DeviceProxyName = "";

        /// <summary>
        /// Sorted by track ID, so tracks enumerate in ascending ID order.
        /// </summary>
        public SortedDictionary<int, Track> Tracks = new SortedDictionary<int, Track>();

        public DeviceProxy(string deviceProxyName)
        {
            DeviceProxyName = deviceProxyName;
        }

        /// <summary>
        /// Takes the minimum over all tracks. An empty proxy, such as one whose last track was
        /// taken by Timeline.Remove, yields DateTime.MaxValue.
        /// </summary>
        public DateTime MinTime
        {
            get
            {
                DateTime result = DateTime.MaxValue;
                foreach (Track t in Tracks.Values)
                {
                    DateTime tmp = t.MinTime;
                    if (result > tmp)
                    {
                        result = tmp;
                    }
                }
                return result;
            }
        }

        public DateTime MaxTime
        {
            get
            {
                DateTime result = DateTime.MinValue;
                foreach (Track t in Tracks.Values)
                {
                    DateTime tmp = t.MaxTime;
                    if (result < tmp)
                    {
                        result = tmp;
                    }
                }
                return result;
            }
        }

        public void CutBefore(DateTime time)
        {
            foreach (Track t in Tracks.Values)
            {
                t.CutBefore(time);
            }
        }

        public void CutAfter(DateTime time)
        {
            foreach (Track t in Tracks.Values)
            {
                t.CutAfter(time);
            }
        }
    }

    /// <summary>
    /// Keyed by device proxy name. MergeInt adds entries and within this class only Clear removes
    /// them, so a proxy can remain here with no tracks.
    /// </summary>
    public Dictionary<string, DeviceProxy> DeviceProxies = new Dictionary<string, DeviceProxy>();

    public int GranularityS = 16;

    /// <summary>
    /// Handlers receive the timeline itself and run synchronously, after the data change and cache
    /// reset are complete.
    /// </summary>
    public delegate void ChangedEventDelegate(Timeline sender);
    public event ChangedEventDelegate ChangedEvent;

    /// <summary>
    /// Cached bounds, where MaxValue and MinValue mean 'recompute on next read'. Changes made
    /// directly through the public collections do not reset them; only this class's mutating
    /// methods do.
    /// </summary>
    private DateTime m_minTime = DateTime.MaxValue;
    private DateTime m_maxTime = DateTime.MinValue;

    public DateTime MinTime
    {
        get
        {
            // Rescans only while the marker is in place. If every proxy is empty, the result stays
            // MaxValue and the scan repeats on each read.
            if (m_minTime == DateTime.MaxValue)
            {
                foreach (DeviceProxy dp in DeviceProxies.Values)
                {
                    DateTime tmp = dp.MinTime;
                    if (m_minTime > tmp)
                    {
                        m_minTime = tmp;
                    }
                }
            }
            return m_minTime;
        }
    }

    public DateTime MaxTime
    {
        get
        {
            // Uses the same lazy rule as MinTime, with DateTime.MinValue as both the marker and
            // the empty result.
            if (m_maxTime == DateTime.MinValue)
            {
                foreach (DeviceProxy dp in DeviceProxies.Values)
                {
                    DateTime tmp = dp.MaxTime;
                    if (m_maxTime < tmp)
                    {
                        m_maxTime = tmp;
                    }
                }
            }
            return m_maxTime;
        }
    }

    /// <summary>
    /// Resets the cache before notifying, so handlers that read MinTime see the empty state,
    /// DateTime.MaxValue.
    /// </summary>
    public void Clear()
    {
        DeviceProxies.Clear();
        m_minTime = DateTime.MaxValue;
        m_maxTime = DateTime.MinValue;
        if (ChangedEvent != null)
        {
            ChangedEvent(this);
        }
    }

    public void Merge(string deviceProxyName, int trackID, string trackName, string sourceURL, EventTypeEnum eventType, bool trackHasSubStructure, DateTime startTime, DateTime endTime, string info)
    {
        MergeInt(deviceProxyName, trackID, trackName, sourceURL, eventType, trackHasSubStructure, startTime, endTime, info);
        if (ChangedEvent != null)
        {
            ChangedEvent(this);
        }
    }

    /// <summary>
    /// Convenience overload that files the slice under EventTypeEnum.RecordingPlayback, with the
    /// sub-structure flag false.
    /// </summary>
    public void Merge(string deviceProxyName, int trackID, string trackName, string sourceURL, DateTime startTime, DateTime endTime, string info)
    {
        MergeInt(deviceProxyName, trackID, trackName, sourceURL, EventTypeEnum.RecordingPlayback, false, startTime, endTime, info);
        if (ChangedEvent != null)
        {
            ChangedEvent(this);
        }
    }

    /// <summary>
    /// Shared by the Merge overloads. It does not raise ChangedEvent, so Merge(Timeline) can add
    /// many slices and notify once. trackName, sourceURL and trackHasSubStructure are used only
    /// when the track is created here; for an existing track ID they are ignored.
    /// </summary>
    private void MergeInt(string deviceProxyName, int trackID, string trackName, string sourceURL,
                          EventTypeEnum eventType, bool trackHasSubStructure, DateTime startTime, DateTime endTime, string info)
    {
        DeviceProxy dp;
        if (!DeviceProxies.TryGetValue(deviceProxyName, out dp))
        {
            dp = new DeviceProxy(deviceProxyName);
            DeviceProxies[deviceProxyName] = dp;
        }

        Track tr;
        if (!dp.Tracks.TryGetValue(trackID, out tr))
        {
            tr = new Track(deviceProxyName, trackID, trackName, sourceURL, trackHasSubStructure);
            dp.Tracks[trackID] = tr;
        }

        EventTrack et;
        if (!tr.EventTracks.TryGetValue(eventType, out et))
        {
            et = new EventTrack(deviceProxyName, trackID, eventType);
            tr.EventTracks[eventType] = et;
        }

        // Overwrites any slice with the same start time. Overlapping slices with different starts
        // are kept side by side, not joined.
        et.Slices[startTime] = new Slice(startTime, endTime, info);

        // Invalidates the cached bounds so the next MinTime or MaxTime read rescans the hierarchy.
        m_minTime = DateTime.MaxValue;
        m_maxTime = DateTime.MinValue;
    }

    /// <summary>
    /// Merges all tracks from another timeline.
    /// </summary>
    /// <param name="timeline">other timeline instance</param>
    public void Merge(Timeline timeline)
    {
        foreach (string deviceProxyName in timeline.DeviceProxies.Keys)                 // iterate over all device proxies in timeline
        {
            DeviceProxy deviceProxy = timeline.DeviceProxies[deviceProxyName];          // device proxy = current proxy in list

            foreach (int trackID in deviceProxy.Tracks.Keys)                            // iterate over all tracks in device proxy
            {
                Track track = deviceProxy.Tracks[trackID];                              // track = current track in list

                foreach (EventTypeEnum eventType in track.EventTracks.Keys)             // iterate over all track types
                {
                    foreach (Slice slice in track.EventTracks[eventType].Slices.Values) // iterate over all slices
                    {
                        // If the target already has this proxy and track ID, its own name, URL and
                        // flag are kept and only the slice is added.
                        MergeInt(deviceProxyName, trackID, track.TrackName, track.SourceURL, eventType, track.HasSubStructure,
                                 slice.StartTime, slice.EndTime, slice.Info);
                    }
                }
            }
        }
        if (ChangedEvent != null)
        {
            ChangedEvent(this);
        }
    }

    /// <summary>
    /// Cut all tracks of all device proxies before given time.
    /// </summary>
    /// <param name="time">start time for new tracks</param>
    public void CutBefore(DateTime time)
    {
        foreach (DeviceProxy dp in DeviceProxies.Values)                 // iterate over all device proxies
        {
            dp.CutBefore(time);
        }
        // Bounds must be reset because slices are kept whole: after CutBefore(10:00) a kept slice
        // 09:30–10:30 makes the new MinTime 09:30, not 10:00.
        m_minTime = DateTime.MaxValue;
        m_maxTime = DateTime.MinValue;
        if (ChangedEvent != null)
        {
            ChangedEvent(this);
        }
    }

    /// <summary>
    /// Cut all tracks of all device proxies after given time.
    /// </summary>
    /// <param name="time">end time for new tracks</param>
    public void CutAfter(DateTime time)
    {
        foreach (DeviceProxy dp in DeviceProxies.Values)                // iterate over all device proxies
        {
            dp.CutAfter(time);
        }
        m_minTime = DateTime.MaxValue;
        m_maxTime = DateTime.MinValue;
        if (ChangedEvent != null)
        {
            ChangedEvent(this);
        }
    }

    /// <summary>
    /// Remove a track.
    /// </summary>
    /// <param name="deviceProxyName">the device proxy whose track is to be removed</param>
    /// <param name="trackID">the track ID to be removed</param>
    public void Remove(string deviceProxyName, int trackID)
    {
        // An unknown proxy name returns quietly without an event. A known proxy raises
        // ChangedEvent even if trackID was not present, and the proxy itself stays in
        // DeviceProxies.
        if (DeviceProxies.ContainsKey(deviceProxyName))
        {
            DeviceProxies[deviceProxyName].Tracks.Remove(trackID);
            m_minTime = DateTime.MaxValue;
            m_maxTime = DateTime.MinValue;
            if (ChangedEvent != null)
            {
                ChangedEvent(this);
            }
        }
    }
}
}
