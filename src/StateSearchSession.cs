/*
 * Holds the parameters of one media search in a plain object that XmlSerializer turns into
 * SearchSession XML text and back. Serialize writes the current public read-write properties
 * through a StringWriter, and Deserialize builds a new instance from such text, so the private
 * fields travel only through their properties. The list fields are exposed as arrays that are
 * copied in both directions, so callers never share the inner lists. A StateTrack keeps these
 * objects in its SearchSessionStates array.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace CompleteCSharpSample
{
    /// <summary>
    /// A search on a media database or track. SearchType is a SearchTypeEnum name; StartTime
    /// MinValue and EndTime MaxValue leave the range open. VcaConfigDataFilterState is null when
    /// there is no VCA filter.
    /// </summary>
    [XmlRoot(ElementName = "SearchSession")]
    public class StateSearchSession
    {
        /// <summary>
        /// Starts at -1, and nothing in this class assigns it.
        /// </summary>
        private int m_index = -1;

        /// <summary>
        /// Each new instance gets a fresh Guid. XmlSerializer runs the default constructor first,
        /// so this value is replaced only when the XML carries a StartableGuid element.
        /// </summary>
        private System.Guid m_startableGuid = System.Guid.NewGuid();

        /// <summary>
        /// Stored as the enum member's name rather than as the enum, so the XML holds text and any
        /// string is accepted. An events search is the default.
        /// </summary>
        private string m_searchType = Bosch.VideoSDK.MediaDatabase.SearchTypeEnum.STE_EVENTS.ToString();

        private List<int> m_trackIdentifiers = new List<int>();

        private List<Bosch.VideoSDK.MediaDatabase.EventTypeEnum> m_eventTypes = new List<Bosch.VideoSDK.MediaDatabase.EventTypeEnum>();

        private System.DateTime m_startTime = System.DateTime.MinValue;

        private System.DateTime m_endTime = System.DateTime.MaxValue;

        /// <summary>
        /// No instance is created here, so the filter stays null until it is set, and XmlSerializer
        /// then writes no VcaConfigDataFilter element.
        /// </summary>
        private StateVcaConfigData m_vcaConfigDataFilterState;


        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public System.Guid StartableGuid
        {
            get { return m_startableGuid; }
            set { m_startableGuid = value; }
        }

        public string SearchType
        {
            get { return m_searchType; }
            set { m_searchType = value; }
        }

        /// <summary>
        /// Returns a copy on read; a null value clears the list.
        /// </summary>
        [XmlArray(ElementName = "TrackIdentifiers"), XmlArrayItem(ElementName = "TrackIdentifier")]
        public int[] TrackIdentifiers
        {
            get { return m_trackIdentifiers.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_trackIdentifiers.Clear();
                    return;
                }
                // Copies the incoming array, so later edits to the caller's array do not reach
                // this object.
                m_trackIdentifiers = new List<int>(value);
            }
        }

        [XmlArray(ElementName = "EventTypes"), XmlArrayItem(ElementName = "EventType")]
        public Bosch.VideoSDK.MediaDatabase.EventTypeEnum[] EventTypes
        {
            get { return m_eventTypes.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_eventTypes.Clear();
                    return;
                }
                m_eventTypes = new List<Bosch.VideoSDK.MediaDatabase.EventTypeEnum>(value);
            }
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

        [XmlElement(ElementName = "VcaConfigDataFilter")]
        public StateVcaConfigData VcaConfigDataFilterState
        {
            get { return m_vcaConfigDataFilterState; }
            set { m_vcaConfigDataFilterState = value; }
        }

        public string Serialize()
        {
            StringWriter result = new StringWriter();

            // Uses the runtime type, so a derived instance is written with its own members.
            // Because the output is a StringWriter, the XML declaration states utf-16 encoding.
            XmlSerializer x = new XmlSerializer(this.GetType());
            x.Serialize(result, this);

            return result.ToString();
        }

        public static StateSearchSession Deserialize(string searchSessionState)
        {
            StringReader s = new StringReader(searchSessionState);
            // Text that is not a valid SearchSession document makes XmlSerializer throw
            // InvalidOperationException, and nothing here catches it.
            XmlSerializer x = new XmlSerializer(typeof(StateSearchSession));
            return (StateSearchSession)x.Deserialize(s);
        }
    }
}
