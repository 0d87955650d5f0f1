// Stand-in for the video SDK: a simulation, not the SDK. A simulated live or recorded media
// stream; its items come from a StreamItemProviderClass.
using System;
using Bosch.VideoSDK.Device;
using Bosch.VideoSDK.GCALib;

namespace Bosch.VideoSDK.Simulation
{
    /// <summary>
    /// A video or audio stream. Live streams have no playback controller; recorded ones (from a
    /// media session) are bound to the controller of their session. Setters only store.
    /// </summary>
    internal class SimDataStream : DataStream, IDataStream2
    {
        private readonly MediaTypeEnum m_mediaType;
        private readonly SimDeviceProxy m_device;
        private readonly MediaDatabase.PlaybackController m_playbackController;
        private string m_description;
        private StreamingProtocolEnum m_protocol = StreamingProtocolEnum.ProtocolDefault;
        private int m_encoder = 1;
        private CodingEnum m_coding;
        private int m_keyFrameMode;
        private bool m_multicast;
        private int m_volume = 100;

        /// <param name="device">The device the stream belongs to; null for an audio source stream.</param>
        /// <param name="playbackController">The media session's controller; null for a live stream.</param>
        public SimDataStream(MediaTypeEnum mediaType, string description, SimDeviceProxy device, MediaDatabase.PlaybackController playbackController)
        {
            m_mediaType = mediaType;
            m_description = description;
            m_device = device;
            m_playbackController = playbackController;
            m_coding = (mediaType == MediaTypeEnum.MT_VIDEO) ? CodingEnum.CodingH264 : CodingEnum.CodingAudioG711;
        }

        /// <summary>The controller this recorded stream was bound to, or null for a live stream.</summary>
        public MediaDatabase.PlaybackController PlaybackController
        {
            get { return m_playbackController; }
        }

        public StreamingProtocolEnum Protocol
        {
            get { return m_protocol; }
            set { m_protocol = value; }
        }

        public int Encoder
        {
            get { return m_encoder; }
            set { m_encoder = value; }
        }

        public CodingEnum Coding
        {
            get { return m_coding; }
            set { m_coding = value; }
        }

        public int KeyFrameMode
        {
            get { return m_keyFrameMode; }
            set { m_keyFrameMode = value; }
        }

        public bool Multicast
        {
            get { return m_multicast; }
            set { m_multicast = value; }
        }

        public int Volume
        {
            get { return m_volume; }
            set
            {
                if (value == m_volume)
                {
                    return;
                }
                m_volume = value;
                DataStreamVolumeChangedHandler handler = VolumeChanged;
                if (handler != null)
                {
                    handler(this, value);
                }
            }
        }

        public MediaTypeEnum MediaType
        {
            get { return m_mediaType; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        /// <summary>Connected while the device is connected (always for an audio source stream).</summary>
        public ConnectResultEnum ConnectionState
        {
            get { return (m_device == null) ? ConnectResultEnum.Connected : m_device.ConnectionState; }
        }

        public event DataStreamVolumeChangedHandler VolumeChanged;

        // The simulated streams never lose their connection by themselves.
        public event DataStreamDisconnectedHandler Disconnected { add { } remove { } }
        public event DataStreamConnectionStateChangedHandler ConnectionStateChanged { add { } remove { } }
    }
}
