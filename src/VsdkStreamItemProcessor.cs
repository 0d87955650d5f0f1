/*
 * Dumps one data stream to a pair of files: raw payload bytes go to name.dat, and one text index
 * line per stream item goes to name.ind. Start opens the files and wires a StreamItemProvider to
 * this object as its processor. The provider then calls ProcessFrame for each item, which filters
 * by coding type, reads the payload, cross-checks two read paths against each other, optionally
 * converts H.264 data, and appends to both files. Writing stops for good once a size limit or end
 * time is hit. Stop detaches from the provider and closes the files.
 */
using Bosch.VideoSDK;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.StreamItemsLib;
using System;
using System.Collections.Generic;
using System.IO;

namespace CompleteCSharpSample
{
    public partial class VsdkStreamItemProcessor : IStreamItemProcessor
    {
        private StreamItemProvider m_streamItemProvider;
        /// <summary>
        /// Appended after converted H.264 payloads. Its length is also the extra space reserved in
        /// the destination buffer.
        /// </summary>
        private byte[] H264_ACCESS_DELIMITER = { 0x00, 0x00, 0x00, 0x01, 0x09, 0x30 };
        /// <summary>
        /// Written over each 4-byte NAL length prefix during conversion.
        /// </summary>
        private byte[] H264_NALU_SEPARATOR = { 0x00, 0x00, 0x00, 0x01 };
        private bool m_running;
        private bool m_streamAvailable;
        private string m_fileName = "";
        private DataStream m_dataStream;
        private Bosch.VideoSDK.MediaDatabase.PlaybackController m_playbackController;
        private Guid m_logicalType = Guid.Empty;
        private List<Guid> m_codingTypesToBeSuppressed;
        /// <summary>
        /// Upper bound in bytes for the .dat file; zero or less disables the limit.
        /// </summary>
        private long m_maxDataFileSize = -1;
        private bool m_convertH264StreamItems;
        private BinaryWriter m_dataWriter;
        private StreamWriter m_indexWriter;
        /// <summary>
        /// Chooses between the two copy paths and sets the chunk size of the cross-check for each
        /// item.
        /// </summary>
        private Random m_random = new Random((int)DateTime.Now.Ticks);
        /// <summary>
        /// An item whose device time is later than this ends the dump. MaxValue means there is no
        /// end.
        /// </summary>
        private DateTime m_endTime = DateTime.MaxValue;
        /// <summary>
        /// Latched once a limit is hit, after which ProcessFrameExt ignores every further item.
        /// Cleared only when StartExt opens new files.
        /// </summary>
        private bool m_enough;

        public VsdkStreamItemProcessor(string fileName, DataStream dataStream, Bosch.VideoSDK.MediaDatabase.PlaybackController playbackController, Guid logicalType, List<Guid> codingTypesToBeSuppressed, long maxDataFileSize, bool convertH264StreamItems)
        {
            m_fileName = fileName;
            m_dataStream = dataStream;
            m_playbackController = playbackController;
            m_logicalType = logicalType;
            m_codingTypesToBeSuppressed = codingTypesToBeSuppressed;
            m_maxDataFileSize = maxDataFileSize;
            m_convertH264StreamItems = convertH264StreamItems;
        }

        public delegate void EndTimeReachedEventDelegate(VsdkStreamItemProcessor sender);
        public event EndTimeReachedEventDelegate EndTimeReachedEvent;

