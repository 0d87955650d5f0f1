using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bosch.VideoSDK.Device;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Device finder dialog. Scans the network for devices, keeps their device info in its state and raises
    /// ConnectDevicesEvent with the addresses of the checked devices.
    /// </summary>
    public partial class DialogDeviceFinder : Form, ISizeRestorer
    {
        /// <summary>
        /// Delegate for requests to connect devices.
        /// </summary>
        public delegate void ConnectDevicesEventDelegate(string[] deviceAddresses);

        /// <summary>
        /// Raised with the addresses of the checked devices on Connect.
        /// </summary>
        public event ConnectDevicesEventDelegate ConnectDevicesEvent;

        /// <summary>
        /// Raised once after the first layout with the dialog's bounds.
        /// </summary>
        public event InitialResizeFinishedEventDelegate InitialResizeFinishedEvent;

        //
        // Model fields.
        //
        private StateDeviceFinder m_state;                  // Found devices.
        private State m_rootState;                          // Root state holding the finder state.

        /// <summary>
        /// Creates the dialog for a finder state; its saved devices are listed on Load.
        /// </summary>
        public DialogDeviceFinder(StateDeviceFinder deviceFinderState, State state)
        {
            // Create GUI components.
            InitializeComponent();

            // Save model.
            m_state = deviceFinderState;
            m_rootState = state;
        }

        /// <summary>
        /// Adds the finder state to the root state, lists its devices and reports the first size.
        /// </summary>
        private void DialogDeviceFinder_Load(object sender, EventArgs e)
        {
            // Add finder state.
            if (!m_rootState.Contains(m_state))
            {
                m_rootState.Add(m_state);
            }

            // List saved devices.
            ListDevices();

            // Report first size.
            if (null != InitialResizeFinishedEvent)
            {
                InitialResizeFinishedEvent(this, Bounds);
            }
        }

        /// <summary>
        /// Removes the finder state from the root state.
        /// </summary>
        private void DialogDeviceFinder_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Remove finder state.
            m_rootState.Remove(m_state);
        }

        /// <summary>
        /// Scan for devices and replace the found devices.
        /// </summary>
        private void ButtonScan_Click(object sender, EventArgs e)
        {
            // Scan.
            DeviceInfo[] deviceInfos = null;
            try
            {
                DeviceFinder deviceFinder = new DeviceFinderClass();
                deviceInfos = deviceFinder.Scan();
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "Device finder: Failed to scan for devices") != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
                return;
            }

            // Read device infos.
            List<StateDeviceInfo> deviceInfoStates = new List<StateDeviceInfo>();
            foreach (DeviceInfo deviceInfo in deviceInfos)
            {
                StateDeviceInfo deviceInfoState = new StateDeviceInfo();
                new VsdkDeviceInfo(deviceInfo).GetProperties(deviceInfoState);
                deviceInfoStates.Add(deviceInfoState);
            }
            Common.Log("Device finder: {0} device(s) found", deviceInfoStates.Count);

            // Replace found devices.
            m_state.DeviceInfoStates = deviceInfoStates.ToArray();
            ListDevices();
        }

        /// <summary>
        /// Raise ConnectDevicesEvent with the checked addresses.
        /// </summary>
        private void ButtonConnect_Click(object sender, EventArgs e)
        {
            // Collect checked addresses.
            List<string> deviceAddresses = new List<string>();
            foreach (ListViewItem item in ListViewDevices.CheckedItems)
            {
                deviceAddresses.Add(GetAddress((StateDeviceInfo)item.Tag));
            }

            // Nothing checked.
            if (deviceAddresses.Count == 0)
            {
                Common.Log("Device finder: no device selected");
                return;
            }

            // Request connect.
            if (null != ConnectDevicesEvent)
            {
                ConnectDevicesEvent(deviceAddresses.ToArray());
            }
        }

        /// <summary>
        /// Lists the devices of the finder state.
        /// </summary>
        private void ListDevices()
        {
            ListViewDevices.BeginUpdate();
            ListViewDevices.Items.Clear();
            foreach (StateDeviceInfo deviceInfoState in m_state.DeviceInfoStates)
            {
                ListViewItem item = new ListViewItem(new string[] { deviceInfoState.Name, GetAddress(deviceInfoState), deviceInfoState.DeviceType, deviceInfoState.NetworkScanResponseDetails });
                item.Tag = deviceInfoState;
                ListViewDevices.Items.Add(item);
            }
            ListViewDevices.EndUpdate();
        }

        /// <summary>
        /// Address of a device: its IP address, else its URL.
        /// </summary>
        private static string GetAddress(StateDeviceInfo deviceInfoState)
        {
            if (!string.IsNullOrEmpty(deviceInfoState.IPAddress))
            {
                return deviceInfoState.IPAddress;
            }
            return deviceInfoState.URL;
        }
    }
}
