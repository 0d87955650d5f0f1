// Stand-in for the video SDK: a simulation, not the SDK. The simulated device's live parts:
// video and audio inputs and outputs, alarm inputs and relays.
using System;
using Bosch.VideoSDK.Device;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.Live;

namespace Bosch.VideoSDK.Simulation
{
    /// <summary>A camera input with a signal, a main stream, created streams and a camera controller.</summary>
    internal class SimVideoInput : VideoInput, CameraController
    {
        private readonly SimDeviceProxy m_device;
        private readonly string m_name;
        private readonly string m_description;
        private readonly SimDataStream m_stream;
        private readonly AuxCommand[] m_auxCommands;
        private readonly NameValuePair[] m_parameters;
        private int m_createdStreams;
        private int m_brightness = 50;
        private int m_contrast = 50;

        public SimVideoInput(SimDeviceProxy device, string deviceName, int index)
        {
            m_device = device;
            m_name = "Video Input " + index;
            m_description = deviceName + " > " + m_name;
            m_stream = new SimDataStream(MediaTypeEnum.MT_VIDEO, m_description, device, null);
            m_auxCommands = new AuxCommand[] { new SimAuxCommand(1, "Aux command 1 (simulated)"), new SimAuxCommand(2, "Aux command 2 (simulated)") };
            m_parameters = new NameValuePair[] { new SimNameValuePair("Sharpness", "5"), new SimNameValuePair("Saturation", "5") };
        }

        public string Name
        {
            get { return m_name; }
        }

        public DataStream Stream
        {
            get { return m_stream; }
        }

        public DataStream CreateStream()
        {
            m_createdStreams++;
            return new SimDataStream(MediaTypeEnum.MT_VIDEO, m_description + " (created stream " + m_createdStreams + ")", m_device, null);
        }

        public VideoInputStateEnum State
        {
            get { return VideoInputStateEnum.SignalPresent; }
        }

        public bool SignalState
        {
            get { return true; }
        }

        public bool MotionState
        {
            get { return false; }
        }

        public bool AlarmState
        {
            get { return false; }
        }

        public int Brightness
        {
            get { return m_brightness; }
            set { m_brightness = value; }
        }

        public int Contrast
        {
            get { return m_contrast; }
            set { m_contrast = value; }
        }

        public int MotionDetectorsState
        {
            get { return 0; }
        }

        public int MotionDetectorsConfigId
        {
            get { return 1; }
        }

        public string RecordingState
        {
            get { return "Recording"; }
        }

        public CameraController CameraController
        {
            get { return this; }
        }

        public AuxCommand[] AuxCommands
        {
            get { return (AuxCommand[])m_auxCommands.Clone(); }
        }

        public NameValuePair[] Parameters
        {
            get { return (NameValuePair[])m_parameters.Clone(); }
        }
    }

    internal class SimAuxCommand : AuxCommand
    {
        private readonly int m_code;
        private readonly string m_description;

        public SimAuxCommand(int code, string description)
        {
            m_code = code;
            m_description = description;
        }

        public int Code
        {
            get { return m_code; }
        }

        public string Description
        {
            get { return m_description; }
        }

        // The simulated device has nothing to switch.
        public void Activate(bool activate)
        {
        }
    }

    internal class SimNameValuePair : NameValuePair
    {
        private readonly string m_name;
        private string m_value;

        public SimNameValuePair(string name, string value)
        {
            m_name = name;
            m_value = value;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }

    internal class SimAudioInput : AudioInput
    {
        private readonly string m_name;
        private readonly SimDataStream m_stream;

        public SimAudioInput(SimDeviceProxy device, string deviceName, int index)
        {
            m_name = "Audio Input " + index;
            m_stream = new SimDataStream(MediaTypeEnum.MT_AUDIO, deviceName + " > " + m_name, device, null);
        }

        public string Name
        {
            get { return m_name; }
        }

        public DataStream Stream
        {
            get { return m_stream; }
        }
    }

    /// <summary>A decoder output with 4 channels and layouts of 1 and 4 cameos; a layout change resets the cameo mappings.</summary>
    internal class SimVideoOutput : VideoOutput, DisplayConfiguration
    {
        private const int Channels = 4;
        private readonly string m_name;
        private readonly DisplayLayout[] m_layouts = { new SimDisplayLayout(1, 1, "Full screen"), new SimDisplayLayout(4, 4, "Quad") };
        private DisplayLayout m_layout;
        private readonly short[] m_cameoMapping = new short[Channels];

        public SimVideoOutput(int index)
        {
            m_name = "Video Output " + index;
            Layout = m_layouts[1];
        }

