/*
 * Wraps a Video SDK DeviceProxy and owns wrapper objects for its video and audio inputs and
 * outputs, alarm inputs, relays, device info and media database. The list-held children each get a
 * 1-based index. The public Init stores creation settings, subscribes to every child's
 * EventReceivedEvent and keeps those children in m_eventReceivers, so the same set can be
 * unsubscribed later. Device-level events, child events and media database end-time events all
 * come out as this object's own EventReceivedEvent and EndTimeReachedEvent. SetState pushes a
 * StateDeviceProxy down to the proxy and its children by position, and GetProperties fills one
 * back, growing its arrays as needed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Bosch.VideoSDK.BVIPLib;
using Bosch.VideoSDK.Device;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.Live;



namespace CompleteCSharpSample
{
    public partial class VsdkDeviceProxy : IVsdkEventReceiver
    {
        /// <summary>
        /// Raised with the object whose state changed: a child wrapper when a child reports, or
        /// this proxy for its own configuration, device, connection, alarm and transcoder events.
        /// </summary>
        public event EventReceivedDelegate EventReceivedEvent;
        /// <summary>
        /// Re-raises the media database's end-time notification with the same sender; the handler
        /// is attached in InitMediaDatabase and removed in CleanupBeforeDisconnect.
        /// </summary>
        public event VsdkDataStream.EndTimeReachedEventDelegate EndTimeReachedEvent;

        /// <summary>
        /// Child wrapper lists: list position i pairs with entry i of the matching StateDeviceProxy
        /// array in SetStateExt and GetPropertiesExt, and each child's index is its position plus
        /// one.
        /// </summary>
        public List<VsdkVideoInput> VideoInputs = new List<VsdkVideoInput>();
        public List<VsdkAudioInput> AudioInputs = new List<VsdkAudioInput>();
        public List<VsdkVideoOutput> VideoOutputs = new List<VsdkVideoOutput>();
        public List<VsdkAudioOutput> AudioOutputs = new List<VsdkAudioOutput>();
        public List<VsdkAlarmInput> AlarmInputs = new List<VsdkAlarmInput>();
        public List<VsdkRelay> Relays = new List<VsdkRelay>();
        public VsdkDeviceInfo DeviceInfo;
        /// <summary>
        /// Null unless InitMediaDatabase has run; every use of it in this class checks for null
        /// first.
        /// </summary>
        public VsdkMediaDatabase MediaDatabase;

        private VsdkPlaybackController m_vsdkPlaybackController;
        /// <summary>
        /// Creation settings saved by the public Init: the stream count goes to each video input,
        /// and the track filter and session counts go to the media database when they are built.
        /// </summary>
        private int m_numCreatedStreamsPerVideoInput;
        private List<int> m_trackIDFilter;
        private int m_numCreatedMediaSessionsPerTrack;
        private int m_numCreatedExportMediaSessionsPerTrack;
        private object m_parent;
        /// <summary>
        /// Last state passed to SetState; SetStateExt reads the child state arrays from it.
        /// </summary>
        private StateDeviceProxy m_state;
        private DeviceProxy m_deviceProxy;
        /// <summary>
        /// Both this and m_transcoderSessionsEvents are null when the wrapped proxy does not
        /// implement the interface, because the constructor fills them with 'as' casts.
        /// </summary>
        private ITranscoderSessions m_transcoderSessions;
        private _ITranscoderSessionsEvents_Event m_transcoderSessionsEvents;
        private List<IVsdkEventReceiver> m_eventReceivers = new List<IVsdkEventReceiver>(); // All event receivers to be monitored (for VsdkDeviceProxy cleanup)
        private string m_deviceProxyName = "";
        /// <summary>
        /// This and m_tryGetTranscoderSessions are cleared after the first E_NOTIMPL or
        /// IgnoreAndFixLater result, so GetProperties stops querying that value; nothing sets them
        /// back to true.
        /// </summary>
        private bool m_tryGetAlarmState = true;
        private bool m_tryGetTranscoderSessions = true;
        /// <summary>
        /// Shared by all instances, so nameless proxies are numbered 1, 2, 3 in the order their
        /// Name is first read.
        /// </summary>
        private static long s_namelessDeviceProxyCount = 0;

        public VsdkDeviceProxy(DeviceProxy deviceProxy)
        {
            m_deviceProxy = deviceProxy;
            m_transcoderSessions = deviceProxy as ITranscoderSessions;
            m_transcoderSessionsEvents = deviceProxy as _ITranscoderSessionsEvents_Event;
        }

        /// <summary>
        /// Resolved lazily and cached. An empty cache is filled from Info.Name, and if that is
        /// still empty a numbered placeholder is stored, so the counter advances only once per
        /// instance. For example, the first two nameless proxies whose Name is read become
        /// "Nameless Device Proxy 1" and "Nameless Device Proxy 2" and keep those names.
        /// </summary>
        public string Name
        {
            get
            {
                if (m_deviceProxyName.Length == 0)
                {
                    m_deviceProxyName = m_deviceProxy.Info.Name;
                }

                if (m_deviceProxyName.Length == 0) // Name property may be empty; use nameless replacement
                {
                    m_deviceProxyName = string.Format("Nameless Device Proxy {0}", ++s_namelessDeviceProxyCount);
                }

                return m_deviceProxyName;
            }
        }

        public string IPAddress
        {
            get
            {
                return m_deviceProxy.Info.IPAddress;
            }
        }

        public object Parent
        {
            get
            {
                return m_parent;
            }
        }

        /// <summary>
        /// The settings are stored before Init() runs because AddVideoInput and InitMediaDatabase
        /// read these fields when they build children.
        /// </summary>
        public void Init(VsdkPlaybackController vsdkPlaybackController, int numCreatedStreamsPerVideoInput, List<int> trackIDFilter, int numCreatedMediaSessionsPerTrack, int numCreatedExportMediaSessionsPerTrack, object parent)
        {
            m_vsdkPlaybackController = vsdkPlaybackController;
            m_numCreatedStreamsPerVideoInput = numCreatedStreamsPerVideoInput;
            m_trackIDFilter = trackIDFilter;
            m_numCreatedMediaSessionsPerTrack = numCreatedMediaSessionsPerTrack;
            m_numCreatedExportMediaSessionsPerTrack = numCreatedExportMediaSessionsPerTrack;
            m_parent = parent;

            Init();

            // Every child is gathered into m_eventReceivers after Init(), so
            // CleanupAfterDisconnect later detaches exactly the objects subscribed here.
            foreach (VsdkVideoInput videoInput in VideoInputs)
            {
                m_eventReceivers.Add(videoInput);
            }

            foreach (VsdkAudioInput audioInput in AudioInputs)
            {
                m_eventReceivers.Add(audioInput);
            }

            foreach (VsdkVideoOutput videoOutput in VideoOutputs)
            {
                m_eventReceivers.Add(videoOutput);
            }

            foreach (VsdkAudioOutput audioOutput in AudioOutputs)
            {
                m_eventReceivers.Add(audioOutput);
            }

            foreach (VsdkAlarmInput alarmInput in AlarmInputs)
            {
                m_eventReceivers.Add(alarmInput);
            }

            foreach (VsdkRelay relay in Relays)
            {
                m_eventReceivers.Add(relay);
            }

            if (MediaDatabase != null)
            {
                m_eventReceivers.Add(MediaDatabase);
            }

            foreach (IVsdkEventReceiver eventReceiver in m_eventReceivers)
            {
                // Each child's events reach EventReceiver_EventReceivedEvent, which re-raises them
                // with the child as the receiver.
                eventReceiver.EventReceivedEvent += EventReceiver_EventReceivedEvent;
            }
        }

        private void InitDeviceInfo(Bosch.VideoSDK.Device.DeviceInfo deviceInfo)
        {
            DeviceInfo = new VsdkDeviceInfo(m_deviceProxy.Info);
        }

        private void AddVideoInput(Bosch.VideoSDK.Live.VideoInput videoInput)
        {
            VsdkVideoInput vsdkVideoInput = new VsdkVideoInput(videoInput);
            // The index is Count + 1 taken before the Add, so indexes are 1-based: the first video
            // input gets 1 and the second gets 2.
            vsdkVideoInput.Init(this, VideoInputs.Count + 1, m_numCreatedStreamsPerVideoInput);
            VideoInputs.Add(vsdkVideoInput);
        }

        private void AddAudioInput(Bosch.VideoSDK.Live.AudioInput audioInput)
        {
            VsdkAudioInput vsdkAudioInput = new VsdkAudioInput(audioInput);
            vsdkAudioInput.Init(this, AudioInputs.Count + 1);
            AudioInputs.Add(vsdkAudioInput);
        }

        private void AddVideoOutput(Bosch.VideoSDK.Live.VideoOutput videoOutput)
        {
            VsdkVideoOutput vsdkVideoOutput = new VsdkVideoOutput(videoOutput);
            vsdkVideoOutput.Init(this, VideoOutputs.Count + 1);
            VideoOutputs.Add(vsdkVideoOutput);
        }

        private void AddAudioOutput(Bosch.VideoSDK.Live.AudioOutput audioOutput)
        {
            VsdkAudioOutput vsdkAudioOutput = new VsdkAudioOutput(audioOutput);
            // Audio outputs, alarm inputs and relays receive the resolved Name string instead of
            // this proxy, so reading Name here may assign the nameless placeholder.
            vsdkAudioOutput.Init(Name, AudioOutputs.Count + 1);
            AudioOutputs.Add(vsdkAudioOutput);
        }

        private void AddAlarmInput(Bosch.VideoSDK.Live.AlarmInput alarmInput)
        {
            VsdkAlarmInput vsdkAlarmInput = new VsdkAlarmInput(alarmInput);
            vsdkAlarmInput.Init(Name, AlarmInputs.Count + 1);
            AlarmInputs.Add(vsdkAlarmInput);
        }

        private void AddRelay(Bosch.VideoSDK.Live.Relay relay)
        {
            VsdkRelay vsdkRelay = new VsdkRelay(relay);
            vsdkRelay.Init(Name, Relays.Count + 1);
            Relays.Add(vsdkRelay);
        }

        private void InitMediaDatabase(Bosch.VideoSDK.MediaDatabase.MediaDatabase mediaDatabase)
        {
            MediaDatabase = new VsdkMediaDatabase(mediaDatabase);
            MediaDatabase.EndTimeReachedEvent += MediaDatabase_EndTimeReachedEvent;
            MediaDatabase.Init(this, m_vsdkPlaybackController, m_trackIDFilter, m_numCreatedMediaSessionsPerTrack, m_numCreatedExportMediaSessionsPerTrack);
        }

        private void MediaDatabase_EndTimeReachedEvent(IStartableNode sender)
        {
            if (EndTimeReachedEvent != null)
            {
                EndTimeReachedEvent(sender);
            }
        }

        /// <summary>
        /// Calls Cleanup on every child in registration order and detaches the end-time handler;
        /// the child EventReceivedEvent subscriptions stay attached until CleanupAfterDisconnect.
        /// </summary>
        private void CleanupBeforeDisconnect()
        {
            foreach (VsdkVideoInput videoInput in VideoInputs)
            {
                videoInput.Cleanup();
            }

            foreach (VsdkAudioInput audioInput in AudioInputs)
            {
                audioInput.Cleanup();
            }

            foreach (VsdkVideoOutput videoOutput in VideoOutputs)
            {
                videoOutput.Cleanup();
            }

            foreach (VsdkAudioOutput audioOutput in AudioOutputs)
            {
                audioOutput.Cleanup();
            }

            foreach (VsdkAlarmInput alarmInput in AlarmInputs)
            {
                alarmInput.Cleanup();
            }

            foreach (VsdkRelay relay in Relays)
            {
                relay.Cleanup();
            }

            if (MediaDatabase != null)
            {
                MediaDatabase.EndTimeReachedEvent -= MediaDatabase_EndTimeReachedEvent;
                MediaDatabase.Cleanup();
            }
        }

        private void CleanupAfterDisconnect()
        {
            // Walks m_eventReceivers rather than the public lists, so it detaches the same objects
            // Init subscribed even if the lists were changed since.
            foreach (IVsdkEventReceiver eventReceiver in m_eventReceivers)
            {
                eventReceiver.EventReceivedEvent -= EventReceiver_EventReceivedEvent;
            }
        }

        /// <summary>
        /// Pairs children with state entries by position. Each state array needs at least as many
        /// entries as the matching list or the indexing fails, and extra state entries are ignored.
        /// </summary>
        private void SetStateExt()
        {
            for (int i = 0; i < VideoInputs.Count; ++i)
            {
                VideoInputs[i].SetState(m_state.VideoInputStates[i]);
            }

            for (int i = 0; i < AudioInputs.Count; ++i)
            {
                AudioInputs[i].SetState(m_state.AudioInputStates[i]);
            }

            for (int i = 0; i < VideoOutputs.Count; ++i)
            {
                VideoOutputs[i].SetState(m_state.VideoOutputStates[i]);
            }

            for (int i = 0; i < AudioOutputs.Count; ++i)
            {
                AudioOutputs[i].SetState(m_state.AudioOutputStates[i]);
            }

            for (int i = 0; i < AlarmInputs.Count; ++i)
            {
                AlarmInputs[i].SetState(m_state.AlarmInputStates[i]);
            }

            for (int i = 0; i < Relays.Count; ++i)
            {
                Relays[i].SetState(m_state.RelayStates[i]);
            }

            if (MediaDatabase != null)
            {
                MediaDatabase.SetState(m_state.MediaDatabaseState);
            }
        }

        private void GetPropertiesExt(StateDeviceProxy state)
        {
            // DeviceInfo is used without a null check, so InitDeviceInfo must have run first.
            DeviceInfo.GetProperties(state.DeviceInfoState);

            for (int i = 0; i < VideoInputs.Count; ++i)
            {
                // Grows the state array one entry at a time. With three video inputs and a state
                // holding one entry, i = 1 and i = 2 each call state.Add before that entry is
                // filled.
                if (i == state.VideoInputStates.Length)
                {
                    state.Add(new StateVideoInput());
                }

                VideoInputs[i].GetProperties(state.VideoInputStates[i]);
            }

            for (int i = 0; i < AudioInputs.Count; ++i)
            {
                if (i == state.AudioInputStates.Length)
                {
                    state.Add(new StateAudioInput());
                }

                AudioInputs[i].GetProperties(state.AudioInputStates[i]);
            }

            for (int i = 0; i < VideoOutputs.Count; ++i)
            {
                if (i == state.VideoOutputStates.Length)
                {
                    state.Add(new StateVideoOutput());
                }

                VideoOutputs[i].GetProperties(state.VideoOutputStates[i]);
            }

            for (int i = 0; i < AudioOutputs.Count; ++i)
            {
                if (i == state.AudioOutputStates.Length)
                {
                    state.Add(new StateAudioOutput());
                }

                AudioOutputs[i].GetProperties(state.AudioOutputStates[i]);
            }

            for (int i = 0; i < AlarmInputs.Count; ++i)
            {
                if (i == state.AlarmInputStates.Length)
                {
                    state.Add(new StateAlarmInput());
                }

                AlarmInputs[i].GetProperties(state.AlarmInputStates[i]);
            }

            for (int i = 0; i < Relays.Count; ++i)
            {
                if (i == state.RelayStates.Length)
                {
                    state.Add(new StateRelay());
                }

                Relays[i].GetProperties(state.RelayStates[i]);
            }

            if (MediaDatabase != null)
            {
                MediaDatabase.GetProperties(state.MediaDatabaseState);
            }
        }
        /// <summary>
        /// Forwards a child's event, passing that child as the receiver argument.
        /// </summary>
        private void EventReceiver_EventReceivedEvent(object receiver)
        {
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(receiver);
            }
        }

        /// <summary>
        /// Each Handle method logs its event with the proxy name and then raises EventReceivedEvent
        /// with this proxy as the receiver.
        /// </summary>
        private void HandleConfigurationChanged(ConfigurationActionEnum action)
        {
            Common.Log("{0}: Device proxy configuration changed event received: {1}", Name, action.ToString());

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        private void HandleDeviceEventReceived(IEvent deviceEvent)
        {
            Common.Log("{0}: Device proxy device event received: Alarm {1}, NValue {2}, State {3}, StrValue {4}, Type {5}",
                Name, deviceEvent.Alarm, deviceEvent.NValue, deviceEvent.State, deviceEvent.StrValue, deviceEvent.Type.ToString());

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        private void HandleConnectionStateChanged(ConnectResultEnum state)
        {
            Common.Log("{0}: Device proxy connection state changed event received: {1}", Name, state.ToString());

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        private void HandleAlarmStateChanged(AlarmStateEnum alarmState)
        {
            Common.Log("{0}: Device proxy alarm state changed event received: {1}", Name, alarmState.ToString());

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        private void HandleTranscoderSessionsAvailabilityChanged(TranscoderSessions sessions)
        {
            Common.Log("{0}: Transcoder sessions availability changed event received: Total {1}, available {2}",
                Name, sessions.Total, sessions.Available);

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        public void SetState(StateDeviceProxy state)
        {
            // Stored before SetStateExt runs, because SetStateExt reads the child states from it.
            m_state = state;

            // A timeout of zero or less leaves the proxy's current default timeout untouched.
            if (state.DefaultTimeoutMs > 0)
            {
                try
                {
                    m_deviceProxy.DefaultTimeout = state.DefaultTimeoutMs;
                }
                catch (System.Exception e)
                {
                    // Only IgnoreAndFixLater lets execution continue on to the child states; any
                    // other result calls Common.Abort.
                    if (Common.CheckException(e, "{0}: Failed to set device proxy default timeout", Name) != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }
            }

            SetStateExt();
        }

        public void GetProperties(StateDeviceProxy state)
        {
            try
            {
                // Connection state is read on every call; unlike alarm state and transcoder
                // counts, it has no give-up flag.
                state.ConnectionState = m_deviceProxy.ConnectionState;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get device proxy connection state", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            if (m_tryGetAlarmState)
            {
                try
                {
                    state.AlarmState = m_deviceProxy.AlarmState;
                }
                catch (System.Exception e)
                {
                    HRESULT hResult = Common.CheckException(e, "{0}: Failed to get device proxy alarm state", Name);

                    // An unimplemented alarm state is remembered, so later calls skip it and
                    // state.AlarmState keeps whatever value it held.
                    if (hResult == HRESULT.E_NOTIMPL || hResult == HRESULT.IgnoreAndFixLater)
                    {
                        m_tryGetAlarmState = false;
                    }
                    else
                    {
                        Common.Abort();
                    }
                }
            }

            if (m_transcoderSessions != null && m_tryGetTranscoderSessions)
            {
                try
                {
                    // Total is assigned before Available is read, so if reading Available throws,
                    // Total is already updated while Available keeps its old value.
                    state.TotalNumberOfTranscoderSessions = m_transcoderSessions.Total;
                    state.AvailableNumberOfTranscoderSessions = m_transcoderSessions.Available;
                }
                catch (System.Exception e)
                {
                    HRESULT hResult = Common.CheckException(e, "{0}: Failed to get number of transcoder sessions", Name);

                    if (hResult == HRESULT.E_NOTIMPL || hResult == HRESULT.IgnoreAndFixLater)
                    {
                        m_tryGetTranscoderSessions = false;
                    }
                    else
                    {
                        Common.Abort();
                    }
                }
            }

            // Children are refreshed after the proxy-level reads.
            GetPropertiesExt(state);
        }

        /// <summary>
        /// Returns false when the failure maps to E_NOTIMPL or IgnoreAndFixLater, and true when the
        /// acknowledge call succeeds.
        /// </summary>
        public bool AcknowledgeAlarm()
        {
            try
            {
                m_deviceProxy.AcknowledgeAlarm();
            }
            catch (System.Exception e)
            {
                HRESULT hResult = Common.CheckException(e, "{0}: Failed to acknowledge device proxy alarm", Name);

                if (hResult == HRESULT.E_NOTIMPL || hResult == HRESULT.IgnoreAndFixLater)
                {
                    return false;
                }
                else
                {
                    Common.Abort();
                }
            }

            return true;
        }

        /// <summary>
        /// These SDK event wrappers catch any exception from the matching Handle method and pass
        /// its message to Common.AskForAbort, so no exception leaves the handler.
        /// </summary>
        private void DeviceProxy_ConfigurationChanged(object eventSource, ConfigurationActionEnum action)
        {
            try
            {
                HandleConfigurationChanged(action);
            }
            catch (System.Exception e)
            {
                Common.AskForAbort("{0}: Error in ConfigurationChanged event handler: {1}", Name, e.Message);
            }
        }

        private void DeviceProxy_DeviceEventReceived(object eventSource, IEvent deviceEvent)
        {
            try
            {
                HandleDeviceEventReceived(deviceEvent);
            }
            catch (System.Exception e)
            {
                Common.AskForAbort("{0}: Error in DeviceEventReceived event handler: {1}", Name, e.Message);
            }
        }

        private void DeviceProxy_ConnectionStateChanged(object eventSource, ConnectResultEnum state)
        {
            try
            {
                HandleConnectionStateChanged(state);
            }
            catch (System.Exception e)
            {
                Common.AskForAbort("{0}: Error in ConnectionStateChanged event handler: {1}", Name, e.Message);
            }
        }

        private void DeviceProxy_AlarmStateChanged(object eventSource, AlarmStateEnum alarmState)
        {
            try
            {
                HandleAlarmStateChanged(alarmState);
            }
            catch (System.Exception e)
            {
                Common.AskForAbort("{0}: Error in AlarmStateChanged event handler: {1}", Name, e.Message);
            }
        }

        /// <summary>
        /// Same pattern for transcoder session availability changes, whose handler logs the total
        /// and available counts.
        /// </summary>
        private void TranscoderSessionsEvents_AvailabilityChanged(TranscoderSessions sessions)
        {
            try
            {
                HandleTranscoderSessionsAvailabilityChanged(sessions);
            }
            catch (System.Exception e)
            {
                Common.AskForAbort("{0}: Error in AvailabilityChanged event handler: {1}", Name, e.Message);
            }
        }
    }
}
