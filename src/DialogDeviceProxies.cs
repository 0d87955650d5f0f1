using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bosch.VideoSDK.Device;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Device connector dialog. Connects device proxies with the settings of its connector state, lists them and
    /// offers properties, alarm acknowledge, aux commands and disconnect for the selected one. Connected device
    /// proxies are added to the end node manager once their media database is initialized. The dialog is the
    /// parent of its device proxies, so it hosts their search result dialogs as MDI children below its controls.
    /// </summary>
    public partial class DialogDeviceProxies : Form
    {
        //
        // View fields.
        //
        private delegate void ConnectFinishedDelegate(ConnectResultEnum result, string url, DeviceProxy deviceProxy, StateDeviceProxy savedState);
        private List<VsdkAuxCommand> m_auxCommands = new List<VsdkAuxCommand>();     // Aux commands shown in the combo box.
        private bool m_closed = false;                                              // Flag whether the dialog has been closed.

        //
        // Model fields.
        //
        private StateDeviceConnector m_state;                                       // Connector settings and device proxy states.
        private State m_rootState;                                                  // Root state holding the connector state.
        private EndNodeManager m_endNodeManager;                                    // Manager of the end nodes.
        private VsdkPlaybackController m_vsdkPlaybackController;                    // Playback controller for media sessions.
        private List<VsdkDeviceProxy> m_deviceProxies = new List<VsdkDeviceProxy>(); // Connected device proxies.
        private Dictionary<VsdkDeviceProxy, StateDeviceProxy> m_deviceProxyStates = new Dictionary<VsdkDeviceProxy, StateDeviceProxy>(); // State per connected device proxy.
        private List<StateDeviceProxy> m_savedStates = new List<StateDeviceProxy>();    // Saved states not yet applied.

        /// <summary>
        /// Creates the dialog for a connector state; saved device proxy states are reconnected on Load.
        /// </summary>
        public DialogDeviceProxies(StateDeviceConnector deviceConnectorState, State state, EndNodeManager endNodeManager, VsdkPlaybackController vsdkPlaybackController)
        {
            // Create GUI components.
            InitializeComponent();

            // Save model.
            m_state = deviceConnectorState;
            m_rootState = state;
            m_endNodeManager = endNodeManager;
            m_vsdkPlaybackController = vsdkPlaybackController;

            // Show address.
            TextBoxAddress.Text = m_state.Address;
        }

        /// <summary>
        /// Adds the connector state to the root state and reconnects its saved device proxies, or connects to an
        /// address set by the caller.
        /// </summary>
        private void DialogDeviceProxies_Load(object sender, EventArgs e)
        {
            // Add connector state.
            if (!m_rootState.Contains(m_state))
            {
                m_rootState.Add(m_state);
            }

            // Reconnect saved device proxies with their saved states.
            StateDeviceProxy[] savedStates = m_state.DeviceProxyStates;
            foreach (StateDeviceProxy savedState in savedStates)
            {
                Connect(savedState);
            }

            // Without saved device proxies, connect at once to an address given by the caller (e.g. the device finder),
            // but not to the default address of a new connector.
            if (savedStates.Length == 0 && m_state.Address != new StateDeviceConnector().Address)
            {
                Connect(null);
            }

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Disconnects all device proxies and removes the connector state from the root state.
        /// </summary>
        private void DialogDeviceProxies_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Ignore further events.
            m_closed = true;

            // Disconnect all device proxies; their states stay in the connector state.
            foreach (VsdkDeviceProxy vsdkDeviceProxy in m_deviceProxies.ToArray())
            {
                DisconnectDeviceProxy(vsdkDeviceProxy, false);
            }

            // Remove connector state.
            m_rootState.Remove(m_state);
        }

        /// <summary>
        /// Edit the connector settings as XML.
        /// </summary>
        private void ButtonSettings_Click(object sender, EventArgs e)
        {
            // Copy of the settings without device proxy states.
            m_state.Address = TextBoxAddress.Text.Trim();
            StateDeviceConnector settings = StateDeviceConnector.Deserialize(m_state.Serialize());
            settings.DeviceProxyStates = null;

            // Show settings.
            DialogXmlEdit dialogXmlEdit = new DialogXmlEdit("Device Connector Settings", settings.Serialize());
            if (DialogResult.OK != dialogXmlEdit.ShowDialog(this))
            {
                return;
            }

            // Read edited settings.
            try
            {
                settings = StateDeviceConnector.Deserialize(dialogXmlEdit.GetValue());
            }
            catch (Exception ex)
            {
                Common.Log("Error: Invalid device connector settings: {0}", GetMessage(ex));
                return;
            }

            // Copy settings into the connector state, which stays the same object in the root state.
            m_state.Address = settings.Address;
            m_state.Protocol = settings.Protocol;
            m_state.ProgID = settings.ProgID;
            m_state.UserName = settings.UserName;
            m_state.Password = settings.Password;
            m_state.ConnectAsync = settings.ConnectAsync;
            m_state.DefaultTimeoutMs = settings.DefaultTimeoutMs;
            m_state.EnablePing = settings.EnablePing;
            m_state.NumberOfCreatedStreamsPerVideoInput = settings.NumberOfCreatedStreamsPerVideoInput;
            m_state.TrackIdentifierFilter = settings.TrackIdentifierFilter;
            m_state.NumberOfCreatedMediaSessionsPerTrack = settings.NumberOfCreatedMediaSessionsPerTrack;
            m_state.NumberOfCreatedExportMediaSessionsPerTrack = settings.NumberOfCreatedExportMediaSessionsPerTrack;

            // Show address.
            TextBoxAddress.Text = m_state.Address;
        }

        /// <summary>
        /// Connect to the entered address.
        /// </summary>
        private void ButtonConnect_Click(object sender, EventArgs e)
        {
            // Take address and connect with a new device proxy state.
            m_state.Address = TextBoxAddress.Text.Trim();
            Connect(null);
        }

        /// <summary>
        /// Connects to the connector's URL, synchronously or asynchronously as the connector state says.
        /// The saved state is used for the device proxy if not null; its device's address replaces the connector's.
        /// </summary>
        private void Connect(StateDeviceProxy savedState)
        {
            // Address of the saved device or of the connector, with the connector's protocol and user.
            string address = m_state.Address;
            if (null != savedState && null != savedState.DeviceInfoState && !string.IsNullOrEmpty(savedState.DeviceInfoState.IPAddress))
            {
                address = savedState.DeviceInfoState.IPAddress;
            }
            string url = m_state.URL.Substring(0, m_state.URL.Length - m_state.Address.Length) + address;

            // An empty address cannot be connected.
            if (address.Length == 0)
            {
                Common.Log("Error: Failed to connect to {0}: {1}", url, "Empty address");
                return;
            }

            // Create and configure device connector.
            DeviceConnector deviceConnector = new DeviceConnectorClass();
            try
            {
                deviceConnector.DefaultTimeout = m_state.DefaultTimeoutMs;
                deviceConnector.EnablePing = m_state.EnablePing;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0}: Failed to configure device connector", url) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            Common.Log("Connecting to {0}", url);
            try
            {
                if (m_state.ConnectAsync)
                {
                    // The result comes on another thread; it is handled on the UI thread.
                    DeviceConnectorConnectResultHandler connectResultHandler = null;
                    connectResultHandler = delegate(ConnectResultEnum result, string resultUrl, DeviceProxy deviceProxy)
                    {
                        deviceConnector.ConnectResult -= connectResultHandler;
                        DeviceConnector_ConnectResult(result, resultUrl, deviceProxy, savedState);
                    };
                    deviceConnector.ConnectResult += connectResultHandler;
                    deviceConnector.ConnectAsync(url, m_state.ProgID);
                }
                else
                {
                    // Connect and handle the result at once.
                    DeviceProxy deviceProxy;
                    ConnectResultEnum result = deviceConnector.Connect(url, m_state.ProgID, out deviceProxy);
                    ConnectFinished(result, url, deviceProxy, savedState);
                }
            }
            catch (Exception ex)
            {
                Common.Log("Error: Failed to connect to {0}: {1}", url, ex.Message);
            }
        }

        /// <summary>
        /// Asynchronous connect result, raised on an SDK thread.
        /// </summary>
        private void DeviceConnector_ConnectResult(ConnectResultEnum result, string url, DeviceProxy deviceProxy, StateDeviceProxy savedState)
        {
            try
            {
                // Handle on the UI thread; a device connected after closing is disconnected again.
                if (!RunOnUIThread(new ConnectFinishedDelegate(ConnectFinished), result, url, deviceProxy, savedState) && null != deviceProxy)
                {
                    deviceProxy.Disconnect();
                }
            }
            catch (Exception e)
            {
                Common.AskForAbort("Error in ConnectResult event handler: {0}", e.Message);
            }
        }

        /// <summary>
        /// Wraps a connected device proxy, applies its state and lists it. Failures are logged.
        /// </summary>
        private void ConnectFinished(ConnectResultEnum result, string url, DeviceProxy deviceProxy, StateDeviceProxy savedState)
        {
            // Failed connect adds nothing.
            if (ConnectResultEnum.Connected != result || null == deviceProxy)
            {
                Common.Log("Error: Failed to connect to {0}: {1}", url, result);
                return;
            }

            // Dialog closed meanwhile.
            if (m_closed)
            {
                deviceProxy.Disconnect();
                return;
            }

            // Create and initialize device proxy.
            VsdkDeviceProxy vsdkDeviceProxy = new VsdkDeviceProxy(deviceProxy);
            vsdkDeviceProxy.Init(m_vsdkPlaybackController, m_state.NumberOfCreatedStreamsPerVideoInput, GetTrackIdentifierFilter(), m_state.NumberOfCreatedMediaSessionsPerTrack, m_state.NumberOfCreatedExportMediaSessionsPerTrack, this);
            Common.Log("{0}: Connected to {1}", vsdkDeviceProxy.Name, url);

            // A new state is filled and applied at once; a saved state is applied when the device proxy is added to
            // the end nodes, once its media database has its tracks.
            StateDeviceProxy state = (null != savedState) ? savedState : new StateDeviceProxy();
            state.DefaultTimeoutMs = m_state.DefaultTimeoutMs;
            state.AddedToEndNodes = false;
            if (null != savedState)
            {
                m_savedStates.Add(state);
            }
            else
            {
                vsdkDeviceProxy.GetProperties(state);
                vsdkDeviceProxy.SetState(state);
            }
            if (!m_state.Contains(state))
            {
                m_state.Add(state);
            }

            // Keep device proxy.
            m_deviceProxies.Add(vsdkDeviceProxy);
            m_deviceProxyStates[vsdkDeviceProxy] = state;
            vsdkDeviceProxy.EventReceivedEvent += new EventReceivedDelegate(DeviceProxy_EventReceivedEvent);
            vsdkDeviceProxy.EndTimeReachedEvent += new VsdkDataStream.EndTimeReachedEventDelegate(DeviceProxy_EndTimeReachedEvent);

            // List device proxy.
            ListViewItem item = new ListViewItem(new string[] { "", "", "", "" });
            item.Tag = vsdkDeviceProxy;
            ListViewDeviceProxies.Items.Add(item);
            UpdateListItem(item);

            // Add to end nodes at once, or when the media database has found its tracks.
            if (null == vsdkDeviceProxy.MediaDatabase)
            {
                AddToEndNodes(vsdkDeviceProxy);
            }
            else
            {
                vsdkDeviceProxy.MediaDatabase.InitializedEvent += new VsdkMediaDatabase.InitializedEventDelegate(MediaDatabase_InitializedEvent);
            }

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Media database initialized, raised on an SDK thread.
        /// </summary>
        private void MediaDatabase_InitializedEvent(VsdkDeviceProxy vsdkDeviceProxy)
        {
            // Add on the UI thread.
            RunOnUIThread(new VsdkMediaDatabase.InitializedEventDelegate(AddToEndNodes), vsdkDeviceProxy);
        }

        /// <summary>
        /// Applies the state again (tracks and media sessions may be new) and adds the device proxy to the end nodes.
        /// </summary>
        private void AddToEndNodes(VsdkDeviceProxy vsdkDeviceProxy)
        {
            // Only connected device proxies not yet added.
            if (!m_deviceProxies.Contains(vsdkDeviceProxy) || m_endNodeManager.DeviceProxies.Contains(vsdkDeviceProxy))
            {
                return;
            }

            // A saved state is applied first so that its settings and GUIDs win over the device's values. Then the
            // state is filled (adding entries for new parts such as the tracks) and applied to every end node.
            StateDeviceProxy state = m_deviceProxyStates[vsdkDeviceProxy];
            if (m_savedStates.Remove(state))
            {
                try
                {
                    vsdkDeviceProxy.SetState(state);
                }
                catch (Exception e)
                {
                    Common.Log("Error: Saved state of {0} does not fit the device: {1}", vsdkDeviceProxy.Name, e.Message);
                }
            }
            vsdkDeviceProxy.GetProperties(state);
            vsdkDeviceProxy.SetState(state);

            // Add to end nodes.
            m_endNodeManager.AddToEndNodes(vsdkDeviceProxy);
            state.AddedToEndNodes = true;

            // Update GUI.
            UpdateDeviceProxies();
            UpdateGUI();
        }

        /// <summary>
        /// Device proxy event, possibly raised on an SDK thread.
        /// </summary>
        private void DeviceProxy_EventReceivedEvent(object receiver)
        {
            // Update on the UI thread.
            RunOnUIThread(new MethodInvoker(UpdateDeviceProxies));
        }

        /// <summary>
        /// An export stream reached its end time, possibly raised on an SDK thread.
        /// </summary>
        private void DeviceProxy_EndTimeReachedEvent(IStartableNode sender)
        {
            // Stop on the UI thread.
            RunOnUIThread(new VsdkDataStream.EndTimeReachedEventDelegate(StopEndedNode), sender);
        }

        /// <summary>
        /// Stops a node that reached its end time and shows the end nodes.
        /// </summary>
        private void StopEndedNode(IStartableNode startableNode)
        {
            // Stop node.
            Common.Log("{0}: End time reached, stopping stream export", startableNode.Name);
            m_endNodeManager.StopNode(startableNode);

            // Show end nodes.
            m_endNodeManager.EndNodeControl.ShowEndNodes();
        }

        /// <summary>
        /// Runs a method on the UI thread unless the dialog is closed. Returns false if it could not be queued.
        /// </summary>
        private bool RunOnUIThread(Delegate method, params object[] args)
        {
            // No UI thread left.
            if (m_closed || IsDisposed || !IsHandleCreated)
            {
                return false;
            }

            // Queue call.
            try
            {
                BeginInvoke(method, args);
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the properties of the device proxies in the end nodes and updates the list. Device proxies not yet
        /// added are left alone, as reading would replace saved states of media database nodes not yet applied.
        /// </summary>
        private void UpdateDeviceProxies()
        {
            // Nothing to update after closing.
            if (m_closed)
            {
                return;
            }

            // Update states.
            foreach (VsdkDeviceProxy vsdkDeviceProxy in m_deviceProxies)
            {
                StateDeviceProxy state = m_deviceProxyStates[vsdkDeviceProxy];
                if (state.AddedToEndNodes)
                {
                    vsdkDeviceProxy.GetProperties(state);
                }
            }

            // Update list.
            foreach (ListViewItem item in ListViewDeviceProxies.Items)
            {
                UpdateListItem(item);
            }
        }

        /// <summary>
        /// Shows name, address, connection and alarm state of the item's device proxy.
        /// </summary>
        private void UpdateListItem(ListViewItem item)
        {
            VsdkDeviceProxy vsdkDeviceProxy = (VsdkDeviceProxy)item.Tag;
            StateDeviceProxy state = m_deviceProxyStates[vsdkDeviceProxy];

            item.SubItems[0].Text = vsdkDeviceProxy.Name;
            item.SubItems[1].Text = vsdkDeviceProxy.IPAddress;
            item.SubItems[2].Text = state.ConnectionState.ToString();
            item.SubItems[3].Text = state.AlarmState.ToString();
        }

        /// <summary>
        /// Parses the comma separated track identifier filter; invalid entries are logged and skipped.
        /// </summary>
        private List<int> GetTrackIdentifierFilter()
        {
            List<int> trackIDFilter = new List<int>();

            // Parse each entry.
            foreach (string entry in m_state.TrackIdentifierFilter.Split(','))
            {
                string trimmedEntry = entry.Trim();
                int trackID;
                if (trimmedEntry.Length == 0)
                {
                    continue;
                }
                if (int.TryParse(trimmedEntry, out trackID))
                {
                    trackIDFilter.Add(trackID);
                }
                else
                {
                    Common.Log("Error: Invalid track identifier \"{0}\" in track identifier filter", trimmedEntry);
                }
            }

            return trackIDFilter;
        }

        /// <summary>
        /// The selected device proxy or null.
        /// </summary>
        private VsdkDeviceProxy SelectedDeviceProxy
        {
            get
            {
                if (ListViewDeviceProxies.SelectedItems.Count == 0)
                {
                    return null;
                }
                return (VsdkDeviceProxy)ListViewDeviceProxies.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// The selected aux command or null.
        /// </summary>
        private VsdkAuxCommand SelectedAuxCommand
        {
            get
            {
                if (ComboBoxAuxCommands.SelectedIndex < 0 || ComboBoxAuxCommands.SelectedIndex >= m_auxCommands.Count)
                {
                    return null;
                }
                return m_auxCommands[ComboBoxAuxCommands.SelectedIndex];
            }
        }

        /// <summary>
        /// Enables the controls that apply to the selection.
        /// </summary>
        private void UpdateGUI()
        {
            bool deviceProxySelected = (null != SelectedDeviceProxy);
            ButtonProperties.Enabled = deviceProxySelected && m_deviceProxyStates[SelectedDeviceProxy].AddedToEndNodes;
            ButtonAcknowledgeAlarm.Enabled = deviceProxySelected;
            ButtonDisconnect.Enabled = deviceProxySelected;
            ComboBoxAuxCommands.Enabled = deviceProxySelected && m_auxCommands.Count > 0;
            ButtonActivate.Enabled = (null != SelectedAuxCommand);
            ButtonDeactivate.Enabled = (null != SelectedAuxCommand);
        }

        /// <summary>
        /// Show the aux commands of the selected device proxy.
        /// </summary>
        private void ListViewDeviceProxies_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clear aux commands.
            m_auxCommands.Clear();
            ComboBoxAuxCommands.Items.Clear();

            // Add aux commands of all video inputs.
            VsdkDeviceProxy vsdkDeviceProxy = SelectedDeviceProxy;
            if (null != vsdkDeviceProxy)
            {
                foreach (VsdkVideoInput vsdkVideoInput in vsdkDeviceProxy.VideoInputs)
                {
                    foreach (VsdkAuxCommand vsdkAuxCommand in vsdkVideoInput.AuxCommands)
                    {
                        StateAuxCommand auxCommandState = new StateAuxCommand();
                        vsdkAuxCommand.GetProperties(auxCommandState);
                        m_auxCommands.Add(vsdkAuxCommand);
                        ComboBoxAuxCommands.Items.Add(string.Format("{0}: {1} {2}", vsdkVideoInput.Name, auxCommandState.Code, auxCommandState.Description));
                    }
                }
            }

            // Select first aux command.
            if (ComboBoxAuxCommands.Items.Count > 0)
            {
                ComboBoxAuxCommands.SelectedIndex = 0;
            }

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Update GUI on aux command selection.
        /// </summary>
        private void ComboBoxAuxCommands_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateGUI();
        }

        /// <summary>
        /// Edit the selected device proxy's state as XML and apply it.
        /// </summary>
        private void ButtonProperties_Click(object sender, EventArgs e)
        {
            VsdkDeviceProxy vsdkDeviceProxy = SelectedDeviceProxy;
            if (null == vsdkDeviceProxy)
            {
                return;
            }

            // Show current properties.
            StateDeviceProxy oldState = m_deviceProxyStates[vsdkDeviceProxy];
            vsdkDeviceProxy.GetProperties(oldState);
            DialogXmlEdit dialogXmlEdit = new DialogXmlEdit(string.Format("Device Proxy Properties - {0}", vsdkDeviceProxy.Name), oldState.Serialize());
            if (DialogResult.OK != dialogXmlEdit.ShowDialog(this))
            {
                return;
            }

            // Read and apply edited properties; the old state stays on failure.
            StateDeviceProxy newState;
            try
            {
                newState = StateDeviceProxy.Deserialize(dialogXmlEdit.GetValue());
                vsdkDeviceProxy.SetState(newState);
            }
            catch (Exception ex)
            {
                Common.Log("Error: Failed to apply device proxy properties of {0}: {1}", vsdkDeviceProxy.Name, GetMessage(ex));
                vsdkDeviceProxy.SetState(oldState);
                return;
            }

            // Replace the old state in place in the connector state.
            newState.AddedToEndNodes = oldState.AddedToEndNodes;
            StateDeviceProxy[] deviceProxyStates = m_state.DeviceProxyStates;
            int index = Array.IndexOf(deviceProxyStates, oldState);
            if (index >= 0)
            {
                deviceProxyStates[index] = newState;
                m_state.DeviceProxyStates = deviceProxyStates;
            }
            else
            {
                m_state.Add(newState);
            }
            m_deviceProxyStates[vsdkDeviceProxy] = newState;

            // Show applied properties.
            UpdateDeviceProxies();
        }

        /// <summary>
        /// Acknowledge the alarm of the selected device proxy.
        /// </summary>
        private void ButtonAcknowledgeAlarm_Click(object sender, EventArgs e)
        {
            VsdkDeviceProxy vsdkDeviceProxy = SelectedDeviceProxy;
            if (null == vsdkDeviceProxy)
            {
                return;
            }

            // Acknowledge.
            if (vsdkDeviceProxy.AcknowledgeAlarm())
            {
                Common.Log("{0}: Alarm acknowledged", vsdkDeviceProxy.Name);
            }

            // Show alarm state.
            UpdateDeviceProxies();
        }

        /// <summary>
        /// Activate the selected aux command.
        /// </summary>
        private void ButtonActivate_Click(object sender, EventArgs e)
        {
            VsdkAuxCommand vsdkAuxCommand = SelectedAuxCommand;
            if (null != vsdkAuxCommand && vsdkAuxCommand.Activate())
            {
                Common.Log("Aux command {0} activated", ComboBoxAuxCommands.Text);
            }
        }

        /// <summary>
        /// Deactivate the selected aux command.
        /// </summary>
        private void ButtonDeactivate_Click(object sender, EventArgs e)
        {
            VsdkAuxCommand vsdkAuxCommand = SelectedAuxCommand;
            if (null != vsdkAuxCommand && vsdkAuxCommand.Deactivate())
            {
                Common.Log("Aux command {0} deactivated", ComboBoxAuxCommands.Text);
            }
        }

        /// <summary>
        /// Disconnect the selected device proxy and drop its state.
        /// </summary>
        private void ButtonDisconnect_Click(object sender, EventArgs e)
        {
            VsdkDeviceProxy vsdkDeviceProxy = SelectedDeviceProxy;
            if (null != vsdkDeviceProxy)
            {
                DisconnectDeviceProxy(vsdkDeviceProxy, true);
            }
        }

        /// <summary>
        /// Removes a device proxy from the end nodes, unsubscribes and disconnects it. Its state is removed from the
        /// connector state if requested.
        /// </summary>
        private void DisconnectDeviceProxy(VsdkDeviceProxy vsdkDeviceProxy, bool removeState)
        {
            // Remove from end nodes.
            if (m_endNodeManager.DeviceProxies.Contains(vsdkDeviceProxy))
            {
                m_endNodeManager.RemoveFromEndNodes(vsdkDeviceProxy);
            }

            // Remove event handlers.
            vsdkDeviceProxy.EventReceivedEvent -= new EventReceivedDelegate(DeviceProxy_EventReceivedEvent);
            vsdkDeviceProxy.EndTimeReachedEvent -= new VsdkDataStream.EndTimeReachedEventDelegate(DeviceProxy_EndTimeReachedEvent);
            if (null != vsdkDeviceProxy.MediaDatabase)
            {
                vsdkDeviceProxy.MediaDatabase.InitializedEvent -= new VsdkMediaDatabase.InitializedEventDelegate(MediaDatabase_InitializedEvent);
            }

            // Disconnect.
            Common.Log("{0}: Disconnecting", vsdkDeviceProxy.Name);
            vsdkDeviceProxy.Disconnect();

            // Remove state if requested.
            if (removeState)
            {
                m_state.Remove(m_deviceProxyStates[vsdkDeviceProxy]);
            }
            m_savedStates.Remove(m_deviceProxyStates[vsdkDeviceProxy]);
            m_deviceProxies.Remove(vsdkDeviceProxy);
            m_deviceProxyStates.Remove(vsdkDeviceProxy);

            // Remove from list.
            foreach (ListViewItem item in ListViewDeviceProxies.Items)
            {
                if (item.Tag == vsdkDeviceProxy)
                {
                    ListViewDeviceProxies.Items.Remove(item);
                    break;
                }
            }

            // Update GUI.
            if (!m_closed)
            {
                ListViewDeviceProxies_SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Message of an exception and its inner exception (XML errors keep the detail there).
        /// </summary>
        private static string GetMessage(Exception e)
        {
            if (null != e.InnerException)
            {
                return e.Message + " " + e.InnerException.Message;
            }
            return e.Message;
        }
    }
}
