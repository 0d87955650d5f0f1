/*
 * Pairs the configuration data a search returned with the start and end of the time range it was
 * valid in, for XML serialization.
 */
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// A VCA configuration found by a search and the UTC time range it was valid in.
    /// </summary>
    [XmlRoot(ElementName = "VcaConfigSearchResult")]
    public class StateVcaConfigSearchResult
    {
        /// <summary>
        /// Without a default, both times are DateTime.MinValue until they are set.
        /// </summary>
        private System.DateTime m_configStartTime;

        private System.DateTime m_configEndTime;

        /// <summary>
        /// Created here, so VcaConfigDataState is not null before any data is assigned.
        /// </summary>
        private StateVcaConfigData m_vcaConfigDataState = new StateVcaConfigData();

        public System.DateTime ConfigStartTime
        {
            get { return m_configStartTime; }
            set { m_configStartTime = value; }
        }

        public System.DateTime ConfigEndTime
        {
            get { return m_configEndTime; }
            set { m_configEndTime = value; }
        }

        [XmlElement(ElementName = "VcaConfigData")]
        public StateVcaConfigData VcaConfigDataState
        {
            get { return m_vcaConfigDataState; }
            set { m_vcaConfigDataState = value; }
        }
    }
}
