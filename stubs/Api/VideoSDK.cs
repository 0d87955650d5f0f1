// Stand-in for the video SDK (not the SDK itself): the root namespace's types that the program
// calls, written from the program's callers. The simulation behind them is in ../Simulation.
using System;

namespace Bosch.VideoSDK
{
    public enum CodingEnum
    {
        CodingUnknown = 0,
        CodingH264 = 1,
        CodingJpeg = 2,
        CodingAudioG711 = 3,
        CodingAudioL16 = 4
    }

    public enum StreamingProtocolEnum
    {
        ProtocolDefault = 0,
        ProtocolUdp = 1,
        ProtocolTcp = 2
    }

    public enum MediaTypeEnum
    {
        MT_UNKNOWN = 0,
        MT_VIDEO = 1,
        MT_AUDIO = 2,
        MT_METADATA = 3
    }

    public enum VideoSdkHresultEnum
    {
        VSDK_S_OK = 0,
        VSDK_E_FAIL = 1,
        VSDK_E_ABORT = 2
    }

    public delegate void DataStreamVolumeChangedHandler(DataStream dataStream, int volume);
    public delegate void DataStreamDisconnectedHandler(DataStream dataStream);
    public delegate void DataStreamConnectionStateChangedHandler(DataStream dataStream, Device.ConnectResultEnum state);

    /// <summary>
    /// A live or recorded media stream. Live streams belong to a video or audio input or an audio
    /// source; recorded ones to a media session.
    /// </summary>
    public interface DataStream
    {
        StreamingProtocolEnum Protocol { get; set; }
        int Encoder { get; set; }
        CodingEnum Coding { get; set; }
        int KeyFrameMode { get; set; }
        bool Multicast { get; set; }
        int Volume { get; set; }
        MediaTypeEnum MediaType { get; }
        /// <summary>Name of what the stream shows, for the cameo control.</summary>
        string Description { get; }

        event DataStreamVolumeChangedHandler VolumeChanged;
        event DataStreamDisconnectedHandler Disconnected;
        event DataStreamConnectionStateChangedHandler ConnectionStateChanged;
    }

    /// <summary>
    /// A point in time as the SDK passes it.
    /// </summary>
    public class Time64
    {
        private DateTime m_utc;

        public DateTime UTC
        {
            get { return m_utc; }
            set { m_utc = value; }
        }
    }
}
