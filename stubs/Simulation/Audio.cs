// Stand-in for the video SDK: a simulation, not the SDK. An audio receiver that keeps its
// streams and an audio source with 2 simulated capture devices.
using System;
using System.Collections.Generic;
using Bosch.VideoSDK.Simulation;

namespace Bosch.VideoSDK.AudioLib
{
    /// <summary>Keeps the streams added to it; plays nothing.</summary>
    public class AudioReceiverClass : AudioReceiver
    {
        private readonly List<DataStream> m_streams = new List<DataStream>();

        public void AddStream(DataStream dataStream)
        {
            if (dataStream == null)
            {
                throw new ArgumentNullException("dataStream");
            }
            lock (m_streams)
            {
                if (!m_streams.Contains(dataStream))
                {
                    m_streams.Add(dataStream);
                }
            }
        }

        public void RemoveStream(DataStream dataStream)
        {
            lock (m_streams)
            {
                m_streams.Remove(dataStream);
            }
        }
    }

    /// <summary>2 simulated capture devices with 2 inputs each; Stream is a live audio stream.</summary>
    public class AudioSourceClass : AudioSource
    {
        private static readonly string[] s_deviceNames = { "Simulated Microphone 1", "Simulated Line In 2" };
        private const int Inputs = 2;
        private readonly bool[] m_enabled = new bool[Inputs];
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
            // A newly selected device starts with all inputs disabled.
            Array.Clear(m_enabled, 0, m_enabled.Length);
        }

        public void EnableInput(int index, bool enable)
        {
            CheckIndex(index, Inputs);
            m_enabled[index] = enable;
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