        /// <summary>
        /// Opens the output files, then starts streaming with this object as the item processor.
        /// Returns true when already running.
        /// </summary>
        public bool Start()
        {
            if (m_running)
            {
                // Already running
                return true;
            }

            // The running flag is set before the files are opened and cleared again when they fail
            // to open; a later failure leaves Stop responsible for cleanup.
            m_running = true;
            m_streamAvailable = false;

            // StartExt creates or truncates both files, so restarting overwrites an earlier dump
            // under the same name.
            if (!StartExt()) { m_running = false; return false; }

            try
            {
                m_streamItemProvider = new StreamItemProviderClass();
                // A playback controller is attached only when one was given; otherwise the
                // provider streams without one.
                m_streamItemProvider.SelectStream(m_dataStream, m_logicalType, 0);

                if (m_playbackController != null)
                {
                    m_streamItemProvider.PlaybackController = m_playbackController;
                }

                m_streamItemProvider.StreamItemProcessor = this;
                m_streamItemProvider.StartStreaming();

                m_streamAvailable = true;
            }
            catch (Exception ex)
            {
                // Operation NA in case of offline ring buffer creation
                if (Common.GetHRESULT(ex) != HRESULT.E_NOTIMPL && Common.CheckException(ex, "Data stream dump to {0}: Failed to start dump", m_fileName) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();

                m_streamAvailable = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The end time stays in the field, so later calls to Start() without an argument keep it.
        /// </summary>
        public bool Start(DateTime endTime)
        {
            m_endTime = endTime;
            return Start();
        }

        bool StartExt()
        {
            try
            {
                m_dataWriter = new BinaryWriter(new FileStream(m_fileName + ".dat", System.IO.FileMode.Create, System.IO.FileAccess.Write));
                m_indexWriter = new StreamWriter(m_fileName + ".ind");
                // Header columns match the order of the format string in ProcessFrameExt.
                m_indexWriter.WriteLine("Device Time|Coding Type|Offset|Size|Flags|Hierarchy Level|Arrival Time");
                m_enough = false;
            }
            catch(Exception ex)
            {
                if (Common.CheckException(ex, "Data stream dump to {0}: Failed to create index and data files", m_fileName) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();

                return false;
            }

            return true;
        }

        /// <summary>
        /// Stops streaming if it had started, detaches this processor and closes the files. Returns
        /// true when already stopped.
        /// </summary>
        public bool Stop()
        {
            if (!m_running)
            {
                // Already stopped
                return true;
            }

            m_running = false;

            try
            {
                if (m_streamAvailable)
                {
                    m_streamItemProvider.StopStreaming();
                }

                // The provider's reference to this processor is cleared even when streaming never
                // became available.
                m_streamItemProvider.StreamItemProcessor = null;
                m_streamItemProvider = null;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "Data stream dump to {0}: Failed to stop dump", m_fileName) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();

                // The files are still closed when stopping the provider fails, but the result is
                // false.
                StopExt();
                return false;
            }

            return StopExt();
        }

        bool StopExt()
        {
            try
            {
                m_dataWriter.Close();
                m_indexWriter.Close();
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "Data stream dump to {0}: Failed to close index and data files", m_fileName) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();

                return false;
            }

            return true;
        }

        /// <summary>
        /// Every logical type is accepted; filtering happens later, by coding type, in
        /// ProcessFrame.
        /// </summary>
        public bool AcceptFrame(Guid logicalType)
        {
            return true;
        }

        /// <summary>
        /// Handles one stream item. Items with a suppressed coding type are dropped first, and
        /// items without payload go straight to the index with a null payload. Any exception is
        /// reported through Common.CheckException.
        /// </summary>
        public void ProcessFrame(Guid logicalType, IStreamItem streamItem)
        {
            // Check if this coding type should be ignored
            if (m_codingTypesToBeSuppressed != null
              && m_codingTypesToBeSuppressed.Count > 0
              && m_codingTypesToBeSuppressed.Contains(streamItem.CodingType))
            {
                return; // Ignore this stream item
            }

            try
            {
                byte[] completePayload = null;
                if (streamItem.Payload != null && streamItem.Payload.Size > 0)
                {
                    if (m_random.Next(2) == 0)
                    {
                        // One of two copy helpers is picked at random for each item to fill
                        // completePayload.
                        completePayload = GetCompletePayload_SliceWiseCopyIntoNewBuffer(streamItem);
                    }
                    else
                    {
                        completePayload = GetCompletePayload_ReadIntoNewBuffer(streamItem);
                    }
                    IReadableStream readableStream = streamItem.Payload.CreateReadableStream();
                    // The chunk size is random, from 4096 to 65535 bytes.
                    byte[] partialPayload = new byte[m_random.Next(4096, 65536)];
                    int completePayloadOffset = 0;
                    int partialPayloadSize;
                    // Reads the payload again chunk by chunk and checks each chunk against
                    // completePayload at a running offset. The loop continues while a read fills
                    // the whole buffer. Example: a 10000-byte payload with a 4096-byte buffer
                    // reads 4096, 4096 and 1808 bytes, leaving the offset at 10000. An 8192-byte
                    // payload needs a third read returning 0, which compares nothing.
                    do
                    {
                        partialPayloadSize = GetPartialPayload_ReadIntoExistingBuffer(readableStream, partialPayload);
                        if (!Compare(partialPayload, partialPayloadSize, completePayload, ref completePayloadOffset))
                        {
                            Common.AskForAbort("Error: Inconsistency in stream item buffer");
                            break;
                        }
                    }
                    while (partialPayloadSize >= partialPayload.Length);

                    // Conversion runs after the cross-check, so the comparison sees the
                    // unconverted bytes.
                    completePayload = PostProcessPayload(streamItem.CodingType, completePayload);
                }

                ProcessFrameExt(logicalType, streamItem, completePayload);
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "Data stream dump to {0}: Failed to process frame", m_fileName) != HRESULT.IgnoreAndFixLater)
                    Common.Abort();
            }
        }

