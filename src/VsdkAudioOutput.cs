/*
 * Wraps a device audio output as a sink that holds one audio data stream at a time. ConnectTo sets
 * the wrapped stream on the output and links both sides by storing the stream here and adding this
 * output to the stream's ConnectedAudioOutputs; DisconnectFrom undoes both. SinkGuid comes from
 * the state given to SetState, and connection-state changes are logged and forwarded through
 * EventReceivedEvent. Device errors go through Common.CheckException and abort unless the result
 * is IgnoreAndFixLater.
 */
using System;
using System.Collections.Generic;

namespace CompleteCSharpSample
{
    public partial class VsdkAudioOutput : ISinkNode, IVsdkEventReceiver
    {
        private int m_index;
        public VsdkDataStream ConnectedDataStream;
        private string m_deviceProxyName = "";
        private string m_audioOutputName = "";
        private StateAudioOutput m_state;

        private Bosch.VideoSDK.Live.AudioOutput m_audioOutput;
        
        private Bosch.VideoSDK.GCALib.IAudioOutput2 m_audioOutput2;
        private Bosch.VideoSDK.GCALib._IAudioOutputEvents_Event m_audioOutputEvents;

        /// <summary>
        /// The as cast leaves m_audioOutput2 null for outputs without IAudioOutput2; GetProperties
        /// checks for that before reading ConnectionState.
        /// </summary>
        public VsdkAudioOutput(Bosch.VideoSDK.Live.AudioOutput audioOutput)
        {
            m_audioOutput = audioOutput;
            m_audioOutput2 = audioOutput as Bosch.VideoSDK.GCALib.IAudioOutput2;
            m_audioOutputEvents = audioOutput;
        }

        public void Init(
            string deviceProxyName,
            int index)
        {
            m_deviceProxyName = deviceProxyName;
            m_index = index;

            try
            {
                m_audioOutputName = ((Bosch.VideoSDK.GCALib.IAudioOutput)m_audioOutput).Name;
            }
            catch (Exception ex)
            {
                HRESULT hresult = Common.CheckException(
                    ex,
                    "Failed to get audio output name");

                if (hresult != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            Init();
        }

        public event EventReceivedDelegate EventReceivedEvent;

        /// <summary>
        /// Holds zero or one element, since only one stream can be connected at a time.
        /// </summary>
        public ISourceNode[] ConnectedSourceNodes
        {
            get
            {
                List<ISourceNode> connectedSourceNodes = new List<ISourceNode>();

                if (ConnectedDataStream != null)
                {
                    connectedSourceNodes.Add(ConnectedDataStream);
                }

                return connectedSourceNodes.ToArray();
            }
        }

        public string Name
        {
            get
            {
                return string.Format("Audio Output {0} ({1})",
                    m_index,
                    m_audioOutputName);
            }
        }

        /// <summary>
        /// m_state is assigned only by SetState, so SetState must run before this is read or a
        /// NullReferenceException follows.
        /// </summary>
        public Guid SinkGuid
        {
            get { return m_state.SinkGuid; }
        }

        public void SetState(StateAudioOutput state)
        {
            m_state = state;
        }

        private void GetPropertiesExt(StateAudioOutput state)
        {
            state.Index = m_index;
        }

        /// <summary>
        /// Logs the new state, then notifies listeners with this output as the receiver.
        /// </summary>
        private void HandleConnectionStateChanged(Bosch.VideoSDK.Device.ConnectResultEnum state)
        {
            Common.Log("{0} > {1}: Audio output {2} connection state changed event received: {3}",
                m_deviceProxyName,
                m_audioOutputName,
                m_index,
                state.ToString());

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        /// <summary>
        /// Any current stream is detached first, so the output keeps a single source. The cast
        /// throws for anything but a VsdkDataStream, which IsCompatible checks for. The device call
        /// comes before the local links, so if it fails and the error is ignored, the links are
        /// still recorded.
        /// </summary>
        public void ConnectTo(ISourceNode sourceNode)
        {
            if (ConnectedDataStream != null)
            {
                DisconnectFrom(ConnectedDataStream);
            }

            VsdkDataStream vsdkDataStream = (VsdkDataStream)sourceNode;
            
            ConnectTo(vsdkDataStream.GetDataStream());
            
            ConnectedDataStream = (VsdkDataStream)sourceNode;
            
            ConnectedDataStream.ConnectedAudioOutputs.Add(this);
        }

        /// <summary>
        /// Acts only when the GUID matches the connected stream; any other source is ignored.
        /// </summary>
        public void DisconnectFrom(ISourceNode sourceNode)
        {
            if (sourceNode.SourceGuid == ConnectedDataStream.SourceGuid)
            {
                Disconnect();
                
                ConnectedDataStream.ConnectedAudioOutputs.Remove(this);
                
                ConnectedDataStream = null;
            }
        }

        /// <summary>
        /// Uses an exact type comparison, so subclasses of VsdkDataStream are rejected, as are
        /// video streams.
        /// </summary>
        public bool IsCompatible(ISourceNode sourceNode)
        {
            if (sourceNode.GetType() != typeof(VsdkDataStream))
            {
                return false;
            }
            if (((VsdkDataStream)sourceNode).IsVideo)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exceptions from the handler are caught here and passed to Common.AskForAbort with their
        /// message, so they do not propagate back into the event source.
        /// </summary>
        private void AudioOutput_ConnectionStateChanged(Bosch.VideoSDK.Device.ConnectResultEnum state)
        {
            try
            {
                HandleConnectionStateChanged(state);
            }
            catch (Exception ex)
            {
                Common.AskForAbort("{0} > {1}: Error in ConnectionStateChanged event handler: {2}",
                    m_deviceProxyName, m_audioOutputName, ex.Message);
            }
        }

        public void GetProperties(StateAudioOutput state)
        {
            try
            {
                state.Name = ((Bosch.VideoSDK.GCALib.IAudioOutput)m_audioOutput).Name;

                if(m_audioOutput2 != null)
                {
                    state.ConnectionState = m_audioOutput2.ConnectionState;
                }
            }
            catch (Exception ex)
            {
                HRESULT hresult = Common.CheckException(
                    ex,
                    "{0}: Failed to get properties",
                    Name);

                if (hresult != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
            
            GetPropertiesExt(state);
        }

        private void ConnectTo(Bosch.VideoSDK.DataStream dataStream)
        {
            try
            {
                ((Bosch.VideoSDK.GCALib.IAudioOutput)m_audioOutput).SetStream(
                    dataStream);
            }
            catch (Exception ex)
            {
                HRESULT hresult = Common.CheckException(
                    ex,
                    "{0}: Failed to connect to data stream",
                    Name);

                if (hresult != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        /// <summary>
        /// Disconnects by setting a null stream on the output.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                ((Bosch.VideoSDK.GCALib.IAudioOutput)m_audioOutput).SetStream(null);
            }
            catch (Exception ex)
            {
                HRESULT hresult = Common.CheckException(
                    ex,
                    "{0}: Failed to disconnect from data stream",
                    Name);

                if (hresult != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }
    }
}
