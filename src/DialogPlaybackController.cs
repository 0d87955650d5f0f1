using System;
using System.Drawing;
using System.Windows.Forms;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Controls the playback controller: play, pause, speed and position, with the current
    /// playback time. Optionally draws the timeline of the tracks playing on the controller.
    /// </summary>
    public partial class DialogPlaybackController : Form, ISizeRestorer
    {
        //
        // View fields.
        //
        private const int TimelineLabelWidth = 200;                             // Width of the track names left of the timeline bars.
        private const int TimelineRowHeight = 34;                               // Height of one timeline row, two lines for the track name.
        private const int TimelineUpdateTicks = 10;                             // Timer ticks between timeline rebuilds.
        private bool m_loaded = false;                                          // Flag whether the dialog has been loaded.
        private int m_tickCount = 0;                                            // Timer ticks since the last timeline rebuild.
        private DateTime m_playbackTime = DateTime.MinValue;                    // Playback time shown last.

        //
        // Model fields.
        //
        private StatePlaybackController m_state;                                // State of the playback controller.
        private State m_rootState;                                              // Root state holding the controller state while open.
        private bool m_showTimeline;                                            // Flag whether the timeline is shown.
        private VsdkPlaybackController m_vsdkPlaybackController;                // The controlled playback controller.
        private Timeline m_timeline = new Timeline();                           // Recorded slices of the tracks playing on the controller.

        /// <summary>
        /// Raised once after the dialog has been loaded with its initial size.
        /// </summary>
        public event InitialResizeFinishedEventDelegate InitialResizeFinishedEvent;

        /// <summary>
        /// Creates the dialog for the given controller; the timeline panel is shown on request only.
        /// </summary>
        public DialogPlaybackController(StatePlaybackController playbackControllerState, State state, bool showTimeline, VsdkPlaybackController vsdkPlaybackController)
        {
            // Create GUI components.
            InitializeComponent();

            // Save model.
            m_state = playbackControllerState;
            m_rootState = state;
            m_showTimeline = showTimeline;
            m_vsdkPlaybackController = vsdkPlaybackController;

            // Select saved speed, 1 otherwise.
            int speedIndex = ComboBoxSpeed.Items.IndexOf(m_state.Speed.ToString());
            ComboBoxSpeed.SelectedIndex = (speedIndex >= 0) ? speedIndex : 0;

            // Position range in seconds from the controller's start time.
            TrackBarPosition.Maximum = Math.Max(1, (int)(m_vsdkPlaybackController.EndTime - m_vsdkPlaybackController.StartTime).TotalSeconds);
            TrackBarPosition.TickFrequency = Math.Max(1, TrackBarPosition.Maximum / 12);

            // Hide timeline panel if not requested.
            if (!m_showTimeline)
            {
                PanelTimeline.Visible = false;
                MinimumSize = new Size(MinimumSize.Width, 0);
                ClientSize = new Size(ClientSize.Width, PanelTimeline.Top);
            }
        }

        /// <summary>
        /// Adds the state to the root state, applies a saved position or speed and starts updating.
        /// </summary>
        private void DialogPlaybackController_Load(object sender, EventArgs e)
        {
            // Add state unless a restored root state holds it already; a restored state keeps its timeline flag.
            if (!m_rootState.Contains(m_state))
            {
                m_state.ShowTimeline = m_showTimeline;
                m_rootState.Add(m_state);
            }

            // Apply saved position and speed.
            if (m_state.Position != DateTime.MinValue || m_state.Speed != 0)
            {
                m_vsdkPlaybackController.SetState(m_state);
            }

            // Register to controller events.
            m_vsdkPlaybackController.EventReceivedEvent += new EventReceivedDelegate(PlaybackController_EventReceivedEvent);

            // Show current position and timeline, then update regularly.
            UpdateView();
            TimerUpdate.Start();
            m_loaded = true;

            // Provide event for initial size.
            if (InitialResizeFinishedEvent != null)
            {
                InitialResizeFinishedEvent(this, Bounds);
            }
        }

        /// <summary>
        /// Stops updating, saves the controller's properties and removes the state from the root state.
        /// </summary>
        private void DialogPlaybackController_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stop updates.
            TimerUpdate.Stop();
            m_vsdkPlaybackController.EventReceivedEvent -= new EventReceivedDelegate(PlaybackController_EventReceivedEvent);

            // Save properties and remove state.
            m_vsdkPlaybackController.GetProperties(m_state);
            m_rootState.Remove(m_state);
        }

        /// <summary>
        /// Controller events may come from SDK threads.
        /// </summary>
        void PlaybackController_EventReceivedEvent(object receiver)
        {
            if (IsHandleCreated && !IsDisposed)
            {
                BeginInvoke(new MethodInvoker(UpdateView));
            }
        }

        /// <summary>
        /// Selected playback speed.
        /// </summary>
        private int SelectedSpeed
        {
            get { return int.Parse((string)ComboBoxSpeed.SelectedItem); }
        }

        /// <summary>
        /// Plays at the selected speed.
        /// </summary>
        private void ButtonPlay_Click(object sender, EventArgs e)
        {
            m_vsdkPlaybackController.Play(SelectedSpeed);
            m_state.Speed = SelectedSpeed;
        }

        /// <summary>
        /// Pauses playback.
        /// </summary>
        private void ButtonPause_Click(object sender, EventArgs e)
        {
            m_vsdkPlaybackController.Pause();
            m_state.Speed = 0;
        }

        /// <summary>
        /// Changes the speed while playing; while paused the speed is used by the next Play.
        /// </summary>
        private void ComboBoxSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_loaded && m_vsdkPlaybackController.Speed != 0)
            {
                m_vsdkPlaybackController.Play(SelectedSpeed);
                m_state.Speed = SelectedSpeed;
            }
        }

        /// <summary>
        /// Seeks to the position chosen by the user.
        /// </summary>
        private void TrackBarPosition_Scroll(object sender, EventArgs e)
        {
            DateTime time = m_vsdkPlaybackController.StartTime + TimeSpan.FromSeconds(TrackBarPosition.Value);
            m_vsdkPlaybackController.Seek(time);
            m_state.Position = time;
        }

        /// <summary>
        /// Updates the position regularly and the timeline every few seconds.
        /// </summary>
        private void TimerUpdate_Tick(object sender, EventArgs e)
        {
            UpdatePosition();

            if (m_showTimeline && ++m_tickCount >= TimelineUpdateTicks)
            {
                UpdateTimeline();
            }
        }

        /// <summary>
        /// Updates position and, if shown, the timeline.
        /// </summary>
        private void UpdateView()
        {
            UpdatePosition();

            if (m_showTimeline)
            {
                UpdateTimeline();
            }
        }

        /// <summary>
        /// Shows the current playback time as text and trackbar position.
        /// </summary>
        private void UpdatePosition()
        {
            // Get playback time.
            m_playbackTime = m_vsdkPlaybackController.GetPlaybackTime();
            LabelTime.Text = m_playbackTime.ToString("yyyy-MM-dd HH:mm:ss") + " UTC";

            // Set trackbar within its range.
            double seconds = (m_playbackTime - m_vsdkPlaybackController.StartTime).TotalSeconds;
            TrackBarPosition.Value = (int)Math.Max(TrackBarPosition.Minimum, Math.Min(TrackBarPosition.Maximum, seconds));

            // Redraw playback time line.
            if (m_showTimeline)
            {
                PanelTimeline.Invalidate();
            }
        }

        /// <summary>
        /// Rebuilds the timeline from the recorded tracks of the streams playing on the controller.
        /// </summary>
        private void UpdateTimeline()
        {
            m_tickCount = 0;
            m_timeline.Clear();

            // Merge the recorded range of each playing track.
            foreach (VsdkDataStream dataStream in m_vsdkPlaybackController.Tracks.ToArray())
            {
                if (dataStream.DeviceProxy == null || dataStream.DeviceProxy.MediaDatabase == null)
                {
                    continue;
                }

                VsdkMediaDatabase mediaDatabase = dataStream.DeviceProxy.MediaDatabase;
                foreach (VsdkTrack track in mediaDatabase.Tracks)
                {
                    if (track.TrackID == dataStream.TrackID)
                    {
                        StateTrack trackState = new StateTrack();
                        track.GetProperties(trackState);
                        m_timeline.Merge(dataStream.DeviceProxy.Name, track.TrackID, mediaDatabase.GetTrackName(track.TrackID), mediaDatabase.GetSourceURL(track.TrackID), trackState.StartTime, trackState.EndTime, "");
                    }
                }
            }

            // Keep the controller's range only.
            m_timeline.CutBefore(m_vsdkPlaybackController.StartTime);
            m_timeline.CutAfter(m_vsdkPlaybackController.EndTime);

            // Redraw.
            PanelTimeline.Invalidate();
        }

        /// <summary>
        /// Horizontal position of a time in the timeline; times outside the range go to its ends.
        /// </summary>
        private int GetTimelineX(DateTime time)
        {
            DateTime startTime = m_vsdkPlaybackController.StartTime;
            double range = (m_vsdkPlaybackController.EndTime - startTime).TotalSeconds;
            double seconds = Math.Max(0, Math.Min(range, (time - startTime).TotalSeconds));
            int width = Math.Max(1, PanelTimeline.ClientSize.Width - TimelineLabelWidth - 4);
            return TimelineLabelWidth + (int)(seconds / Math.Max(1, range) * width);
        }

        /// <summary>
        /// Draws one row per device proxy and track with its slices, and a line at the playback time.
        /// </summary>
        private void PanelTimeline_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            int y = 2;
            int right = GetTimelineX(m_vsdkPlaybackController.EndTime);

            // Draw rows.
            foreach (Timeline.DeviceProxy deviceProxy in m_timeline.DeviceProxies.Values)
            {
                foreach (Timeline.Track track in deviceProxy.Tracks.Values)
                {
                    // Track label and range background.
                    graphics.DrawString(deviceProxy.DeviceProxyName + " > " + track.TrackName, Font, Brushes.Black, new RectangleF(2, y + 3, TimelineLabelWidth - 4, TimelineRowHeight - 3));
                    graphics.FillRectangle(Brushes.Gainsboro, TimelineLabelWidth, y + 3, right - TimelineLabelWidth, TimelineRowHeight - 6);

                    // Recorded slices.
                    foreach (Timeline.EventTrack eventTrack in track.EventTracks.Values)
                    {
                        foreach (Timeline.Slice slice in eventTrack.Slices.Values)
                        {
                            int left = GetTimelineX(slice.StartTime);
                            graphics.FillRectangle(Brushes.SteelBlue, left, y + 3, Math.Max(1, GetTimelineX(slice.EndTime) - left), TimelineRowHeight - 6);
                        }
                    }
                    y += TimelineRowHeight;
                }
            }

            // Hint if no track is playing.
            if (y == 2)
            {
                graphics.DrawString("No recorded tracks playing on the controller.", Font, Brushes.Gray, 2, 5);
            }

            // Playback time.
            int x = GetTimelineX(m_playbackTime);
            graphics.DrawLine(Pens.Red, x, 0, x, PanelTimeline.ClientSize.Height);
        }
    }
}