        /// <summary>
        /// Appends one item to the index and data files unless a limit was already reached.
        /// </summary>
        void ProcessFrameExt(Guid logicalType, IStreamItem streamItem, byte[] payload)
        {
            if (m_enough)
            {
                return;
            }
            long payloadSize = streamItem.Payload != null ? streamItem.Payload.Size : 0;
            // Stops the dump before an item would push the data file past the limit; a limit of
            // zero or less means no limit. The bytes written count, access delimiter included.
            if(m_maxDataFileSize > 0 && m_dataWriter.BaseStream.Position + (payload != null ? payload.Length : 0) > m_maxDataFileSize)
            {
                m_enough = true;
            }
            // EndTimeReachedEvent fires at most once per start, because m_enough makes later calls
            // return at the top.
            if (streamItem.DeviceTime > m_endTime)
            {
                m_enough = true; 
                if (EndTimeReachedEvent != null) EndTimeReachedEvent(this);
            }
            if (!m_enough)
            {
                // The offset column is taken before the write below, so it points at this item's
                // first byte, or is -1 when there is no payload. The size column is the item's own
                // payload size, while the data file receives payload.Length bytes.
                m_indexWriter.WriteLine(String.Format("{0}.{1:D3}|{2}|{3}|{4}|0x{5:X}|{6}|{7}.{8:D3}",
                    streamItem.DeviceTime.ToString("yyyy-MM-dd HH:mm:ss"), streamItem.DeviceTime.Millisecond,
                    VsdkGuids.ToString(streamItem.CodingType),
                    payload == null ? -1 : m_dataWriter.BaseStream.Position /* = offset */, payloadSize,
                    streamItem.Flags, streamItem.HierarchyLevel,
                    streamItem.ArrivalTime.ToString("yyyy-MM-dd HH:mm:ss"), streamItem.ArrivalTime.Millisecond));
                // Both writers are flushed after every item, so the files hold each item written
                // so far even if Stop is never called.
                m_indexWriter.Flush();
                if (payload != null)
                {
                    m_dataWriter.Write(payload);
                    m_dataWriter.Flush();
                }
            }
        }

        public void Reset(Guid logicalType)
        {
        }

