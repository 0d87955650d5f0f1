/*
 * Wraps one track's media session into video and audio data stream wrappers that share the owner's
 * playback controller and export flag. The constructor stores its arguments and then reads both
 * SDK streams. Each stream that exists gets a VsdkDataStream with index -1. The session relays the
 * streams' EventReceivedEvent and EndTimeReachedEvent with their original senders. SetState and
 * GetProperties pass saved state down to the two streams, adding the export window and size limit
 * when the state is an export state.
 */
using System;

using Bosch.VideoSDK.MediaDatabase;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Wraps one media session of a track: its recorded video and audio streams, which play on
    /// the session's playback controller; forwards their events and end time reports.
    /// </summary>
    public class VsdkMediaSession : IVsdkEventReceiver
    {
        private VsdkDeviceProxy m_vsdkDeviceProxy;
        private string m_parentName = "";
        private int m_index;
        private int m_trackID;
        private VsdkPlaybackController m_vsdkPlaybackController;
        private MediaSession m_mediaSession;
        /// <summary>
        /// Null when the session has no video stream, or when reading the streams failed and the
        /// error was ignored.
        /// </summary>
        public VsdkDataStream VideoDataStream;
        /// <summary>
        /// Null when the track has no audio.
        /// </summary>
        public VsdkDataStream AudioDataStream;

        public VsdkMediaSession(VsdkDeviceProxy vsdkDeviceProxy, string parentName, int index, int trackID, VsdkPlaybackController vsdkPlaybackController, MediaSession mediaSession)
        {
            m_vsdkDeviceProxy = vsdkDeviceProxy;
            m_parentName = parentName;
            m_index = index;
            m_trackID = trackID;
            m_vsdkPlaybackController = vsdkPlaybackController;
            m_mediaSession = mediaSession;

            // Init runs last, after every field it reads has been set.
            Init();
        }

        public event EventReceivedDelegate EventReceivedEvent;
        public event VsdkDataStream.EndTimeReachedEventDelegate EndTimeReachedEvent;

        public int TrackID
        {
            get { return m_trackID; }
        }

        public string ParentName
        {
            get { return m_parentName; }
        }

        public VsdkPlaybackController PlaybackController
        {
            get { return m_vsdkPlaybackController; }
        }

        private void Init()
        {
            Bosch.VideoSDK.DataStream videoStream = null;
            Bosch.VideoSDK.DataStream audioStream = null;

            // Both streams are read in one try block, so a failure on the video stream leaves the
            // audio stream null as well.
            try
            {
                videoStream = m_mediaSession.VideoStream;
                audioStream = m_mediaSession.AudioStream;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > {1}: Failed to get media session streams of track ID {2}", m_vsdkDeviceProxy.Name, m_parentName, m_trackID) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            VideoDataStream = InitDataStream(videoStream, true);
            AudioDataStream = InitDataStream(audioStream, false);
        }

        private VsdkDataStream InitDataStream(Bosch.VideoSDK.DataStream dataStream, bool isVideo)
        {
            // No SDK stream means no wrapper, and callers must check both stream fields for null.
            if (dataStream == null)
            {
                return null;
            }

            // The index is -1 as for audio inputs: a positive one would name the stream a created stream.
            VsdkDataStream vsdkDataStream = new VsdkDataStream(
                m_vsdkDeviceProxy,
                m_parentName,
                -1,
                m_vsdkPlaybackController.GetPlaybackController(),
                m_vsdkPlaybackController.IsExport,
                isVideo,
                m_trackID,
                dataStream);

            // This session subscribes to the wrapper's events to forward them; Cleanup detaches
            // these handlers again.
            vsdkDataStream.EventReceivedEvent += DataStream_EventReceivedEvent;
            vsdkDataStream.EndTimeReachedEvent += DataStream_EndTimeReachedEvent;

            return vsdkDataStream;
        }

        public void Cleanup()
        {
            // The array may hold null entries. Each present stream is cleaned up first, and then
            // its forwarding handlers come off.
            foreach (VsdkDataStream vsdkDataStream in new VsdkDataStream[] { VideoDataStream, AudioDataStream })
            {
                if (vsdkDataStream != null)
                {
                    vsdkDataStream.Cleanup();
                    vsdkDataStream.EventReceivedEvent -= DataStream_EventReceivedEvent;
                    vsdkDataStream.EndTimeReachedEvent -= DataStream_EndTimeReachedEvent;
                }
            }
        }

        private void DataStream_EventReceivedEvent(object receiver)
        {
            if (EventReceivedEvent != null)
            {
                // The receiver is passed on unchanged, so listeners see the data stream, not this
                // session.
                EventReceivedEvent(receiver);
            }
        }

        private void DataStream_EndTimeReachedEvent(IStartableNode sender)
        {
            if (EndTimeReachedEvent != null)
            {
                // As above, the sender stays the data stream that reached its end time.
                EndTimeReachedEvent(sender);
            }
        }

        /// <summary>
        /// An export session's state (StateExportMediaSession) also hands its export window and
        /// file size limit to both streams; they are used at the next Start.
        /// </summary>
        public void SetState(StateMediaSession state)
        {
            // exportState is null for a plain media session state. Only export states carry the
            // window and file size limit.
            StateExportMediaSession exportState = state as StateExportMediaSession;

            if (VideoDataStream != null)
            {
                VideoDataStream.SetState(state.VideoDataStreamState);

                if (exportState != null)
                {
                    VideoDataStream.SetExportState(exportState.ExportStartTime, exportState.ExportEndTime, exportState.MaxDataFileSizeInMBytes);
                }
            }

            if (AudioDataStream != null)
            {
                AudioDataStream.SetState(state.AudioDataStreamState);

                if (exportState != null)
                {
                    AudioDataStream.SetExportState(exportState.ExportStartTime, exportState.ExportEndTime, exportState.MaxDataFileSizeInMBytes);
                }
            }
        }

        public void GetProperties(StateMediaSession state)
        {
            // Index and TrackID are always written. The nested stream states are filled only for
            // streams that exist; otherwise they keep their previous contents.
            state.Index = m_index;
            state.TrackID = m_trackID;

            if (VideoDataStream != null)
            {
                VideoDataStream.GetProperties(state.VideoDataStreamState);
            }

            if (AudioDataStream != null)
            {
                AudioDataStream.GetProperties(state.AudioDataStreamState);
            }
        }
    }
}
