using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// One input of an audio source device and whether it is enabled.
    /// </summary>
    [XmlRoot(ElementName = "AudioSourceInput")]
    public class StateAudioSourceInput
    {
        private int m_index = -1;

        private string m_name = "";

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

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
    }
}
