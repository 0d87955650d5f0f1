// Stand-in for the video SDK: a simulation, not the SDK. The VCA configuration of a cameo.
using System;
using System.Collections.Generic;
using Bosch.VideoSDK.GCALib;

namespace Bosch.VideoSDK.Simulation
{
    /// <summary>
    /// Walks UNINITIALIZED, OFFLINE, ATTACHING, ATTACHED, READY as Initialize, AttachPlugin and
    /// DownloadConfiguration are called. StateChanged is raised on the calling thread, in order:
    /// a step made by a StateChanged handler is raised after that handler returns.
    /// </summary>
    internal class SimVcaConfig : VcaConfig
    {
        private readonly Queue<VcaConfigStates> m_pending = new Queue<VcaConfigStates>();
        private bool m_raising;
        private VcaConfigStates m_state = VcaConfigStates.VCS_UNINITIALIZED;
        private VcaConfigData m_configuration;
        private int m_displayMode;

        public event VcaConfigStateChangedHandler StateChanged;

        public VcaConfigStates State
        {
            get { return m_state; }
        }

        /// <summary>The simulated device has one VCA processor.</summary>
        public uint ViprocId
        {
            get { return 1; }
        }

        public VcaConfigData Configuration
        {
            get { return m_configuration; }
            set { m_configuration = value; }
        }

        public int DisplayMode
        {
            get { return m_displayMode; }
            set { m_displayMode = value; }
        }

        /// <summary>UNINITIALIZED to OFFLINE; nothing when already initialized.</summary>
        public void Initialize()
        {
            if (m_state == VcaConfigStates.VCS_UNINITIALIZED)
            {
                SetState(VcaConfigStates.VCS_OFFLINE);
            }
        }

        public void Uninitialize()
        {
            if (m_state != VcaConfigStates.VCS_UNINITIALIZED)
            {
                SetState(VcaConfigStates.VCS_UNINITIALIZED);
            }
        }

        /// <summary>An ID goes ATTACHING then ATTACHED; 0 detaches (OFFLINE).</summary>
        public void AttachPlugin(uint viProcID, int flags, int mode, string language)
        {
            if (m_state == VcaConfigStates.VCS_UNINITIALIZED)
            {
                throw new InvalidOperationException("VCA configuration not initialized");
            }
            if (viProcID == 0)
            {
                SetState(VcaConfigStates.VCS_OFFLINE);
                return;
            }
            SetState(VcaConfigStates.VCS_ATTACHING);
            SetState(VcaConfigStates.VCS_ATTACHED);
        }

        public void DownloadConfiguration()
        {
            if (m_state != VcaConfigStates.VCS_ATTACHED && m_state != VcaConfigStates.VCS_READY)
            {
                throw new InvalidOperationException("No VCA plugin attached");
            }
            m_configuration = SimVcaConfigData.Create();
            SetState(VcaConfigStates.VCS_READY);
        }

        /// <summary>The configuration is accepted; the state stays READY.</summary>
        public void UploadConfiguration()
        {
            if (m_state != VcaConfigStates.VCS_READY)
            {
                throw new InvalidOperationException("VCA configuration not ready");
            }
        }

        private void SetState(VcaConfigStates state)
        {
            m_state = state;
            m_pending.Enqueue(state);
            if (m_raising)
            {
                return;
            }
            m_raising = true;
            try
            {
                while (m_pending.Count > 0)
                {
                    VcaConfigStates next = m_pending.Dequeue();
                    VcaConfigStateChangedHandler handler = StateChanged;
                    if (handler != null)
                    {
                        handler(this, next);
                    }
                }
            }
            finally
            {
                m_pending.Clear();
                m_raising = false;
            }
        }
    }
}
