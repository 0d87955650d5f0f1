/*
 * Wraps an SDK audio capture source. A device is chosen by index, its inputs can be enabled one by
 * one, and its stream is exposed as a VsdkDataStream so it can be connected like any other source.
 * Enabled flags are held locally, reset to false on each device selection, and reported back
 * through GetProperties. Update events from the wrapped stream are passed on with their original
 * sender, while input changes raise EventReceivedEvent with this object as sender.
 */
using Bosch.VideoSDK;
using Bosch.VideoSDK.WindowControl;
using Bosch.VideoSDK.Live;
using Bosch.VideoSDK.AudioLib;
using System;
using System.IO;
using System.Collections.Generic;

namespace CompleteCSharpSample
{
    public class VsdkAudioSource : IVsdkEventReceiver
    {
        private AudioSource m_audioSource = null;
        public  VsdkDataStream DataStream = null;

        /// <summary>
        /// -1 means no device is selected yet; GetProperties(StateAudioSource) then selects device
        /// 0.
        /// </summary>
        private int m_index = -1;
        /// <summary>
        /// Holds one flag per input of the selected device, filled by SelectDevice. Indexing it
        /// before a device is selected throws ArgumentOutOfRangeException.
        /// </summary>
        private List<bool> m_inputEnabledFlags = new List<bool>();

        public VsdkAudioSource(AudioSource audioSource)
        {
            m_audioSource = audioSource;
            Init();
        }

        public event EventReceivedDelegate EventReceivedEvent;

        public string Name
        {
            get
            {
                if (m_index < 0)
                {
                    return "Unspecified Audio Source";
                }
                return String.Format("Audio Source {0} ({1})", m_index, m_audioSource.get_DeviceName(m_index));
            }
        }

        private void Init()
        {
            // Called from the constructor while m_index is still -1, so the stream's parent name
            // is 'Unspecified Audio Source' and does not follow later device selection.
            DataStream = new VsdkDataStream(null, // vsdkDeviceProxy
                                            Name, // parentName
                                            -1,   // index
                                            null, // playbackController
                                            false,// isExportPlaybackController
                                            false,// isVideo
                                            0,    // trackID
                                            m_audioSource.Stream as Bosch.VideoSDK.DataStream);
            DataStream.EventReceivedEvent += new EventReceivedDelegate(DataStream_EventReceivedEvent);
        }

        public void Cleanup()
        {
            DataStream.Cleanup();
            DataStream.EventReceivedEvent -= new EventReceivedDelegate(DataStream_EventReceivedEvent);
        }

        private void DataStream_EventReceivedEvent(object receiver) // called when data stream was updated
        {
            if (EventReceivedEvent != null)
            {
                // Forwards the original sender, unlike SetInputState, which passes this.
                EventReceivedEvent(receiver);
            }
        }

        public void SetInputState(int index, bool enabled)
        {
            try
            {
                m_audioSource.EnableInput(index, enabled);
            }
            catch (Exception ex)
            {
                Common.CheckException(ex, "{0}: Failed to set audio source input {1} state to {2}", Name, index, enabled);
            }

            // Compared and updated even if EnableInput threw, so the local flag follows the
            // request rather than the device. The event fires only on an actual change.
            if (enabled != m_inputEnabledFlags[index])
            {
                m_inputEnabledFlags[index] = enabled;
                if (EventReceivedEvent != null)
                {
                    EventReceivedEvent(this);
                }
            }
        }

        private void SelectDevice(int index)
        {
            // Set before the device call, so Name and later reads use the new index even when
            // selection fails.
            m_index = index;
            try
            {
                m_audioSource.SelectDevice(m_index);

                // All flags restart at false for the new device; for example, InputCount 3 gives
                // [false, false, false].
                m_inputEnabledFlags.Clear();
                for (int i = 0; i < m_audioSource.InputCount; i++ )
                {
                    m_inputEnabledFlags.Add(false);
                }
            }
            catch (Exception ex)
            {
                Common.CheckException(ex, "{0}: Failed to select audio source device {1}", Name, m_index);
            }
        }

        public void SetState(StateAudioSource state)
        {
            if (m_index != state.DeviceIndex)
            {
                SelectDevice(state.DeviceIndex);
            }

            // Expects state.AudioSourceInputStates to hold at least InputCount entries, matched to
            // inputs by position.
            for (int i = 0; i < m_audioSource.InputCount; i++)
            {
                SetInputState(i, state.AudioSourceInputStates[i].Enabled);
            }
        }

        public void GetProperties(StateAudioSourceFactory state)
        {
            // Removes the previously listed names before refilling, so repeated calls do not add
            // the same names again.
            foreach (string s in state.DeviceNames)
            {
                state.Remove(s);
            }

            try
            {
                state.DeviceCount = m_audioSource.DeviceCount;
                for (int i = 0; i < m_audioSource.DeviceCount; i++)
                {
                    state.Add(m_audioSource.get_DeviceName(i));
                }
            }
            catch (Exception ex)
            {
                Common.CheckException(ex, "{0}: Failed to get audio source device names", Name);
            }
        }

        public void GetProperties(StateAudioSource state)
        {
            if (m_index < 0)
            {
                SelectDevice(0);
            }
            state.DeviceIndex = m_index;

            try
            {
                state.Name = m_audioSource.get_DeviceName(m_index);
                state.InputCount = m_audioSource.InputCount;

                foreach (StateAudioSourceInput e in state.AudioSourceInputStates)
                {
                    state.Remove(e);
                }

                for (int i = 0; i < m_audioSource.InputCount; i++)
                {
                    // An entry is appended only when i reaches the current length, so entries
                    // still present are reused. After a full clear, InputCount 2 appends at i=0
                    // and again at i=1.
                    if (i == state.AudioSourceInputStates.Length)
                    {
                        state.Add(new StateAudioSourceInput());
                    }
                    state.AudioSourceInputStates[i].Index   = i;
                    state.AudioSourceInputStates[i].Name    = m_audioSource.get_InputName(i);
                    state.AudioSourceInputStates[i].Enabled = m_inputEnabledFlags[i];
                }
            }
            catch (Exception ex)
            {
                Common.CheckException(ex, "{0}: Failed to get audio source properties", Name);
            }
        }
    }
}
