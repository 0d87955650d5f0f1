/*
 * Holds one recorded track as a serializable Track element: its time span, its source fields, and
 * three lists. The lists hold the media types the track offers and the media and search sessions
 * opened on it. The lists are private and appear only as copied arrays, so adding or removing
 * single entries goes through the IStateOwner members Add, Remove and Contains. Those members pick
 * the list by the exact runtime type of the object passed in. Serialization nests the sessions
 * inside the track, so one XML document carries the whole tree below it.
 */
using Bosch.VideoSDK;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// A recorded track, its media types (UTC times) and the sessions created on it.
    /// </summary>
    [XmlRoot(ElementName = "Track")]
    public class StateTrack : IStateOwner
    {
        /// <summary>
        /// Starts at -1, and nothing in this class assigns it.
        /// </summary>
        private int m_index = -1;

        private int m_trackID;

        private string m_name = "";

        private string m_sourceID = "";

        private string m_sourceURL = "";

        /// <summary>
        /// No default is given, so both times are DateTime.MinValue until they are set.
        /// </summary>
        private System.DateTime m_startTime;

        private System.DateTime m_endTime;

        private List<MediaTypeEnum> m_mediaTypes = new List<MediaTypeEnum>();

        private List<StateMediaSession> m_mediaSessionStates = new List<StateMediaSession>();

        private List<StateSearchSession> m_searchSessionStates = new List<StateSearchSession>();

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public int TrackID
        {
            get { return m_trackID; }
            set { m_trackID = value; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string SourceID
        {
            get { return m_sourceID; }
            set { m_sourceID = value; }
        }

        public string SourceURL
        {
            get { return m_sourceURL; }
            set { m_sourceURL = value; }
        }

        public System.DateTime StartTime
        {
            get { return m_startTime; }
            set { m_startTime = value; }
        }

        public System.DateTime EndTime
        {
            get { return m_endTime; }
            set { m_endTime = value; }
        }

        /// <summary>
        /// Returns a copy on read; a null value clears the list.
        /// </summary>
        [XmlArray(ElementName = "MediaTypes"), XmlArrayItem(ElementName = "MediaType")]
        public MediaTypeEnum[] MediaTypes
        {
            get { return m_mediaTypes.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_mediaTypes.Clear();
                    return;
                }
                m_mediaTypes = new List<MediaTypeEnum>(value);
            }
        }

        [XmlArray(ElementName = "MediaSessions"), XmlArrayItem(ElementName = "MediaSession")]
        public StateMediaSession[] MediaSessionStates
        {
            // Returns a copy, so editing the returned array does not change the track; use Add or
            // Remove for that.
            get { return m_mediaSessionStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_mediaSessionStates.Clear();
                    return;
                }
                // Replaces the list with a copy of the given array. A null value clears the list
                // instead of storing null.
                m_mediaSessionStates = new List<StateMediaSession>(value);
            }
        }

        [XmlArray(ElementName = "SearchSessions"), XmlArrayItem(ElementName = "SearchSession")]
        public StateSearchSession[] SearchSessionStates
        {
            get { return m_searchSessionStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_searchSessionStates.Clear();
                    return;
                }
                m_searchSessionStates = new List<StateSearchSession>(value);
            }
        }

        /// <summary>
        /// A boxed MediaTypeEnum is a media type. The dispatch is by exact runtime type; other
        /// types are dropped.
        /// </summary>
        public void Add(object state)
        {
            // state must not be null, because GetType on a null reference throws
            // NullReferenceException before any branch is tried.
            if (state.GetType() == typeof(MediaTypeEnum))
            {
                // Unboxes the enum. Nothing checks for duplicates, so the same media type can be
                // stored twice.
                m_mediaTypes.Add((MediaTypeEnum)state);
                return;
            }
            // A subclass of StateMediaSession fails this exact comparison and falls through to
            // being dropped.
            if (state.GetType() == typeof(StateMediaSession))
            {
                m_mediaSessionStates.Add((StateMediaSession)state);
                return;
            }
            if (state.GetType() == typeof(StateSearchSession))
            {
                m_searchSessionStates.Add((StateSearchSession)state);
                return;
            }
        }

        /// <summary>
        /// Uses the same dispatch as Add. List.Remove takes out only the first equal element, does
        /// nothing when none matches, and ignores other types.
        /// </summary>
        public void Remove(object state)
        {
            if (state.GetType() == typeof(MediaTypeEnum))
            {
                m_mediaTypes.Remove((MediaTypeEnum)state);
                return;
            }
            if (state.GetType() == typeof(StateMediaSession))
            {
                m_mediaSessionStates.Remove((StateMediaSession)state);
                return;
            }
            if (state.GetType() == typeof(StateSearchSession))
            {
                // StateSearchSession does not override Equals, so the match is by reference. An
                // equal copy, such as one returned by Deserialize, is therefore not removed.
                m_searchSessionStates.Remove((StateSearchSession)state);
                return;
            }
        }

        public bool Contains(object state)
        {
            // Follows the same null rule as Add. Any type other than the three falls through to
            // false.
            if (state.GetType() == typeof(MediaTypeEnum))
                return m_mediaTypes.Contains((MediaTypeEnum)state);
            if (state.GetType() == typeof(StateMediaSession))
                return m_mediaSessionStates.Contains((StateMediaSession)state);
            if (state.GetType() == typeof(StateSearchSession))
                return m_searchSessionStates.Contains((StateSearchSession)state);
            return false;
        }
    }
}
