// Stand-in for the video SDK (not the SDK itself): the Device namespace's types that the
// program calls, written from the program's callers. The simulation is in ../Simulation.
using System;

namespace Bosch.VideoSDK.Device
{
    public enum ConnectResultEnum
    {
        NotConnected = 0,
        Connected = 1,
        ConnectFailed = 2,
        ConnectionTerminated = 3,
        ConnectDisconnected = 4
    }

    public enum DeviceTypeEnum : uint
    {
        DeviceTypeUnknown = 0,
        DeviceTypeCamera = 0x10,
        DeviceTypeEncoder = 0x20,
        DeviceTypeDecoder = 0x40,
        DeviceTypeRecorder = 0x80
    }

    public enum DeviceSubtypeEnum
    {
        DeviceSubtypeNone = 0,
        DeviceSubtypeFixedCamera = 1,
        DeviceSubtypeDomeCamera = 2
    }

    public interface DeviceInfo
    {
        bool Audio { get; }
        string Description { get; }
        string IPAddress { get; }
        string MacAddress { get; }
        string Name { get; }
        string ProgID { get; }
        DeviceSubtypeEnum SubType { get; }
        DeviceTypeEnum Type { get; }
        string URL { get; }
    }

    public delegate void DeviceProxyConfigurationChangedHandler(object eventSource, GCALib.ConfigurationActionEnum action);
    public delegate void DeviceProxyDeviceEventReceivedHandler(object eventSource, GCALib.IEvent deviceEvent);
    public delegate void DeviceProxyConnectionStateChangedHandler(object eventSource, ConnectResultEnum state);
    public delegate void DeviceProxyAlarmStateChangedHandler(object eventSource, GCALib.AlarmStateEnum alarmState);

    /// <summary>
    /// A connected device with its inputs, outputs, alarm inputs, relays and media database.
    /// The part arrays are in the device's order; MediaDatabase is null for a device without one.
    /// </summary>
    public interface DeviceProxy
    {
        DeviceInfo Info { get; }
        int DefaultTimeout { get; set; }
        ConnectResultEnum ConnectionState { get; }
        GCALib.AlarmStateEnum AlarmState { get; }
        void AcknowledgeAlarm();

        Live.VideoInput[] VideoInputs { get; }
        Live.AudioInput[] AudioInputs { get; }
        Live.VideoOutput[] VideoOutputs { get; }
        Live.AudioOutput[] AudioOutputs { get; }
        Live.AlarmInput[] AlarmInputs { get; }
        Live.Relay[] Relays { get; }
        MediaDatabase.MediaDatabase MediaDatabase { get; }

        /// <summary>Ends the connection; raises ConnectionStateChanged.</summary>
        void Disconnect();

        event DeviceProxyConfigurationChangedHandler ConfigurationChanged;
        event DeviceProxyDeviceEventReceivedHandler DeviceEventReceived;
        event DeviceProxyConnectionStateChangedHandler ConnectionStateChanged;
        event DeviceProxyAlarmStateChangedHandler AlarmStateChanged;
    }

    public delegate void DeviceConnectorConnectResultHandler(ConnectResultEnum result, string url, DeviceProxy deviceProxy);

    /// <summary>
    /// Connects to a device by URL ("[protocol://][user[:password]@]address"). Connect returns
    /// the result and, on success, the proxy; ConnectAsync reports the same through ConnectResult,
    /// raised on another thread.
    /// </summary>
    public interface DeviceConnector
    {
        int DefaultTimeout { get; set; }
        bool EnablePing { get; set; }
        ConnectResultEnum Connect(string url, string progID, out DeviceProxy deviceProxy);
        void ConnectAsync(string url, string progID);
        event DeviceConnectorConnectResultHandler ConnectResult;
    }

    /// <summary>
    /// Scans the network for devices and reports their device info.
    /// </summary>
    public interface DeviceFinder
    {
        DeviceInfo[] Scan();
    }
}
