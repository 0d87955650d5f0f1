using System;
using Bosch.VideoSDK.StreamItemsLib;

namespace CompleteCSharpSample
{
    public partial class VsdkStreamItemProcessor : IStreamItemProcessor
    {
        /// <summary>
        /// Copies the payload's slices one after the other into a new buffer.
        /// </summary>
        private byte[] GetCompletePayload_SliceWiseCopyIntoNewBuffer(IStreamItem streamItem)
        {
            byte[] buffer = AllocateSuitableDestinationBuffer(streamItem);
            Payload payload = streamItem.Payload;
            int offset = 0;

            for (int i = 0; i < payload.SliceCount; i++)
            {
                byte[] slice = payload.GetSlice(i);
                Array.Copy(slice, 0, buffer, offset, slice.Length);
                offset += slice.Length;
            }

            return buffer;
        }

        /// <summary>
        /// Reads the payload from a readable stream into a new buffer until the stream ends; the
        /// spare tail for the H.264 access delimiter is never read into.
        /// </summary>
        private byte[] GetCompletePayload_ReadIntoNewBuffer(IStreamItem streamItem)
        {
            byte[] buffer = AllocateSuitableDestinationBuffer(streamItem);
            int size = streamItem.Payload.Size;
            IReadableStream readableStream = streamItem.Payload.CreateReadableStream();
            int offset = 0;
            int read;

            do
            {
                read = readableStream.Read(buffer, offset, size - offset);
                offset += read;
            }
            while (read > 0);

            return buffer;
        }

        /// <summary>
        /// Reads into the existing buffer until it is full or the stream ends; returns the number
        /// of bytes read.
        /// </summary>
        private int GetPartialPayload_ReadIntoExistingBuffer(IReadableStream readableStream, byte[] buffer)
        {
            int offset = 0;
            int read;

            do
            {
                read = readableStream.Read(buffer, offset, buffer.Length - offset);
                offset += read;
            }
            while (read > 0 && offset < buffer.Length);

            return offset;
        }
    }
}
