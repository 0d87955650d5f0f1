// Stand-in for the video SDK: a simulation, not the SDK. Playback controllers whose time runs
// on the real clock.
using System;
using Bosch.VideoSDK.Simulation;

namespace Bosch.VideoSDK.MediaDatabase
{
    /// <summary>
    /// Playback time control: time = base + Speed * elapsed real time; Seek sets the base.
    /// A new controller stands at the current time with Speed 0 (paused).
    /// </summary>
    public class PlaybackControllerClass : PlaybackController, IPlaybackController, ISimClock
    {
        private readonly object m_lock = new object();
        private DateTime m_baseTime = DateTime.UtcNow;
        private DateTime m_baseClock = DateTime.UtcNow;
        private int m_speed;

        public event PlaybackControllerSpeedChangedHandler SpeedChanged;
        public event PlaybackControllerSeekedHandler Seeked;

        public Time64 CurrentTime
        {
            get { return SimTime.ToTime64(GetTime()); }
        }

        public int Speed
        {
            get { lock (m_lock) { return m_speed; } }
            set
            {
                lock (m_lock)
                {
                    m_baseTime = GetTime();
                    m_baseClock = DateTime.UtcNow;
                    m_speed = value;
                }
                PlaybackControllerSpeedChangedHandler handler = SpeedChanged;
                if (handler != null)
                {
                    handler(value);
                }
            }
        }

        public void Seek(Time64 time)
        {
            if (time == null)
            {
                throw new ArgumentNullException("time");
            }
            lock (m_lock)
            {
                m_baseTime = SimTime.Utc(time.UTC);
                m_baseClock = DateTime.UtcNow;
            }
            PlaybackControllerSeekedHandler handler = Seeked;
            if (handler != null)
            {
                handler(SimTime.ToTime64(SimTime.Utc(time.UTC)));
            }
        }

        private DateTime GetTime()
        {
            lock (m_lock)
            {
                return SimTime.Advance(m_baseTime, m_speed, DateTime.UtcNow - m_baseClock);
            }
        }

        bool ISimClock.TryGetItemTime(out DateTime time)
        {
            lock (m_lock)
            {
                time = GetTime();
                return m_speed != 0;
            }
        }

        void ISimClock.StreamingChanged(bool started)
        {
        }
    }

    /// <summary>
    /// Export time control: stands still until its first Seek, then, while a stream item provider
    /// streams on it, runs fast (10 s of recording per 40 ms) from the seek time. Speed is only
    /// stored.
    /// </summary>
    public class ExportPlaybackControllerClass : PlaybackController, IPlaybackController, ISimClock
    {
        private const double FastForward = 250.0;
        private readonly object m_lock = new object();
        private DateTime m_baseTime = DateTime.UtcNow;
        private DateTime m_baseClock = DateTime.UtcNow;
        private bool m_seeked;
        private int m_streamingCount;
        private int m_speed = 1;

        public event PlaybackControllerSpeedChangedHandler SpeedChanged;
        public event PlaybackControllerSeekedHandler Seeked;

        public Time64 CurrentTime
        {
            get { return SimTime.ToTime64(GetTime()); }
        }

        public int Speed
        {
            get { lock (m_lock) { return m_speed; } }
            set
            {
                lock (m_lock)
                {
                    m_speed = value;
                }
                PlaybackControllerSpeedChangedHandler handler = SpeedChanged;
                if (handler != null)
                {
                    handler(value);
                }
            }
        }

        public void Seek(Time64 time)
        {
            if (time == null)
            {
                throw new ArgumentNullException("time");
            }
            lock (m_lock)
            {
                m_baseTime = SimTime.Utc(time.UTC);
                m_baseClock = DateTime.UtcNow;
                m_seeked = true;
            }
            PlaybackControllerSeekedHandler handler = Seeked;
            if (handler != null)
            {
                handler(SimTime.ToTime64(SimTime.Utc(time.UTC)));
            }
        }

        private bool Running
        {
            get { return m_seeked && m_streamingCount > 0; }
        }

        private DateTime GetTime()
        {
            lock (m_lock)
            {
                return Running ? SimTime.Advance(m_baseTime, FastForward, DateTime.UtcNow - m_baseClock) : m_baseTime;
            }
        }

        bool ISimClock.TryGetItemTime(out DateTime time)
        {
            lock (m_lock)
            {
                time = GetTime();
                return Running;
            }
        }

        /// <summary>Moves a time that stands before the given one on to it, as running on from there.</summary>
        internal void GoOnFrom(DateTime time)
        {
            lock (m_lock)
            {
                if (GetTime() < time)
                {
                    m_baseTime = time;
                    m_baseClock = DateTime.UtcNow;
                }
            }
        }

        void ISimClock.StreamingChanged(bool started)
        {
            lock (m_lock)
            {
                m_baseTime = GetTime();
                m_baseClock = DateTime.UtcNow;
                m_streamingCount += started ? 1 : -1;
            }
        }
    }
}

namespace Bosch.VideoSDK.Simulation
{
    /// <summary>What a stream item provider asks of a playback controller.</summary>
    internal interface ISimClock
    {
        /// <summary>The device time of the next item; false while the time stands still (no items).</summary>
        bool TryGetItemTime(out DateTime time);

        /// <summary>A provider started (true) or stopped (false) streaming on this controller.</summary>
        void StreamingChanged(bool started);
    }

    internal static class SimTime
    {
        public static Time64 ToTime64(DateTime time)
        {
            Time64 time64 = new Time64();
            time64.UTC = time;
            return time64;
        }

        public static DateTime Utc(DateTime time)
        {
            return DateTime.SpecifyKind(time, DateTimeKind.Utc);
        }

        /// <summary>baseTime + factor * elapsed, kept within the DateTime range.</summary>
        public static DateTime Advance(DateTime baseTime, double factor, TimeSpan elapsed)
        {
            decimal ticks = baseTime.Ticks + (decimal)factor * elapsed.Ticks;
            if (ticks <= DateTime.MinValue.Ticks)
            {
                return DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
            }
            if (ticks >= DateTime.MaxValue.Ticks)
            {
                return DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
            }
            return new DateTime((long)ticks, DateTimeKind.Utc);
        }
    }
}
