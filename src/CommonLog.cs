using System;
using System.IO;
using System.Windows.Forms;

using Bosch.VideoSDK.StreamItemsLib;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Holds the delegate of Common.LogEvent.
    /// </summary>
    public class Logger
    {
        public delegate void LogEventDelegate(string message);
    }

    /// <summary>
    /// Logging, error handling and time helpers shared by all layers. Log may be called from any
    /// thread.
    /// </summary>
    public static class Common
    {
        private const string LOG_FILE_NAME = "CompleteCSharpSample.log";

        private static readonly object m_lock = new object();

        /// <summary>
        /// Raised after each logged line, on the thread that logged it.
        /// </summary>
        public static event Logger.LogEventDelegate LogEvent;

        public static string GetLogFolder()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

            // Create the folder on first use.
            Directory.CreateDirectory(folder);

            return folder;
        }

        private static string GetLogFileName()
        {
            return Path.Combine(GetLogFolder(), LOG_FILE_NAME);
        }

        /// <summary>
        /// Appends "yyyy-MM-dd HH:mm:ss.fff message" to the log file and raises LogEvent with that
        /// line. Without arguments the format is taken as it is.
        /// </summary>
        public static void Log(string format, params object[] args)
        {
            string message = (args == null || args.Length == 0) ? format : String.Format(format, args);
            string line = String.Format("{0} {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), message);

            lock (m_lock)
            {
                try
                {
                    File.AppendAllText(GetLogFileName(), line + Environment.NewLine);
                }
                catch (IOException)
                {
                    // The line still reaches the log event.
                }
            }

            // Raised outside the lock, as handlers may wait for the UI thread, which may log too.
            Logger.LogEventDelegate logEvent = LogEvent;
            if (logEvent != null)
            {
                logEvent(line);
            }
        }

        /// <summary>
        /// Logs "message: exception message (0xHRESULT)" and returns the exception's HRESULT.
        /// </summary>
        public static HRESULT CheckException(Exception e, string format, params object[] args)
        {
            string message = (args == null || args.Length == 0) ? format : String.Format(format, args);
            Log("{0}: {1} (0x{2:X8})", message, e.Message, (uint)e.HResult);

            return GetHRESULT(e);
        }

        /// <summary>
        /// The exception's HResult as HRESULT when it is one of its values, else HRESULT.Other.
        /// </summary>
        public static HRESULT GetHRESULT(Exception e)
        {
            HRESULT hr = (HRESULT)(uint)e.HResult;
            if (Enum.IsDefined(typeof(HRESULT), hr))
            {
                return hr;
            }
            return HRESULT.Other;
        }

        public static void AskForAbort(string format, params object[] args)
        {
            string message = (args == null || args.Length == 0) ? format : String.Format(format, args);
            Log(message);

            if (MessageBox.Show(message + Environment.NewLine + Environment.NewLine + "Abort the program?",
                "CompleteCSharpSample", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
            {
                Abort();
            }
        }

        /// <summary>
        /// Ends the program with exit code 1.
        /// </summary>
        public static void Abort()
        {
            Log("Aborting");
            Environment.Exit(1);
        }

        public static Bosch.VideoSDK.Time64 GetTime64(DateTime time)
        {
            Bosch.VideoSDK.Time64 time64 = new Bosch.VideoSDK.Time64();
            time64.UTC = time.ToUniversalTime();
            return time64;
        }

        /// <summary>
        /// Shows the log file's text in a read-only window.
        /// </summary>
        public static void ShowLog()
        {
            string text = "";
            lock (m_lock)
            {
                if (File.Exists(GetLogFileName()))
                {
                    text = File.ReadAllText(GetLogFileName());
                }
            }

            TextBox textBox = new TextBox();
            textBox.Multiline = true;
            textBox.ReadOnly = true;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.WordWrap = false;
            textBox.Dock = DockStyle.Fill;
            textBox.Text = text;

            Form form = new Form();
            form.Text = "Log";
            form.Size = new System.Drawing.Size(800, 600);
            form.Controls.Add(textBox);
            form.Show();
        }
    }

    /// <summary>
    /// The logical channel and coding type GUIDs of stream items.
    /// </summary>
    public static class VsdkGuids
    {
        public static readonly Guid LogicalChannelType_Video = StreamItemGuids.LogicalChannelType_Video;
        public static readonly Guid LogicalChannelType_Vcd = StreamItemGuids.LogicalChannelType_Vcd;
        public static readonly Guid LogicalChannelType_Audio = StreamItemGuids.LogicalChannelType_Audio;
        public static readonly Guid CodingType_H264 = StreamItemGuids.CodingType_H264;
        public static readonly Guid CodingType_GapStartFrame = StreamItemGuids.CodingType_GapStartFrame;
        public static readonly Guid CodingType_GapEndFrame = StreamItemGuids.CodingType_GapEndFrame;

        /// <summary>
        /// The name of a known GUID, else the GUID's text.
        /// </summary>
        public static string ToString(Guid guid)
        {
            if (guid == LogicalChannelType_Video) return "Video";
            if (guid == LogicalChannelType_Vcd) return "Vcd";
            if (guid == LogicalChannelType_Audio) return "Audio";
            if (guid == CodingType_H264) return "H264";
            if (guid == CodingType_GapStartFrame) return "GapStartFrame";
            if (guid == CodingType_GapEndFrame) return "GapEndFrame";
            if (guid == StreamItemGuids.CodingType_Vcd) return "Vcd";
            if (guid == StreamItemGuids.CodingType_G711) return "G711";
            return guid.ToString();
        }
    }
}
