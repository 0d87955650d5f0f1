using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// A startable node that was running, named by GUID.
    /// </summary>
    [XmlRoot(ElementName = "RunningEndNode")]
    public class StateRunningEndNode
    {
        private System.Guid m_startableGuid = System.Guid.Empty;

        public System.Guid StartableGuid
        {
            get { return m_startableGuid; }
            set { m_startableGuid = value; }
        }
    }
}
