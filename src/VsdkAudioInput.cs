/*
 * Wraps one audio input of a device proxy as a stream source. Init caches the input's name and
 * wraps its stream in a VsdkDataStream whose events are forwarded through EventReceivedEvent.
 * SetState, GetProperties and Cleanup all go through DataStream, so Init must run before them.
 */
using System;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.Live;

namespace CompleteCSharpSample
{
    public class VsdkAudioInput : IVsdkEventReceiver
    {
        private VsdkDeviceProxy m_vsdkDeviceProxy;
        private int m_index;
        public VsdkDataStream DataStream;
        private AudioInput m_audioInput;
        private string m_audioInputName = "";

        public VsdkAudioInput(AudioInput audioInput)
        {
            m_audioInput = audioInput;
        }

        /// <summary>
        /// A failure to read the name is reported through Common.CheckException; unless the result
        /// is IgnoreAndFixLater the program aborts, otherwise the name stays empty and setup
        /// continues.
        /// </summary>
        public void Init(
            VsdkDeviceProxy vsdkDeviceProxy,
            int index)
        {
            m_vsdkDeviceProxy = vsdkDeviceProxy;
            m_index = index;

            try
            {
                m_audioInputName = ((IAudioInput)m_audioInput).Name;
            }
            catch (Exception ex)
            {
                HRESULT hresult = Common.CheckException(
                    ex,
                    "{0}: Failed to get audio input name",
                    m_vsdkDeviceProxy.Name);

                if (hresult != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            Init();
        }

        public event EventReceivedDelegate EventReceivedEvent;

        /// <summary>
        /// Uses the cached name, so an input whose name could not be read at Init shows as "Audio
        /// Input 2 ()".
        /// </summary>
        public string Name
        {
            get
            {
                return string.Format("Audio Input {0} ({1})",
                    m_index,
                    m_audioInputName);
            }
        }

        /// <summary>
        /// Subscribes to the new wrapper's events so they surface as this input's
        /// EventReceivedEvent.
        /// </summary>
        private void InitDataStream(
            Bosch.VideoSDK.DataStream dataStream)
        {
            DataStream = new VsdkDataStream(
                m_vsdkDeviceProxy,
                m_audioInputName,
                -1,
                null,
                false,
                false,
                0,
                dataStream);

            DataStream.EventReceivedEvent += DataStream_EventReceivedEvent;
        }

        /// <summary>
        /// The stream is cleaned up before the handler is removed, so the released wrapper no
        /// longer reaches this object's listeners.
        /// </summary>
        public void Cleanup()
        {
            DataStream.Cleanup();

            DataStream.EventReceivedEvent -= DataStream_EventReceivedEvent;
        }

        private void DataStream_EventReceivedEvent(object receiver)
        {
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(receiver);
            }
        }

        public void SetState(StateAudioInput state)
        {
            DataStream.SetState(state.DataStreamState);
        }

        private void GetPropertiesExt(StateAudioInput state)
        {
            state.Index = m_index;

            DataStream.GetProperties(state.DataStreamState);
        }

        /// <summary>
        /// If reading the stream fails and the error is ignored, dataStream stays null and is still
        /// wrapped, so DataStream is set after every Init that does not abort.
        /// </summary>
        private void Init()
        {
            Bosch.VideoSDK.DataStream dataStream = null;

            try
            {
                dataStream = ((IAudioInput)m_audioInput).Stream;
            }
            catch (Exception ex)
            {
                HRESULT hresult = Common.CheckException(
                    ex,
                    "{0} > {1}: Failed to get stream",
                    m_vsdkDeviceProxy.Name, Name);

                if (hresult != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            InitDataStream(dataStream);
        }

        /// <summary>
        /// Name is read fresh from the device here, unlike the cached Name property; index and
        /// stream properties are still filled in if that read failed and the error was ignored.
        /// </summary>
        public void GetProperties(StateAudioInput state)
        {
            try
            {
                state.Name = ((IAudioInput)m_audioInput).Name;
            }
            catch (Exception ex)
            {
                HRESULT hresult = Common.CheckException(
                    ex,
                    "{0} > {1}: Failed to get properties",
                    m_vsdkDeviceProxy.Name, Name);

                if (hresult != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            GetPropertiesExt(state);
        }
    }
}