        /// <summary>
        /// Returns a buffer the size of the payload, plus room for the access delimiter when H.264
        /// conversion is on, so PostProcessPayload can append it in place.
        /// </summary>
        private byte[] AllocateSuitableDestinationBuffer(IStreamItem streamItem)
        {
            // Add bytes for access delimiter if H-264 data shall be converted
            int add = 0;
            if (streamItem.CodingType == VsdkGuids.CodingType_H264 && m_convertH264StreamItems)
            {
                add = H264_ACCESS_DELIMITER.Length;
            }

            return new byte[streamItem.Payload.Size + add];
        }

        /// <summary>
        /// Rewrites a length-prefixed H.264 buffer in place. The walk covers the buffer minus the
        /// reserved tail, replacing each length prefix with the separator, and the access delimiter
        /// is then written where the walk stopped. Example: a 26-byte buffer with 20 payload bytes
        /// holding two units of length 6 starts with 20 remaining. The first unit advances 10,
        /// leaving 10, and the second advances 10, leaving 0, so the delimiter fills bytes 20 to
        /// 25. Other coding types come back unchanged.
        /// </summary>
        unsafe private byte[] PostProcessPayload(Guid codingType, byte[] dataBuffer)
        {
            // Check for H264
            if (codingType == VsdkGuids.CodingType_H264 && m_convertH264StreamItems)
            {
                int remainingLength = dataBuffer.Length - H264_ACCESS_DELIMITER.Length;
                fixed (byte* pDataBuffer = &dataBuffer[0], pAccessDelimiter = &H264_ACCESS_DELIMITER[0], pNaluSep = &H264_NALU_SEPARATOR[0])
                {
                    byte* pPtr = pDataBuffer;
                    while (remainingLength > H264_NALU_SEPARATOR.Length)
                    {
                        int length = System.Net.IPAddress.NetworkToHostOrder(*(int*)pPtr);
                        // Each NAL unit is prefixed by a 4-byte big-endian length; a negative
                        // length or one running past the data that follows its 4-byte prefix
                        // stops the conversion, leaving the rest unconverted.
                        if (length < 0 || length > remainingLength - H264_NALU_SEPARATOR.Length)
                        {
                            break;
                        }

                        for (int i = 0; i < H264_NALU_SEPARATOR.Length; i++)
                        {
                            pPtr[i] = pNaluSep[i];
                        }

                        int completeLength = H264_NALU_SEPARATOR.Length + length;
                        pPtr += completeLength;
                        remainingLength -= completeLength;
                    }
                    // A nonzero remainder, from an early break or a tail of four bytes or fewer,
                    // is only logged; the buffer is still returned.
                    if(remainingLength != 0)
                    {
                        Common.Log("Warning: Inconsistency in postprocessing of H.264 stream item, remaining length {0} is not zero", remainingLength);
                    }
                    for (int i = 0; i < H264_ACCESS_DELIMITER.Length; i++)
                    {
                        pPtr[i] = pAccessDelimiter[i];
                    }
                }
            }

            return dataBuffer;
        }

        /// <summary>
        /// Checks partialDataSize bytes of partialData against completeData starting at
        /// completeDataOffset, and advances the offset only when all of them match. A null buffer
        /// counts as a mismatch. The caller's offset thus tracks how much of completeData has been
        /// verified.
        /// </summary>
        unsafe private bool Compare(byte[] partialData, int partialDataSize, byte[] completeData, ref int completeDataOffset)
        {
            if (partialData == null || completeData == null)
            {
                return false;
            }
            fixed(byte* pPartialData = &partialData[0], pCompleteData = &completeData[0])
            {
                byte* pPtr = pPartialData;
                byte* pCompleteDataPtr = pCompleteData + completeDataOffset;
                for(int i = 0; i < partialDataSize; i++)
                {
                    if (*pPtr != *pCompleteDataPtr)
                    {
                        return false;
                    }
                    pPtr++;
                    pCompleteDataPtr++;
                }
                completeDataOffset += partialDataSize;
            }
            return true;
        }
    }
}
