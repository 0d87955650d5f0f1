/*
 * Holds one audio source's device choice, name, stream state and list of inputs. IStateOwner Add,
 * Remove and Contains act only on that input list. The array property is the form XmlSerializer
 * reads and writes, and the methods change the list in place.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// An audio source: the selected device (-1 = none yet), its inputs and its stream.
    /// </summary>
    [XmlRoot(ElementName = "AudioSource")]
    public class StateAudioSource : IStateOwner
    {
        private int m_deviceIndex = -1;

        private string m_name = "";

        /// <summary>
        /// InputCount is stored on its own; nothing here keeps it equal to the number of entries in
        /// AudioSourceInputStates.
        /// </summary>
        private int m_inputCount;

        private List<StateAudioSourceInput> m_audioSourceInputStates = new List<StateAudioSourceInput>();

        private StateDataStream m_dataStreamState = new StateDataStream();

        public int DeviceIndex
        {
            get { return m_deviceIndex; }
            set { m_deviceIndex = value; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int InputCount
        {
            get { return m_inputCount; }
            set { m_inputCount = value; }
        }

        /// <summary>
        /// Returns a copy on read; a null value clears the list.
        /// </summary>
        [XmlArray(ElementName = "AudioSourceInputs"), XmlArrayItem(ElementName = "AudioSourceInput")]
        public StateAudioSourceInput[] AudioSourceInputStates
        {
            get { return m_audioSourceInputStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_audioSourceInputStates.Clear();
                    return;
                }
                // A new list is built from the array, so later changes to the passed array do not
                // reach this state.
                m_audioSourceInputStates = new List<StateAudioSourceInput>(value);
            }
        }

        [XmlElement(ElementName = "Stream")]
        public StateDataStream DataStreamState
        {
            get { return m_dataStreamState; }
            set { m_dataStreamState = value; }
        }

        /// <summary>
        /// Only StateAudioSourceInput is accepted; any other type throws InvalidCastException.
        /// </summary>
        public void Add(object state)
        {
            m_audioSourceInputStates.Add((StateAudioSourceInput)state);
        }

        public void Remove(object state)
        {
            // The cast works as in Add, so a wrong type throws instead of being ignored. A null
            // argument casts without error and removes a null entry only if one was added.
            m_audioSourceInputStates.Remove((StateAudioSourceInput)state);
        }

        public bool Contains(object state)
        {
            // Unlike State.Contains, a wrong type here throws InvalidCastException instead of
            // returning false; a null argument checks for a null entry.
            return m_audioSourceInputStates.Contains((StateAudioSourceInput)state);
        }
    }
}
