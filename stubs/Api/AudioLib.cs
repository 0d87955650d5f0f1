// Stand-in for the video SDK (not the SDK itself): the AudioLib namespace's types that the
// program calls, written from the program's callers. The simulation is in ../Simulation.
using System;

namespace Bosch.VideoSDK.AudioLib
{
    /// <summary>Plays the audio streams added to it.</summary>
    public interface AudioReceiver
    {
        void AddStream(Bosch.VideoSDK.DataStream dataStream);
        void RemoveStream(Bosch.VideoSDK.DataStream dataStream);
    }

    /// <summary>
    /// The computer's audio capture devices (from 0) and the inputs (from 0) of the selected one;
    /// Stream carries what the enabled inputs capture.
    /// </summary>
    public interface AudioSource
    {
        int DeviceCount { get; }
        int InputCount { get; }
        void SelectDevice(int index);
        void EnableInput(int index, bool enable);
        object Stream { get; }
        string get_DeviceName(int index);
        string get_InputName(int index);
    }
}
