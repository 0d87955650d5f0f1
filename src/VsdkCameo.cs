/*
 * Wraps one cameo control of a monitor wall and links it to at most one video data stream.
 * ConnectTo and DisconnectFrom keep three things in step: the control's video stream, the stream's
 * ConnectedCameos list and, for recorded streams, the playback controller's tracks. Init creates
 * the control and takes its VCA configuration, so most other members need Init first, and SinkGuid
 * needs SetState first. The VCA configuration goes offline whenever the shown stream is dropped.
 * Control, VCA and first-frame events are all forwarded to listeners through EventReceivedEvent.
 */
using System;
using System.Collections.Generic;

using Bosch.VideoSDK.AxCameoLib;

namespace CompleteCSharpSample
{
    /// <summary>
    /// One cameo of a monitor wall: a cameo control that shows at most one video stream at a time,
    /// with its VCA configuration.
    /// </summary>
    public class VsdkCameo : IVsdkCameo
    {
        /// <summary>
        /// Raised with this cameo after every connect, disconnect, first frame and VCA event.
        /// </summary>
        public event EventReceivedDelegate EventReceivedEvent;
        /// <summary>
        /// Receives the zero-based row and column of the cameo whose control showed its first
        /// frame.
        /// </summary>
        public event FirstFrameEventReceivedDelegate FirstFrameEventReceivedEvent;

        private string m_monitorWallName = "";
        private int m_row;
        private int m_column;
        /// <summary>
        /// May be null; recorded streams are then shown without being registered as tracks.
        /// </summary>
        private VsdkPlaybackController m_vsdkPlaybackController;
        private AxCameo m_axCameo;
        private VsdkVcaConfig m_vcaConfig;
        private VsdkDataStream m_connectedDataStream;
        /// <summary>
        /// Stays null until SetState runs; SinkGuid and GetProperties read it.
        /// </summary>
        private StateCameo m_state;

        public VsdkCameo(string monitorWallName, int row, int column, VsdkPlaybackController vsdkPlaybackController)
        {
            m_monitorWallName = monitorWallName;
            m_row = row;
            m_column = column;
            m_vsdkPlaybackController = vsdkPlaybackController;
        }

        /// <summary>
        /// Row and column count from 1 in the name, e.g. "Cameo 1,2 Wall".
        /// </summary>
        public string Name
        {
            get { return string.Format("Cameo {0},{1} {2}", m_row + 1, m_column + 1, m_monitorWallName); }
        }

        /// <summary>
        /// Throws until SetState has supplied a state object.
        /// </summary>
        public Guid SinkGuid
        {
            get { return m_state.SinkGuid; }
        }

        public VsdkVcaConfig VcaConfig
        {
            get { return m_vcaConfig; }
        }

        public VsdkDataStream ConnectedDataStream
        {
            get { return m_connectedDataStream; }
        }

        public ISourceNode[] ConnectedSourceNodes
        {
            get
            {
                // Holds zero or one node, because a cameo shows a single stream.
                List<ISourceNode> connectedSourceNodes = new List<ISourceNode>();
                if (m_connectedDataStream != null)
                {
                    connectedSourceNodes.Add(m_connectedDataStream);
                }
                return connectedSourceNodes.ToArray();
            }
        }

        public VsdkCameoInformation CameoInformation
        {
            get
            {
                // A fresh object is built on each read. With no stream connected, it is returned
                // with its defaults and the control is not queried.
                VsdkCameoInformation cameoInformation = new VsdkCameoInformation();
                if (m_connectedDataStream != null)
                {
                    cameoInformation.StreamName = m_connectedDataStream.Name;
                    try
                    {
                        cameoInformation.ItemCount = m_axCameo.ItemCount;
                        cameoInformation.Time = m_axCameo.LastItemTime;
                    }
                    catch (Exception e)
                    {
                        if (Common.CheckException(e, "{0}: Failed to get cameo information", Name) != HRESULT.IgnoreAndFixLater)
                        {
                            Common.Abort();
                        }
                    }
                }
                return cameoInformation;
            }
        }

        public AxCameo GetCameoControl()
        {
            return m_axCameo;
        }

