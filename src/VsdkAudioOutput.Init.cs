/*
 * Adds and removes the connection state handler of one audio output wrapper. Both methods return
 * at once when the output has no events interface, so Init and Cleanup stay paired and nothing is
 * removed that was never added. Failures are passed to Common.CheckException, and any answer other
 * than IgnoreAndFixLater ends the program through Common.Abort.
 */
using System;

namespace CompleteCSharpSample
{
    public partial class VsdkAudioOutput : ISinkNode, IVsdkEventReceiver
    {
        private void Init()
        {
            // Subscribe to the output's connection state changes; the events interface is null
            // when the output lacks it.
            if (m_audioOutputEvents == null)
            {
                return;
            }

            try
            {
                m_audioOutputEvents.ConnectionStateChanged += AudioOutput_ConnectionStateChanged;
            }
            catch (Exception ex)
            {
                // The message includes the device and output names, so the log shows which output
                // failed.
                HRESULT hresult = Common.CheckException(
                    ex,
                    "{0} > {1}: Failed to subscribe to audio output events",
                    m_deviceProxyName, m_audioOutputName);

                if (hresult != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        /// <summary>
        /// Only unsubscribes; a connected stream is disconnected by the EndNodeManager before.
        /// </summary>
        public void Cleanup()
        {
            // Uses the same guard as Init, because a null events interface means nothing was
            // subscribed.
            if (m_audioOutputEvents == null)
            {
                return;
            }

            try
            {
                // After this removal, connection changes no longer reach
                // AudioOutput_ConnectionStateChanged.
                m_audioOutputEvents.ConnectionStateChanged -= AudioOutput_ConnectionStateChanged;
            }
            catch (Exception ex)
            {
                HRESULT hresult = Common.CheckException(
                    ex,
                    "{0} > {1}: Failed to unsubscribe from audio output events",
                    m_deviceProxyName, m_audioOutputName);

                if (hresult != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }
    }
}
