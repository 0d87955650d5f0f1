/*
 * Wraps one SDK relay for a device proxy. Init stores the proxy name and 1-based index and caches
 * the relay's name, which the log lines use. StateChanged notifications are logged and re-raised
 * as EventReceivedEvent with this relay as sender. SetState drives the relay to the saved boolean
 * state, and GetProperties records the name, state, enabled flag and index.
 */
using System;
using System.Windows.Forms;

using Bosch.VideoSDK.Live;
using Bosch.VideoSDK.GCALib;



namespace CompleteCSharpSample
{
    public partial class VsdkRelay : IVsdkEventReceiver
    {
        public event EventReceivedDelegate EventReceivedEvent;

        private string m_deviceProxyName = "";
        private string m_relayName = "";
        private int m_index;
        private Relay m_relay;

        public VsdkRelay(Relay relay)
        {
            m_relay = relay;
        }

        public void Init(string deviceProxyName, int index)
        {
            m_deviceProxyName = deviceProxyName;
            m_index = index;

            try
            {
                // If this read fails and the failure is ignored, m_relayName stays empty in later
                // log messages.
                m_relayName = m_relay.Name;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "Failed to get relay name") != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            Init();
        }

        private void HandleStateChanged(bool state)
        {
            Common.Log("{0} > {1}: Relay state changed event received: {2}", m_deviceProxyName, m_relayName, state);

            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        private void Relay_StateChanged(Bosch.VideoSDK.Live.Relay eventSource, bool state)
        {
            try
            {
                HandleStateChanged(state);
            }
            catch (System.Exception e)
            {
                // Exceptions are caught here so none leave the event callback; unlike the other
                // messages, this one carries no proxy or relay name.
                Common.AskForAbort("Error in StateChanged event handler: {0}", e.Message);
            }
        }

        private void GetPropertiesExt(StateRelay state)
        {
            state.Index = m_index;
        }

        public void SetState(StateRelay state)
        {
            try
            {
                // Check if enabled
                if (m_relay.Enabled)
                {
                    // Check if state needs to be changed
                    if (m_relay.GetState() != state.State)
                    {
                        m_relay.SetState(state.State);
                    }
                }
            }
            catch (System.Exception e)
            {
                HRESULT hResult = Common.CheckException(e, "{0} > {1}: Failed to set relay state to {2}", m_deviceProxyName, m_relayName, state.State);

                // E_FAIL is tolerated as well as IgnoreAndFixLater; any other result calls
                // Common.Abort.
                if (hResult != HRESULT.E_FAIL && hResult != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        public void GetProperties(StateRelay state)
        {
            try
            {
                // Three reads share one try: if GetState fails, Name is already updated and
                // Enabled keeps its old value.
                state.Name = m_relay.Name;
                state.State = m_relay.GetState();
                state.Enabled = m_relay.Enabled;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0} > {1}: Failed to get relay properties", m_deviceProxyName, m_relayName) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            GetPropertiesExt(state);
        }
    }
}
