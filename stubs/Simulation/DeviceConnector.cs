// Stand-in for the video SDK: a simulation, not the SDK. Connects to simulated devices at
// loopback addresses only; no network traffic is sent.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

namespace Bosch.VideoSDK.Device
{
    /// <summary>Connects to the simulated device at a loopback address; other addresses fail.</summary>
    public class DeviceConnectorClass : DeviceConnector
    {
        private int m_defaultTimeout = 5000;
        private bool m_enablePing;

        public int DefaultTimeout
        {
            get { return m_defaultTimeout; }
            set { m_defaultTimeout = value; }
        }

        public bool EnablePing
        {
            get { return m_enablePing; }
            set { m_enablePing = value; }
        }

        public event DeviceConnectorConnectResultHandler ConnectResult;

        /// <summary>
        /// The progID argument is ignored, and DefaultTimeout and EnablePing are never read. An
        /// address that is not loopback fails at once with ConnectFailed, where the SDK would try
        /// to reach the device over the network.
        /// </summary>
        public ConnectResultEnum Connect(string url, string progID, out DeviceProxy deviceProxy)
        {
            deviceProxy = null;
            string address = Simulation.SimAddress.Parse(url);
            if (!Simulation.SimAddress.IsLoopback(address))
            {
                return ConnectResultEnum.ConnectFailed;
            }
            deviceProxy = new Simulation.SimDeviceProxy(address);
            return ConnectResultEnum.Connected;
        }

        public void ConnectAsync(string url, string progID)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                DeviceProxy deviceProxy;
                ConnectResultEnum result = Connect(url, progID, out deviceProxy);
                DeviceConnectorConnectResultHandler handler = ConnectResult;
                if (handler != null)
                {
                    handler(result, url, deviceProxy);
                }
            });
        }
    }

    /// <summary>
    /// Reports the simulated devices at the addresses in the environment variable
    /// VIDEOSDK_STANDIN_DEVICES (comma separated; default "127.0.0.1,127.0.0.2").
    /// </summary>
    public class DeviceFinderClass : DeviceFinder
    {
        public const string DevicesVariable = "VIDEOSDK_STANDIN_DEVICES";

        public DeviceInfo[] Scan()
        {
            string devices = Environment.GetEnvironmentVariable(DevicesVariable);
            if (devices == null)
            {
                devices = "127.0.0.1,127.0.0.2";
            }
            List<DeviceInfo> result = new List<DeviceInfo>();
            foreach (string entry in devices.Split(','))
            {
                string address = Simulation.SimAddress.Parse(entry);
                if (address.Length > 0)
                {
                    result.Add(new Simulation.SimDeviceInfo(address));
                }
            }
            return result.ToArray();
        }
    }
}

namespace Bosch.VideoSDK.Simulation
{
    /// <summary>Parses device URLs and tells loopback addresses.</summary>
    internal static class SimAddress
    {
        private static readonly Regex s_url = new Regex(
            @"^(?:[A-Za-z][A-Za-z0-9+.\-]*://)?(?:[^@/]*@)?(?<address>[^/:]*)(?::\d+)?(?:/.*)?$");

        /// <summary>The address of "[protocol://][user[:password]@]address[:port][/path]", or "".</summary>
        public static string Parse(string url)
        {
            if (url == null)
            {
                return "";
            }
            Match match = s_url.Match(url.Trim());
            return match.Success ? match.Groups["address"].Value : "";
        }

        /// <summary>True for "localhost" and 127.x.x.x.</summary>
        public static bool IsLoopback(string address)
        {
            if (string.Equals(address, "localhost", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            string[] parts = address.Split('.');
            if (parts.Length != 4 || parts[0] != "127")
            {
                return false;
            }
            foreach (string part in parts)
            {
                int value;
                if (!int.TryParse(part, out value) || value < 0 || value > 255)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
