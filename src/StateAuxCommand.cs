/*
 * Serializable record of one auxiliary command: its position (-1 until set), its numeric code and
 * its description text.
 */
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// One auxiliary command of a camera controller.
    /// </summary>
    [XmlRoot(ElementName = "AuxCommand")]
    public class StateAuxCommand
    {
        private int m_index = -1;

        /// <summary>
        /// Code defaults to 0 and is stored as given; nothing here checks its range.
        /// </summary>
        private int m_code;

        private string m_description = "";

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public int Code
        {
            get { return m_code; }
            set { m_code = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
    }
}
