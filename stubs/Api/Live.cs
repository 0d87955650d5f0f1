// Stand-in for the video SDK (not the SDK itself): the Live namespace's types that the program
// calls, written from the program's callers. The simulation is in ../Simulation.
using System;

namespace Bosch.VideoSDK.Live
{
    public delegate void AlarmInputStateChangedHandler(AlarmInput eventSource, bool state);
    public delegate void RelayStateChangedHandler(Relay eventSource, bool state);

    public interface AlarmInput
    {
        string Name { get; }
        bool GetState();
        void SetState(bool state);
        bool IsControllable { get; }
        event AlarmInputStateChangedHandler StateChanged;
    }

    public interface Relay
    {
        string Name { get; }
        bool GetState();
        void SetState(bool state);
        bool Enabled { get; }
        event RelayStateChangedHandler StateChanged;
    }

    public interface AudioInput : GCALib.IAudioInput
    {
    }

    public interface AudioOutput : GCALib._IAudioOutputEvents_Event
    {
    }

    public interface NameValuePair
    {
        string Name { get; }
        string Value { get; set; }
    }

    public interface AuxCommand
    {
        int Code { get; }
        string Description { get; }
        void Activate(bool activate);
    }

    /// <summary>The camera controller of a video input: its aux commands and parameters.</summary>
    public interface CameraController
    {
        AuxCommand[] AuxCommands { get; }
        NameValuePair[] Parameters { get; }
    }

    /// <summary>
    /// A camera input: its main stream, streams it creates on request, its signal, motion and
    /// picture values, and its camera controller.
    /// </summary>
    public interface VideoInput
    {
        string Name { get; }
        Bosch.VideoSDK.DataStream Stream { get; }
        Bosch.VideoSDK.DataStream CreateStream();
        GCALib.VideoInputStateEnum State { get; }
        bool SignalState { get; }
        bool MotionState { get; }
        bool AlarmState { get; }
        int Brightness { get; set; }
        int Contrast { get; set; }
        int MotionDetectorsState { get; }
        int MotionDetectorsConfigId { get; }
        string RecordingState { get; }
        CameraController CameraController { get; }
    }

    public interface DisplayLayout
    {
        int CameoCount { get; }
        string Description { get; }
        int LayoutID { get; }
    }

    /// <summary>Layout and cameo-to-input mapping of a video output; cameos count from 1.</summary>
    public interface DisplayConfiguration
    {
        DisplayLayout Layout { get; set; }
        short get_CameoMapping(short cameoIndex);
        void set_CameoMapping(short cameoIndex, short sourceIndex);
    }

    /// <summary>
    /// A decoder output: a display configuration, the layouts it supports, and ChannelCount
    /// channels (numbered from 1) that each show one video stream.
    /// </summary>
    public interface VideoOutput
    {
        string Name { get; }
        DisplayConfiguration DisplayConfiguration { get; }
        DisplayLayout[] SupportedLayouts { get; }
        int ChannelCount { get; }
        void SetStream(int channel, Bosch.VideoSDK.DataStream dataStream);
    }
}
