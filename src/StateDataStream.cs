/*
 * Holds the settings and runtime status of one data stream as a plain mutable record that
 * XmlSerializer reads and writes through its public properties. XmlSerializer creates the object
 * with the parameterless constructor, so the field initializers run first. Any element present in
 * the XML then overwrites them, and a missing element keeps the initializer value.
 */
using Bosch.VideoSDK;
using System.Xml.Serialization;
using Device = Bosch.VideoSDK.Device;

namespace CompleteCSharpSample
{
    [XmlRoot(ElementName = "DataStream")]
    public class StateDataStream
    {
        /// <summary>
        /// -1 marks a stream that has no position yet. Index has no XmlElement name, so it is
        /// written under the default element name Index.
        /// </summary>
        private int m_index = -1;

        private CodingEnum m_coding;

        private int m_encoder;

        private int m_keyFrameMode;

        private bool m_multicast;

        private StreamingProtocolEnum m_protocol;

        private int m_volume;

        private MediaTypeEnum m_mediaType;

        /// <summary>
        /// Starts as ConnectionTerminated. Because the property is XmlIgnore, every deserialized
        /// stream comes back with this value rather than the one it had when saved.
        /// </summary>
        private Device.ConnectResultEnum m_connectionState = Device.ConnectResultEnum.ConnectionTerminated;

        private bool m_convertH264StreamItems;

        /// <summary>
        /// Each new instance gets a fresh random GUID, so two streams built in code do not share
        /// one. Deserialization replaces it with the stored SourceGuid when that element exists,
        /// and StartableGuid below behaves the same way.
        /// </summary>
        private System.Guid m_sourceGuid = System.Guid.NewGuid();

        private System.Guid m_startableGuid = System.Guid.NewGuid();

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        [XmlElement(ElementName = "Coding_CodingEnum")]
        public CodingEnum Coding
        {
            get { return m_coding; }
            set { m_coding = value; }
        }

        [XmlElement(ElementName = "Encoder_int")]
        public int Encoder
        {
            get { return m_encoder; }
            set { m_encoder = value; }
        }

        [XmlElement(ElementName = "KeyFrameMode_int")]
        public int KeyFrameMode
        {
            get { return m_keyFrameMode; }
            set { m_keyFrameMode = value; }
        }

        [XmlElement(ElementName = "Multicast_bool")]
        public bool Multicast
        {
            get { return m_multicast; }
            set { m_multicast = value; }
        }

        [XmlElement(ElementName = "Protocol_StreamingProtocolEnum")]
        public StreamingProtocolEnum Protocol
        {
            get { return m_protocol; }
            set { m_protocol = value; }
        }

        [XmlElement(ElementName = "Volume_int")]
        public int Volume
        {
            get { return m_volume; }
            set { m_volume = value; }
        }

        /// <summary>
        /// This has no XmlElement attribute, so it is written under the plain name MediaType,
        /// unlike the suffixed names of its neighbours.
        /// </summary>
        public MediaTypeEnum MediaType
        {
            get { return m_mediaType; }
            set { m_mediaType = value; }
        }

        [XmlIgnore]
        public Device.ConnectResultEnum ConnectionState
        {
            get { return m_connectionState; }
            set { m_connectionState = value; }
        }

        [XmlElement(ElementName = "ConvertH264StreamItems_bool")]
        public bool ConvertH264StreamItems
        {
            get { return m_convertH264StreamItems; }
            set { m_convertH264StreamItems = value; }
        }

        public System.Guid SourceGuid
        {
            get { return m_sourceGuid; }
            set { m_sourceGuid = value; }
        }

        public System.Guid StartableGuid
        {
            get { return m_startableGuid; }
            set { m_startableGuid = value; }
        }
    }
}
