/*
 * Keeps the names of the audio source devices found and the audio sources opened on them in two
 * lists. IStateOwner calls go to one list or the other by the argument's exact type. The array
 * properties give XmlSerializer copies on read and replace the lists on write. DeviceCount is
 * stored separately and is not derived from DeviceNames.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// The audio source devices found and the audio sources opened on them.
    /// </summary>
    [XmlRoot(ElementName = "AudioSourceFactory")]
    public class StateAudioSourceFactory : IStateOwner
    {
        private int m_deviceCount;

        private List<string> m_deviceNames = new List<string>();

        private List<StateAudioSource> m_audioSourceStates = new List<StateAudioSource>();

        public int DeviceCount
        {
            get { return m_deviceCount; }
            set { m_deviceCount = value; }
        }

        /// <summary>
        /// Returns a copy on read; a null value clears the list.
        /// </summary>
        [XmlArray(ElementName = "DeviceNames"), XmlArrayItem(ElementName = "DeviceName")]
        public string[] DeviceNames
        {
            get { return m_deviceNames.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_deviceNames.Clear();
                    return;
                }
                // Building a new list from the array means that setting ["A", "B"] gives two names
                // that later changes to the array do not affect.
                m_deviceNames = new List<string>(value);
            }
        }

        [XmlArray(ElementName = "AudioSources"), XmlArrayItem(ElementName = "AudioSource")]
        public StateAudioSource[] AudioSourceStates
        {
            get { return m_audioSourceStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_audioSourceStates.Clear();
                    return;
                }
                m_audioSourceStates = new List<StateAudioSource>(value);
            }
        }

        /// <summary>
        /// A string is a device name; a StateAudioSource is an opened source. Other types are
        /// dropped.
        /// </summary>
        public void Add(object state)
        {
            // Checking typeof(string) lets device names and opened sources share one Add; a null
            // argument throws at GetType.
            if (state.GetType() == typeof(string))
            {
                // Duplicates are kept: adding "Cam" twice leaves two entries, and a single
                // Remove("Cam") drops only the first of them.
                m_deviceNames.Add((string)state);
                return;
            }
            if (state.GetType() == typeof(StateAudioSource))
            {
                m_audioSourceStates.Add((StateAudioSource)state);
                return;
            }
        }

        public void Remove(object state)
        {
            if (state.GetType() == typeof(string))
            {
                // Strings compare by value, so any equal string removes the entry, not only the
                // same instance.
                m_deviceNames.Remove((string)state);
                return;
            }
            if (state.GetType() == typeof(StateAudioSource))
            {
                m_audioSourceStates.Remove((StateAudioSource)state);
                return;
            }
        }

        /// <summary>
        /// A string argument is checked by value; a StateAudioSource is checked with List.Contains,
        /// which uses Equals.
        /// </summary>
        public bool Contains(object state)
        {
            if (state.GetType() == typeof(string))
                return m_deviceNames.Contains((string)state);
            if (state.GetType() == typeof(StateAudioSource))
                return m_audioSourceStates.Contains((StateAudioSource)state);
            return false;
        }
    }
}
