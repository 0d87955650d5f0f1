/*
 * Attaches one data stream wrapper to the SDK stream's volume, disconnect and connection state
 * events, and detaches those handlers on cleanup. Cleanup first stops the wrapper if IsRunning
 * reports it running, and only then unsubscribes. Both methods skip the events when no SDK stream
 * was obtained. Failures go through Common.CheckException, and only IgnoreAndFixLater avoids
 * Common.Abort.
 */
using System;
using Bosch.VideoSDK;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.Device;

namespace CompleteCSharpSample
{
    public partial class VsdkDataStream : IVsdkEventReceiver, ISourceNode, IStartableNode
    {
        private void Init()
        {
            // The stream is null when its owner failed to get it; there is nothing to subscribe.
            if (m_dataStream == null)
            {
                return;
            }

            try
            {
                // All three handlers are added in one try, so if one throws, the handlers after it
                // are never added.
                m_dataStream.VolumeChanged += DataStream_VolumeChanged;
                m_dataStream.Disconnected += DataStream_Disconnected;
                m_dataStream.ConnectionStateChanged += DataStream_ConnectionStateChanged;
            }
            catch (Exception e)
            {
                HRESULT hr = Common.CheckException(e, "{0}: Failed to subscribe to datastream events", Name);
                if (hr != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        /// <summary>
        /// Stops a running dump and unsubscribes what Init subscribed.
        /// </summary>
        public void Cleanup()
        {
            // Stopping comes before the null check, so it runs even when there is no SDK stream.
            if (IsRunning)
            {
                Stop();
            }

            if (m_dataStream == null)
            {
                return;
            }

            try
            {
                // Removes the same three handlers in the same order; a failure partway through
                // leaves the remaining handlers attached.
                m_dataStream.VolumeChanged -= DataStream_VolumeChanged;
                m_dataStream.Disconnected -= DataStream_Disconnected;
                m_dataStream.ConnectionStateChanged -= DataStream_ConnectionStateChanged;
            }
            catch (Exception e)
            {
                HRESULT hr = Common.CheckException(e, "{0}: Failed to unsubscribe from datastream events", Name);
                if (hr != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }
    }
}
