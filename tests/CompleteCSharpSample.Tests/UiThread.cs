using System;
using System.Threading;
using System.Windows.Forms;

// All tests share the one UI thread, so they run one after the other rather than contending for it.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CompleteCSharpSample.Tests
{
    /// <summary>
    /// Runs test code on one thread with a Windows Forms message loop, as the program's UI thread,
    /// so timers, Invoke and BeginInvoke work. The SDK core runs as the program runs it.
    /// </summary>
    public static class UiThread
    {
        private static readonly Form s_loopForm = StartLoop();

        /// <summary>
        /// Starts the thread and returns the form that takes its work; only locals are touched
        /// on the thread while the type is being initialized.
        /// </summary>
        private static Form StartLoop()
        {
            Form loopForm = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(delegate ()
            {
                new VsdkCore().Startup();
                loopForm = new Form();
                IntPtr handle = loopForm.Handle;
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return loopForm;
        }

        /// <summary>
        /// Runs the action on the UI thread and rethrows what it throws.
        /// </summary>
        public static void Run(Action action)
        {
            Exception failure = null;
            s_loopForm.Invoke((MethodInvoker)delegate ()
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            if (failure != null)
            {
                throw new Exception("On the UI thread: " + failure.Message, failure);
            }
        }

        /// <summary>
        /// Lets the UI thread work until the condition holds or the time is up; returns the condition.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            bool result = false;
            while (true)
            {
                Run(delegate () { result = condition(); });
                if (result || DateTime.Now > end)
                {
                    return result;
                }
                Thread.Sleep(50);
            }
        }
    }
}
