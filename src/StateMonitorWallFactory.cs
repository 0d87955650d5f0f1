using System.Collections.Generic;
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// The monitor walls opened from one monitor walls dialog.
    /// </summary>
    [XmlRoot(ElementName = "MonitorWallFactory")]
    public class StateMonitorWallFactory : IStateOwner
    {
        private List<StateMonitorWall> m_monitorWallStates = new List<StateMonitorWall>();

        /// <summary>
        /// Returns a copy on read; a null value clears the list.
        /// </summary>
        [XmlArray(ElementName = "MonitorWalls"), XmlArrayItem(ElementName = "MonitorWall")]
        public StateMonitorWall[] MonitorWallStates
        {
            get { return m_monitorWallStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_monitorWallStates.Clear();
                    return;
                }
                m_monitorWallStates = new List<StateMonitorWall>(value);
            }
        }

        /// <summary>
        /// Only StateMonitorWall is accepted; any other type throws InvalidCastException.
        /// </summary>
        public void Add(object state)
        {
            m_monitorWallStates.Add((StateMonitorWall)state);
        }

        public void Remove(object state)
        {
            m_monitorWallStates.Remove((StateMonitorWall)state);
        }

        public bool Contains(object state)
        {
            return m_monitorWallStates.Contains((StateMonitorWall)state);
        }
    }
}