        public void Init()
        {
            // The control is created here rather than in the constructor, so every member that
            // uses m_axCameo needs Init first.
            m_axCameo = new AxCameo();
            m_axCameo.FirstFrame += new EventHandler(AxCameo_FirstFrame);

            try
            {
                // If reading the VCA config fails and the error is ignored, m_vcaConfig stays null
                // and every later VCA step is skipped.
                m_vcaConfig = new VsdkVcaConfig(Name, m_axCameo.VcaConfig);
                m_vcaConfig.EventReceivedEvent += new EventReceivedDelegate(VcaConfig_EventReceivedEvent);
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get VCA config", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        /// <summary>
        /// Disconnects the stream still shown; the control itself belongs to the form hosting it.
        /// </summary>
        public void Cleanup()
        {
            if (m_connectedDataStream != null)
            {
                // Disconnecting first also takes the VCA config offline and removes a recorded
                // stream from the playback controller.
                DisconnectFrom(m_connectedDataStream);
            }

            // Runs again for the case where no stream was connected.
            VcaOffline();

            if (m_vcaConfig != null)
            {
                // A new delegate for the same method and target compares equal, so this removes
                // the handler that Init added.
                m_vcaConfig.EventReceivedEvent -= new EventReceivedDelegate(VcaConfig_EventReceivedEvent);
            }

            if (m_axCameo != null)
            {
                m_axCameo.FirstFrame -= new EventHandler(AxCameo_FirstFrame);
            }
        }

        /// <summary>
        /// Only plain VsdkDataStream instances that carry video are accepted; the exact type check
        /// also rejects subclasses.
        /// </summary>
        public bool IsCompatible(ISourceNode sourceNode)
        {
            // sourceNode must not be null, because GetType would throw.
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
        /// One stream at a time: an existing link is dropped first. Recorded streams are
        /// registered with the playback controller before they are shown.
        /// </summary>
        public void ConnectTo(ISourceNode sourceNode)
        {
            // Dropping the old stream first keeps that stream's ConnectedCameos list and the
            // playback controller's tracks accurate.
            if (m_connectedDataStream != null)
            {
                DisconnectFrom(m_connectedDataStream);
            }

            // The cast assumes IsCompatible approved the node; any other type throws
            // InvalidCastException here.
            VsdkDataStream vsdkDataStream = (VsdkDataStream)sourceNode;

            if (!vsdkDataStream.IsLive && m_vsdkPlaybackController != null)
            {
                m_vsdkPlaybackController.AddTrack(vsdkDataStream);
            }

            try
            {
                m_axCameo.SetVideoStream(vsdkDataStream.GetDataStream());
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to connect to {1}", Name, vsdkDataStream.Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // The link is recorded even when SetVideoStream failed and the failure was ignored, so
            // DisconnectFrom can still undo it.
            m_connectedDataStream = vsdkDataStream;
            vsdkDataStream.ConnectedCameos.Add(this);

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
            // Compares by SourceGuid rather than by reference, so another node with the same
            // SourceGuid also disconnects the current stream.
            if (m_connectedDataStream == null || sourceNode.SourceGuid != m_connectedDataStream.SourceGuid)
            {
                return;
            }

            // Kept in a local because the field is cleared before the playback controller is told.
            VsdkDataStream vsdkDataStream = m_connectedDataStream;

            // The VCA configuration belongs to the stream shown, so it goes offline with it.
            VcaOffline();

            try
            {
                m_axCameo.SetVideoStream(null);
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to disconnect from {1}", Name, vsdkDataStream.Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Undoes ConnectTo in reverse order: the stream's list and the field are cleared
            // before the track leaves the playback controller.
            vsdkDataStream.ConnectedCameos.Remove(this);
            m_connectedDataStream = null;

            if (!vsdkDataStream.IsLive && m_vsdkPlaybackController != null)
            {
                m_vsdkPlaybackController.RemoveTrack(vsdkDataStream);
            }

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        public VsdkCameoImageObject GetImageObject()
        {
            VsdkCameoImageObject imageObject = new VsdkCameoImageObject();
            try
            {
                // If the failure is ignored, the returned object still exists, with Image left as
                // the new object had it.
                imageObject.Image = m_axCameo.GetImage();
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get image", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
            return imageObject;
        }

        /// <summary>
        /// Keeps the state (its SinkGuid names this sink) and applies its VCA configuration state.
        /// CameoInformation in the state is only reported.
        /// </summary>
        public void SetState(StateCameo state)
        {
            // Stored before the VCA step, so SinkGuid works even when there is no VCA config.
            m_state = state;

            // A missing VCA config, or a state without VCA data, leaves the VCA untouched.
            if (m_vcaConfig != null && state.VcaConfigState != null)
            {
                m_vcaConfig.SetState(state.VcaConfigState);
            }
        }

        public void GetProperties(StateCameo state)
        {
            // Reads m_state, so SetState must have run before this call.
            state.SinkGuid = SinkGuid;

            if (m_vcaConfig != null)
            {
                // A state object without VCA data gets a new StateVcaConfig to be filled in.
                if (state.VcaConfigState == null)
                {
                    state.VcaConfigState = new StateVcaConfig();
                }
                try
                {
                    m_vcaConfig.GetProperties(state.VcaConfigState);
                }
                catch (Exception e)
                {
                    if (Common.CheckException(e, "{0}: Failed to get VCA config properties", Name) != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }
            }

            // Reading CameoInformation queries the control again, but only the stream name ends up
            // in the state.
            state.CameoInformation = CameoInformation.StreamName;
        }

        /// <summary>
        /// A width or height of 0 resets the zoom.
        /// </summary>
        public void SetDigitalZoom(int digitalZoomX, int digitalZoomY, int digitalZoomWidth, int digitalZoomHeight)
        {
            try
            {
                m_axCameo.SetDigitalZoom(digitalZoomX, digitalZoomY, digitalZoomWidth, digitalZoomHeight);
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to set digital zoom", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        private void VcaOffline()
        {
            // Without a VCA config, because Init failed to get one or has not run, there is
            // nothing to take offline.
            if (m_vcaConfig == null)
            {
                return;
            }

            try
            {
                m_vcaConfig.GoOffline();
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to set VCA config offline", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        private void VcaConfig_EventReceivedEvent(object receiver)
        {
            // Forwards the event with this cameo as the receiver rather than the VCA config.
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        /// <summary>
        /// Raised by the control once per connected stream, on the UI thread.
        /// </summary>
        private void AxCameo_FirstFrame(object sender, EventArgs e)
        {
            try
            {
                Common.Log("{0}: First frame event received", Name);

                if (FirstFrameEventReceivedEvent != null)
                {
                    // Row and column are passed zero-based, unlike the one-based numbers in Name.
                    FirstFrameEventReceivedEvent(m_row, m_column);
                }

                if (EventReceivedEvent != null)
                {
                    EventReceivedEvent(this);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from listeners are handed to Common.AskForAbort with their message
                // instead of escaping the control's event.
                Common.AskForAbort("{0}: Error in FirstFrame event handler: {1}", Name, ex.Message);
            }
        }
    }
}
