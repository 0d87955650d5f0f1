// Stand-in for the video SDK (not the SDK itself): the StreamItemsLib namespace's types that the
// program calls, written from the program's callers. The simulation is in ../Simulation.
using System;

namespace Bosch.VideoSDK.StreamItemsLib
{
    /// <summary>
    /// The logical channel and coding type GUIDs of this stand-in's stream items.
    /// </summary>
    public static class StreamItemGuids
    {
        public static readonly Guid LogicalChannelType_Video = new Guid("6e6c7c10-0001-4c0b-9f3a-000000000001");
        public static readonly Guid LogicalChannelType_Vcd = new Guid("6e6c7c10-0001-4c0b-9f3a-000000000002");
        public static readonly Guid LogicalChannelType_Audio = new Guid("6e6c7c10-0001-4c0b-9f3a-000000000003");
        public static readonly Guid CodingType_H264 = new Guid("6e6c7c10-0002-4c0b-9f3a-000000000001");
        public static readonly Guid CodingType_Vcd = new Guid("6e6c7c10-0002-4c0b-9f3a-000000000002");
        public static readonly Guid CodingType_G711 = new Guid("6e6c7c10-0002-4c0b-9f3a-000000000003");
        public static readonly Guid CodingType_GapStartFrame = new Guid("6e6c7c10-0002-4c0b-9f3a-000000000004");
        public static readonly Guid CodingType_GapEndFrame = new Guid("6e6c7c10-0002-4c0b-9f3a-000000000005");
    }

    /// <summary>Reads a payload from its start; Read returns 0 at the end.</summary>
    public interface IReadableStream
    {
        int Read(byte[] buffer, int offset, int count);
    }

    /// <summary>The bytes of a stream item, held in SliceCount slices.</summary>
    public interface Payload
    {
        int Size { get; }
        int SliceCount { get; }
        byte[] GetSlice(int index);
        IReadableStream CreateReadableStream();
    }

    public interface IStreamItem
    {
        Guid CodingType { get; }
        DateTime DeviceTime { get; }
        DateTime ArrivalTime { get; }
        int Flags { get; }
        int HierarchyLevel { get; }
        /// <summary>Null for an item without data.</summary>
        Payload Payload { get; }
    }

    /// <summary>Receives the items of a stream; called from the provider's thread.</summary>
    public interface IStreamItemProcessor
    {
        bool AcceptFrame(Guid logicalType);
        void ProcessFrame(Guid logicalType, IStreamItem streamItem);
        void Reset(Guid logicalType);
    }

    /// <summary>
    /// Delivers the items of one logical channel of a stream to a processor while streaming.
    /// Recorded streams follow the time of their playback controller.
    /// </summary>
    public interface StreamItemProvider
    {
        void SelectStream(Bosch.VideoSDK.DataStream dataStream, Guid logicalType, int flags);
        Bosch.VideoSDK.MediaDatabase.PlaybackController PlaybackController { set; }
        IStreamItemProcessor StreamItemProcessor { set; }
        void StartStreaming();
        void StopStreaming();
    }
}
