using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// The application's audio receiver; SinkGuid names it as a sink for audio streams.
    /// </summary>
    [XmlRoot(ElementName = "AudioReceiver")]
    public class StateAudioReceiver
    {
        private System.Guid m_sinkGuid = System.Guid.NewGuid();

        public System.Guid SinkGuid
        {
            get { return m_sinkGuid; }
            set { m_sinkGuid = value; }
        }
    }
}
