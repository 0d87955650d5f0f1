// Stand-in for the video SDK: a simulation, not the SDK. Delivers simulated stream items
// (H.264-like video, VCD and G.711-like audio) of a simulated stream from a timer thread.
using System;
using System.IO;
using System.Threading;
using Bosch.VideoSDK.Simulation;

namespace Bosch.VideoSDK.StreamItemsLib
{
    /// <summary>
    /// Calls the processor's ProcessFrame for the items of the selected logical channel while
    /// streaming: video every 40 ms, VCD every 200 ms, audio every 20 ms. Live streams carry
    /// the clock's time, recorded streams their playback controller's time (no items while it
    /// stands still or outside the recording). The processor is never called concurrently, nor
    /// after StopStreaming.
    /// </summary>
    public class StreamItemProviderClass : StreamItemProvider
    {
        // Held while an item is delivered, so StopStreaming waits for a running delivery.
        private readonly object m_lock = new object();
        private readonly Random m_random = new Random();
        private SimDataStream m_stream;
        private Guid m_logicalType;
        private MediaDatabase.PlaybackController m_playbackController;
        private volatile IStreamItemProcessor m_processor;
        private ISimClock m_clock;
        private Timer m_timer;
        private bool m_running;
        private int m_session;
        private int m_period;
        private int m_itemCount;

        public void SelectStream(DataStream dataStream, Guid logicalType, int flags)
        {
            if (dataStream == null)
            {
                throw new ArgumentNullException("dataStream");
            }
            SimDataStream stream = dataStream as SimDataStream;
            if (stream == null)
            {
                throw new ArgumentException("Not a stream of the video SDK stand-in", "dataStream");
            }
            lock (m_lock)
            {
                m_stream = stream;
                m_logicalType = logicalType;
            }
        }

        public MediaDatabase.PlaybackController PlaybackController
        {
            set
            {
                if (value != null && !(value is ISimClock))
                {
                    throw new ArgumentException("Not a playback controller of the video SDK stand-in", "value");
                }
                lock (m_lock)
                {
                    m_playbackController = value;
                }
            }
        }

        public IStreamItemProcessor StreamItemProcessor
        {
            set { m_processor = value; }
        }

        public void StartStreaming()
        {
            lock (m_lock)
            {
                if (m_running)
                {
                    return;
                }
                if (m_stream == null)
                {
                    throw new InvalidOperationException("No stream selected");
                }
                m_period = GetPeriod(m_stream.MediaType, m_logicalType);
                m_clock = (m_playbackController ?? m_stream.PlaybackController) as ISimClock;
                m_running = true;
                m_session++;
                if (m_clock != null)
                {
                    m_clock.StreamingChanged(true);
                }
                if (m_period > 0)
                {
                    m_timer = new Timer(Tick, m_session, m_period, Timeout.Infinite);
                }
            }
        }

        public void StopStreaming()
        {
            lock (m_lock)
            {
                if (!m_running)
                {
                    return;
                }
                m_running = false;
                if (m_timer != null)
                {
                    m_timer.Dispose();
                    m_timer = null;
                }
                if (m_clock != null)
                {
                    m_clock.StreamingChanged(false);
                }
            }
        }

        /// <summary>Milliseconds between items of the channel; 0 when the stream has no such channel.</summary>
        private static int GetPeriod(MediaTypeEnum mediaType, Guid logicalType)
        {
            if (mediaType == MediaTypeEnum.MT_VIDEO && logicalType == StreamItemGuids.LogicalChannelType_Video)
            {
                return 40;
            }
            if (mediaType == MediaTypeEnum.MT_VIDEO && logicalType == StreamItemGuids.LogicalChannelType_Vcd)
            {
                return 200;
            }
            if (mediaType == MediaTypeEnum.MT_AUDIO && logicalType == StreamItemGuids.LogicalChannelType_Audio)
            {
                return 20;
            }
            return 0;
        }

        private void Tick(object session)
        {
            lock (m_lock)
            {
                if (!m_running || (int)session != m_session)
                {
                    return;
                }
                try
                {
                    Deliver();
                }
                catch (Exception)
                {
                    // A failing processor does not end the stream, as with the SDK.
                }
                if (m_running && (int)session == m_session)
                {
                    m_timer.Change(m_period, Timeout.Infinite);
                }
            }
        }

        private void Deliver()
        {
            DateTime deviceTime = DateTime.UtcNow;
            if (m_clock != null && !m_clock.TryGetItemTime(out deviceTime))
            {
                return;
            }
            if (m_clock != null)
            {
                // A recorded stream has items only inside the recording; an export seeked before
                // the recording goes on from its first item.
                DateTime recordingStart = SimMediaDatabase.RecordingStart;
                MediaDatabase.ExportPlaybackControllerClass export = m_clock as MediaDatabase.ExportPlaybackControllerClass;
                if (deviceTime < recordingStart && export != null)
                {
                    export.GoOnFrom(recordingStart);
                    deviceTime = recordingStart;
                }
                if (deviceTime < recordingStart || deviceTime >= SimMediaDatabase.RecordingEnd)
                {
                    return;
                }
            }
            IStreamItemProcessor processor = m_processor;
            if (processor == null)
            {
                return;
            }
            IStreamItem item;
            if (m_logicalType == StreamItemGuids.LogicalChannelType_Video)
            {
                bool keyFrame = (m_itemCount % 25) == 0;
                item = new SimStreamItem(StreamItemGuids.CodingType_H264, deviceTime, keyFrame ? 1 : 0, CreateH264Payload(keyFrame));
            }
            else if (m_logicalType == StreamItemGuids.LogicalChannelType_Vcd)
            {
                item = new SimStreamItem(StreamItemGuids.CodingType_Vcd, deviceTime, 0, CreatePayload(RandomBytes(m_random.Next(16, 65))));
            }
            else
            {
                item = new SimStreamItem(StreamItemGuids.CodingType_G711, deviceTime, 0, CreatePayload(RandomBytes(160)));
            }
            m_itemCount++;
            processor.ProcessFrame(m_logicalType, item);
        }

