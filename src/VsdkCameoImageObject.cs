using System;

namespace CompleteCSharpSample
{
    /// <summary>
    /// A snapshot of what a cameo shows; Image is null when the cameo could not provide one.
    /// </summary>
    public class VsdkCameoImageObject
    {
        public System.Drawing.Bitmap Image;
    }
}
