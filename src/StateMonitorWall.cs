using System.Collections.Generic;
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// A monitor wall of NumRows x NumColumns cameos, held row by row.
    /// </summary>
    [XmlRoot(ElementName = "MonitorWall")]
    public class StateMonitorWall : IStateOwner
    {
        private string m_name = "";

        private int m_numRows;

        private int m_numColumns;

        private List<StateCameo> m_cameoStates = new List<StateCameo>();

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int NumRows
        {
            get { return m_numRows; }
            set { m_numRows = value; }
        }

        public int NumColumns
        {
            get { return m_numColumns; }
            set { m_numColumns = value; }
        }

        /// <summary>
        /// Returns a copy on read; a null value clears the list.
        /// </summary>
        [XmlArray(ElementName = "Cameos"), XmlArrayItem(ElementName = "Cameo")]
        public StateCameo[] CameoStates
        {
            get { return m_cameoStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_cameoStates.Clear();
                    return;
                }
                m_cameoStates = new List<StateCameo>(value);
            }
        }

        /// <summary>
        /// Only StateCameo is accepted; any other type throws InvalidCastException.
        /// </summary>
        public void Add(object state)
        {
            m_cameoStates.Add((StateCameo)state);
        }

        public void Remove(object state)
        {
            m_cameoStates.Remove((StateCameo)state);
        }

        public bool Contains(object state)
        {
            return m_cameoStates.Contains((StateCameo)state);
        }
    }
}
