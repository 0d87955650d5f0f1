/*
 * Gathers a media database's capability text, its tracks and three kinds of sessions into four
 * lists. XmlSerializer writes them under the Tracks, MediaSessions, ExportMediaSessions and
 * SearchSessions wrapper elements. As in State, the array properties copy on read and replace on
 * write, and the IStateOwner methods route each object by exact type to one list. The lists keep
 * references, so a session that changes after Add is saved with its new values.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// The media database of a device: its capabilities, tracks and the sessions created on it.
    /// </summary>
    [XmlRoot(ElementName = "MediaDatabase")]
    public class StateMediaDatabase : IStateOwner
    {
        /// <summary>
        /// The capability text is stored as given and is empty until it is set.
        /// </summary>
        private string m_capabilities = "";

        private List<StateTrack> m_trackStates = new List<StateTrack>();

        private List<StateMediaSession> m_mediaSessionStates = new List<StateMediaSession>();

        private List<StateExportMediaSession> m_exportMediaSessionStates = new List<StateExportMediaSession>();

        private List<StateSearchSession> m_searchSessionStates = new List<StateSearchSession>();

        public string Capabilities
        {
            get { return m_capabilities; }
            set { m_capabilities = value; }
        }

        /// <summary>
        /// Returns a copy on read; a null value clears the list.
        /// </summary>
        [XmlArray(ElementName = "Tracks"), XmlArrayItem(ElementName = "Track")]
        public StateTrack[] TrackStates
        {
            get { return m_trackStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_trackStates.Clear();
                    return;
                }
                // A new list is built from the array, so the caller's array is not kept.
                m_trackStates = new List<StateTrack>(value);
            }
        }

        /// <summary>
        /// Follows the same copy-on-read and clear-on-null rule as TrackStates.
        /// </summary>
        [XmlArray(ElementName = "MediaSessions"), XmlArrayItem(ElementName = "MediaSession")]
        public StateMediaSession[] MediaSessionStates
        {
            get { return m_mediaSessionStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_mediaSessionStates.Clear();
                    return;
                }
                m_mediaSessionStates = new List<StateMediaSession>(value);
            }
        }

        /// <summary>
        /// As Add shows, only objects whose runtime type is exactly StateExportMediaSession reach
        /// this list.
        /// </summary>
        [XmlArray(ElementName = "ExportMediaSessions"), XmlArrayItem(ElementName = "ExportMediaSession")]
        public StateExportMediaSession[] ExportMediaSessionStates
        {
            get { return m_exportMediaSessionStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_exportMediaSessionStates.Clear();
                    return;
                }
                m_exportMediaSessionStates = new List<StateExportMediaSession>(value);
            }
        }

        /// <summary>
        /// Follows the same copy-on-read and clear-on-null rule as TrackStates.
        /// </summary>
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
        /// The dispatch is by exact runtime type, so a StateExportMediaSession goes to the export
        /// list only.
        /// </summary>
        public void Add(object state)
        {
            // A null argument throws here at GetType. Any other type, or a class derived from one
            // of these four, matches no branch and is dropped.
            if (state.GetType() == typeof(StateTrack))
            {
                m_trackStates.Add((StateTrack)state);
                // Returning at once keeps each object in exactly one of the four lists.
                return;
            }
            if (state.GetType() == typeof(StateMediaSession))
            {
                m_mediaSessionStates.Add((StateMediaSession)state);
                return;
            }
            if (state.GetType() == typeof(StateExportMediaSession))
            {
                m_exportMediaSessionStates.Add((StateExportMediaSession)state);
                return;
            }
            if (state.GetType() == typeof(StateSearchSession))
            {
                m_searchSessionStates.Add((StateSearchSession)state);
                return;
            }
        }

        public void Remove(object state)
        {
            // Picks the list with the same exact-type checks as Add, then removes the first equal
            // entry; an object that was added twice keeps one copy.
            if (state.GetType() == typeof(StateTrack))
            {
                m_trackStates.Remove((StateTrack)state);
                return;
            }
            if (state.GetType() == typeof(StateMediaSession))
            {
                m_mediaSessionStates.Remove((StateMediaSession)state);
                return;
            }
            if (state.GetType() == typeof(StateExportMediaSession))
            {
                m_exportMediaSessionStates.Remove((StateExportMediaSession)state);
                return;
            }
            if (state.GetType() == typeof(StateSearchSession))
            {
                m_searchSessionStates.Remove((StateSearchSession)state);
                return;
            }
        }

        public bool Contains(object state)
        {
            // Because the checks match exact types, an export session is looked for only in the
            // export list and never in the media session list.
            if (state.GetType() == typeof(StateTrack))
                return m_trackStates.Contains((StateTrack)state);
            if (state.GetType() == typeof(StateMediaSession))
                return m_mediaSessionStates.Contains((StateMediaSession)state);
            if (state.GetType() == typeof(StateExportMediaSession))
                return m_exportMediaSessionStates.Contains((StateExportMediaSession)state);
            if (state.GetType() == typeof(StateSearchSession))
                return m_searchSessionStates.Contains((StateSearchSession)state);
            // Reached only for types that match none of the four checks; a null argument has
            // already thrown at GetType.
            return false;
        }
    }
}
