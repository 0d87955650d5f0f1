using System;

namespace CompleteCSharpSample
{
    /// <summary>
    /// What a cameo shows: the connected stream's name, the number of items shown and the device
    /// time of the last one.
    /// </summary>
    public class VsdkCameoInformation
    {
        public string StreamName = "";
        public int ItemCount;
        public DateTime Time = DateTime.MinValue;

        /// <summary>
        /// Example: "Device > Camera 1 > Stream, 25 items, last item 2024-01-01 12:00:00".
        /// </summary>
        public string Text
        {
            get
            {
                if (string.IsNullOrEmpty(StreamName))
                {
                    return "Not connected";
                }
                return string.Format("{0}, {1} items, last item {2:yyyy-MM-dd HH:mm:ss}", StreamName, ItemCount, Time);
            }
        }
    }
}
