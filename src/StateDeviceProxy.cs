/*
 * Captures the state of one connected device: its info record, connection and alarm status,
 * transcoder session counts, media database, and one list for each kind of child (video and audio
 * inputs and outputs, alarm inputs and relays). The lists are exposed as arrays for XmlSerializer
 * and edited one item at a time through Add, Remove and Contains. These methods pick the matching
 * list by the object's exact runtime type. Serialize and Deserialize turn the whole subtree into
 * XML and back, and the same record also appears nested in StateDeviceConnector's DeviceProxies
 * array.
 */
using Bosch.VideoSDK;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using Device = Bosch.VideoSDK.Device;

namespace CompleteCSharpSample
{
    [XmlRoot(ElementName = "DeviceProxy")]
    public class StateDeviceProxy : IStateOwner
    {
        /// <summary>
        /// Created empty so the property is not null after construction; deserialization replaces
        /// it with the stored DeviceInfo element.
        /// </summary>
        private StateDeviceInfo m_deviceInfoState = new StateDeviceInfo();

        /// <summary>
        /// Starts as NotConnected. Unlike ConnectionState in StateDataStream, this one is
        /// serialized, so a saved value comes back on reload.
        /// </summary>
        private Device.ConnectResultEnum m_connectionState = Device.ConnectResultEnum.NotConnected;

        /// <summary>
        /// Starts as NotInitialized, and like the connection state it is written to and read from
        /// XML.
        /// </summary>
        private Bosch.VideoSDK.GCALib.AlarmStateEnum m_alarmState = Bosch.VideoSDK.GCALib.AlarmStateEnum.NotInitialized;

        /// <summary>
        /// This is 0 until a caller sets it; nothing in this class copies the connector's default
        /// timeout into it.
        /// </summary>
        private int m_defaultTimeoutMs;

        /// <summary>
        /// Each list from here to the relays backs one array property. Because those arrays are
        /// copies, changes must go through the setters or through Add and Remove.
        /// </summary>
        private List<StateVideoInput> m_videoInputStates = new List<StateVideoInput>();

        private List<StateAudioInput> m_audioInputStates = new List<StateAudioInput>();

        private List<StateVideoOutput> m_videoOutputStates = new List<StateVideoOutput>();

        private List<StateAudioOutput> m_audioOutputStates = new List<StateAudioOutput>();

        private List<StateAlarmInput> m_alarmInputStates = new List<StateAlarmInput>();

        private List<StateRelay> m_relayStates = new List<StateRelay>();

        /// <summary>
        /// A single nested record rather than a list, created empty so the property is never null
        /// after construction.
        /// </summary>
        private StateMediaDatabase m_mediaDatabaseState = new StateMediaDatabase();

        /// <summary>
        /// The total and available transcoder counts are plain values, and nothing in this class
        /// ties them to each other.
        /// </summary>
        private int m_totalNumberOfTranscoderSessions;

        private int m_availableNumberOfTranscoderSessions;

        private System.Drawing.Rectangle m_screenRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);

        /// <summary>
        /// The flag is stored and serialized as given; nothing in this class reads it.
        /// </summary>
        private bool m_addedToEndNodes;

        /// <summary>
        /// The property is serialized under the element name DeviceInfo, which is the same as the
        /// root name StateDeviceInfo uses on its own.
        /// </summary>
        [XmlElement(ElementName = "DeviceInfo")]
        public StateDeviceInfo DeviceInfoState
        {
            get { return m_deviceInfoState; }
            set { m_deviceInfoState = value; }
        }

        public Device.ConnectResultEnum ConnectionState
        {
            get { return m_connectionState; }
            set { m_connectionState = value; }
        }

        public Bosch.VideoSDK.GCALib.AlarmStateEnum AlarmState
        {
            get { return m_alarmState; }
            set { m_alarmState = value; }
        }

        public int DefaultTimeoutMs
        {
            get { return m_defaultTimeoutMs; }
            set { m_defaultTimeoutMs = value; }
        }