        /// <summary>
        /// 2 or 3 NAL units, each prefixed by its 4-byte big-endian length, so the prefixes tile
        /// the payload exactly. A key frame holds SPS, PPS and an IDR slice.
        /// </summary>
        private SimPayload CreateH264Payload(bool keyFrame)
        {
            byte[] headers;
            int[] sizes;
            if (keyFrame)
            {
                headers = new byte[] { 0x67, 0x68, 0x65 };
                sizes = new int[] { m_random.Next(8, 16), 4, m_random.Next(5000, 9000) };
            }
            else if (m_random.Next(2) == 0)
            {
                headers = new byte[] { 0x06, 0x41 };
                sizes = new int[] { m_random.Next(8, 16), m_random.Next(300, 1500) };
            }
            else
            {
                headers = new byte[] { 0x06, 0x41, 0x41 };
                sizes = new int[] { m_random.Next(8, 16), m_random.Next(300, 1500), m_random.Next(300, 1500) };
            }
            MemoryStream data = new MemoryStream();
            for (int i = 0; i < sizes.Length; i++)
            {
                int size = sizes[i];
                data.WriteByte((byte)(size >> 24));
                data.WriteByte((byte)(size >> 16));
                data.WriteByte((byte)(size >> 8));
                data.WriteByte((byte)size);
                // Apart from the NAL header byte, each unit is filled with random bytes, so a
                // decoder gets no usable picture from these items, whereas the SDK passes on the
                // encoded data it receives from the camera or recording.
                byte[] unit = RandomBytes(size);
                unit[0] = headers[i];
                data.Write(unit, 0, unit.Length);
            }
            return CreatePayload(data.ToArray());
        }

        private byte[] RandomBytes(int count)
        {
            byte[] bytes = new byte[count];
            m_random.NextBytes(bytes);
            return bytes;
        }

        /// <summary>The data in 2 slices split at a random point.</summary>
        private SimPayload CreatePayload(byte[] data)
        {
            return new SimPayload(data, m_random.Next(1, data.Length));
        }
    }
}

namespace Bosch.VideoSDK.Simulation
{
    internal class SimStreamItem : StreamItemsLib.IStreamItem
    {
        private readonly Guid m_codingType;
        private readonly DateTime m_deviceTime;
        private readonly DateTime m_arrivalTime = DateTime.UtcNow;
        private readonly int m_flags;
        private readonly SimPayload m_payload;

        public SimStreamItem(Guid codingType, DateTime deviceTime, int flags, SimPayload payload)
        {
            m_codingType = codingType;
            m_deviceTime = deviceTime;
            m_flags = flags;
            m_payload = payload;
        }

        public Guid CodingType
        {
            get { return m_codingType; }
        }

        public DateTime DeviceTime
        {
            get { return m_deviceTime; }
        }

        public DateTime ArrivalTime
        {
            get { return m_arrivalTime; }
        }

        public int Flags
        {
            get { return m_flags; }
        }

        public int HierarchyLevel
        {
            get { return 0; }
        }

        public StreamItemsLib.Payload Payload
        {
            get { return m_payload; }
        }
    }

    /// <summary>An item's bytes in 2 slices.</summary>
    internal class SimPayload : StreamItemsLib.Payload
    {
        private readonly byte[] m_data;
        private readonly byte[][] m_slices;

        public SimPayload(byte[] data, int split)
        {
            m_data = data;
            m_slices = new byte[2][];
            m_slices[0] = new byte[split];
            m_slices[1] = new byte[data.Length - split];
            Array.Copy(data, 0, m_slices[0], 0, split);
            Array.Copy(data, split, m_slices[1], 0, data.Length - split);
        }

        public int Size
        {
            get { return m_data.Length; }
        }

        public int SliceCount
        {
            get { return m_slices.Length; }
        }

        public byte[] GetSlice(int index)
        {
            if (index < 0 || index >= m_slices.Length)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return (byte[])m_slices[index].Clone();
        }

        public StreamItemsLib.IReadableStream CreateReadableStream()
        {
            return new SimReadableStream(m_data);
        }
    }

    /// <summary>Reads a payload sequentially from its start.</summary>
    internal class SimReadableStream : StreamItemsLib.IReadableStream
    {
        private readonly byte[] m_data;
        private int m_position;

        public SimReadableStream(byte[] data)
        {
            m_data = data;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            int n = Math.Max(0, Math.Min(count, m_data.Length - m_position));
            Array.Copy(m_data, m_position, buffer, offset, n);
            m_position += n;
            return n;
        }
    }
}
