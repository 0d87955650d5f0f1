/*
 * Holds one timeline row as plain serializable properties: a track ID, an SDK media database event
 * type and a string of cells.
 */
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// One timeline row found by a search; Cells holds one character per cell.
    /// </summary>
    [XmlRoot(ElementName = "TimelineRowInfo")]
    public class StateTimelineRowInfo
    {
        private int m_trackID;

        private Bosch.VideoSDK.MediaDatabase.EventTypeEnum m_eventType;

        /// <summary>
        /// Starts as an empty string instead of null, so a new row reads back no cells.
        /// </summary>
        private string m_cells = "";

        public int TrackID
        {
            get { return m_trackID; }
            set { m_trackID = value; }
        }

        public Bosch.VideoSDK.MediaDatabase.EventTypeEnum EventType
        {
            get { return m_eventType; }
            set { m_eventType = value; }
        }

        public string Cells
        {
            get { return m_cells; }
            set { m_cells = value; }
        }
    }
}
