/*
 * Carries the VCA state of one cameo for XML serialization: a processor id, a display mode, the
 * SDK's configuration state, and the configuration data nested as a VcaConfigData element.
 */
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// The VCA configuration of a cameo.
    /// </summary>
    [XmlRoot(ElementName = "VcaConfig")]
    public class StateVcaConfig
    {
        private int m_viProcID;

        private int m_displayMode;

        /// <summary>
        /// Starts as VCS_UNINITIALIZED until another state is stored.
        /// </summary>
        private Bosch.VideoSDK.GCALib.VcaConfigStates m_state = Bosch.VideoSDK.GCALib.VcaConfigStates.VCS_UNINITIALIZED;

        /// <summary>
        /// Created up front, so the nested data is never null unless a caller assigns null.
        /// </summary>
        private StateVcaConfigData m_vcaConfigDataState = new StateVcaConfigData();

        public int ViProcID
        {
            get { return m_viProcID; }
            set { m_viProcID = value; }
        }

        public int DisplayMode
        {
            get { return m_displayMode; }
            set { m_displayMode = value; }
        }

        public Bosch.VideoSDK.GCALib.VcaConfigStates State
        {
            get { return m_state; }
            set { m_state = value; }
        }

        [XmlElement(ElementName = "VcaConfigData")]
        public StateVcaConfigData VcaConfigDataState
        {
            get { return m_vcaConfigDataState; }
            set { m_vcaConfigDataState = value; }
        }
    }
}