        /// <summary>
        /// The getter copies the list into a new array on every read. The setter copies the given
        /// array into a new list, and null clears the current list instead of storing null. The
        /// five array properties that follow work the same way.
        /// </summary>
        [XmlArray(ElementName = "VideoInputs"), XmlArrayItem(ElementName = "VideoInput")]
        public StateVideoInput[] VideoInputStates
        {
            get { return m_videoInputStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_videoInputStates.Clear();
                    return;
                }
                m_videoInputStates = new List<StateVideoInput>(value);
            }
        }

        /// <summary>
        /// Audio inputs use the same copy rules as VideoInputStates; this list is filled during
        /// deserialization or by Add.
        /// </summary>
        [XmlArray(ElementName = "AudioInputs"), XmlArrayItem(ElementName = "AudioInput")]
        public StateAudioInput[] AudioInputStates
        {
            get { return m_audioInputStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_audioInputStates.Clear();
                    return;
                }
                m_audioInputStates = new List<StateAudioInput>(value);
            }
        }

        [XmlArray(ElementName = "VideoOutputs"), XmlArrayItem(ElementName = "VideoOutput")]
        public StateVideoOutput[] VideoOutputStates
        {
            get { return m_videoOutputStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_videoOutputStates.Clear();
                    return;
                }
                m_videoOutputStates = new List<StateVideoOutput>(value);
            }
        }

        [XmlArray(ElementName = "AudioOutputs"), XmlArrayItem(ElementName = "AudioOutput")]
        public StateAudioOutput[] AudioOutputStates
        {
            get { return m_audioOutputStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_audioOutputStates.Clear();
                    return;
                }
                m_audioOutputStates = new List<StateAudioOutput>(value);
            }
        }

        /// <summary>
        /// Alarm inputs keep their own list, separate from the AlarmState of the whole device
        /// above.
        /// </summary>
        [XmlArray(ElementName = "AlarmInputs"), XmlArrayItem(ElementName = "AlarmInput")]
        public StateAlarmInput[] AlarmInputStates
        {
            get { return m_alarmInputStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_alarmInputStates.Clear();
                    return;
                }
                m_alarmInputStates = new List<StateAlarmInput>(value);
            }
        }

        [XmlArray(ElementName = "Relays"), XmlArrayItem(ElementName = "Relay")]
        public StateRelay[] RelayStates
        {
            get { return m_relayStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_relayStates.Clear();
                    return;
                }
                m_relayStates = new List<StateRelay>(value);
            }
        }

        /// <summary>
        /// Unlike the child lists, this is replaced as a whole object through the property and is
        /// not reachable through Add or Remove.
        /// </summary>
        [XmlElement(ElementName = "MediaDatabase")]
        public StateMediaDatabase MediaDatabaseState
        {
            get { return m_mediaDatabaseState; }
            set { m_mediaDatabaseState = value; }
        }

        public int TotalNumberOfTranscoderSessions
        {
            get { return m_totalNumberOfTranscoderSessions; }
            set { m_totalNumberOfTranscoderSessions = value; }
        }

        public int AvailableNumberOfTranscoderSessions
        {
            get { return m_availableNumberOfTranscoderSessions; }
            set { m_availableNumberOfTranscoderSessions = value; }
        }

        public System.Drawing.Rectangle ScreenRectangle
        {
            get { return m_screenRectangle; }
            set { m_screenRectangle = value; }
        }

        public bool AddedToEndNodes
        {
            get { return m_addedToEndNodes; }
            set { m_addedToEndNodes = value; }
        }

        /// <summary>
        /// Types are checked in a fixed order, and the method stops at the first exact match.
        /// Subclasses of these types match nothing and are ignored, and a null state throws
        /// NullReferenceException at GetType.
        /// </summary>
        public void Add(object state)
        {
            if (state.GetType() == typeof(CompleteCSharpSample.StateVideoInput))
            {
                m_videoInputStates.Add((CompleteCSharpSample.StateVideoInput)state);
                return;
            }
            if (state.GetType() == typeof(CompleteCSharpSample.StateAudioInput))
            {
                m_audioInputStates.Add((CompleteCSharpSample.StateAudioInput)state);
                return;
            }
            if (state.GetType() == typeof(CompleteCSharpSample.StateVideoOutput))
            {
                m_videoOutputStates.Add((CompleteCSharpSample.StateVideoOutput)state);
                return;
            }
            if (state.GetType() == typeof(CompleteCSharpSample.StateAudioOutput))
            {
                m_audioOutputStates.Add((CompleteCSharpSample.StateAudioOutput)state);
                return;
            }
            if (state.GetType() == typeof(CompleteCSharpSample.StateAlarmInput))
            {
                m_alarmInputStates.Add((CompleteCSharpSample.StateAlarmInput)state);
                return;
            }
            if (state.GetType() == typeof(CompleteCSharpSample.StateRelay))
            {
                m_relayStates.Add((CompleteCSharpSample.StateRelay)state);
                return;
            }
        }

        /// <summary>
        /// Removes the first equal entry from the matching list. Objects of unsupported types and
        /// entries that are not present are ignored.
        /// </summary>
        public void Remove(object state)
        {
            if (state.GetType() == typeof(CompleteCSharpSample.StateVideoInput))
            {
                m_videoInputStates.Remove((CompleteCSharpSample.StateVideoInput)state);
                return;
            }
            if (state.GetType() == typeof(CompleteCSharpSample.StateAudioInput))
            {
                m_audioInputStates.Remove((CompleteCSharpSample.StateAudioInput)state);
                return;
            }
            if (state.GetType() == typeof(CompleteCSharpSample.StateVideoOutput))
            {
                m_videoOutputStates.Remove((CompleteCSharpSample.StateVideoOutput)state);
                return;
            }
            if (state.GetType() == typeof(CompleteCSharpSample.StateAudioOutput))
            {
                m_audioOutputStates.Remove((CompleteCSharpSample.StateAudioOutput)state);
                return;
            }
            if (state.GetType() == typeof(CompleteCSharpSample.StateAlarmInput))
            {
                m_alarmInputStates.Remove((CompleteCSharpSample.StateAlarmInput)state);
                return;
            }
            if (state.GetType() == typeof(CompleteCSharpSample.StateRelay))
            {
                m_relayStates.Remove((CompleteCSharpSample.StateRelay)state);
                return;
            }
        }

        /// <summary>
        /// Returns false for any unsupported type. StateVideoInput and StateRelay do not override
        /// Equals, so for those two types the check is by reference, not by content.
        /// </summary>
        public bool Contains(object state)
        {
            if (state.GetType() == typeof(CompleteCSharpSample.StateVideoInput))
                return m_videoInputStates.Contains((CompleteCSharpSample.StateVideoInput)state);
            if (state.GetType() == typeof(CompleteCSharpSample.StateAudioInput))
                return m_audioInputStates.Contains((CompleteCSharpSample.StateAudioInput)state);
            if (state.GetType() == typeof(CompleteCSharpSample.StateVideoOutput))
                return m_videoOutputStates.Contains((CompleteCSharpSample.StateVideoOutput)state);
            if (state.GetType() == typeof(CompleteCSharpSample.StateAudioOutput))
                return m_audioOutputStates.Contains((CompleteCSharpSample.StateAudioOutput)state);
            if (state.GetType() == typeof(CompleteCSharpSample.StateAlarmInput))
                return m_alarmInputStates.Contains((CompleteCSharpSample.StateAlarmInput)state);
            if (state.GetType() == typeof(CompleteCSharpSample.StateRelay))
                return m_relayStates.Contains((CompleteCSharpSample.StateRelay)state);
            return false;
        }

        /// <summary>
        /// Writes the full subtree with DeviceProxy as the root. Because output goes to a
        /// StringWriter, the declared encoding is UTF-16.
        /// </summary>
        public string Serialize()
        {
            StringWriter result = new StringWriter();

            XmlSerializer x = new XmlSerializer(this.GetType());
            x.Serialize(result, this);

            return result.ToString();
        }

        /// <summary>
        /// Accepts output from Serialize. A null string throws when the reader is created, and
        /// malformed XML makes XmlSerializer throw InvalidOperationException.
        /// </summary>
        public static StateDeviceProxy Deserialize(string deviceProxyState)
        {
            StringReader s = new StringReader(deviceProxyState);
            XmlSerializer x = new XmlSerializer(typeof(StateDeviceProxy));
            return (StateDeviceProxy)x.Deserialize(s);
        }
    }
}
