/*
 * Holds the serializable state of one cameo. Each new instance starts with its own random sink
 * GUID, its own empty VCA config and empty information text, and XML deserialization replaces
 * these through the public setters.
 */
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// One cameo of a monitor wall; SinkGuid names it as a sink for video streams.
    /// </summary>
    [XmlRoot(ElementName = "Cameo")]
    public class StateCameo
    {
        /// <summary>
        /// Each new cameo gets a fresh GUID, so unsaved cameos have distinct sink names.
        /// </summary>
        private System.Guid m_sinkGuid = System.Guid.NewGuid();

        private StateVcaConfig m_vcaConfigState = new StateVcaConfig();

        private string m_cameoInformation = "";

        public System.Guid SinkGuid
        {
            get { return m_sinkGuid; }
            set { m_sinkGuid = value; }
        }

        /// <summary>
        /// In the XML, this element is named VcaConfig instead of the property name.
        /// </summary>
        [XmlElement(ElementName = "VcaConfig")]
        public StateVcaConfig VcaConfigState
        {
            get { return m_vcaConfigState; }
            set { m_vcaConfigState = value; }
        }

        public string CameoInformation
        {
            get { return m_cameoInformation; }
            set { m_cameoInformation = value; }
        }
    }
}