        public string Name
        {
            get { return m_name; }
        }

        public DisplayConfiguration DisplayConfiguration
        {
            get { return this; }
        }

        public DisplayLayout[] SupportedLayouts
        {
            get { return (DisplayLayout[])m_layouts.Clone(); }
        }

        public int ChannelCount
        {
            get { return Channels; }
        }

        /// <summary>
        /// The data stream is ignored and only the channel number is checked, so nothing is decoded
        /// or shown, unlike a real decoder output.
        /// </summary>
        public void SetStream(int channel, DataStream dataStream)
        {
            CheckIndex(channel);
        }

        public DisplayLayout Layout
        {
            get { return m_layout; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // A layout change puts back the default mappings: cameo n shows input n.
                if (value != m_layout)
                {
                    for (int i = 0; i < Channels; i++)
                    {
                        m_cameoMapping[i] = (short)(i + 1);
                    }
                }
                m_layout = value;
            }
        }

        public short get_CameoMapping(short cameoIndex)
        {
            CheckIndex(cameoIndex);
            return m_cameoMapping[cameoIndex - 1];
        }

        public void set_CameoMapping(short cameoIndex, short sourceIndex)
        {
            CheckIndex(cameoIndex);
            m_cameoMapping[cameoIndex - 1] = sourceIndex;
        }

        private static void CheckIndex(int index)
        {
            if (index < 1 || index > Channels)
            {
                throw new ArgumentOutOfRangeException("index", index, "Valid from 1 to " + Channels);
            }
        }
    }

    internal class SimDisplayLayout : DisplayLayout
    {
        private readonly int m_layoutID;
        private readonly int m_cameoCount;
        private readonly string m_description;

        public SimDisplayLayout(int layoutID, int cameoCount, string description)
        {
            m_layoutID = layoutID;
            m_cameoCount = cameoCount;
            m_description = description;
        }

        public int CameoCount
        {
            get { return m_cameoCount; }
        }

        public string Description
        {
            get { return m_description; }
        }

        public int LayoutID
        {
            get { return m_layoutID; }
        }
    }

    /// <summary>An audio output; setting a stream connects it, null disconnects it.</summary>
    internal class SimAudioOutput : AudioOutput, IAudioOutput, IAudioOutput2
    {
        private readonly string m_name;
        private DataStream m_stream;
        private ConnectResultEnum m_connectionState = ConnectResultEnum.NotConnected;

        public SimAudioOutput(int index)
        {
            m_name = "Audio Output " + index;
        }

        public string Name
        {
            get { return m_name; }
        }

        public ConnectResultEnum ConnectionState
        {
            get { return m_connectionState; }
        }

        public event AudioOutputConnectionStateChangedHandler ConnectionStateChanged;

        /// <summary>
        /// No audio is played. Only the stored stream and the connection state change, and the
        /// handler fires on every call, even when the state stays the same.
        /// </summary>
        public void SetStream(DataStream dataStream)
        {
            m_stream = dataStream;
            m_connectionState = (m_stream != null) ? ConnectResultEnum.Connected : ConnectResultEnum.NotConnected;
            AudioOutputConnectionStateChangedHandler handler = ConnectionStateChanged;
            if (handler != null)
            {
                handler(m_connectionState);
            }
        }
    }

    /// <summary>A controllable alarm input; an active state raises the device's alarm.</summary>
    internal class SimAlarmInput : AlarmInput
    {
        private readonly SimDeviceProxy m_device;
        private readonly int m_index;
        private bool m_state;

        public SimAlarmInput(SimDeviceProxy device, int index)
        {
            m_device = device;
            m_index = index;
        }

        public int Index
        {
            get { return m_index; }
        }

        public string Name
        {
            get { return "Alarm Input " + m_index; }
        }

        public bool IsControllable
        {
            get { return true; }
        }

        public event AlarmInputStateChangedHandler StateChanged;

        public bool GetState()
        {
            return m_state;
        }

        public void SetState(bool state)
        {
            if (state == m_state)
            {
                return;
            }
            m_state = state;
            AlarmInputStateChangedHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, state);
            }
            m_device.OnAlarmInputChanged(this, state);
        }
    }

    internal class SimRelay : Relay
    {
        private readonly int m_index;
        private bool m_state;

        public SimRelay(int index)
        {
            m_index = index;
        }

        public string Name
        {
            get { return "Relay " + m_index; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public event RelayStateChangedHandler StateChanged;

        public bool GetState()
        {
            return m_state;
        }

        public void SetState(bool state)
        {
            if (state == m_state)
            {
                return;
            }
            m_state = state;
            RelayStateChangedHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, state);
            }
        }
    }
}
