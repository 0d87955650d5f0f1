/*
 * Wraps one SDK data stream, live or playback, as a startable source node that pushes its media
 * through stream item processors and mirrors its settings to and from a StateDataStream. SetState
 * must run first, since Start and the guid properties read the stored state. For export,
 * SetExportState supplies the time window and file size limit before Start. Start builds one
 * processor per logical channel type, seeks an export playback controller, then raises
 * StartedEvent; Stop tears the processors down and raises FinishedEvent. SetState and
 * GetProperties share capability flags that turn a property off after a tolerated failure, and the
 * event handlers update the stored state before notifying listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Bosch.VideoSDK;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.Device;
using Bosch.VideoSDK.MediaDatabase;

namespace CompleteCSharpSample
{
    public partial class VsdkDataStream : IVsdkEventReceiver, ISourceNode, IStartableNode
    {
        // define some general data members here
        protected int m_index = 0;
        /// <summary>
        /// Parent name used by Name; for an audio source stream it is the only prefix.
        /// </summary>
        protected string m_parentName = "";

        // define the required SDK data members here
        protected DataStream m_dataStream = null;
        /// <summary>
        /// Null when the stream lacks IDataStream2, in which case GetProperties leaves
        /// ConnectionState untouched.
        /// </summary>
        protected IDataStream2 m_dataStream2 = null; // for connection state

        // define some application data members here
        protected bool m_running = false;
        /// <summary>
        /// Limit in megabytes, set only by SetExportState. Start converts it to bytes as a long, so
        /// 4096 MB gives 4294967296 bytes without int overflow.
        /// </summary>
        protected int m_maxDataFileSizeInMBytes = 0;
        /// <summary>
        /// Null until SetState runs. Start, SourceGuid and StartableGuid dereference it, while the
        /// volume and event paths check it for null.
        /// </summary>
        protected StateDataStream m_state = null;

        // define some public members here
        public VsdkDeviceProxy DeviceProxy = null;
        public bool IsVideo = true;
        public int TrackID = 0;

        // media of this datastream is delivered to one or more voutput channels
        public List<VsdkVideoOutputChannel> ConnectedVideoOutputChannels = new List<VsdkVideoOutputChannel>();
        // media of this datastream is delivered to one or more audio outputs
        public List<VsdkAudioOutput> ConnectedAudioOutputs = new List<VsdkAudioOutput>();
        // media of this datastream is delivered to one or more cameos
        public List<IVsdkCameo> ConnectedCameos = new List<IVsdkCameo>();
        // media of this datastream is delivered to one or audio receivers
        public List<VsdkAudioReceiver> ConnectedAudioReceivers = new List<VsdkAudioReceiver>();

        // constructor
        public VsdkDataStream(
            VsdkDeviceProxy vsdkDeviceProxy,
            string parentName,
            int index,
            PlaybackController playbackController,
            bool isExportPlaybackController,
            bool isVideo,
            int trackID,
            DataStream dataStream
        )
        {
            // Every argument is stored before Init runs, so Init can rely on these fields.
            DeviceProxy = vsdkDeviceProxy;
            m_parentName = parentName;
            m_index = index;
            m_playbackController = playbackController;
            m_isExportPlaybackController = isExportPlaybackController;
            IsVideo = isVideo;
            TrackID = trackID;
            m_dataStream = dataStream;
            // The as cast yields null rather than throwing when the interface is absent.
            m_dataStream2 = dataStream as IDataStream2; // for connection state
            Init();
        }

        public DataStream GetDataStream()
        {
            return m_dataStream;
        }

        // the name includes the parent device name, this is only available after the 
        // device proxy has connected to a device and all the children exist
        public string Name
        {
            get
            {
                if (IsAudioSourceStream())
                {
                    // An audio source stream has no device proxy, so only the parent name is used,
                    // e.g. parent Mic gives Mic > Stream.
                    return string.Format("{0} > Stream", m_parentName);
                }
                // Device, parent and stream label: with device Dev and parent Cam, index 0 gives
                // Dev > Cam > Stream and index 2 gives Dev > Cam > Created Stream 2.
                return string.Format("{0} > {1} > {2}", DeviceProxy.Name, m_parentName, ((m_index > 0) ? ("Created Stream " + m_index) : "Stream"));
            }
        }

        bool IsAudioSourceStream()
        {
            // A null device proxy marks an audio source stream; Name relies on this to avoid
            // reading DeviceProxy.Name on null.
            return (DeviceProxy == null);
        }

        // playback datastreams are connected to a media database playback controller.
        private PlaybackController m_playbackController = null;
        /// <summary>
        /// True when the playback controller serves an export; Start then bounds its processors by
        /// the end time and seeks to the start time.
        /// </summary>
        private bool m_isExportPlaybackController = false;
        /// <summary>
        /// Capability flags start true, and each is cleared after a tolerated failure, so later
        /// calls skip that property instead of failing again. They stay cleared for the life of
        /// this object.
        /// </summary>
        bool m_codingAndEncoderSupported = true;
        bool m_keyFrameModeSupported = true;
        bool m_multicastSupported = true;
        bool m_protocolSupported = true;
        bool m_volumeSupported = true;

        public bool IsLive
        {
            // Live means no playback controller was given. Playback streams skip encoder and
            // coding and ask for gap frames in Start.
            get { return (m_playbackController == null); }
        }

        // define the IVsdkEventReceiver events and event handlers
        public event EventReceivedDelegate EventReceivedEvent;

        // define the IVsdkStartableNode events
        public event StartedEventDelegate StartedEvent;
        public event FinishedEventDelegate FinishedEvent;
        /// <summary>
        /// Relayed from each subscribed export processor, so a video export, which has two
        /// processors, may relay it more than once.
        /// </summary>
        public delegate void EndTimeReachedEventDelegate(IStartableNode sender);
        public event EndTimeReachedEventDelegate EndTimeReachedEvent;

        // connected sink nodes
        public ISinkNode[] ConnectedSinkNodes
        {
            get
            {
                // Builds a fresh array on each read, in the order video output channels, audio
                // outputs, cameos, audio receivers; changing the array does not change the lists.
                List<ISinkNode> sinkNodes = new List<ISinkNode>();
                foreach (VsdkVideoOutputChannel connectedVideoOutputChannel in ConnectedVideoOutputChannels)
                {
                    sinkNodes.Add(connectedVideoOutputChannel);
                }
                foreach (VsdkAudioOutput connectedAudioOutput in ConnectedAudioOutputs)
                {
                    sinkNodes.Add(connectedAudioOutput);
                }
                foreach (IVsdkCameo connectedCameo in ConnectedCameos)
                {
                    sinkNodes.Add(connectedCameo);
                }
                foreach (VsdkAudioReceiver connectedAudioReceiver in ConnectedAudioReceivers)
                {
                    sinkNodes.Add(connectedAudioReceiver);
                }
                return sinkNodes.ToArray();
            }
        }

        // ISourceNode interface
        public Guid SourceGuid { get { return m_state.SourceGuid; } }

        // IStartableNode interface

        public Guid StartableGuid { get { return m_state.StartableGuid; } }

        public bool IsRunning { get { return m_running; } }

        /// <summary>
        /// Constant text; data streams track no progress.
        /// </summary>
        public string Progress { get { return "not available"; } }



        /// <summary>
        /// Always null: a data stream reports no parent node.
        /// </summary>
        public object Parent { get { return null; } }

        /// <summary>
        /// Has no effect while running: a second Start returns at once without creating new
        /// processors.
        /// </summary>
        public void Start()
        {
            // check its not already running
            if (m_running)
            {
                return;
            }

            // Set before the processors are created, so IsRunning is already true when
            // StartedEvent fires at the end.
            m_running = true;

            // get list of logical channel types
            List<Guid> logicalChannelTypes = new List<Guid>();
            // Video gets two processors, one for the video channel and one for the Vcd channel;
            // audio gets one.
            if (IsVideo)
            {
                logicalChannelTypes.Add(VsdkGuids.LogicalChannelType_Video);
                logicalChannelTypes.Add(VsdkGuids.LogicalChannelType_Vcd);
            }
            else
            {
                logicalChannelTypes.Add(VsdkGuids.LogicalChannelType_Audio);
            }

            // define the extra media database parameters            
            List<Guid> codingTypesToIncludeWithZeroBitRate = null;
            // Playback also asks for zero-bit-rate gap start and end frames; live passes null.
            if (!IsLive)
            {
                codingTypesToIncludeWithZeroBitRate = new List<Guid>();
                codingTypesToIncludeWithZeroBitRate.Add(VsdkGuids.CodingType_GapStartFrame);
                codingTypesToIncludeWithZeroBitRate.Add(VsdkGuids.CodingType_GapEndFrame);
            }

            // for each logical channel type

            foreach (Guid logicalChannelType in logicalChannelTypes)
            {

                // create and start a stream item processor on the data stream's category
                // pass in the createRecorder parameter depeending on if this is an export stream or not.
                VsdkStreamItemProcessor streamItemProcessor = new VsdkStreamItemProcessor(
                    String.Format("{0}\\DataStream_{1}_{2}", Common.GetLogFolder(), m_state.StartableGuid.ToString("N"), VsdkGuids.ToString(logicalChannelType)),
                    m_dataStream,
                    m_playbackController,
                    logicalChannelType,
                    codingTypesToIncludeWithZeroBitRate,
                    (long)m_maxDataFileSizeInMBytes * 1024 * 1024,
                    m_state.ConvertH264StreamItems);

                // Live and non-export playback processors start unbounded. An export processor
                // starts with the end time and reports when it reaches it.
                if (IsLive || !m_isExportPlaybackController)
                {
                    streamItemProcessor.Start();
                }
                else
                {
                    // Stop removes this subscription before discarding the processor.
                    streamItemProcessor.EndTimeReachedEvent += new VsdkStreamItemProcessor.EndTimeReachedEventDelegate(StreamItemProcessor_EndTimeReachedEvent);
                    streamItemProcessor.Start(m_exportEndTime);
                }
                // Kept so Stop can stop and unsubscribe each processor.
                m_streamItemProcessors.Add(streamItemProcessor);
            }

            // Seek the playback controller to the required start time.
            // Only the first seek is performed - when starting export preventing it
            // being moved inadvertantly.
            // NOTE: Seek should be called on the playback controller AFTER the stream item processor
            //       has already started rather than before - for internal SDK reasons.
            try
            {
                if (m_isExportPlaybackController)
                {
                    IPlaybackController pc = m_playbackController as IPlaybackController;
                    pc.Seek(Common.GetTime64(m_exportStartTime));
                }
            }
            catch (Exception e)
            {
                // A seek failure aborts the application unless CheckException returns
                // IgnoreAndFixLater; unlike the property setters, E_NOTIMPL is not tolerated here.
                HRESULT hr = Common.CheckException(e, "{0}: Failed to call seek on export playback controller, this is allowed only once.", Name);
                if (hr != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Raised only after the processors are running and any seek has been issued.
            if (StartedEvent != null)
            {
                StartedEvent(this);
            }
        }
        List<VsdkStreamItemProcessor> m_streamItemProcessors = new List<VsdkStreamItemProcessor>();

        /// <summary>
        /// Relays a processor's end-time event with this node as sender, so listeners see the data
        /// stream rather than the processor.
        /// </summary>
        void StreamItemProcessor_EndTimeReachedEvent(VsdkStreamItemProcessor sender)
        {
            if(EndTimeReachedEvent != null)
            {
                EndTimeReachedEvent(this);
            }
        }
        /// <summary>
        /// Does nothing if not running. Otherwise stops every processor, drops the list so the next
        /// Start builds new ones, and raises FinishedEvent.
        /// </summary>
        public void Stop()
        {
            // check it's not already stopped
            if (!m_running)
            {
                return;
            }

            m_running = false;

            // stop all the stream item processors
            foreach (VsdkStreamItemProcessor streamItemProcessor in m_streamItemProcessors)
            {
                streamItemProcessor.Stop();
                // Removing a handler that was never added, as for live and non-export processors,
                // has no effect in C#.
                streamItemProcessor.EndTimeReachedEvent -= new VsdkStreamItemProcessor.EndTimeReachedEventDelegate(StreamItemProcessor_EndTimeReachedEvent);
            }
            m_streamItemProcessors.Clear();

            if (FinishedEvent != null)
            {
                FinishedEvent(this);
            }
        }

        /// <summary>
        /// Defaults span the widest range until SetExportState narrows them; Start reads them only
        /// for an export controller.
        /// </summary>
        DateTime m_exportStartTime = DateTime.MinValue;
        DateTime m_exportEndTime = DateTime.MaxValue;

        /// <summary>
        /// Takes effect only on the next Start, since Start reads these fields when it builds
        /// processors and seeks.
        /// </summary>
        public void SetExportState(DateTime exportStartTime, DateTime exportEndTime, int maxDataFileSizeInMBytes)
        {
            m_exportStartTime = exportStartTime;
            m_exportEndTime = exportEndTime;
            m_maxDataFileSizeInMBytes = maxDataFileSizeInMBytes;
        }

        /// <summary>
        /// Stores the state first, so even if a device write fails, Start, the guids and the event
        /// handlers use this object.
        /// </summary>
        public void SetState(StateDataStream state)
        {
            // store the state
            m_state = state;

            // iback & video - set the protocol
            if (m_protocolSupported)
            {
                try
                {
                    // Writes only when the device value differs, so unchanged settings cost no
                    // device write.
                    if (m_dataStream.Protocol != state.Protocol)
                    {
                        m_dataStream.Protocol = state.Protocol;
                    }
                }
                catch (Exception e)
                {
                    // E_NOTIMPL and IgnoreAndFixLater are tolerated and the next setting is still
                    // tried; any other code aborts the application.
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to set datastream streaming protocol", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }
            }

            // encoder & coding only implemented on live datastreams
            if ((IsLive) && (m_codingAndEncoderSupported))
            {
                // Encoder is written before coding; if the encoder write throws, coding is not
                // attempted in this call.
                try
                {
                    if (m_dataStream.Encoder != state.Encoder)
                    {
                        m_dataStream.Encoder = state.Encoder;
                    }

                    if (m_dataStream.Coding != state.Coding)
                    {
                        m_dataStream.Coding = state.Coding;
                    }
                }
                catch (Exception e)
                {
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to set datastream encoder and coding", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }
            }

            // set key frame mode
            if (m_keyFrameModeSupported)
            {
                try
                {
                    if (m_dataStream.KeyFrameMode != state.KeyFrameMode)
                    {
                        m_dataStream.KeyFrameMode = state.KeyFrameMode;
                    }
                }
                catch (Exception e)
                {
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to set datastream key frame mode", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }
            }

            // set multicast flag
            if (m_multicastSupported)
            {
                try
                {
                    if (m_dataStream.Multicast != state.Multicast)
                    {
                        m_dataStream.Multicast = state.Multicast;
                    }
                }
                catch (Exception e)
                {
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to set datastream multicast flag", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }
            }

            if (m_volumeSupported)
            {
                try
                {
                    if (m_dataStream.Volume != state.Volume)
                    {
                        m_dataStream.Volume = state.Volume;
                    }
                }
                catch (Exception e)
                {
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to set datastream volume", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                    // Only the volume failure clears its flag in SetState, so later volume reads
                    // and writes here, in GetProperties, GetVolume and SetVolume are skipped.
                    m_volumeSupported = false;
                }
            }
        }

        /// <summary>
        /// Fills the given state from the device one property at a time, each in its own try so one
        /// failure does not stop the rest. Properties whose flag was cleared keep the state's
        /// current value.
        /// </summary>
        public void GetProperties(StateDataStream state)
        {
            // remember the index
            state.Index = m_index;

            // get video & iback properties

            // coding
            try
            {
                state.Coding = m_dataStream.Coding;
            }
            catch (Exception e)
            {
                // The state gets the default coding first. An E_FAIL is then accepted silently,
                // without logging through CheckException, while other codes follow the usual
                // tolerate-or-abort rule.
                state.Coding = default(CodingEnum);
                HRESULT hr = Common.GetHRESULT(e);
                if (hr != HRESULT.E_FAIL)
                {
                    hr = Common.CheckException(e, "{0}: Failed to get datastream coding", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }
            }

            // coding and encoding (datastream only)
            if ((IsLive) && (m_codingAndEncoderSupported))
            {
                try
                {
                    state.Encoder = m_dataStream.Encoder;
                }
                catch (Exception e)
                {
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to get datastream encoder", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                    // An encoder read failure clears the shared flag, which also stops SetState
                    // from writing encoder and coding.
                    m_codingAndEncoderSupported = false;
                }
            }

            // key frame mode
            if (m_keyFrameModeSupported)
            {
                try
                {
                    state.KeyFrameMode = m_dataStream.KeyFrameMode;
                }
                catch (Exception e)
                {
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to get datastream key frame mode", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                    m_keyFrameModeSupported = false;
                    // Reset so a failed read does not leave a stale mode in the state.
                    state.KeyFrameMode = 0;
                }
            }

            // multicast
            if (m_multicastSupported)
            {
                try
                {
                    state.Multicast = m_dataStream.Multicast;
                }
                catch (Exception e)
                {
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to get datastream multicast flag", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                    m_multicastSupported = false;
                }
            }

            // iback - streaming protocol            
            if (m_protocolSupported)
            {
                try
                {
                    state.Protocol = m_dataStream.Protocol;
                }
                catch (Exception e)
                {
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to get datastream streaming protocol", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                    m_protocolSupported = false;
                }
            }

            if (m_volumeSupported)
            {
                try
                {
                    state.Volume = m_dataStream.Volume;
                }
                catch (Exception e)
                {
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to get datastream volume", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                    m_volumeSupported = false;
                    state.Volume = 0;
                }
            }

            try
            {
                state.MediaType = m_dataStream.MediaType;
            }
            catch (Exception e)
            {
                // Media type has no capability flag; it is read on every call, and only
                // IgnoreAndFixLater avoids an abort.
                HRESULT hr = Common.CheckException(e, "{0}: Failed to get datastream media type", Name);
                if (hr != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Connection state exists only on IDataStream2; without it the state keeps whatever
            // the event handlers last wrote.
            if (m_dataStream2 != null)
            {
                try
                {
                    state.ConnectionState = m_dataStream2.ConnectionState;
                }
                catch (Exception e)
                {
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to get datastream connection state", Name);
                    if (hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// Reads volume straight from the device. Returns 0 if volume is unsupported or the read
        /// fails with a tolerated code.
        /// </summary>
        public int GetVolume()
        {
            int volume = 0;
            if (m_volumeSupported)
            {
                try
                {
                    volume = GetDataStream().Volume;
                }
                catch (Exception e)
                {
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to get datastream volume", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                    m_volumeSupported = false;
                    volume = 0;
                }
            }
            return volume;
        }

        /// <summary>
        /// Updates the stored state before the device, so the state holds the requested volume even
        /// if the device write fails. A failure clears the volume flag, and later calls do nothing.
        /// </summary>
        public void SetVolume(int volume)
        {
            if (m_volumeSupported)
            {
                if (m_state != null)
                {
                    m_state.Volume = volume;
                }
                try
                {
                    GetDataStream().Volume = volume;
                    return;
                }
                catch (Exception e)
                {
                    HRESULT hr = Common.CheckException(e, "{0}: Failed to set datastream volume", Name);
                    if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                    m_volumeSupported = false;
                }
            }
        }

        /// <summary>
        /// Keeps the stored volume in step with the device, then raises EventReceivedEvent. That
        /// event carries no value, so listeners must read this object again.
        /// </summary>
        private void DataStream_VolumeChanged(DataStream dataStream, int volume)
        {
            Common.Log("{0}: {1} datastream volume changed event received: {2}",
                Name,
                IsVideo ? "Video" : "Audio",
                volume);

            if (m_state != null)
            {
                m_state.Volume = volume;
            }

            if(EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        /// <summary>
        /// Marks the stored state as disconnected without consulting IDataStream2.
        /// </summary>
        private void DataStream_Disconnected(DataStream dataStream)
        {
            Common.Log("{0}: {1} datastream disconnected event received",
                Name,
                IsVideo ? "Video" : "Audio");
            if (m_state != null)
            {
                // just set it
                m_state.ConnectionState = ConnectResultEnum.ConnectDisconnected;
            }
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        /// <summary>
        /// Copies the reported connection state into the stored state, then notifies listeners as
        /// the volume handler does.
        /// </summary>
        private void DataStream_ConnectionStateChanged(DataStream dataStream, ConnectResultEnum state)
        {
            Common.Log("{0}: {1} datastream connection state changed event received: {2}",
                Name,
                IsVideo ? "Video" : "Audio",
                state);
            if (m_state != null)
            {
                // just set it
                m_state.ConnectionState = state;
            }
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }
    }
}
