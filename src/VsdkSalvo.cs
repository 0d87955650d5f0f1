/*
 * Runs a salvo on one monitor wall. Once started, a Windows Forms timer fires every 2000 ms, and
 * each tick connects one randomly chosen source to one randomly chosen cameo. Sources are gathered
 * afresh on every tick from all device proxies of the end node manager, so streams added or
 * removed in the meantime are taken into account. Connections go through the manager's
 * DisconnectNodes and ConnectNodes, and m_numConnections counts them for Progress. Start and Stop
 * return early when already in the requested state, and they raise StartedEvent and FinishedEvent.
 */
using System;
using System.Collections.Generic;

namespace CompleteCSharpSample
{
    /// <summary>
    /// While running, connects every 2 seconds a random compatible source of the connected devices
    /// to a random cameo of its monitor wall through the end node manager.
    /// </summary>
    public class VsdkSalvo : IStartableNode
    {
        public event StartedEventDelegate StartedEvent;
        public event FinishedEventDelegate FinishedEvent;

        private VsdkMonitorWall m_monitorWall;
        private EndNodeManager m_endNodeManager;
        private object m_parent;
        private Guid m_startableGuid = Guid.NewGuid();
        /// <summary>
        /// Non-null exactly while the salvo runs, and IsRunning reads it. A Windows Forms timer
        /// raises Tick on the thread that runs the message loop, so ticks run one at a time.
        /// </summary>
        private System.Windows.Forms.Timer m_timer;
        private Random m_random = new Random();
        private int m_numConnections;

        public VsdkSalvo(VsdkMonitorWall monitorWall, EndNodeManager endNodeManager, object parent)
        {
            m_monitorWall = monitorWall;
            m_endNodeManager = endNodeManager;
            m_parent = parent;
        }

        public string Name
        {
            get { return string.Format("Monitor Wall {0} > Salvo", m_monitorWall.Name); }
        }

        public Guid StartableGuid
        {
            get { return m_startableGuid; }
        }

        public bool IsRunning
        {
            get { return m_timer != null; }
        }

        public string Progress
        {
            get { return string.Format("{0} connections", m_numConnections); }
        }

        /// <summary>
        /// The monitor wall dialog.
        /// </summary>
        public object Parent
        {
            get { return m_parent; }
        }

        public void Start()
        {
            if (m_timer != null)
            {
                return;
            }

            // The counter restarts at zero for each run, so Progress reports only the current run.
            m_numConnections = 0;
            m_timer = new System.Windows.Forms.Timer();
            m_timer.Interval = 2000;
            m_timer.Tick += new EventHandler(Timer_Tick);
            m_timer.Start();

            Common.Log("{0}: Started", Name);

            if (StartedEvent != null)
            {
                StartedEvent(this);
            }
        }

        public void Stop()
        {
            if (m_timer == null)
            {
                return;
            }

            m_timer.Stop();
            // The timer is stopped, detached and disposed before the field is cleared, so no tick
            // runs once IsRunning is false.
            m_timer.Tick -= new EventHandler(Timer_Tick);
            m_timer.Dispose();
            m_timer = null;

            Common.Log("{0}: Stopped after {1} connections", Name, m_numConnections);

            if (FinishedEvent != null)
            {
                FinishedEvent(this);
            }
        }

        /// <summary>
        /// Video input streams, created streams and media session video streams of all device
        /// proxies; export streams are left out.
        /// </summary>
        private List<VsdkDataStream> GetSources()
        {
            List<VsdkDataStream> sources = new List<VsdkDataStream>();
            foreach (VsdkDeviceProxy deviceProxy in m_endNodeManager.DeviceProxies)
            {
                foreach (VsdkVideoInput videoInput in deviceProxy.VideoInputs)
                {
                    // The input's own stream comes first, then every stream created from it. Null
                    // entries are removed at the end.
                    sources.Add(videoInput.DataStream);
                    for (int i = 0; i < videoInput.CreatedDataStreams.Count; i++)
                    {
                        sources.Add(videoInput.CreatedDataStreams[i]);
                    }
                }

                if (deviceProxy.MediaDatabase != null)
                {
                    foreach (VsdkMediaSession mediaSession in deviceProxy.MediaDatabase.MediaSessions)
                    {
                        // A media session without video yields a null entry here, which the final
                        // RemoveAll drops.
                        sources.Add(mediaSession.VideoDataStream);
                    }
                    foreach (VsdkTrack track in deviceProxy.MediaDatabase.Tracks)
                    {
                        if (track.MediaSession != null)
                        {
                            sources.Add(track.MediaSession.VideoDataStream);
                        }
                    }
                }
            }
            sources.RemoveAll(delegate (VsdkDataStream source) { return source == null; });
            return sources;
        }

        private void ConnectRandomSource()
        {
            // An empty wall has no cameo to pick, so the tick does nothing.
            if (m_monitorWall.NumRows == 0 || m_monitorWall.NumColumns == 0)
            {
                return;
            }

            // Random.Next(n) yields 0 to n-1. On a wall with 2 rows and 3 columns, the row is 0 or
            // 1 and the column is 0, 1 or 2.
            IVsdkCameo cameo = m_monitorWall.GetCameo(m_random.Next(m_monitorWall.NumRows), m_random.Next(m_monitorWall.NumColumns));

            List<VsdkDataStream> sources = GetSources();
            // Sources the cameo cannot show, and the one it already shows, are dropped. Every
            // counted connection therefore puts a different stream on the cameo.
            sources.RemoveAll(delegate (VsdkDataStream source) { return !cameo.IsCompatible(source) || source == cameo.ConnectedDataStream; });
            if (sources.Count == 0)
            {
                // With no candidate left the tick is skipped and the counter stays unchanged.
                return;
            }

            VsdkDataStream dataStream = sources[m_random.Next(sources.Count)];

            // The old connection is removed through the manager, so the saved connections stay
            // in step with the cameo.
            m_endNodeManager.DisconnectNodes(cameo);
            m_endNodeManager.ConnectNodes(dataStream, cameo);
            m_numConnections++;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                ConnectRandomSource();
            }
            catch (Exception ex)
            {
                // Exceptions are reported through AskForAbort rather than escaping into the
                // message loop.
                Common.AskForAbort("{0}: Error in salvo timer: {1}", Name, ex.Message);
            }
        }
    }
}
