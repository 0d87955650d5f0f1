// Stand-in for the video SDK (not the SDK itself): the GCALib namespace's types that the
// program calls, written from the program's callers. The simulation is in ../Simulation.
using System;

namespace Bosch.VideoSDK.GCALib
{
    public enum AlarmStateEnum
    {
        NotInitialized = 0,
        NoAlarm = 1,
        AlarmActive = 2,
        AlarmAcknowledged = 3
    }

    public enum VideoInputStateEnum
    {
        NotInitialized = 0,
        SignalPresent = 1,
        SignalLost = 2
    }

    public enum ConfigurationActionEnum
    {
        ConfigurationChanged = 0,
        ConfigurationAdded = 1,
        ConfigurationRemoved = 2
    }

    public enum DeviceEventTypeEnum
    {
        DeviceEventAlarmInput = 0,
        DeviceEventRelay = 1,
        DeviceEventMotion = 2
    }

    /// <summary>
    /// VCA configuration states in the order they are walked; 999 is a raw value the program
    /// also tests.
    /// </summary>
    public enum VcaConfigStates
    {
        VCS_UNINITIALIZED = 0,
        VCS_OFFLINE = 1,
        VCS_ATTACHING = 2,
        VCS_ATTACHED = 3,
        VCS_READY = 4
    }

    public interface IAudioInput
    {
        string Name { get; }
        Bosch.VideoSDK.DataStream Stream { get; }
    }

    public interface IAudioOutput
    {
        string Name { get; }
        void SetStream(Bosch.VideoSDK.DataStream dataStream);
    }

    public interface IAudioOutput2
    {
        Device.ConnectResultEnum ConnectionState { get; }
    }

    public delegate void AudioOutputConnectionStateChangedHandler(Device.ConnectResultEnum state);

    public interface _IAudioOutputEvents_Event
    {
        event AudioOutputConnectionStateChangedHandler ConnectionStateChanged;
    }

    public interface IDataStream2
    {
        Device.ConnectResultEnum ConnectionState { get; }
    }

    public interface Certificate
    {
        string Subject { get; }
        string Issuer { get; }
        string SerialNumber { get; }
        DateTime ValidFrom { get; }
        DateTime ValidTo { get; }
    }

    /// <summary>A certificate collection, indexed from 1 to Count.</summary>
    public interface Certificates
    {
        int Count { get; }
        Certificate this[int index] { get; }
    }

    public interface IDeviceInfo2
    {
        string[] AllURLs { get; }
        Guid ID { get; }
        bool IPCamera { get; }
        bool PTZ { get; }
    }

    public interface IDeviceInfo3
    {
        Certificates Certificates { get; }
    }

    public interface IDeviceInfo4
    {
        string SoftwareVersion { get; }
    }

    public interface IDeviceInfo5
    {
        int VariantID { get; }
    }

    public interface IDeviceInfo6
    {
        string NetworkScanResponseDetails { get; }
    }

    public interface TranscoderSessions
    {
        int Total { get; }
        int Available { get; }
    }

    public interface ITranscoderSessions
    {
        int Total { get; }
        int Available { get; }
    }

    public delegate void TranscoderSessionsAvailabilityChangedHandler(TranscoderSessions sessions);

    public interface _ITranscoderSessionsEvents_Event
    {
        event TranscoderSessionsAvailabilityChangedHandler AvailabilityChanged;
    }

    public interface IEvent
    {
        bool Alarm { get; }
        int NValue { get; }
        bool State { get; }
        string StrValue { get; }
        DeviceEventTypeEnum Type { get; }
    }

    public interface ISecurityProperties
    {
        int SecurityProperties { get; set; }
    }

    public interface VcaConfigData
    {
        byte[] Buffer { get; }
        int BufferSize { get; }
        byte[] FirstTag { get; }
        uint ID { get; }
    }

    public interface IVcaConfigSearchResult
    {
        VcaConfigData Configuration { get; }
        Bosch.VideoSDK.Time64 ConfigStartTime { get; }
        Bosch.VideoSDK.Time64 ConfigEndTime { get; }
    }

    public delegate void VcaConfigStateChangedHandler(VcaConfig eventSource, VcaConfigStates state);

    /// <summary>
    /// The VCA configuration of a cameo. Initialize goes UNINITIALIZED to OFFLINE; AttachPlugin
    /// with an ID goes ATTACHING then ATTACHED, with 0 back to OFFLINE; DownloadConfiguration
    /// goes READY; Uninitialize goes back to UNINITIALIZED. Each step raises StateChanged.
    /// </summary>
    public interface VcaConfig
    {
        void AttachPlugin(uint viProcID, int flags, int mode, string language);
        VcaConfigData Configuration { get; set; }
        int DisplayMode { get; set; }
        void DownloadConfiguration();
        void UploadConfiguration();
        void Initialize();
        void Uninitialize();
        VcaConfigStates State { get; }
        uint ViprocId { get; }
        event VcaConfigStateChangedHandler StateChanged;
    }
}
