/*
 * Connects one SDK audio receiver to any number of non-video data streams and keeps both sides'
 * link lists in step: ConnectedDataStreams here and ConnectedAudioReceivers on each stream.
 * Recorded streams are also registered with the playback controller on connect and removed on
 * disconnect; live ones are not. A connect, a disconnect call, or an update from a connected
 * stream raises EventReceivedEvent with this receiver as sender.
 */
using Bosch.VideoSDK;
using Bosch.VideoSDK.WindowControl;
using Bosch.VideoSDK.Live;
using Bosch.VideoSDK.AudioLib;
using System;
using System.Linq;
using System.Collections.Generic;

namespace CompleteCSharpSample
{
    public class VsdkAudioReceiver : ISinkNode, IVsdkEventReceiver
    {
        private AudioReceiver        m_audioReceiver       = null;
        public  List<VsdkDataStream> ConnectedDataStreams  = new List<VsdkDataStream>();
        private VsdkPlaybackController m_vsdkPlaybackController = null;
        private StateAudioReceiver     m_state                 = null;

        public VsdkAudioReceiver(AudioReceiver audioReceiver, VsdkPlaybackController vsdkPlaybackController)
        {
            m_audioReceiver          = audioReceiver;
            m_vsdkPlaybackController = vsdkPlaybackController;
        }

        public event EventReceivedDelegate EventReceivedEvent;

        public ISourceNode[] ConnectedSourceNodes
        {
            get
            {
                // Builds a new array on each call, so callers get a snapshot that later connects
                // or disconnects do not change.
                List<ISourceNode> sourceNodeList = new List<ISourceNode>();
                foreach (VsdkDataStream dataStream in ConnectedDataStreams)
                {
                    sourceNodeList.Add(dataStream);
                }
                return sourceNodeList.ToArray();
            }
        }

        public string Name
        {
            get
            {
                return "Audio Receiver";
            }
        }

        public bool IsCompatible(ISourceNode sourceNode)
        {
            // Uses an exact type comparison, so subclasses of VsdkDataStream are rejected, as is
            // any video stream.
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

        public Guid SinkGuid
        {
            get
            {
                // Requires SetState to have been called first. Before that m_state is null and
                // reading this throws NullReferenceException.
                return m_state.SinkGuid;
            }
        }

        public void SetState(StateAudioReceiver state)
        {
            m_state = state;
        }

        public void ConnectTo(ISourceNode sourceNode)
        {
            // The cast assumes IsCompatible has already accepted sourceNode; any other type throws
            // InvalidCastException here.
            VsdkDataStream vsdkDataStream = (VsdkDataStream)sourceNode;

            foreach (VsdkDataStream e in ConnectedDataStreams) // check if connected before
            {
                if (e.SourceGuid == vsdkDataStream.SourceGuid) // found already connected data stream
                {
                    return;
                }
            }

            if (!vsdkDataStream.IsLive)
            {
                m_vsdkPlaybackController.AddTrack(vsdkDataStream);
            }
            // A failed AddStream is reported but not fatal. The stream is still recorded as
            // connected below, and a recorded stream stays registered with the playback
            // controller.
            try
            {
                m_audioReceiver.AddStream(vsdkDataStream.GetDataStream());
            }
            catch (Exception ex)
            {
                Common.CheckException(ex, "{0}: Failed to connect to {1}", Name, vsdkDataStream.Name);
            }

            ConnectedDataStreams.Add(vsdkDataStream);
            vsdkDataStream.ConnectedAudioReceivers.Add(this);

            // This subscription lets updates on the stream reach this receiver's listeners;
            // Disconnect removes the same handler.
            vsdkDataStream.EventReceivedEvent += new EventReceivedDelegate(DataStream_EventReceivedEvent);

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        private void DataStream_EventReceivedEvent(object receiver) // called when data stream was updated
        {
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        public void DisconnectFrom(ISourceNode sourceNode)
        {
            foreach (VsdkDataStream e in ConnectedDataStreams) // iterate over all connected data streams
            {
                if (sourceNode.SourceGuid == e.SourceGuid)     // found already connected data stream
                {
                    // Disconnect removes e from ConnectedDataStreams, so the loop must stop right
                    // after. Continuing the foreach over the changed list would throw
                    // InvalidOperationException.
                    Disconnect(e);
                    if (e.IsLive)
                    {
                        break;
                    }
                    // Only recorded streams were added to the playback controller in ConnectTo,
                    // so only they are removed.
                    m_vsdkPlaybackController.RemoveTrack(e);
                    break;
                }
            }

            // Raised even when no connected stream matched sourceNode.
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        private void Disconnect(VsdkDataStream vsdkDataStream)
        {
            if (vsdkDataStream != null)
            {
                try
                {
                    m_audioReceiver.RemoveStream(vsdkDataStream.GetDataStream());
                }
                catch (Exception ex)
                {
                    Common.CheckException(ex, "{0}: Failed to disconnect from {1}", Name, vsdkDataStream.Name);
                }

                vsdkDataStream.ConnectedAudioReceivers.Remove(this);
                ConnectedDataStreams.Remove(vsdkDataStream);

                // A new delegate instance still unsubscribes, because delegate removal compares
                // target and method, not instance identity.
                vsdkDataStream.EventReceivedEvent -= new EventReceivedDelegate(DataStream_EventReceivedEvent);
            }
        }
    }
}
