/*
 * Holds the position, name, switch state and enabled flag of one relay as a serializable record.
 * Only State gets a suffixed element name; the other properties use their own names.
 */
using Bosch.VideoSDK;
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    [XmlRoot(ElementName = "Relay")]
    public class StateRelay
    {
        /// <summary>
        /// -1 until the relay is given a position.
        /// </summary>
        private int m_index = -1;

        private string m_name = "";

        private bool m_state;

        private bool m_enabled;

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

        [XmlElement(ElementName = "State_bool")]
        public bool State
        {
            get { return m_state; }
            set { m_state = value; }
        }

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
    }
}
