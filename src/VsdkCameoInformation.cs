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
    }
}
