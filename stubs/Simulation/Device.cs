// Stand-in for the video SDK: a simulation, not the SDK. The simulated device: its proxy and
// device info.
using System;
using System.Security.Cryptography;
using System.Text;
using Bosch.VideoSDK.Device;
using Bosch.VideoSDK.GCALib;

namespace Bosch.VideoSDK.Simulation
{
    /// <summary>
    /// A connected simulated device with 2 video inputs, 1 audio input, 1 video output, 1 audio
    /// output, 2 alarm inputs, 2 relays, transcoder sessions and a media database.
    /// </summary>
    internal class SimDeviceProxy : DeviceProxy, ITranscoderSessions, _ITranscoderSessionsEvents_Event
    {
        private readonly SimDeviceInfo m_info;
        private int m_defaultTimeout = 5000;
        private ConnectResultEnum m_connectionState = ConnectResultEnum.Connected;
        private AlarmStateEnum m_alarmState = AlarmStateEnum.NoAlarm;
        private readonly Live.VideoInput[] m_videoInputs;
        private readonly Live.AudioInput[] m_audioInputs;
        private readonly Live.VideoOutput[] m_videoOutputs;
        private readonly Live.AudioOutput[] m_audioOutputs;
        private readonly Live.AlarmInput[] m_alarmInputs;
        private readonly Live.Relay[] m_relays;
        private readonly SimMediaDatabase m_mediaDatabase;

        public SimDeviceProxy(string address)
        {
            m_info = new SimDeviceInfo(address);
            string name = m_info.Name;
            m_videoInputs = new Live.VideoInput[] { new SimVideoInput(this, name, 1), new SimVideoInput(this, name, 2) };
            m_audioInputs = new Live.AudioInput[] { new SimAudioInput(this, name, 1) };
            m_videoOutputs = new Live.VideoOutput[] { new SimVideoOutput(1) };
            m_audioOutputs = new Live.AudioOutput[] { new SimAudioOutput(1) };
            m_alarmInputs = new Live.AlarmInput[] { new SimAlarmInput(this, 1), new SimAlarmInput(this, 2) };
            m_relays = new Live.Relay[] { new SimRelay(1), new SimRelay(2) };
            m_mediaDatabase = new SimMediaDatabase(this, name, m_info.IPAddress, 2);
        }

        public DeviceInfo Info
        {
            get { return m_info; }
        }

        public int DefaultTimeout
        {
            get { return m_defaultTimeout; }
            set { m_defaultTimeout = value; }
        }

        public ConnectResultEnum ConnectionState
        {
            get { return m_connectionState; }
        }

        public AlarmStateEnum AlarmState
        {
            get { return m_alarmState; }
        }

        public Live.VideoInput[] VideoInputs
        {
            get { return (Live.VideoInput[])m_videoInputs.Clone(); }
        }

        public Live.AudioInput[] AudioInputs
        {
            get { return (Live.AudioInput[])m_audioInputs.Clone(); }
        }

        public Live.VideoOutput[] VideoOutputs
        {
            get { return (Live.VideoOutput[])m_videoOutputs.Clone(); }
        }

        public Live.AudioOutput[] AudioOutputs
        {
            get { return (Live.AudioOutput[])m_audioOutputs.Clone(); }
        }

        public Live.AlarmInput[] AlarmInputs
        {
            get { return (Live.AlarmInput[])m_alarmInputs.Clone(); }
        }

        public Live.Relay[] Relays
        {
            get { return (Live.Relay[])m_relays.Clone(); }
        }

        public MediaDatabase.MediaDatabase MediaDatabase
        {
            get { return m_mediaDatabase; }
        }

        // Transcoder sessions: a fixed number, all available.
        public int Total
        {
            get { return 2; }
        }

        public int Available
        {
            get { return 2; }
        }

        // The simulated configuration and transcoder sessions never change.
        public event DeviceProxyConfigurationChangedHandler ConfigurationChanged { add { } remove { } }
        public event TranscoderSessionsAvailabilityChangedHandler AvailabilityChanged { add { } remove { } }

        public event DeviceProxyDeviceEventReceivedHandler DeviceEventReceived;
        public event DeviceProxyConnectionStateChangedHandler ConnectionStateChanged;
        public event DeviceProxyAlarmStateChangedHandler AlarmStateChanged;

        public void AcknowledgeAlarm()
        {
            if (m_alarmState == AlarmStateEnum.AlarmActive)
            {
                SetAlarmState(AlarmStateEnum.AlarmAcknowledged);
            }
        }

        public void Disconnect()
        {
            if (m_connectionState == ConnectResultEnum.Connected)
            {
                m_connectionState = ConnectResultEnum.ConnectDisconnected;
                DeviceProxyConnectionStateChangedHandler handler = ConnectionStateChanged;
                if (handler != null)
                {
                    handler(this, m_connectionState);
                }
            }
        }

        /// <summary>Called by an alarm input whose state changed.</summary>
        internal void OnAlarmInputChanged(SimAlarmInput alarmInput, bool state)
        {
            DeviceProxyDeviceEventReceivedHandler handler = DeviceEventReceived;
            if (handler != null)
            {
                handler(this, new SimDeviceEvent(DeviceEventTypeEnum.DeviceEventAlarmInput, state, alarmInput.Index, alarmInput.Name));
            }
            if (state && m_alarmState != AlarmStateEnum.AlarmActive)
            {
                SetAlarmState(AlarmStateEnum.AlarmActive);
            }
        }

