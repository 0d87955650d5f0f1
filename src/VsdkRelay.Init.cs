/*
 * Attaches Relay_StateChanged to the relay's StateChanged event in Init and removes it in Cleanup.
 * A failure in either step aborts unless CheckException returns IgnoreAndFixLater.
 */
using System;

using Bosch.VideoSDK.Live;
using Bosch.VideoSDK.GCALib;

namespace CompleteCSharpSample
{
    public partial class VsdkRelay : IVsdkEventReceiver
    {
        private void Init()
        {
            // Subscribe to the relay's state changes.
            try
            {
                m_relay.StateChanged += Relay_StateChanged;
            }
            catch (System.Exception e)
            {
                // If the subscription fails and the error is ignored, state changes of this relay
                // never reach Relay_StateChanged.
                if (Common.CheckException(e, "{0} > {1}: Failed to subscribe to relay events", m_deviceProxyName, m_relayName) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        public void Cleanup()
        {
            // Unsubscribe what Init subscribed.
            try
            {
                // After this removal Relay_StateChanged no longer runs for this relay.
                m_relay.StateChanged -= Relay_StateChanged;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0} > {1}: Failed to unsubscribe from relay events", m_deviceProxyName, m_relayName) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }
    }
}
