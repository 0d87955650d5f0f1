using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// A connection from a source node to a sink node, both named by GUID.
    /// </summary>
    [XmlRoot(ElementName = "EndNodeConnection")]
    public class StateEndNodeConnection
    {
        private System.Guid m_sourceGuid = System.Guid.Empty;

        private System.Guid m_sinkGuid = System.Guid.Empty;

        public System.Guid SourceGuid
        {
            get { return m_sourceGuid; }
            set { m_sourceGuid = value; }
        }

        public System.Guid SinkGuid
        {
            get { return m_sinkGuid; }
            set { m_sinkGuid = value; }
        }
    }
}
