using System;
using Bosch.VideoSDK;
using Bosch.VideoSDK.GCALib;

// This class supports the multiple instances of the sample code that can
// be run on the same local PC. This code uses the VsdkCore shared memory
// service to control the overall scalability of the multiple applications.

namespace CompleteCSharpSample
{
    /// <summary>
    /// Wraps the SDK Core object. Startup and Shutdown are both guarded on m_core, so repeated
    /// calls are no-ops.
    /// </summary>
    public class VsdkCore
    {
        // define the required SDK data members
        Core m_core;

        // interface methods

        // set the core to be usable by other applications concurrently
        public void Startup()
        {
            if (m_core == null)
            {
                Common.Log("Starting VideoSDK core");
                m_core = new Core();

                // connect to the running instance of the core
                try
                {
                    // set the core security properties
                    ((ISecurityProperties)m_core).SecurityProperties = 55;

                    // startup the core
                    m_core.Startup();
                }
                catch (Exception e)
                {
                    // On failure m_core is cleared, so a later Startup call tries again.
                    Common.CheckException(e, "Failed to startup VSDK core");
                    m_core = null;
                }
            }
        }

        // when the shared memory core is not needed
        public void Shutdown()
        {
            if (m_core != null)
            {
                Common.Log("Shutting down VideoSDK core");

                // reduce GC latency for shutdown by forcing GC (due to COM interop objects)
                System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);
                System.GC.WaitForPendingFinalizers();

                // now shutdown the core
                try
                {
                    m_core.Shutdown(false /*always false*/);
                }
                catch (Exception e)
                {
                    Common.CheckException(e, "Failed to shutdown VSDK core");
                }
                // Cleared even when Shutdown threw, so the next Startup creates a fresh core.
                m_core = null;
            }
        }

        public string GetVersion()
        {
            if (m_core == null)
            {
                return "Unknown Version";
            }

            // If reading Version fails, the zero default formats as 0.00.0000.
            int rawVersion = 0;
            try
            {
                rawVersion = m_core.Version;
            }
            catch { }

            // Packed as major in the top byte, minor in the next byte and build in the low 16
            // bits; for example 0x01020003 formats as 1.02.0003.
            return string.Format("{0}.{1:D2}.{2:D4}", (rawVersion >> 24), (rawVersion >> 16) & 0x000000ff, (rawVersion & 0x0000ffff));
        }
    }
}
