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
                m_deviceProxy.ConfigurationChanged += DeviceProxy_ConfigurationChanged;
                m_deviceProxy.DeviceEventReceived += DeviceProxy_DeviceEventReceived;
                m_deviceProxy.ConnectionStateChanged += DeviceProxy_ConnectionStateChanged;
                m_deviceProxy.AlarmStateChanged += DeviceProxy_AlarmStateChanged;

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
                InitDeviceInfo(m_deviceProxy.Info);
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get device info", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Video inputs.
            Bosch.VideoSDK.Live.VideoInput[] videoInputs = new Bosch.VideoSDK.Live.VideoInput[0];
            try
            {
                videoInputs = m_deviceProxy.VideoInputs;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get video inputs", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            foreach (Bosch.VideoSDK.Live.VideoInput videoInput in videoInputs)
            {
                AddVideoInput(videoInput);
            }

            // Audio inputs.
            Bosch.VideoSDK.Live.AudioInput[] audioInputs = new Bosch.VideoSDK.Live.AudioInput[0];
            try
            {
                audioInputs = m_deviceProxy.AudioInputs;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get audio inputs", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            foreach (Bosch.VideoSDK.Live.AudioInput audioInput in audioInputs)
            {
                AddAudioInput(audioInput);
            }

            // Video outputs.
            Bosch.VideoSDK.Live.VideoOutput[] videoOutputs = new Bosch.VideoSDK.Live.VideoOutput[0];
            try
            {
                videoOutputs = m_deviceProxy.VideoOutputs;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get video outputs", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            foreach (Bosch.VideoSDK.Live.VideoOutput videoOutput in videoOutputs)
            {
                AddVideoOutput(videoOutput);
            }

            // Audio outputs.
            Bosch.VideoSDK.Live.AudioOutput[] audioOutputs = new Bosch.VideoSDK.Live.AudioOutput[0];
            try
            {
                audioOutputs = m_deviceProxy.AudioOutputs;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get audio outputs", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            foreach (Bosch.VideoSDK.Live.AudioOutput audioOutput in audioOutputs)
            {
                AddAudioOutput(audioOutput);
            }

            // Alarm inputs.
            Bosch.VideoSDK.Live.AlarmInput[] alarmInputs = new Bosch.VideoSDK.Live.AlarmInput[0];
            try
            {
                alarmInputs = m_deviceProxy.AlarmInputs;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get alarm inputs", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            foreach (Bosch.VideoSDK.Live.AlarmInput alarmInput in alarmInputs)
            {
                AddAlarmInput(alarmInput);
            }

            // Relays.
            Bosch.VideoSDK.Live.Relay[] relays = new Bosch.VideoSDK.Live.Relay[0];
            try
            {
                relays = m_deviceProxy.Relays;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get relays", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            foreach (Bosch.VideoSDK.Live.Relay relay in relays)
            {
                AddRelay(relay);
            }

            // Media database; a device without one has none.
            Bosch.VideoSDK.MediaDatabase.MediaDatabase mediaDatabase = null;
            try
            {
                mediaDatabase = m_deviceProxy.MediaDatabase;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to get media database", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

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
            CleanupBeforeDisconnect();

            try
            {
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
                m_deviceProxy.Disconnect();
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0}: Failed to disconnect device proxy", Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            CleanupAfterDisconnect();
        }
    }
}
