/*
 * Holds the whole saved application state as eight typed lists and converts it to and from XML
 * text. Callers fill it through Add, which routes each object by its exact runtime type to one
 * list, and then call Serialize; restoring goes through the static Deserialize, which rebuilds the
 * object through the public array properties. XmlSerializer reads and writes those array
 * properties, so their getters return copies and their setters replace the backing list, while
 * Add, Remove and Contains work on the lists directly. Lists hold references, so a state object
 * changed after Add is saved with its new values.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Root of the application state: the states of the dialogs opened from the main window, and
    /// the end node connections and running end nodes to restore. It is the entry point for
    /// Serialize and Deserialize.
    /// </summary>
    [XmlRoot(ElementName = "State")]
    public class State : IStateOwner
    {
        /// <summary>
        /// Each backing list starts empty, so Add, Remove and Contains work on a fresh State before
        /// any setter runs and never meet a null list.
        /// </summary>
        private List<StateDeviceConnector> m_deviceConnectorStates = new List<StateDeviceConnector>();

        private List<StateDeviceFinder> m_deviceFinderStates = new List<StateDeviceFinder>();

        private List<StateMonitorWallFactory> m_monitorWallFactoryStates = new List<StateMonitorWallFactory>();

        private List<StatePlaybackController> m_playbackControllerStates = new List<StatePlaybackController>();

        private List<StateAudioReceiver> m_audioReceiverStates = new List<StateAudioReceiver>();

        private List<StateAudioSourceFactory> m_audioSourceFactoryStates = new List<StateAudioSourceFactory>();

        /// <summary>
        /// This list is filled only by Add when it gets a StateEndNodeConnection, or by the setter;
        /// it is written under the EndNodeConnections element.
        /// </summary>
        private List<StateEndNodeConnection> m_endNodeConnectionStates = new List<StateEndNodeConnection>();

        private List<StateRunningEndNode> m_runningEndNodeStates = new List<StateRunningEndNode>();

        /// <summary>
        /// Returns a copy on read; a null value clears the list.
        /// </summary>
        [XmlArray(ElementName = "DeviceConnectors"), XmlArrayItem(ElementName = "DeviceConnector")]
        public StateDeviceConnector[] DeviceConnectorStates
        {
            // ToArray gives a new array on each read: adding to or replacing items in it leaves
            // this state unchanged, though the element objects themselves are shared.
            get { return m_deviceConnectorStates.ToArray(); }
            set
            {
                // Clearing instead of storing null keeps the field non-null, so the getter's
                // ToArray and a later Add cannot throw.
                if (value == null)
                {
                    m_deviceConnectorStates.Clear();
                    return;
                }
                // The list is built from the array, so the caller's array is not kept: after
                // setting [a, b] and then changing that array's first slot to c, the list is still
                // [a, b].
                m_deviceConnectorStates = new List<StateDeviceConnector>(value);
            }
        }

        /// <summary>
        /// Same rule as DeviceConnectorStates: reading hands out a copy, a null value clears the
        /// list, and the attributes set the wrapper and item element names.
        /// </summary>
        [XmlArray(ElementName = "DeviceFinders"), XmlArrayItem(ElementName = "DeviceFinder")]
        public StateDeviceFinder[] DeviceFinderStates
        {
            get { return m_deviceFinderStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_deviceFinderStates.Clear();
                    return;
                }
                m_deviceFinderStates = new List<StateDeviceFinder>(value);
            }
        }

        /// <summary>
        /// Follows the same copy-on-read and clear-on-null rule as DeviceConnectorStates.
        /// </summary>
        [XmlArray(ElementName = "MonitorWallFactories"), XmlArrayItem(ElementName = "MonitorWallFactory")]
        public StateMonitorWallFactory[] MonitorWallFactoryStates
        {
            get { return m_monitorWallFactoryStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_monitorWallFactoryStates.Clear();
                    return;
                }
                m_monitorWallFactoryStates = new List<StateMonitorWallFactory>(value);
            }
        }

        /// <summary>
        /// Follows the same copy-on-read and clear-on-null rule as DeviceConnectorStates.
        /// </summary>
        [XmlArray(ElementName = "PlaybackControllers"), XmlArrayItem(ElementName = "PlaybackController")]
        public StatePlaybackController[] PlaybackControllerStates
        {
            get { return m_playbackControllerStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_playbackControllerStates.Clear();
                    return;
                }
                m_playbackControllerStates = new List<StatePlaybackController>(value);
            }
        }

        /// <summary>
        /// Follows the same copy-on-read and clear-on-null rule as DeviceConnectorStates.
        /// </summary>
        [XmlArray(ElementName = "AudioReceivers"), XmlArrayItem(ElementName = "AudioReceiver")]
        public StateAudioReceiver[] AudioReceiverStates
        {
            get { return m_audioReceiverStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_audioReceiverStates.Clear();
                    return;
                }
                m_audioReceiverStates = new List<StateAudioReceiver>(value);
            }
        }

        /// <summary>
        /// Follows the same copy-on-read and clear-on-null rule as DeviceConnectorStates.
        /// </summary>
        [XmlArray(ElementName = "AudioSourceFactories"), XmlArrayItem(ElementName = "AudioSourceFactory")]
        public StateAudioSourceFactory[] AudioSourceFactoryStates
        {
            get { return m_audioSourceFactoryStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_audioSourceFactoryStates.Clear();
                    return;
                }
                m_audioSourceFactoryStates = new List<StateAudioSourceFactory>(value);
            }
        }

        /// <summary>
        /// Follows the same rule as the dialog lists: a copy on read, and a null value clears the
        /// list.
        /// </summary>
        [XmlArray(ElementName = "EndNodeConnections"), XmlArrayItem(ElementName = "EndNodeConnection")]
        public StateEndNodeConnection[] EndNodeConnectionStates
        {
            get { return m_endNodeConnectionStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_endNodeConnectionStates.Clear();
                    return;
                }
                m_endNodeConnectionStates = new List<StateEndNodeConnection>(value);
            }
        }

        /// <summary>
        /// Follows the same rule as the dialog lists: a copy on read, and a null value clears the
        /// list.
        /// </summary>
        [XmlArray(ElementName = "RunningEndNodes"), XmlArrayItem(ElementName = "RunningEndNode")]
        public StateRunningEndNode[] RunningEndNodeStates
        {
            get { return m_runningEndNodeStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_runningEndNodeStates.Clear();
                    return;
                }
                m_runningEndNodeStates = new List<StateRunningEndNode>(value);
            }
        }

        /// <summary>
        /// The dispatch is by exact runtime type. An unknown type is dropped silently, and a null
        /// argument throws.
        /// </summary>
        public void Add(object state)
        {
            // GetType() == typeof matches one class exactly, so an instance of a class derived
            // from StateDeviceConnector passes every check and is not stored.
            if (state.GetType() == typeof(StateDeviceConnector))
            {
                // Nothing checks Contains first, so adding the same object twice stores it twice,
                // and it is then serialized twice.
                m_deviceConnectorStates.Add((StateDeviceConnector)state);
                // Returning at once keeps each object in exactly one list.
                return;
            }
            if (state.GetType() == typeof(StateDeviceFinder))
            {
                m_deviceFinderStates.Add((StateDeviceFinder)state);
                return;
            }
            if (state.GetType() == typeof(StateMonitorWallFactory))
            {
                m_monitorWallFactoryStates.Add((StateMonitorWallFactory)state);
                return;
            }
            if (state.GetType() == typeof(StatePlaybackController))
            {
                m_playbackControllerStates.Add((StatePlaybackController)state);
                return;
            }
            if (state.GetType() == typeof(StateAudioReceiver))
            {
                m_audioReceiverStates.Add((StateAudioReceiver)state);
                return;
            }
            if (state.GetType() == typeof(StateAudioSourceFactory))
            {
                m_audioSourceFactoryStates.Add((StateAudioSourceFactory)state);
                return;
            }
            if (state.GetType() == typeof(StateEndNodeConnection))
            {
                m_endNodeConnectionStates.Add((StateEndNodeConnection)state);
                return;
            }
            if (state.GetType() == typeof(StateRunningEndNode))
            {
                m_runningEndNodeStates.Add((StateRunningEndNode)state);
                return;
            }
        }

        /// <summary>
        /// Mirrors Add: the exact-type check picks the list, and List.Remove drops the first entry
        /// equal to the argument. An unknown type, or an object that is not in the list, leaves
        /// everything unchanged, and a null argument throws at GetType.
        /// </summary>
        public void Remove(object state)
        {
            if (state.GetType() == typeof(StateDeviceConnector))
            {
                // If the object was added twice, only one copy is removed.
                m_deviceConnectorStates.Remove((StateDeviceConnector)state);
                return;
            }
            if (state.GetType() == typeof(StateDeviceFinder))
            {
                m_deviceFinderStates.Remove((StateDeviceFinder)state);
                return;
            }
            if (state.GetType() == typeof(StateMonitorWallFactory))
            {
                m_monitorWallFactoryStates.Remove((StateMonitorWallFactory)state);
                return;
            }
            if (state.GetType() == typeof(StatePlaybackController))
            {
                m_playbackControllerStates.Remove((StatePlaybackController)state);
                return;
            }
            if (state.GetType() == typeof(StateAudioReceiver))
            {
                m_audioReceiverStates.Remove((StateAudioReceiver)state);
                return;
            }
            if (state.GetType() == typeof(StateAudioSourceFactory))
            {
                m_audioSourceFactoryStates.Remove((StateAudioSourceFactory)state);
                return;
            }
            if (state.GetType() == typeof(StateEndNodeConnection))
            {
                m_endNodeConnectionStates.Remove((StateEndNodeConnection)state);
                return;
            }
            if (state.GetType() == typeof(StateRunningEndNode))
            {
                m_runningEndNodeStates.Remove((StateRunningEndNode)state);
                return;
            }
        }

        /// <summary>
        /// Returns false for unsupported types instead of throwing.
        /// </summary>
        public bool Contains(object state)
        {
            // The exact-type checks mean Contains only looks in the list that Add would have used;
            // as in Add, a null argument throws at GetType.
            if (state.GetType() == typeof(StateDeviceConnector))
                return m_deviceConnectorStates.Contains((StateDeviceConnector)state);
            if (state.GetType() == typeof(StateDeviceFinder))
                return m_deviceFinderStates.Contains((StateDeviceFinder)state);
            if (state.GetType() == typeof(StateMonitorWallFactory))
                return m_monitorWallFactoryStates.Contains((StateMonitorWallFactory)state);
            if (state.GetType() == typeof(StatePlaybackController))
                return m_playbackControllerStates.Contains((StatePlaybackController)state);
            if (state.GetType() == typeof(StateAudioReceiver))
                return m_audioReceiverStates.Contains((StateAudioReceiver)state);
            if (state.GetType() == typeof(StateAudioSourceFactory))
                return m_audioSourceFactoryStates.Contains((StateAudioSourceFactory)state);
            if (state.GetType() == typeof(StateEndNodeConnection))
                return m_endNodeConnectionStates.Contains((StateEndNodeConnection)state);
            if (state.GetType() == typeof(StateRunningEndNode))
                return m_runningEndNodeStates.Contains((StateRunningEndNode)state);
            return false;
        }

        /// <summary>
        /// Writes this object and everything reachable through its serializable public properties,
        /// and returns the text in one piece.
        /// </summary>
        public string Serialize()
        {
            // A StringWriter collects the text in memory, so the XML declaration XmlSerializer
            // writes names UTF-16 as its encoding.
            StringWriter result = new StringWriter();

            // The serializer is built from the runtime type, and for a State the root element is
            // State, as set by XmlRoot.
            XmlSerializer x = new XmlSerializer(this.GetType());
            x.Serialize(result, this);

            return result.ToString();
        }

        /// <summary>
        /// Reverses Serialize. A null string throws in the StringReader constructor, and text that
        /// is not well formed or has a different root element makes XmlSerializer throw
        /// InvalidOperationException.
        /// </summary>
        public static State Deserialize(string state)
        {
            StringReader s = new StringReader(state);
            // The serializer creates a new State first, so any list whose element is missing from
            // the XML keeps its empty initial value.
            XmlSerializer x = new XmlSerializer(typeof(State));
            // The cast always matches on success, because the serializer was built for State.
            return (State)x.Deserialize(s);
        }
    }
}
