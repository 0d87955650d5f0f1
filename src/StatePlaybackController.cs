using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// The playback controller: speed (0 = paused), position (MinValue = not set) and whether the
    /// timeline is shown.
    /// </summary>
    [XmlRoot(ElementName = "PlaybackController")]
    public class StatePlaybackController
    {
        private int m_speed;

        private System.DateTime m_position = System.DateTime.MinValue;

        private bool m_showTimeline;

        public int Speed
        {
            get { return m_speed; }
            set { m_speed = value; }
        }

        public System.DateTime Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        public bool ShowTimeline
        {
            get { return m_showTimeline; }
            set { m_showTimeline = value; }
        }
    }
}
