// Stand-in for the video SDK: a simulation, not the SDK. The core object and the namespaces
// that the program only imports.
using System;

namespace Bosch.VideoSDK
{
    /// <summary>The SDK core. The simulation needs no start-up, so Startup and Shutdown do nothing.</summary>
    public class Core : GCALib.ISecurityProperties
    {
        private int m_securityProperties;

        public int SecurityProperties
        {
            get { return m_securityProperties; }
            set { m_securityProperties = value; }
        }

        /// <summary>Version 1.0.0, packed major&lt;&lt;24 | minor&lt;&lt;16 | build.</summary>
        public int Version
        {
            get { return (1 << 24) | (0 << 16) | 0; }
        }

        public void Startup()
        {
        }

        public void Shutdown(bool force)
        {
        }
    }
}

namespace Bosch.VideoSDK.CameoLib
{
    /// <summary>Makes the namespace exist; the stand-in has no types of its own here.</summary>
    public static class StandIn
    {
    }
}

namespace Bosch.VideoSDK.BVIPLib
{
    /// <summary>Makes the namespace exist; the stand-in has no types of its own here.</summary>
    public static class StandIn
    {
    }
}

namespace Bosch.VideoSDK.WindowControl
{
    /// <summary>Makes the namespace exist; the stand-in has no types of its own here.</summary>
    public static class StandIn
    {
    }
}

namespace Bosch.VideoSDK.Recording
{
    /// <summary>Makes the namespace exist; the stand-in has no types of its own here.</summary>
    public static class StandIn
    {
    }
}
