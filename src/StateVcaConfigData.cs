/*
 * Holds one VCA configuration as serializable text and numbers. It is nested in cameo
 * configurations, in search filters and in search results.
 */
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// A VCA configuration; Buffer and FirstTag hold the bytes as hex text.
    /// </summary>
    [XmlRoot(ElementName = "VcaConfigData")]
    public class StateVcaConfigData
    {
        /// <summary>
        /// Starts at -1, and nothing in this class assigns it.
        /// </summary>
        private int m_index = -1;

        private string m_buffer = "";

        /// <summary>
        /// Set independently of Buffer; nothing in this class checks the two values against each
        /// other.
        /// </summary>
        private int m_bufferSize;

        private string m_firstTag = "";

        private int m_id;

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public string Buffer
        {
            get { return m_buffer; }
            set { m_buffer = value; }
        }

        public int BufferSize
        {
            get { return m_bufferSize; }
            set { m_bufferSize = value; }
        }

        public string FirstTag
        {
            get { return m_firstTag; }
            set { m_firstTag = value; }
        }

        public int ID
        {
            get { return m_id; }
            set { m_id = value; }
        }
    }
}
