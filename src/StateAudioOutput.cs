/*
 * Serializable record of one audio output: its position, its name, its last connection result and
 * the Guid that identifies it.
 */
using System.Xml.Serialization;
using Device = Bosch.VideoSDK.Device;

namespace CompleteCSharpSample
{
    /// <summary>
    /// One audio output of a device; SinkGuid names it as a sink for audio streams.
    /// </summary>
    [XmlRoot(ElementName = "AudioOutput")]
    public class StateAudioOutput
    {
        private int m_index = -1;

        private string m_name = "";

        /// <summary>
        /// Stays NotConnected until a connection result is stored here.
        /// </summary>
        private Device.ConnectResultEnum m_connectionState = Device.ConnectResultEnum.NotConnected;

        /// <summary>
        /// Every new instance gets a fresh Guid. When XmlSerializer loads an output, it first
        /// creates the object, which generates a new Guid, and then sets SinkGuid from the XML, so
        /// the saved value wins whenever it is present.
        /// </summary>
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

        public Device.ConnectResultEnum ConnectionState
        {
            get { return m_connectionState; }
            set { m_connectionState = value; }
        }

        public System.Guid SinkGuid
        {
            get { return m_sinkGuid; }
            set { m_sinkGuid = value; }
        }
    }
}
