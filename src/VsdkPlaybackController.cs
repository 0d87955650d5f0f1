using System;
using System.Collections.Generic;

using Bosch.VideoSDK;
using Bosch.VideoSDK.MediaDatabase;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Wraps one SDK playback controller over a time range and keeps the list of recorded streams
    /// playing on it. SDK speed and seek events are forwarded as EventReceivedEvent.
    /// </summary>
    public class VsdkPlaybackController : IVsdkEventReceiver
    {
        public event EventReceivedDelegate EventReceivedEvent;

        // Recorded streams playing on this controller; each AddTrack adds an entry and each
        // RemoveTrack removes one, so a stream used by two sinks is listed twice.
        public List<VsdkDataStream> Tracks = new List<VsdkDataStream>();

        private PlaybackController m_playbackController;
        private IPlaybackController m_iPlaybackController;
        private DateTime m_startTime;
        private DateTime m_endTime;
        private int m_initialSpeed;
        private bool m_isExport;
        private StatePlaybackController m_state;

        /// <summary>
        /// The speed argument is applied at once only to an export controller, which has to run
        /// for its export to advance; the main controller stays paused at the range start until
        /// Play is called.
        /// </summary>
        public VsdkPlaybackController(DateTime startTime, DateTime endTime, int speed, PlaybackController playbackController, bool isExport)
        {
            m_startTime = startTime;
            m_endTime = endTime;
            m_initialSpeed = speed;
            m_playbackController = playbackController;
            m_iPlaybackController = playbackController as IPlaybackController;
            m_isExport = isExport;

            try
            {
                m_iPlaybackController.SpeedChanged += new PlaybackControllerSpeedChangedHandler(PlaybackController_SpeedChanged);
                m_iPlaybackController.Seeked += new PlaybackControllerSeekedHandler(PlaybackController_Seeked);
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to subscribe to playback controller events", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Only a finite range start is a position; the export controller is seeked once by its
            // stream when the export starts.
            if (!m_isExport && m_startTime != DateTime.MinValue)
            {
                Seek(m_startTime);
            }

            if (m_isExport)
            {
                Play(m_initialSpeed);
            }
        }

        public string Name
        {
            get { return m_isExport ? "Export Playback Controller" : "Playback Controller"; }
        }

        public bool IsExport
        {
            get { return m_isExport; }
        }

        public DateTime StartTime
        {
            get { return m_startTime; }
        }

        public DateTime EndTime
        {
            get { return m_endTime; }
        }

        public PlaybackController GetPlaybackController()
        {
            return m_playbackController;
        }

        /// <summary>
        /// The current speed; 0 is paused. A failed read gives 0.
        /// </summary>
        public int Speed
        {
            get
            {
                int speed = 0;
                try
                {
                    speed = m_iPlaybackController.Speed;
                }
                catch (Exception e)
                {
                    if (Common.CheckException(e, "{0}: Failed to get playback speed", Name) != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }
                return speed;
            }
        }

        /// <summary>
        /// The current playback time (UTC); DateTime.MinValue when it cannot be read.
        /// </summary>
        public DateTime GetPlaybackTime()
        {
            DateTime time = DateTime.MinValue;
            try
            {
                time = m_iPlaybackController.CurrentTime.UTC;
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get playback time", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
            return time;
        }

        public void Play(int speed)
        {
            try
            {
                m_iPlaybackController.Speed = speed;
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to set playback speed {1}", Name, speed) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        public void Pause()
        {
            Play(0);
        }

        public void Seek(DateTime time)
        {
            try
            {
                m_iPlaybackController.Seek(Common.GetTime64(time));
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to seek to {1:yyyy-MM-dd HH:mm:ss}", Name, time) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        public void AddTrack(VsdkDataStream vsdkDataStream)
        {
            Tracks.Add(vsdkDataStream);

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        public void RemoveTrack(VsdkDataStream vsdkDataStream)
        {
            Tracks.Remove(vsdkDataStream);

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        /// <summary>
        /// A set Position is seeked to first; a speed of 0 pauses.
        /// </summary>
        public void SetState(StatePlaybackController state)
        {
            m_state = state;

            if (state.Position != DateTime.MinValue)
            {
                Seek(state.Position);
            }

            if (state.Speed != 0)
            {
                Play(state.Speed);
            }
            else
            {
                Pause();
            }
        }

        /// <summary>
        /// ShowTimeline belongs to the dialog and is left as it is.
        /// </summary>
        public void GetProperties(StatePlaybackController state)
        {
            state.Speed = Speed;
            state.Position = GetPlaybackTime();
        }

        public void Cleanup()
        {
            Pause();

            try
            {
                m_iPlaybackController.SpeedChanged -= new PlaybackControllerSpeedChangedHandler(PlaybackController_SpeedChanged);
                m_iPlaybackController.Seeked -= new PlaybackControllerSeekedHandler(PlaybackController_Seeked);
            }
            catch (Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to unsubscribe from playback controller events", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        private void PlaybackController_SpeedChanged(int speed)
        {
            try
            {
                Common.Log("{0}: Speed changed event received: {1}", Name, speed);

                if (EventReceivedEvent != null)
                {
                    EventReceivedEvent(this);
                }
            }
            catch (Exception e)
            {
                Common.AskForAbort("Error in SpeedChanged event handler: {0}", e.Message);
            }
        }

        private void PlaybackController_Seeked(Time64 time)
        {
            try
            {
                Common.Log("{0}: Seeked event received: {1:yyyy-MM-dd HH:mm:ss}", Name, time.UTC);

                if (EventReceivedEvent != null)
                {
                    EventReceivedEvent(this);
                }
            }
            catch (Exception e)
            {
                Common.AskForAbort("Error in Seeked event handler: {0}", e.Message);
            }
        }
    }
}
