/*
 * Builds the wrappers for one SDK video output and moves its settings between the device and a
 * StateVideoOutput. Init reads the name and wraps the display configuration. Each supported layout
 * is stored twice: by LayoutID for SetState, and as a numbered wrapper for GetProperties. Init
 * also creates one channel wrapper for each channel from 1 to ChannelCount and routes every
 * channel's EventReceivedEvent to this object's own event. GetProperties grows the state's arrays
 * to match the wrappers, and SetState writes a state back by position. A failure that
 * Common.CheckException answers with IgnoreAndFixLater leaves only that part missing; other
 * answers call Common.Abort.
 */
using System;
using System.Collections.Generic;

using Bosch.VideoSDK.Live;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Wraps one SDK video output (decoder): its display configuration, the layouts it supports
    /// and its channels, which are sinks for video streams; forwards the channels' events.
    /// </summary>
    public class VsdkVideoOutput : IVsdkEventReceiver
    {
        /// <summary>
        /// Set by Init. Its Name starts every error message.
        /// </summary>
        private VsdkDeviceProxy m_vsdkDeviceProxy;
        private int m_index;
        private VideoOutput m_videoOutput;
        /// <summary>
        /// Stays empty when reading the name fails, which Name then shows as "()".
        /// </summary>
        private string m_videoOutputName = "";
        /// <summary>
        /// Keyed by LayoutID. A repeated ID keeps the last layout, while the list below keeps both
        /// entries.
        /// </summary>
        private Dictionary<int, DisplayLayout> m_supportedDisplayLayouts = new Dictionary<int, DisplayLayout>();
        /// <summary>
        /// Numbered from 1 in the order the SDK lists them. It is only read by GetPropertiesExt.
        /// </summary>
        private List<VsdkDisplayLayout> m_vsdkSupportedDisplayLayouts = new List<VsdkDisplayLayout>();
        /// <summary>
        /// Stays null when it cannot be read, and every use checks for that.
        /// </summary>
        public VsdkDisplayConfiguration DisplayConfiguration;
        /// <summary>
        /// Channel wrappers at list positions 0 to n−1, which hold channel numbers 1 to n.
        /// </summary>
        public List<VsdkVideoOutputChannel> VideoOutputChannels = new List<VsdkVideoOutputChannel>();

        /// <summary>
        /// Only keeps the SDK object; nothing is read until Init.
        /// </summary>
        public VsdkVideoOutput(VideoOutput videoOutput)
        {
            m_videoOutput = videoOutput;
        }

        public event EventReceivedDelegate EventReceivedEvent;

        /// <summary>
        /// Index 0 and name "Mon" give "Video Output 0 (Mon)".
        /// </summary>
        public string Name
        {
            get
            {
                return string.Format("Video Output {0} ({1})",
                    m_index,
                    m_videoOutputName);
            }
        }

        public void Init(VsdkDeviceProxy vsdkDeviceProxy, int index)
        {
            m_vsdkDeviceProxy = vsdkDeviceProxy;
            m_index = index;

            try
            {
                m_videoOutputName = m_videoOutput.Name;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0}: Failed to get video output name", m_vsdkDeviceProxy.Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Display configuration.
            try
            {
                // The read and the wrapper's construction are both inside the try, so either
                // failing leaves DisplayConfiguration null.
                DisplayConfiguration = new VsdkDisplayConfiguration(m_videoOutput.DisplayConfiguration);
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > {1}: Failed to get display configuration", m_vsdkDeviceProxy.Name, Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Init runs only on a configuration that was created. It is passed the device and
            // output names and this output's index.
            if (DisplayConfiguration != null)
            {
                DisplayConfiguration.Init(m_vsdkDeviceProxy.Name, m_videoOutputName, m_index, 1);
            }

            // Supported layouts, by layout ID.
            try
            {
                // An exception part-way keeps the layouts read before it, in both collections.
                foreach (DisplayLayout displayLayout in m_videoOutput.SupportedLayouts)
                {
                    m_supportedDisplayLayouts[displayLayout.LayoutID] = displayLayout;

                    VsdkDisplayLayout vsdkDisplayLayout = new VsdkDisplayLayout(displayLayout);
                    vsdkDisplayLayout.Init(m_vsdkSupportedDisplayLayouts.Count + 1);
                    m_vsdkSupportedDisplayLayouts.Add(vsdkDisplayLayout);
                }
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > {1}: Failed to get supported display layouts", m_vsdkDeviceProxy.Name, Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Channels, numbered from 1.
            int channelCount = 0;
            try
            {
                // Stays 0 on failure, so the loop below then creates no channels.
                channelCount = m_videoOutput.ChannelCount;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > {1}: Failed to get channel count", m_vsdkDeviceProxy.Name, Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // A ChannelCount of 4 gives channels 1, 2, 3 and 4. Each wrapper gets the SDK output
            // itself together with its channel number.
            for (int channel = 1; channel <= channelCount; channel++)
            {
                VsdkVideoOutputChannel videoOutputChannel = new VsdkVideoOutputChannel(m_videoOutput, m_vsdkDeviceProxy.Name, m_videoOutputName, channel);
                videoOutputChannel.EventReceivedEvent += VideoOutputChannel_EventReceivedEvent;
                VideoOutputChannels.Add(videoOutputChannel);
            }
        }

        /// <summary>
        /// Connected streams are disconnected by the EndNodeManager before; this only removes the
        /// forwarding.
        /// </summary>
        public void Cleanup()
        {
            // Only the channels are unhooked; layouts and the display configuration are left as
            // they are.
            foreach (VsdkVideoOutputChannel videoOutputChannel in VideoOutputChannels)
            {
                videoOutputChannel.EventReceivedEvent -= VideoOutputChannel_EventReceivedEvent;
            }
        }

        /// <summary>
        /// Shared handler for all channels. It forwards the receiver unchanged and does nothing
        /// when nobody has subscribed.
        /// </summary>
        private void VideoOutputChannel_EventReceivedEvent(object receiver)
        {
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(receiver);
            }
        }

        /// <summary>
        /// Channel states are applied by position; missing ones are added by GetProperties.
        /// </summary>
        public void SetState(StateVideoOutput state)
        {
            // Without a display configuration this step is skipped, but channel states are still
            // applied. The configuration receives the ID-keyed layouts together with its state.
            if (DisplayConfiguration != null)
            {
                DisplayConfiguration.SetState(state.DisplayConfigurationState, m_supportedDisplayLayouts);
            }

            StateVideoOutputChannel[] videoOutputChannelStates = state.VideoOutputChannelStates;

            // Stops at the shorter of the two lengths, so extra channels or extra states are left
            // alone.
            for (int i = 0; i < VideoOutputChannels.Count && i < videoOutputChannelStates.Length; i++)
            {
                VideoOutputChannels[i].SetState(videoOutputChannelStates[i]);
            }
        }

        /// <summary>
        /// Each loop adds one entry when i reaches the array's length and then fills index i, so
        /// the arrays end at least as long as the wrapper lists. A null configuration leaves its
        /// state unchanged.
        /// </summary>
        private void GetPropertiesExt(StateVideoOutput state)
        {
            state.Index = m_index;

            if (DisplayConfiguration != null)
            {
                DisplayConfiguration.GetProperties(state.DisplayConfigurationState);
            }

            for (int i = 0; i < m_vsdkSupportedDisplayLayouts.Count; i++)
            {
                if (i == state.SupportedDisplayLayoutStates.Length)
                {
                    state.Add(new StateDisplayLayout());
                }

                m_vsdkSupportedDisplayLayouts[i].GetProperties(state.SupportedDisplayLayoutStates[i]);
            }

            for (int i = 0; i < VideoOutputChannels.Count; i++)
            {
                if (i == state.VideoOutputChannelStates.Length)
                {
                    state.Add(new StateVideoOutputChannel());
                }

                VideoOutputChannels[i].GetProperties(state.VideoOutputChannelStates[i]);
            }
        }

        /// <summary>
        /// Only the name is read directly here. GetPropertiesExt fills the rest from the wrappers
        /// and runs even when the name read fails.
        /// </summary>
        public void GetProperties(StateVideoOutput state)
        {
            try
            {
                state.Name = m_videoOutput.Name;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > {1}: Failed to get properties", m_vsdkDeviceProxy.Name, Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            GetPropertiesExt(state);
        }
    }
}