        private void SetAlarmState(AlarmStateEnum alarmState)
        {
            m_alarmState = alarmState;
            DeviceProxyAlarmStateChangedHandler handler = AlarmStateChanged;
            if (handler != null)
            {
                handler(this, alarmState);
            }
        }
    }

    /// <summary>An event the simulated device reports.</summary>
    internal class SimDeviceEvent : IEvent
    {
        private readonly DeviceEventTypeEnum m_type;
        private readonly bool m_state;
        private readonly int m_nValue;
        private readonly string m_strValue;

        public SimDeviceEvent(DeviceEventTypeEnum type, bool state, int nValue, string strValue)
        {
            m_type = type;
            m_state = state;
            m_nValue = nValue;
            m_strValue = strValue;
        }

        public bool Alarm
        {
            get { return m_state; }
        }

        public int NValue
        {
            get { return m_nValue; }
        }

        public bool State
        {
            get { return m_state; }
        }

        public string StrValue
        {
            get { return m_strValue; }
        }

        public DeviceEventTypeEnum Type
        {
            get { return m_type; }
        }
    }

    /// <summary>The device info of the simulated device at an address; all values are fixed.</summary>
    internal class SimDeviceInfo : DeviceInfo, IDeviceInfo2, IDeviceInfo3, IDeviceInfo4, IDeviceInfo5, IDeviceInfo6
    {
        private readonly string m_address;
        private readonly string m_ipAddress;
        private readonly SimCertificates m_certificates;

        public SimDeviceInfo(string address)
        {
            m_address = address;
            // Only the name localhost is turned into an address here. Any other host name comes
            // back as given, with no lookup, while the SDK reports the address of the device it is
            // connected to.
            m_ipAddress = string.Equals(address, "localhost", StringComparison.OrdinalIgnoreCase) ? "127.0.0.1" : address;
            m_certificates = new SimCertificates(new SimCertificate(m_ipAddress));
        }

        public bool Audio
        {
            get { return true; }
        }

        public string Description
        {
            get { return "Simulated camera (video SDK stand-in)"; }
        }

        public string IPAddress
        {
            get { return m_ipAddress; }
        }

        public string MacAddress
        {
            get
            {
                // The MAC address is built from the first four bytes of the address-derived ID. So
                // it changes with the spelling of the address and has no link to any hardware,
                // unlike the SDK, which reports the device's own MAC address.
                byte[] id = ID.ToByteArray();
                return string.Format("02-00-{0:X2}-{1:X2}-{2:X2}-{3:X2}", id[0], id[1], id[2], id[3]);
            }
        }

        public string Name
        {
            get { return "Simulated Camera " + m_address; }
        }

        public string ProgID
        {
            get { return "VideoSDK.StandIn.SimulatedCamera"; }
        }

        public DeviceSubtypeEnum SubType
        {
            get { return DeviceSubtypeEnum.DeviceSubtypeFixedCamera; }
        }

        public DeviceTypeEnum Type
        {
            get { return DeviceTypeEnum.DeviceTypeCamera; }
        }

        public string URL
        {
            get { return m_address; }
        }

        public string[] AllURLs
        {
            get { return new string[] { m_address }; }
        }

        /// <summary>Derived from the address, so it is the same on every run.</summary>
        public Guid ID
        {
            get
            {
                using (MD5 md5 = MD5.Create())
                {
                    return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(m_address)));
                }
            }
        }

        public bool IPCamera
        {
            get { return true; }
        }

        public bool PTZ
        {
            get { return false; }
        }

        public Certificates Certificates
        {
            get { return m_certificates; }
        }

        public string SoftwareVersion
        {
            get { return "1.0.0 (simulated)"; }
        }

        public int VariantID
        {
            get { return 0; }
        }

        public string NetworkScanResponseDetails
        {
            get { return "Simulated device at " + m_address; }
        }
    }

    /// <summary>A certificate collection indexed from 1.</summary>
    internal class SimCertificates : Certificates
    {
        private readonly Certificate[] m_certificates;

        public SimCertificates(params Certificate[] certificates)
        {
            m_certificates = certificates;
        }

        public int Count
        {
            get { return m_certificates.Length; }
        }

        public Certificate this[int index]
        {
            get
            {
                if (index < 1 || index > m_certificates.Length)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return m_certificates[index - 1];
            }
        }
    }

    /// <summary>The device's certificate; fixed values.</summary>
    internal class SimCertificate : Certificate
    {
        private readonly string m_address;

        public SimCertificate(string address)
        {
            m_address = address;
        }

        public string Subject
        {
            get { return "CN=" + m_address + ", O=Simulated Camera"; }
        }

        public string Issuer
        {
            get { return "CN=Simulated Camera CA"; }
        }

        public string SerialNumber
        {
            get { return "01"; }
        }

        public DateTime ValidFrom
        {
            get { return new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc); }
        }

        public DateTime ValidTo
        {
            get { return new DateTime(2040, 1, 1, 0, 0, 0, DateTimeKind.Utc); }
        }
    }
}
