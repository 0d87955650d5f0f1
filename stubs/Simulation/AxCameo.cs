// Stand-in for the video SDK: a simulation, not the SDK. The cameo control: instead of video it
// paints the connected stream's name, item count and item time.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Bosch.VideoSDK.Simulation;
using Bosch.VideoSDK.StreamItemsLib;

namespace Bosch.VideoSDK.AxCameoLib
{
    /// <summary>
    /// Shows one video stream: counts the items of its video channel and paints the stream's
    /// description, the item count and the device time of the last item on a dark background.
    /// </summary>
    public class AxCameo : Control
    {
        private readonly object m_lock = new object();
        private readonly SimVcaConfig m_vcaConfig = new SimVcaConfig();
        private DataStream m_videoStream;
        private StreamItemProviderClass m_provider;
        private int m_generation;
        private int m_itemCount;
        private DateTime m_lastItemTime = DateTime.MinValue;
        private Rectangle m_zoom = Rectangle.Empty;
        private int m_invalidatePending;

        public AxCameo()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.FromArgb(24, 24, 24);
            ForeColor = Color.White;
        }

        /// <summary>Raised once per stream set, after its first item (on the UI thread when the handle exists).</summary>
        public event EventHandler FirstFrame;

        public GCALib.VcaConfig VcaConfig
        {
            get { return m_vcaConfig; }
        }

        public int ItemCount
        {
            get { lock (m_lock) { return m_itemCount; } }
        }

        /// <summary>The device time of the last item; DateTime.MinValue before the first.</summary>
        public DateTime LastItemTime
        {
            get { lock (m_lock) { return m_lastItemTime; } }
        }

        /// <summary>Shows the stream; null clears.</summary>
        public void SetVideoStream(DataStream dataStream)
        {
            StopProvider();
            int generation;
            lock (m_lock)
            {
                generation = ++m_generation;
                m_itemCount = 0;
                m_lastItemTime = DateTime.MinValue;
            }
            m_videoStream = null;
            if (dataStream != null)
            {
                StreamItemProviderClass provider = new StreamItemProviderClass();
                provider.SelectStream(dataStream, StreamItemGuids.LogicalChannelType_Video, 0);
                provider.StreamItemProcessor = new CameoProcessor(this, generation);
                provider.StartStreaming();
                m_provider = provider;
                m_videoStream = dataStream;
            }
            Invalidate();
        }

        /// <summary>Notes a zoom rectangle; 0,0,0,0 resets.</summary>
        public void SetDigitalZoom(int x, int y, int width, int height)
        {
            // In this stub the rectangle is only recorded, drawn as a yellow frame and printed as
            // numbers; the picture is not enlarged to the chosen region as a real digital zoom
            // would do.
            m_zoom = new Rectangle(x, y, width, height);
            Invalidate();
        }

        /// <summary>What the control shows now.</summary>
        public Bitmap GetImage()
        {
            Bitmap image = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            using (Graphics graphics = Graphics.FromImage(image))
            {
                Render(graphics, new Rectangle(0, 0, image.Width, image.Height));
            }
            return image;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Render(e.Graphics, ClientRectangle);
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopProvider();
                lock (m_lock)
                {
                    m_generation++;
                }
            }
            base.Dispose(disposing);
        }

        private void Render(Graphics graphics, Rectangle bounds)
        {
            graphics.Clear(BackColor);
            string text;
            DataStream stream = m_videoStream;
            if (stream == null)
            {
                text = "No video";
            }
            else
            {
                int count;
                DateTime time;
                lock (m_lock)
                {
                    count = m_itemCount;
                    time = m_lastItemTime;
                }
                text = string.Format("{0}\nItems: {1}\n{2}", stream.Description, count,
                    (count > 0) ? "Time: " + time.ToString("yyyy-MM-dd HH:mm:ss.fff") : "Waiting for video");
            }
            if (!m_zoom.IsEmpty)
            {
                text += string.Format("\nDigital zoom: {0}, {1}, {2} x {3}", m_zoom.X, m_zoom.Y, m_zoom.Width, m_zoom.Height);
                using (Pen pen = new Pen(Color.Yellow))
                {
                    graphics.DrawRectangle(pen, bounds.X + 2, bounds.Y + 2, Math.Max(0, bounds.Width - 5), Math.Max(0, bounds.Height - 5));
                }
            }
            using (Brush brush = new SolidBrush(ForeColor))
            {
                graphics.DrawString(text, Font, brush, new RectangleF(bounds.X + 4, bounds.Y + 4, Math.Max(0, bounds.Width - 8), Math.Max(0, bounds.Height - 8)));
            }
        }

        private void StopProvider()
        {
            if (m_provider != null)
            {
                m_provider.StopStreaming();
                m_provider.StreamItemProcessor = null;
                m_provider = null;
            }
        }

        private bool IsCurrent(int generation)
        {
            lock (m_lock)
            {
                return generation == m_generation;
            }
        }

        /// <summary>Called on the provider's thread for each item of the stream of that generation.</summary>
        private void OnItem(int generation, DateTime deviceTime)
        {
            bool first;
            lock (m_lock)
            {
                if (generation != m_generation)
                {
                    return;
                }
                m_itemCount++;
                m_lastItemTime = deviceTime;
                first = (m_itemCount == 1);
            }
            if (first)
            {
                MethodInvoker raise = delegate
                {
                    EventHandler handler = FirstFrame;
                    if (handler != null && IsCurrent(generation))
                    {
                        handler(this, EventArgs.Empty);
                    }
                };
                if (!Post(raise))
                {
                    raise();
                }
            }
            if (Interlocked.Exchange(ref m_invalidatePending, 1) == 0)
            {
                MethodInvoker invalidate = delegate
                {
                    Interlocked.Exchange(ref m_invalidatePending, 0);
                    Invalidate();
                };
                if (!Post(invalidate))
                {
                    Interlocked.Exchange(ref m_invalidatePending, 0);
                }
            }
        }

        /// <summary>BeginInvoke when the handle exists; false when it could not be posted.</summary>
        private bool Post(MethodInvoker action)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return false;
            }
            try
            {
                BeginInvoke(action);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>Counts the items of one stream for its cameo.</summary>
        private class CameoProcessor : IStreamItemProcessor
        {
            private readonly AxCameo m_cameo;
            private readonly int m_generation;

            public CameoProcessor(AxCameo cameo, int generation)
            {
                m_cameo = cameo;
                m_generation = generation;
            }

            public bool AcceptFrame(Guid logicalType)
            {
                return true;
            }

            public void ProcessFrame(Guid logicalType, IStreamItem streamItem)
            {
                m_cameo.OnItem(m_generation, streamItem.DeviceTime);
            }

            public void Reset(Guid logicalType)
            {
            }
        }
    }
}
