/*
 * Presents one numbered channel of a decoder video output as a sink node that shows a single video
 * stream. ConnectTo first drops any existing link through DisconnectFrom, then hands the SDK
 * stream to the channel through SetStream and records the link on both sides: ConnectedDataStream
 * here, and this channel in the stream's ConnectedVideoOutputChannels. DisconnectFrom clears the
 * channel with a null stream and undoes both records. Each connect or disconnect that gets past
 * its checks raises EventReceivedEvent. SDK failures are reported through Common.CheckException
 * and abort the program unless the result is IgnoreAndFixLater.
 */
using System;
using System.Collections.Generic;

using Bosch.VideoSDK.Live;

namespace CompleteCSharpSample
{
    /// <summary>
    /// One channel of a video output as a sink that shows at most one video stream at a time.
    /// A playback stream is taken as it is; it plays on the controller it was created with.
    /// </summary>
    public class VsdkVideoOutputChannel : ISinkNode, IVsdkEventReceiver
    {
        private VideoOutput m_videoOutput;
        private string m_deviceProxyName = "";
        private string m_videoOutputName = "";
        private int m_channel;
        private StateVideoOutputChannel m_state;
        public VsdkDataStream ConnectedDataStream;

        public VsdkVideoOutputChannel(VideoOutput videoOutput, string deviceProxyName, string videoOutputName, int channel)
        {
            m_videoOutput = videoOutput;
            m_deviceProxyName = deviceProxyName;
            m_videoOutputName = videoOutputName;
            m_channel = channel;
        }

        public event EventReceivedDelegate EventReceivedEvent;

        public string Name
        {
            get
            {
                return string.Format("Video Output Channel {0}", m_channel);
            }
        }

        public Guid SinkGuid
        {
            // m_state stays null until SetState is called, so reading SinkGuid before then throws
            // a NullReferenceException.
            get { return m_state.SinkGuid; }
        }

        public ISourceNode[] ConnectedSourceNodes
        {
            get
            {
                // The result holds either no element or exactly the one connected stream.
                List<ISourceNode> connectedSourceNodes = new List<ISourceNode>();

                if (ConnectedDataStream != null)
                {
                    connectedSourceNodes.Add(ConnectedDataStream);
                }

                return connectedSourceNodes.ToArray();
            }
        }

        public void SetState(StateVideoOutputChannel state)
        {
            m_state = state;
        }

        public void GetProperties(StateVideoOutputChannel state)
        {
            // Name is derived from the channel number, so channel 2 gives "Video Output Channel
            // 2".
            state.Index = m_channel;
            state.Name = Name;
        }

        /// <summary>
        /// Only plain VsdkDataStream instances that are video are accepted.
        /// </summary>
        public bool IsCompatible(ISourceNode sourceNode)
        {
            // The exact type comparison also rejects any subclass of VsdkDataStream.
            if (sourceNode.GetType() != typeof(VsdkDataStream))
            {
                return false;
            }
            if (!((VsdkDataStream)sourceNode).IsVideo)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// One stream at a time: an existing link is dropped first.
        /// </summary>
        public void ConnectTo(ISourceNode sourceNode)
        {
            if (ConnectedDataStream != null)
            {
                DisconnectFrom(ConnectedDataStream);
            }

            // The cast relies on the source having passed IsCompatible; any other source type
            // throws an InvalidCastException here.
            VsdkDataStream vsdkDataStream = (VsdkDataStream)sourceNode;

            SetStream(vsdkDataStream.GetDataStream(), "connect to");

            // The stream keeps its own list of the channels showing it, so the link must be
            // recorded on both objects.
            ConnectedDataStream = vsdkDataStream;
            ConnectedDataStream.ConnectedVideoOutputChannels.Add(this);

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        /// <summary>
        /// Only the currently connected stream is disconnected; any other source is ignored.
        /// </summary>
        public void DisconnectFrom(ISourceNode sourceNode)
        {
            // Sources are matched by SourceGuid rather than by reference, and the null check comes
            // first so the comparison never touches a missing stream.
            if (ConnectedDataStream == null || sourceNode.SourceGuid != ConnectedDataStream.SourceGuid)
            {
                return;
            }

            // The channel is cleared by giving it a null stream before the bookkeeping on both
            // sides is dropped.
            SetStream(null, "disconnect from");

            ConnectedDataStream.ConnectedVideoOutputChannels.Remove(this);
            ConnectedDataStream = null;

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        private void SetStream(Bosch.VideoSDK.DataStream dataStream, string action)
        {
            try
            {
                m_videoOutput.SetStream(m_channel, dataStream);
            }
            catch (Exception ex)
            {
                // The action argument completes the message, so channel 2 failing on connect reads
                // "<proxy> > <output> > Video Output Channel 2: Failed to connect to data stream".
                HRESULT hresult = Common.CheckException(
                    ex,
                    "{0} > {1} > {2}: Failed to {3} data stream",
                    m_deviceProxyName, m_videoOutputName, Name, action);

                if (hresult != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }
    }
}
