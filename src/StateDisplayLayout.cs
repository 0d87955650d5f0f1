/*
 * Holds the position, cameo count, description and layout ID of one display layout as a mutable
 * record that XmlSerializer writes under the DisplayLayout root.
 */
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    [XmlRoot(ElementName = "DisplayLayout")]
    public class StateDisplayLayout
    {
        /// <summary>
        /// -1 until the layout is given a position.
        /// </summary>
        private int m_index = -1;

        private int m_cameoCount;

        private string m_description = "";

        private int m_layoutID;

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public int CameoCount
        {
            get { return m_cameoCount; }
            set { m_cameoCount = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public int LayoutID
        {
            get { return m_layoutID; }
            set { m_layoutID = value; }
        }
    }
}
