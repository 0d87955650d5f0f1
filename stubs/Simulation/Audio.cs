// Stand-in for the video SDK: a simulation, not the SDK. An audio receiver that plays nothing
// and an audio source with 2 simulated capture devices.
using System;
using Bosch.VideoSDK.Simulation;

namespace Bosch.VideoSDK.AudioLib
{
    /// <summary>Takes the streams added to it; plays nothing.</summary>
    public class AudioReceiverClass : AudioReceiver
    {
        public void AddStream(DataStream dataStream)
        {
            if (dataStream == null)
            {
                throw new ArgumentNullException("dataStream");
            }
        }

        public void RemoveStream(DataStream dataStream)
        {
        }
    }

    /// <summary>2 simulated capture devices with 2 inputs each; Stream is a live audio stream.</summary>
    public class AudioSourceClass : AudioSource
    {
        private static readonly string[] s_deviceNames = { "Simulated Microphone 1", "Simulated Line In 2" };
        private const int Inputs = 2;
        private readonly SimDataStream m_stream;
        private int m_device;

        public AudioSourceClass()
        {
            m_stream = new SimDataStream(MediaTypeEnum.MT_AUDIO, s_deviceNames[0], null, null);
        }

        public int DeviceCount
        {
            get { return s_deviceNames.Length; }
        }

        /// <summary>The inputs of the selected device.</summary>
        public int InputCount
        {
            get { return Inputs; }
        }

        public object Stream
        {
            get { return m_stream; }
        }

        public void SelectDevice(int index)
        {
            CheckIndex(index, s_deviceNames.Length);
            m_device = index;
            m_stream.Description = s_deviceNames[index];
        }

        public void EnableInput(int index, bool enable)
        {
            CheckIndex(index, Inputs);
        }

        public string get_DeviceName(int index)
        {
            CheckIndex(index, s_deviceNames.Length);
            return s_deviceNames[index];
        }

        public string get_InputName(int index)
        {
            CheckIndex(index, Inputs);
            return string.Format("{0} > Input {1}", s_deviceNames[m_device], index + 1);
        }

        private static void CheckIndex(int index, int count)
        {
            if (index < 0 || index >= count)
            {
                throw new ArgumentOutOfRangeException("index", index, "Valid from 0 to " + (count - 1));
            }
        }
    }
}
