/*
 * Serializable record of one media session: its position, the id of the track it plays, and
 * separate states for its video and audio streams.
 */
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// A media session of a track and its recorded video and audio streams.
    /// </summary>
    [XmlRoot(ElementName = "MediaSession")]
    public class StateMediaSession
    {
        private int m_index = -1;

        /// <summary>
        /// TrackID defaults to 0; nothing here checks it against the tracks listed in the media
        /// database.
        /// </summary>
        private int m_trackID;

        /// <summary>
        /// The video and audio streams each start as their own StateDataStream, so they share an
        /// object only if a setter assigns the same instance to both.
        /// </summary>
        private StateDataStream m_videoDataStreamState = new StateDataStream();

        private StateDataStream m_audioDataStreamState = new StateDataStream();

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public int TrackID
        {
            get { return m_trackID; }
            set { m_trackID = value; }
        }

        [XmlElement(ElementName = "VideoStream")]
        public StateDataStream VideoDataStreamState
        {
            get { return m_videoDataStreamState; }
            set { m_videoDataStreamState = value; }
        }

        [XmlElement(ElementName = "AudioStream")]
        public StateDataStream AudioDataStreamState
        {
            get { return m_audioDataStreamState; }
            set { m_audioDataStreamState = value; }
        }
    }
}
