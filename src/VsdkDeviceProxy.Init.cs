/*
 * Sets up and tears down one connected device wrapper. Init subscribes to the device's events and
 * reads the device info. It then reads every part list, creates a child wrapper for each entry,
 * and finally sets up the media database if there is one. Disconnect runs in reverse: children
 * first through CleanupBeforeDisconnect, then the device's own events, the device connection, and
 * last CleanupAfterDisconnect. Each group of SDK calls sits in its own try, so an ignored failure
 * skips only that group while later steps still run.
 */
using System;

using Bosch.VideoSDK.Device;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.Live;

namespace CompleteCSharpSample
{
    public partial class VsdkDeviceProxy : IVsdkEventReceiver
    {
        /// <summary>
        /// Subscribes the device's events and builds the child wrappers in the device's order.
        /// A part list that cannot be read (and the error is ignored) stays empty.
        /// </summary>
        private void Init()
        {
            // Subscribe to the device proxy events.
            try
            {
                // One try covers all subscriptions, so if one throws and the error is ignored, the
                // handlers after it are never added.
                m_deviceProxy.ConfigurationChanged += DeviceProxy_ConfigurationChanged;
                m_deviceProxy.DeviceEventReceived += DeviceProxy_DeviceEventReceived;
                m_deviceProxy.ConnectionStateChanged += DeviceProxy_ConnectionStateChanged;
                m_deviceProxy.AlarmStateChanged += DeviceProxy_AlarmStateChanged;

                // The transcoder sessions events interface is optional; without it, no
                // availability events are subscribed.
                if (m_transcoderSessionsEvents != null)
                {
                    m_transcoderSessionsEvents.AvailabilityChanged += TranscoderSessionsEvents_AvailabilityChanged;
                }
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to subscribe to device proxy events", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Device info.
            try
            {
                // Runs before the part lists are read. An ignored failure leaves InitDeviceInfo
                // uncalled while the parts are still built.
                InitDeviceInfo(m_deviceProxy.Info);
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get device info", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Parts of the device; after a failure that is ignored, the parts not yet read stay empty.
            Bosch.VideoSDK.Live.VideoInput[] videoInputs = new Bosch.VideoSDK.Live.VideoInput[0];
            // Empty arrays rather than null, so the foreach loops below run zero times for any
            // list that was not read.
            Bosch.VideoSDK.Live.AudioInput[] audioInputs = new Bosch.VideoSDK.Live.AudioInput[0];
            Bosch.VideoSDK.Live.VideoOutput[] videoOutputs = new Bosch.VideoSDK.Live.VideoOutput[0];
            Bosch.VideoSDK.Live.AudioOutput[] audioOutputs = new Bosch.VideoSDK.Live.AudioOutput[0];
            Bosch.VideoSDK.Live.AlarmInput[] alarmInputs = new Bosch.VideoSDK.Live.AlarmInput[0];
            Bosch.VideoSDK.Live.Relay[] relays = new Bosch.VideoSDK.Live.Relay[0];
            // Null stands for no media database, whether the device has none or the read failed.
            Bosch.VideoSDK.MediaDatabase.MediaDatabase mediaDatabase = null;
            try
            {
                // Read in this order inside one try. For example, if AudioOutputs throws and the
                // error is ignored, the video inputs, audio inputs and video outputs are kept,
                // while the alarm inputs, relays and database stay empty or null.
                videoInputs = m_deviceProxy.VideoInputs;
                audioInputs = m_deviceProxy.AudioInputs;
                videoOutputs = m_deviceProxy.VideoOutputs;
                audioOutputs = m_deviceProxy.AudioOutputs;
                alarmInputs = m_deviceProxy.AlarmInputs;
                relays = m_deviceProxy.Relays;
                mediaDatabase = m_deviceProxy.MediaDatabase;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get device parts", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            foreach (Bosch.VideoSDK.Live.VideoInput videoInput in videoInputs)
            {
                AddVideoInput(videoInput);
            }

            foreach (Bosch.VideoSDK.Live.AudioInput audioInput in audioInputs)
            {
                AddAudioInput(audioInput);
            }

            foreach (Bosch.VideoSDK.Live.VideoOutput videoOutput in videoOutputs)
            {
                AddVideoOutput(videoOutput);
            }

            foreach (Bosch.VideoSDK.Live.AudioOutput audioOutput in audioOutputs)
            {
                AddAudioOutput(audioOutput);
            }

            foreach (Bosch.VideoSDK.Live.AlarmInput alarmInput in alarmInputs)
            {
                AddAlarmInput(alarmInput);
            }

            foreach (Bosch.VideoSDK.Live.Relay relay in relays)
            {
                AddRelay(relay);
            }

            // A device without a media database has none.
            if (mediaDatabase != null)
            {
                InitMediaDatabase(mediaDatabase);
            }
        }

        /// <summary>
        /// Cleans up the children, unsubscribes the device's events, disconnects the device and
        /// then removes the forwarding of the children's events.
        /// </summary>
        public void Disconnect()
        {
            // Children are cleaned up while the device is still connected.
            CleanupBeforeDisconnect();

            try
            {
                // Because these handlers come off before m_deviceProxy.Disconnect, events raised
                // during the disconnect no longer reach this wrapper.
                m_deviceProxy.ConfigurationChanged -= DeviceProxy_ConfigurationChanged;
                m_deviceProxy.DeviceEventReceived -= DeviceProxy_DeviceEventReceived;
                m_deviceProxy.ConnectionStateChanged -= DeviceProxy_ConnectionStateChanged;
                m_deviceProxy.AlarmStateChanged -= DeviceProxy_AlarmStateChanged;

                if (m_transcoderSessionsEvents != null)
                {
                    m_transcoderSessionsEvents.AvailabilityChanged -= TranscoderSessionsEvents_AvailabilityChanged;
                }
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to unsubscribe from device proxy events", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            try
            {
                // Runs even when the unsubscription failed and the error was ignored.
                m_deviceProxy.Disconnect();
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to disconnect device proxy", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Runs last, even when the disconnect call failed and the error was ignored.
            CleanupAfterDisconnect();
        }
    }
}
