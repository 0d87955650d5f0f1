using System.Collections.Generic;
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// The devices found by a device finder.
    /// </summary>
    [XmlRoot(ElementName = "DeviceFinder")]
    public class StateDeviceFinder : IStateOwner
    {
        private List<StateDeviceInfo> m_deviceInfoStates = new List<StateDeviceInfo>();

        /// <summary>
        /// Returns a copy on read; a null value clears the list.
        /// </summary>
        [XmlArray(ElementName = "DeviceInfos"), XmlArrayItem(ElementName = "DeviceInfo")]
        public StateDeviceInfo[] DeviceInfoStates
        {
            get { return m_deviceInfoStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_deviceInfoStates.Clear();
                    return;
                }
                m_deviceInfoStates = new List<StateDeviceInfo>(value);
            }
        }

        /// <summary>
        /// Only StateDeviceInfo is accepted; any other type throws InvalidCastException.
        /// </summary>
        public void Add(object state)
        {
            m_deviceInfoStates.Add((StateDeviceInfo)state);
        }

        public void Remove(object state)
        {
            m_deviceInfoStates.Remove((StateDeviceInfo)state);
        }

        public bool Contains(object state)
        {
            return m_deviceInfoStates.Contains((StateDeviceInfo)state);
        }
    }
}
