/*
 * Serializable record of one alarm input's position, name, current on/off value and whether it can
 * be switched; XmlSerializer fills it through the public properties.
 */
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// State of a single device alarm input. Index -1 means no position has been assigned yet.
    /// </summary>
    [XmlRoot(ElementName = "AlarmInput")]
    public class StateAlarmInput
    {
        private int m_index = -1;

        private string m_name = "";

        private bool m_state;

        private bool m_isControllable;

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

        /// <summary>
        /// In the XML this value is written and read under the element name State_bool, not State.
        /// </summary>
        [XmlElement(ElementName = "State_bool")]
        public bool State
        {
            get { return m_state; }
            set { m_state = value; }
        }

        public bool IsControllable
        {
            get { return m_isControllable; }
            set { m_isControllable = value; }
        }
    }
}
