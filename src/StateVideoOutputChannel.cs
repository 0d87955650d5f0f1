using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// One channel of a video output; SinkGuid names it as a sink for video streams.
    /// </summary>
    [XmlRoot(ElementName = "VideoOutputChannel")]
    public class StateVideoOutputChannel
    {
        private int m_index = -1;

        private string m_name = "";

        private System.Guid m_sinkGuid = System.Guid.NewGuid();

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public System.Guid SinkGuid
        {
            get { return m_sinkGuid; }
            set { m_sinkGuid = value; }
        }
    }
}
