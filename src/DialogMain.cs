using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Xml;

using Bosch.VideoSDK.AxCameoLib;
using Bosch.VideoSDK.BVIPLib;
using Bosch.VideoSDK.CameoLib;
using Bosch.VideoSDK.MediaDatabase;
using Bosch.VideoSDK.StreamItemsLib;
using Bosch.VideoSDK.AudioLib;


namespace CompleteCSharpSample
{
    /// <summary>
    /// Main application dialog.
    /// Contains forms for file handling and log window and handles timer to update GUI and set focus of child dialogs.
    /// Passes event calls to device proxy lists, monitor wall dialog lists, media db dialog lists and to the end nodes manager.
    /// </summary>
    public partial class DialogMain : Form, IEndNodeControl, ISizeRestorer
    {
        //
        // View fields.
        //
        private delegate void LogEventDelegate(string message);
        /// <summary>
        /// This is a Windows Forms timer, so its ticks run on the UI thread alongside the code that
        /// fills m_bringToFrontForms.
        /// </summary>
        private Timer m_bringToFrontTimer = new Timer();                                                // Timer to bring requested forms to front.
        /// <summary>
        /// Requests are collected here and served on the next timer tick. A form requested twice
        /// before a tick is simply brought to front twice.
        /// </summary>
        private List<Form> m_bringToFrontForms = new List<Form>();                                      // List of forms which should be brought to front.
        private List<IStartableNode> m_startableNodes = new List<IStartableNode>();                     // List of detected startable nodes.
        private List<DialogDeviceProxies> m_deviceProxiesDialogs = new List<DialogDeviceProxies>();     // List of forms for connected device proxies.
        private List<DialogDeviceFinder> m_deviceFinderDialogs = new List<DialogDeviceFinder>();        // List of forms for finding and selecting devices.
        private List<DialogMonitorWalls> m_monitorWallsDialogs = new List<DialogMonitorWalls>();        // List of forms for monitor wall factories containing monitor walls.
        /// <summary>
        /// Holds one dialog per search session, keyed by the session node. Entries are added when a
        /// session starts and removed when its dialog closes.
        /// </summary>
        private Dictionary<IStartableNode, DialogSearchResult> m_searchResultDialogs = new Dictionary<IStartableNode, DialogSearchResult>(); // Dictionary of search results dialogs per search session.
        private DialogPlaybackController m_playbackControllerDialog;                                    // Optional playback controller dialog.
        private DialogAudioReceiver m_audioReceiverDialog;                                              // Optional audio receiver dialog.
        private DialogAudioSources m_audioSourcesDialog;                                                // Optional audio sources dialog.

        //
        // Model fields
        //
        private State m_state;                                                      // The CompleteCSharpSample state to be saved and restored.
        /// <summary>
        /// The file name without its directory. Both parts are written only through the
        /// StateFileName property.
        /// </summary>
        private string m_stateFileName = "";                                        // Simple state file name.
        private string m_stateDirectoryName = "";                                   // Directory name of state file.
        private string m_expectedStateFileName = "";                                // Optional file name of expected state.
        private string m_expectedLogEntriesFileName = "";                           // Optional file name of expected log entries.
        private EndNodeManager m_endNodeManager;                                    // Manager of state related end nodes for device proxies.
        private VsdkPlaybackController m_vsdkPlaybackController;                    // Controller for out-of-the-box playback capabilities.
        private VsdkAudioReceiver m_vsdkAudioReceiver;                              // Own representative of audio receiver device.
        private List<ISourceNode> m_connectedSourceNodes;                           // List of currently connected source nodes.
        private List<ISinkNode> m_connectedSinkNodes;                               // List of currently connected sink nodes.
        /// <summary>
        /// Set by controller events and cleared when the state is saved.
        /// </summary>
        private bool m_playbackControllerStateUpdateRequired = false;               // Flag whether playback controller state update is required.
        /// <summary>
        /// Null when the selected tree node is a category node or an end node that cannot be
        /// started.
        /// </summary>
        private IStartableNode m_selectedStartableNode = null;                      // Currently selected startable node.

        //
        // Public fields.
        //
        public int ExitCode = 0;                                                    // Exit code of the application. 1 in case the state is not the expected state.

        /// <summary>
        /// Main dialog constructor
        /// </summary>
        public DialogMain(string stateFileName, string expectedStateFileName, string expectedLogEntriesFileName)
        {
            // Create GUI components.
            InitializeComponent();

            // Register to log messagess.
            Common.LogEvent += new Logger.LogEventDelegate(Common_LogEvent);

            // Create out-of-the-box playback component.
            DateTime now = DateTime.Now.ToUniversalTime();
            // The playback range is one hour either side of the current UTC time. At 12:00 UTC it
            // covers 11:00 to 13:00 UTC.
            m_vsdkPlaybackController = new VsdkPlaybackController(now - TimeSpan.FromHours(1), now + TimeSpan.FromHours(1), 64, new PlaybackControllerClass(), false);
            m_vsdkPlaybackController.EventReceivedEvent += new EventReceivedDelegate(PlaybackController_EventReceivedEvent);

            // Create own audio receiver instance.
            m_vsdkAudioReceiver = new VsdkAudioReceiver(new AudioReceiverClass(), m_vsdkPlaybackController);

            // Create the end node manager.
            // Note that the IEndNodeControl instance passed to the constructor needs to exist
            // for any event being raised.
            m_endNodeManager = new EndNodeManager(this);

            // Read optional state for automatic start in repeated test.
            if (stateFileName.Length > 0)
            {
                // Restore the state from file.
                RestoreState(stateFileName);
            }
            else
            {
                // Create default state.
                m_state = new State();
                // The name has no backslash, so the state directory becomes the current directory
                // at startup.
                StateFileName = "State.xml";

                // Restore default state.
                m_endNodeManager.SetState(m_state);
            }

            // Save expected state file name.
            m_expectedStateFileName = expectedStateFileName;
            m_expectedLogEntriesFileName = expectedLogEntriesFileName;

            // Create bring to front timer.
            m_bringToFrontTimer.Interval = 200;
            // With a 200 ms interval, a bring-to-front request is served at most about 200 ms
            // after it was made. The timer is started in the constructor, before Load.
            m_bringToFrontTimer.Tick += new EventHandler(BringToFrontTimer_Tick);
            m_bringToFrontTimer.Start();
        }

        /// <summary>
        /// After all sample dialogs have been resized the main window is moved to bottom right and resized to its minimum size.
        /// </summary>
        public event InitialResizeFinishedEventDelegate InitialResizeFinishedEvent;

        /// <summary>
        /// Registers for end node changes and initializes the end node views.
        /// </summary>
        private void MainWindow_Load(object sender, EventArgs e)
        {
            // Register for end nodes changes.
            m_endNodeManager.EndNodesChangedEvent += new EndNodeManager.EndNodesChangedEventDelegate(EndNodeManager_EndNodesChangedEvent);
            // Handlers are registered in Load, not in the constructor. Changes raised while the
            // constructor restores the state therefore do not rebuild the tree views before the
            // form is loaded; InitEndNodes below catches up once.
            m_endNodeManager.EndNodesConnectEvent += new EndNodeManager.EndNodesConnectEventDelegate(EndNodeManager_EndNodesConnectEvent);
            m_endNodeManager.EndNodeStartEvent += new EndNodeManager.EndNodeStartEventDelegate(EndNodeManager_EndNodeStartEvent);
            m_endNodeManager.EndNodeStopEvent += new EndNodeManager.EndNodeStopEventDelegate(EndNodeManager_EndNodeStopEvent);

            // Init end node dialog.
            InitEndNodes();

            // Update GUI. This is also done to enable main dialog after MDI children have been initially sized.
            UpdateGUI();

            // Provide event to resize to minimum.
            if (InitialResizeFinishedEvent != null)
            {
                // Passes the current bounds so the listener can move the main window and shrink it
                // to its minimum size.
                InitialResizeFinishedEvent(this, Bounds);
            }
        }

        /// <summary>
        /// Close child dialogs and check ending state.
        /// </summary>
        private void MainWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Check at end if expected state was reached.
            CompareWithExpectedState();

            // Check at end if expected log entries were generated.
            CompareWithExpectedLogEntries();

            // Close all child dialogs.
            CloseChildDialogs();

            // Remove event handler.
            CleanupStartableNodes();

            // The controller is cleaned up only after the child dialogs it was handed to have been
            // closed and the startable node handlers removed.
            m_vsdkPlaybackController.Cleanup();

            m_vsdkPlaybackController.EventReceivedEvent -= new EventReceivedDelegate(PlaybackController_EventReceivedEvent);

            // Cleanup.
            m_bringToFrontTimer.Stop();
            m_bringToFrontTimer.Tick -= new EventHandler(BringToFrontTimer_Tick);

            m_endNodeManager.EndNodesChangedEvent -= new EndNodeManager.EndNodesChangedEventDelegate(EndNodeManager_EndNodesChangedEvent);
            m_endNodeManager.EndNodesConnectEvent -= new EndNodeManager.EndNodesConnectEventDelegate(EndNodeManager_EndNodesConnectEvent);
            m_endNodeManager.EndNodeStartEvent -= new EndNodeManager.EndNodeStartEventDelegate(EndNodeManager_EndNodeStartEvent);
            m_endNodeManager.EndNodeStopEvent -= new EndNodeManager.EndNodeStopEventDelegate(EndNodeManager_EndNodeStopEvent);

            // The log handler is removed last, so messages logged by the state comparisons and by
            // closing the child dialogs above still reach the list box.
            Common.LogEvent -= new Logger.LogEventDelegate(Common_LogEvent);
        }

        /// <summary>
        /// Asserts that the current state contains the expected state if specified.
        /// </summary>
        private void CompareWithExpectedState()
        {
            // Exit if no expected state was specified.
            if (m_expectedStateFileName.Length == 0)
            {
                // Without an expected state file, ExitCode is left unchanged.
                return;
            }

            // Assert that the expected state file exists.
            if (!File.Exists(m_expectedStateFileName))
            {
                Common.Log("Error: Expected state file \"{0}\" does not exist", m_expectedStateFileName);
                // A missing expected file counts as a failure, just like a mismatch.
                ExitCode = 1;
                return;
            }

            // Read the expected state file.
            StreamReader sr = new StreamReader(m_expectedStateFileName);
            string expectedState = sr.ReadToEnd();
            sr.Close();

            // Create xml node hierarchy from expected state.
            XmlDocument expectedXmlNode = new XmlDocument();
            expectedXmlNode.LoadXml(expectedState);

            // Create xml node hierarchy from current state.
            string currentState = m_state.Serialize();
            XmlDocument currentXmlNode = new XmlDocument();
            currentXmlNode.LoadXml(currentState);

            // Assert that current state contains all expected state information.
            if (!CompareXmlNodes(expectedXmlNode.ChildNodes, currentXmlNode.ChildNodes))
            {
                Common.Log("Error: Current state does not contain expected sub-state");
                // Any mismatch sets the exit code to 1. CompareXmlNodes has already logged the
                // first missing node.
                ExitCode = 1;
            }
        }

        /// <summary>
        /// Recursive method to assert that "nodes" contains all "expectedNodes".
        /// </summary>
        private bool CompareXmlNodes(XmlNodeList expectedNodes, XmlNodeList nodes)
        {
            // Check each expectedNode.
            foreach (XmlNode expectedNode in expectedNodes)
            {
                // The match is by containment, not equality. Every expected node must be contained
                // in some node in the current list, order is ignored, and extra current nodes are
                // allowed. A node is contained in another if their names and values (the text of
                // text nodes) are identical and each of its child nodes is contained in one of the
                // other's. For example, expected <A><B>1</B></A> is contained in a current
                // <A><B>1</B><C/></A>, but not in <A><B>2</B></A>. Attributes and the version and
                // encoding of the XML declaration are not compared. Several expected nodes may
                // match the same current node. An empty expected list yields true.
                bool nodeFound = false;

                // Iterate over node list.
                foreach (XmlNode node in nodes)
                {
                    // If names and values match compare child nodes.
                    if (expectedNode.Name == node.Name && (expectedNode is XmlDeclaration || expectedNode.Value == node.Value))
                    {
                        // Check child nodes.
                        if (!CompareXmlNodes(expectedNode.ChildNodes, node.ChildNodes))
                        {
                            // A failure in a subtree moves on to the next candidate.
                            continue;
                        }

                        // Node found.
                        nodeFound = true;
                        // The first matching node suffices; later candidates are not examined.
                        break;
                    }
                }

                // Error info.
                if (!nodeFound)
                {
                    // Only a missing top-level node is logged, as nodes deeper down may be missing
                    // from one candidate and found in the next.
                    if (expectedNode.ParentNode == expectedNode.OwnerDocument)
                        Common.Log("Error: Expected xml node \"{0}\" with content \"{1}\" not found", expectedNode.Name, expectedNode.InnerXml);
                    return false;
                }
            }

            // Everything's fine.
            return true;
        }

        /// <summary>
        /// Reads the expected log entries if specified.
        /// </summary>
        private void CompareWithExpectedLogEntries()
        {
            // Exit if no expected log entries were specified.
            if (m_expectedLogEntriesFileName.Length == 0)
            {
                return;
            }

            // Assert that the expected log entries file exists.
            if (!File.Exists(m_expectedLogEntriesFileName))
            {
                Common.Log("Error: Expected log entries file \"{0}\" does not exist", m_expectedLogEntriesFileName);
                ExitCode = 1;
                return;
            }

            // Create list of expected log messages.
            List<string> expectedLogEntries = new List<string>();

            // Read the expected log entries file.
            StreamReader sr = new StreamReader(m_expectedLogEntriesFileName);
            // ReadLine returns null at the end of the file. Every line read before that, including
            // empty ones, is kept.
            string line = string.Empty;
            do
            {
                // Read next line of expected log messages and add to list.
                line = sr.ReadLine();
                if (line != null)
                {
                    expectedLogEntries.Add(line);
                }
            }
            while (line != null);
            sr.Close();

            // Assert that each expected entry is part of a logged message.
            foreach (string expectedEntry in expectedLogEntries)
            {
                bool entryFound = false;
                foreach (object message in ListBoxLog.Items)
                {
                    entryFound = entryFound || message.ToString().Contains(expectedEntry);
                }

                if (!entryFound)
                {
                    Common.Log("Error: Expected log entry \"{0}\" not found", expectedEntry);
                    ExitCode = 1;
                }
            }
        }

        /// <summary>
        /// Method registered in playback controller to react to its events.
        /// </summary>
        void PlaybackController_EventReceivedEvent(object receiver)
        {
            // This only marks the controller state as changed. The properties are read back when
            // the state is saved.
            m_playbackControllerStateUpdateRequired = true;
        }

        /// <summary>
        /// This method can be used to enforce tabpage Main End Nodes to be activated.
        /// It is called after the sample end node has been stopped, as the state changes from
        /// running to idle yields a tool tip message "please stop the sample end node in Main End Nodes window"
        /// </summary>
        public void ShowEndNodes()
        {
            // Select main tab control tab 'Main End Nodes'.
            TabControlMain.SelectedTab = TabPageEndNodes;

            // Request bring to front.
            m_bringToFrontForms.Add(this);
        }

        /// <summary>
        /// Handles end node changes. This corresponds to connected device proxy changes.
        /// </summary>
        void EndNodeManager_EndNodesChangedEvent(object sender)
        {
            // Update list of end nodes.
            InitEndNodes();

            // Change GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Handle connecting end nodes: bring monitor walls hosting the connected cameo into foreground.
        /// </summary>
        void EndNodeManager_EndNodesConnectEvent(ISourceNode sourceNode, ISinkNode sinkNode)
        {
            // Bring support is independant of connected state, as the image needs to be shown
            // on end node and e.g. MPEG-4 cameos do not set them to connected.
            if (sinkNode is IVsdkCameo)
            {
                // Add monitor wall containing cameo to be brought to front.
                foreach (DialogMonitorWalls monitorWallFactoryDialog in m_monitorWallsDialogs)
                {
                    // Add corresponding monitor windows wall.
                    foreach (DialogMonitorWall monitorWallDialog in monitorWallFactoryDialog.MonitorWallFactoryDialog.MonitorWallDialogs)
                    {
                        // The cast is valid because of the IVsdkCameo check above. Every wall
                        // hosting the cameo is queued, and the actual bring-to-front happens on
                        // the next timer tick.
                        if (monitorWallDialog.IsHostOf((IVsdkCameo)sinkNode))
                        {
                            m_bringToFrontForms.Add(monitorWallDialog);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handle starting end nodes: bring monitor walls into foreground if a salvo is started. Show search results
        /// if a search session is started.
        /// </summary>
        void EndNodeManager_EndNodeStartEvent(IStartableNode startableNode)
        {
            // Search session started.
            VsdkSearchSession searchSession = (startableNode as VsdkSearchSession);
            if (null != searchSession)
            {
                // Check whether search result is available.
                DialogSearchResult searchResultDialog;
                // An open result dialog is reused, so restarting a search session never opens a
                // second window for it. Only the existing window is queued to come to the front.
                if (m_searchResultDialogs.TryGetValue(startableNode, out searchResultDialog))
                {
                    // Bring search result window to front.
                    m_bringToFrontForms.Add(searchResultDialog);
                    return;
                }

                // create and show new search result window.
                searchResultDialog = new DialogSearchResult(searchSession, m_vsdkPlaybackController);
                // The dialog becomes an MDI child only if the session's parent is a Form;
                // otherwise it is shown as a top-level window.
                Form mdiParent = startableNode.Parent as Form;
                if (null != mdiParent)
                {
                    searchResultDialog.MdiParent = mdiParent;
                }
                searchResultDialog.FormClosed += new FormClosedEventHandler(SearchResultDialog_FormClosed);
                // The indexer assigns rather than adds, so no duplicate key exception can occur.
                // The entry is removed again in SearchResultDialog_FormClosed.
                m_searchResultDialogs[startableNode] = searchResultDialog;
                searchResultDialog.Show();
                return;
            }

            // Salvo started.
            VsdkSalvo salvo = (startableNode as VsdkSalvo);
            if (null != salvo)
            {
                // Brind monitor wall to front.
                DialogMonitorWall monitorWallDialog = (DialogMonitorWall)salvo.Parent;
                // This relies on a salvo's Parent being a DialogMonitorWall; the cast above throws
                // otherwise.
                m_bringToFrontForms.Add(monitorWallDialog);
                return;
            }

            // Stream export started.
            VsdkDataStream dataStream = (startableNode as VsdkDataStream);
            if (null != dataStream)
            {
                // A stream export only produces a log entry; no dialog is opened for it.
                Common.Log("Starting stream export(s) for {0}", dataStream.Name);
            }
        }

        /// <summary>
        /// Close search results dialog on search session end.
        /// </summary>
        void EndNodeManager_EndNodeStopEvent(IStartableNode startableNode)
        {
            // Search session stopped.
            DialogSearchResult searchResultDialog;
            VsdkSearchSession searchSession = (startableNode as VsdkSearchSession);
            // Closing raises SearchResultDialog_FormClosed, which removes the dictionary entry and
            // asks the end node manager to stop the session once more.
            if (null != searchSession && m_searchResultDialogs.TryGetValue(startableNode, out searchResultDialog))
            {
                // Close search result dialog.
                searchResultDialog.Close();
            }
        }

        /// <summary>
        /// Handling forms to be brought to front.
        /// </summary>
        private void BringToFrontTimer_Tick(object sender, EventArgs e)
        {
            // Iterate over all requests.
            foreach (Form form in m_bringToFrontForms)
            {
                // Bring containing MDI form first to front.
                if (null != form.MdiParent)
                {
                    // The MDI parent comes first, so the child is then raised inside a container
                    // that is already on top.
                    form.MdiParent.BringToFront();
                }

                // Bring form to front.
                form.BringToFront();
            }

            // Reset list.
            m_bringToFrontForms.Clear();
        }

        /// <summary>
        /// Returns true if a video or audio input or a search session are part of any provided device proxy.
        /// </summary>
        bool ContainsSourceNodes(List<VsdkDeviceProxy> vsdkDeviceProxies)
        {
            // Iterate over all device proxies.
            foreach (VsdkDeviceProxy vsdkDeviceProxy in vsdkDeviceProxies)
            {
                // return at first match.
                if (ContainsSourceNodes(vsdkDeviceProxy))
                {
                    return true;
                }
            }

            // Not found.
            return false;
        }

        /// <summary>
        /// Returns true if a video or audio output is part of any provided device proxy.
        /// </summary>
        bool ContainsSinkNodes(List<VsdkDeviceProxy> vsdkDeviceProxies)
        {
            // Iterate over all device proxies.
            foreach (VsdkDeviceProxy vsdkDeviceProxy in vsdkDeviceProxies)
            {
                // return at first match.
                if (ContainsSinkNodes(vsdkDeviceProxy))
                {
                    return true;
                }
            }

            // Not found.
            return false;
        }

        /// <summary>
        /// Returns true if a video or audio input or a search session is part of the provided device proxy.
        /// </summary>
        bool ContainsSourceNodes(VsdkDeviceProxy vsdkDeviceProxy)
        {
            // Any video input, audio input, track, or media, export or search session makes a
            // proxy count as a source.
            if (vsdkDeviceProxy.VideoInputs.Count > 0)
            {
                return true;
            }

            if (vsdkDeviceProxy.AudioInputs.Count > 0)
            {
                return true;
            }

            // A device proxy may have no media database; in that case only its inputs count.
            if (null != vsdkDeviceProxy.MediaDatabase)
            {
                if (vsdkDeviceProxy.MediaDatabase.MediaSessions.Count > 0)
                {
                    return true;
                }

                if (vsdkDeviceProxy.MediaDatabase.ExportMediaSessions.Count > 0)
                {
                    return true;
                }

                if (vsdkDeviceProxy.MediaDatabase.SearchSessions.Count > 0)
                {
                    return true;
                }

                if (vsdkDeviceProxy.MediaDatabase.Tracks.Count > 0)
                {
                    return true;
                }
            }

            // Not found.
            return false;
        }

        /// <summary>
        /// Returns true if a video or audio output is part of the provided device proxy.
        /// </summary>
        bool ContainsSinkNodes(VsdkDeviceProxy vsdkDeviceProxy)
        {
            // A proxy is a sink container if it has at least one video or audio output.
            return (vsdkDeviceProxy.VideoOutputs.Count > 0 || vsdkDeviceProxy.AudioOutputs.Count > 0);
        }

        /// <summary>
        /// Assign own event handler to startable nodes to reflect GUI changes.
        /// </summary>
        private void InitStartableNodes()
        {
            // Iterate over all startable nodes.
            foreach (IStartableNode startableNode in m_startableNodes)
            {
                // Every startable node gets one StartedEvent and one FinishedEvent handler per
                // rebuild. InitEndNodes calls CleanupStartableNodes first, so handlers from the
                // previous tree do not pile up and run UpdateGUI several times per event. A node
                // added to the list twice is subscribed twice and unsubscribed twice.
                startableNode.StartedEvent += new StartedEventDelegate(StartableNode_StartedEvent);
                startableNode.FinishedEvent += new FinishedEventDelegate(StartableNode_FinishedEvent);
            }
        }

        /// <summary>
        /// Remove event handler.
        /// </summary>
        private void CleanupStartableNodes()
        {
            // Iterate over all startable nodes.
            foreach (IStartableNode startableNode in m_startableNodes)
            {
                // A new delegate instance removes the earlier one, because delegate removal
                // matches by target and method, not by instance. The same holds for all the -=
                // lines in this file.
                startableNode.StartedEvent -= new StartedEventDelegate(StartableNode_StartedEvent);
                startableNode.FinishedEvent -= new FinishedEventDelegate(StartableNode_FinishedEvent);
            }

            // Remove all startable nodes.
            m_startableNodes.Clear();
        }

        /// <summary>
        /// Fill tree views with end nodes.
        /// </summary>
        private void InitEndNodes()
        {
            // Remove event handler.
            CleanupStartableNodes();

            // Drop the selection, so no removed node stays selected (Mono keeps it after Clear).
            TreeViewSourceNodes.SelectedNode = null;
            TreeViewSinkNodes.SelectedNode = null;
            m_selectedStartableNode = null;

            // Init source end nodes tree view.
            TreeViewSourceNodes.SuspendLayout();
            // The tree is rebuilt from scratch on every end node change, so tree nodes and
            // tooltips never outlive the manager's lists.
            TreeViewSourceNodes.Nodes.Clear();
            TreeNode sourceRootNode = new TreeNode("Source Nodes");
            TreeViewSourceNodes.Nodes.Add(sourceRootNode);

            // Add audio source container node if audio sources are available.
            if (m_endNodeManager.AudioSources.Count > 0)
            {
                // Root audio sources node.
                TreeNode audioSourcesNode = new TreeNode("Audio Sources");
                sourceRootNode.Nodes.Add(audioSourcesNode);

                // Iterate over all audio sources.
                foreach (VsdkAudioSource audioSource in m_endNodeManager.AudioSources)
                {
                    // Add audio source.
                    TreeNode audioSourceNode = new TreeNode(audioSource.Name);
                    audioSourcesNode.Nodes.Add(audioSourceNode);

                    TreeNode audioDataStreamNode = new TreeNode("Stream");
                    // The Tag holds the end node itself. UpdateTreeNodes, UpdateGUI,
                    // ConnectionFound, RunningNodeFound and DisconnectNodes treat a node with a
                    // Tag as an end node and a node without one as a gray category node, so only
                    // the leaves that stand for real nodes may carry a Tag.
                    audioDataStreamNode.Tag = audioSource.DataStream;
                    // Tool tips are set only while the tree is built, so they show connections and
                    // progress as of the last rebuild, not live values. The text is the source
                    // part, a line break, then the startable part. With one connection it reads
                    // "Connected to X", an empty line, then "Running, progress N" or "Idle,
                    // progress N".
                    audioDataStreamNode.ToolTipText = GetToolTipText((ISourceNode)audioSource.DataStream) + "\r\n" + GetToolTipText((IStartableNode)audioSource.DataStream);
                    // NodeFont must be set on every tagged tree node. UpdateTreeNodes reads
                    // NodeFont.Bold on any node with a Tag, and a TreeNode's NodeFont is null
                    // until it is assigned, so a tagged node without it would throw there. The
                    // other tagged nodes below follow the same rule.
                    audioDataStreamNode.NodeFont = TreeViewSourceNodes.Font;
                    audioSourceNode.Nodes.Add(audioDataStreamNode);

                    // Add audio data stream as startable node.
                    m_startableNodes.Add(audioSource.DataStream);
                }
            }

            // Add device proxies container node if any device proxy source nodes are available.
            if (m_endNodeManager.DeviceProxies.Count > 0 && ContainsSourceNodes(m_endNodeManager.DeviceProxies))
            {
                // Device proxies root node.
                TreeNode deviceProxiesNode = new TreeNode("Device Proxies");
                sourceRootNode.Nodes.Add(deviceProxiesNode);

                // Iterate over all device proxies.
                foreach (VsdkDeviceProxy vsdkDeviceProxy in m_endNodeManager.DeviceProxies)
                {
                    // Add device proxy node if source nodes are available.
                    if (ContainsSourceNodes(vsdkDeviceProxy))
                    {
                        // Add node for a single device proxy.
                        TreeNode dpNode = new TreeNode(string.Format("{0} ({1})", vsdkDeviceProxy.Name, vsdkDeviceProxy.IPAddress));
                        deviceProxiesNode.Nodes.Add(dpNode);

                        if (vsdkDeviceProxy.VideoInputs.Count > 0)
                        {
                            // Root node for video inputs and stream items.
                            TreeNode videoInputsNode = new TreeNode("Video Inputs");
                            dpNode.Nodes.Add(videoInputsNode);

                            // Iterate over list of video inputs.
                            foreach (VsdkVideoInput vsdkVideoInput in vsdkDeviceProxy.VideoInputs)
                            {
                                // Add specific video input node.
                                TreeNode videoInputNode = new TreeNode(vsdkVideoInput.Name);
                                videoInputsNode.Nodes.Add(videoInputNode);

                                // Add video data stream as startable node.
                                TreeNode videoDataStreamNode = new TreeNode("Stream");
                                videoDataStreamNode.Tag = vsdkVideoInput.DataStream;
                                videoDataStreamNode.ToolTipText = GetToolTipText((ISourceNode)vsdkVideoInput.DataStream) + "\r\n" + GetToolTipText((IStartableNode)vsdkVideoInput.DataStream);
                                videoDataStreamNode.NodeFont = TreeViewSourceNodes.Font;
                                m_startableNodes.Add(vsdkVideoInput.DataStream);
                                videoInputNode.Nodes.Add(videoDataStreamNode);

                                // Add list of created streams (e.g. for export)
                                TreeNode createdStreamsNode = new TreeNode("Created Streams");
                                videoInputNode.Nodes.Add(createdStreamsNode);
                                // Created streams are labelled from 1, so index 0 appears as
                                // "Created Stream 1".
                                for (int createdStreamIndex = 0; createdStreamIndex < vsdkVideoInput.CreatedDataStreams.Count; ++createdStreamIndex)
                                {
                                    TreeNode createdStreamNode = new TreeNode(string.Format("Created Stream {0}", createdStreamIndex + 1));
                                    createdStreamNode.Tag = vsdkVideoInput.CreatedDataStreams[createdStreamIndex];
                                    createdStreamNode.ToolTipText = GetToolTipText((ISourceNode)vsdkVideoInput.CreatedDataStreams[createdStreamIndex]) + "\r\n" + GetToolTipText((IStartableNode)vsdkVideoInput.CreatedDataStreams[createdStreamIndex]);
                                    createdStreamNode.NodeFont = TreeViewSourceNodes.Font;
                                    createdStreamsNode.Nodes.Add(createdStreamNode);
                                    m_startableNodes.Add(vsdkVideoInput.CreatedDataStreams[createdStreamIndex]);
                                }
                            }
                        }

                        if (vsdkDeviceProxy.AudioInputs.Count > 0)
                        {
                            // Root audio inputs node.
                            TreeNode audioInputsNode = new TreeNode("Audio Inputs");
                            dpNode.Nodes.Add(audioInputsNode);

                            // Iterate over all audio inputs.
                            foreach (VsdkAudioInput vsdkAudioInput in vsdkDeviceProxy.AudioInputs)
                            {
                                // Add audio input.
                                TreeNode audioInputNode = new TreeNode(vsdkAudioInput.Name);
                                audioInputsNode.Nodes.Add(audioInputNode);

                                TreeNode audioDataStreamNode = new TreeNode("Stream");
                                audioDataStreamNode.Tag = vsdkAudioInput.DataStream;
                                audioDataStreamNode.ToolTipText = GetToolTipText((ISourceNode)vsdkAudioInput.DataStream) + "\r\n" + GetToolTipText((IStartableNode)vsdkAudioInput.DataStream);
                                audioDataStreamNode.NodeFont = TreeViewSourceNodes.Font;
                                audioInputNode.Nodes.Add(audioDataStreamNode);

                                // Add audio data stream as startable node.
                                m_startableNodes.Add(vsdkAudioInput.DataStream);
                            }
                        }

                        // Media database.
                        VsdkMediaDatabase vsdkMediaDatabase = vsdkDeviceProxy.MediaDatabase;
                        if (null != vsdkMediaDatabase)
                        {
                            // The "Media Database" node is created lazily by whichever section
                            // below has content first. A database with nothing to show adds no
                            // node at all.
                            TreeNode mediaDatabaseNode = null;

                            // Media sessions from database.
                            if (vsdkMediaDatabase.MediaSessions.Count > 0)
                            {
                                // Root media database node.
                                if (null == mediaDatabaseNode)
                                {
                                    mediaDatabaseNode = new TreeNode("Media Database");
                                    dpNode.Nodes.Add(mediaDatabaseNode);
                                }

                                TreeNode mediaSessionsNode = new TreeNode("Media Sessions from Media Database");
                                mediaDatabaseNode.Nodes.Add(mediaSessionsNode);

                                // Iterate over all media sessions.
                                foreach (VsdkMediaSession vsdkMediaSession in vsdkMediaDatabase.MediaSessions)
                                {
                                    // Add media session node.
                                    TreeNode mediaSessionNode = new TreeNode(string.Format("Media Session (Track {0}, {1})", vsdkMediaSession.TrackID, vsdkMediaSession.ParentName));
                                    mediaSessionsNode.Nodes.Add(mediaSessionNode);

                                    // A session may have only video or only audio. Only the
                                    // streams that exist are shown and made startable.
                                    if (null != vsdkMediaSession.VideoDataStream)
                                    {
                                        TreeNode videoDataStreamNode = new TreeNode("Video Stream");
                                        videoDataStreamNode.Tag = vsdkMediaSession.VideoDataStream;
                                        videoDataStreamNode.ToolTipText = GetToolTipText((ISourceNode)vsdkMediaSession.VideoDataStream) + "\r\n" + GetToolTipText((IStartableNode)vsdkMediaSession.VideoDataStream);
                                        videoDataStreamNode.NodeFont = TreeViewSourceNodes.Font;
                                        mediaSessionNode.Nodes.Add(videoDataStreamNode);

                                        // Add video data stream as startable node.
                                        m_startableNodes.Add(vsdkMediaSession.VideoDataStream);
                                    }

                                    if (null != vsdkMediaSession.AudioDataStream)
                                    {
                                        TreeNode audioDataStreamNode = new TreeNode("Audio Stream");
                                        audioDataStreamNode.Tag = vsdkMediaSession.AudioDataStream;
                                        audioDataStreamNode.ToolTipText = GetToolTipText((ISourceNode)vsdkMediaSession.AudioDataStream) + "\r\n" + GetToolTipText((IStartableNode)vsdkMediaSession.AudioDataStream);
                                        audioDataStreamNode.NodeFont = TreeViewSourceNodes.Font;
                                        mediaSessionNode.Nodes.Add(audioDataStreamNode);

                                        // Add audio data stream as startable node.
                                        m_startableNodes.Add(vsdkMediaSession.AudioDataStream);
                                    }
                                }
                            }

                            // Export media sessions from database
                            if (vsdkMediaDatabase.ExportMediaSessions.Count > 0)
                            {
                                // Root media database node.
                                if (null == mediaDatabaseNode)
                                {
                                    mediaDatabaseNode = new TreeNode("Media Database");
                                    dpNode.Nodes.Add(mediaDatabaseNode);
                                }

                                TreeNode mediaSessionsNode = new TreeNode("Export Media Sessions from Media Database");
                                mediaDatabaseNode.Nodes.Add(mediaSessionsNode);

                                // Iterate over all media sessions.
                                foreach (VsdkMediaSession vsdkMediaSession in vsdkMediaDatabase.ExportMediaSessions)
                                {
                                    // Add media session node.
                                    TreeNode mediaSessionNode = new TreeNode(string.Format("Export Media Session (Track {0}, {1})", vsdkMediaSession.TrackID, vsdkMediaSession.ParentName));
                                    mediaSessionsNode.Nodes.Add(mediaSessionNode);

                                    if (null != vsdkMediaSession.VideoDataStream)
                                    {
                                        TreeNode videoDataStreamNode = new TreeNode("Video Stream");
                                        videoDataStreamNode.Tag = vsdkMediaSession.VideoDataStream;
                                        videoDataStreamNode.ToolTipText = GetToolTipText((ISourceNode)vsdkMediaSession.VideoDataStream) + "\r\n" + GetToolTipText((IStartableNode)vsdkMediaSession.VideoDataStream);
                                        videoDataStreamNode.NodeFont = TreeViewSourceNodes.Font;
                                        mediaSessionNode.Nodes.Add(videoDataStreamNode);

                                        // Add video data stream as startable node.
                                        m_startableNodes.Add(vsdkMediaSession.VideoDataStream);
                                    }

                                    if (null != vsdkMediaSession.AudioDataStream)
                                    {
                                        TreeNode audioDataStreamNode = new TreeNode("Audio Stream");
                                        audioDataStreamNode.Tag = vsdkMediaSession.AudioDataStream;
                                        audioDataStreamNode.ToolTipText = GetToolTipText((ISourceNode)vsdkMediaSession.AudioDataStream) + "\r\n" + GetToolTipText((IStartableNode)vsdkMediaSession.AudioDataStream);
                                        audioDataStreamNode.NodeFont = TreeViewSourceNodes.Font;
                                        mediaSessionNode.Nodes.Add(audioDataStreamNode);

                                        // Add audio data stream as startable node.
                                        m_startableNodes.Add(vsdkMediaSession.AudioDataStream);
                                    }
                                }
                            }

                            // Media sessions from tracks.
                            if (vsdkMediaDatabase.Tracks.Count > 0)
                            {
                                // Root media database node.
                                if (null == mediaDatabaseNode)
                                {
                                    mediaDatabaseNode = new TreeNode("Media Database");
                                    dpNode.Nodes.Add(mediaDatabaseNode);
                                }

                                TreeNode mediaSessionsNode = new TreeNode("Media Sessions from Tracks");
                                mediaDatabaseNode.Nodes.Add(mediaSessionsNode);

                                // Iterate over all tracks.
                                foreach (VsdkTrack vsdkTrack in vsdkMediaDatabase.Tracks)
                                {
                                    VsdkMediaSession vsdkMediaSession = vsdkTrack.MediaSession;
                                    // Tracks without a media session are skipped in this section.
                                    if (null != vsdkMediaSession)
                                    {
                                        // Add media session node.
                                        TreeNode mediaSessionNode = new TreeNode(string.Format("Media Session (Track {0}, {1})", vsdkMediaSession.TrackID, vsdkMediaSession.ParentName));
                                        mediaSessionsNode.Nodes.Add(mediaSessionNode);

                                        if (null != vsdkMediaSession.VideoDataStream)
                                        {
                                            TreeNode videoDataStreamNode = new TreeNode("Video Stream");
                                            videoDataStreamNode.Tag = vsdkMediaSession.VideoDataStream;
                                            videoDataStreamNode.ToolTipText = GetToolTipText((ISourceNode)vsdkMediaSession.VideoDataStream) + "\r\n" + GetToolTipText((IStartableNode)vsdkMediaSession.VideoDataStream);
                                            videoDataStreamNode.NodeFont = TreeViewSourceNodes.Font;
                                            mediaSessionNode.Nodes.Add(videoDataStreamNode);

                                            // Add video data stream as startable node.
                                            m_startableNodes.Add(vsdkMediaSession.VideoDataStream);
                                        }

                                        if (null != vsdkMediaSession.AudioDataStream)
                                        {
                                            TreeNode audioDataStreamNode = new TreeNode("Audio Stream");
                                            audioDataStreamNode.Tag = vsdkMediaSession.AudioDataStream;
                                            audioDataStreamNode.ToolTipText = GetToolTipText((ISourceNode)vsdkMediaSession.AudioDataStream) + "\r\n" + GetToolTipText((IStartableNode)vsdkMediaSession.AudioDataStream);
                                            audioDataStreamNode.NodeFont = TreeViewSourceNodes.Font;
                                            mediaSessionNode.Nodes.Add(audioDataStreamNode);

                                            // Add audio data stream as startable node.
                                            m_startableNodes.Add(vsdkMediaSession.AudioDataStream);
                                        }
                                    }
                                }
                            }

                            // Search sessions over database.
                            if (vsdkMediaDatabase.SearchSessions.Count > 0)
                            {
                                // Root media database node.
                                if (null == mediaDatabaseNode)
                                {
                                    mediaDatabaseNode = new TreeNode("Media Database");
                                    dpNode.Nodes.Add(mediaDatabaseNode);
                                }

                                TreeNode searchSessionsNode = new TreeNode("Search Sessions over all Tracks");
                                mediaDatabaseNode.Nodes.Add(searchSessionsNode);

                                // Iterate over all search sessions.
                                foreach (VsdkSearchSession vsdkSearchSession in vsdkMediaDatabase.SearchSessions)
                                {
                                    // Add search session plus connect nodes.
                                    TreeNode searchSessionNode = new TreeNode(vsdkSearchSession.Name);
                                    searchSessionNode.Tag = vsdkSearchSession;
                                    searchSessionNode.ToolTipText = GetToolTipText((IStartableNode)vsdkSearchSession);
                                    searchSessionNode.NodeFont = TreeViewSourceNodes.Font;
                                    searchSessionsNode.Nodes.Add(searchSessionNode);

                                    // Add search session as startable node
                                    m_startableNodes.Add(vsdkSearchSession);
                                }
                            }

                            // Search sessions over specific tracks.
                            if (vsdkMediaDatabase.Tracks.Count > 0)
                            {
                                // mediaDatabaseNode is non-null here, because the "Media Sessions
                                // from Tracks" block above ran under the same Tracks.Count > 0
                                // condition and created it if needed.
                                TreeNode searchSessionsNode = new TreeNode("Search Sessions for specific Tracks");
                                mediaDatabaseNode.Nodes.Add(searchSessionsNode);

                                // Iterate over all tracks.
                                foreach (VsdkTrack vsdkTrack in vsdkMediaDatabase.Tracks)
                                {
                                    TreeNode trackNode = new TreeNode(vsdkTrack.Name);
                                    searchSessionsNode.Nodes.Add(trackNode);

                                    // A track with no search sessions still gets an empty node.
                                    foreach (VsdkSearchSession vsdkSearchSession in vsdkTrack.SearchSessions)
                                    {
                                        // Add search session plus connect nodes.
                                        TreeNode searchSessionNode = new TreeNode(vsdkSearchSession.Name);
                                        searchSessionNode.Tag = vsdkSearchSession;
                                        searchSessionNode.ToolTipText = GetToolTipText((IStartableNode)vsdkSearchSession);
                                        searchSessionNode.NodeFont = TreeViewSourceNodes.Font;
                                        trackNode.Nodes.Add(searchSessionNode);

                                        // Add search session as startable node
                                        m_startableNodes.Add(vsdkSearchSession);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Expand all source nodes.
            sourceRootNode.ExpandAll();
            // Layout resumes only after the whole tree has been built and expanded.
            TreeViewSourceNodes.ResumeLayout();

            // Sink end nodes tree view.
            TreeViewSinkNodes.SuspendLayout();
            TreeViewSinkNodes.Nodes.Clear();
            TreeNode sinkRootNode = new TreeNode("Sink Nodes");
            TreeViewSinkNodes.Nodes.Add(sinkRootNode);

            // Add audio receiver container node if audio receivers are available.
            if (m_endNodeManager.AudioReceivers.Count > 0)
            {
                TreeNode audioReceiversNode = new TreeNode("Audio Receivers");
                sinkRootNode.Nodes.Add(audioReceiversNode);

                // Iterate over all audio receivers.
                foreach (VsdkAudioReceiver vsdkAudioReceiver in m_endNodeManager.AudioReceivers)
                {
                    // Add audio receiver.
                    TreeNode audioReceiverNode = new TreeNode(vsdkAudioReceiver.Name);
                    audioReceiversNode.Nodes.Add(audioReceiverNode);
                    // The audio receiver is tagged as a sink only. It is not added to
                    // m_startableNodes.
                    audioReceiverNode.Tag = vsdkAudioReceiver;
                    audioReceiverNode.ToolTipText = GetToolTipText((ISinkNode)vsdkAudioReceiver);
                    audioReceiverNode.NodeFont = TreeViewSinkNodes.Font;
                }
            }

            // Add monitor wall container node if monitor walls are available.
            if (m_endNodeManager.MonitorWalls.Count > 0)
            {
                // Root monitor walls node.
                TreeNode monitorWallsNode = new TreeNode("Monitor Walls");
                sinkRootNode.Nodes.Add(monitorWallsNode);

                // Iterate over all monitor walls.
                foreach (VsdkMonitorWall vsdkMonitorWall in m_endNodeManager.MonitorWalls)
                {
                    // Add monitor wall plus cameos.
                    TreeNode monitorWallNode = new TreeNode(string.Format("Monitor Wall {0}x{1} {2}", vsdkMonitorWall.NumColumns, vsdkMonitorWall.NumRows, vsdkMonitorWall.Name));
                    monitorWallsNode.Nodes.Add(monitorWallNode);

                    TreeNode salvoNode = new TreeNode("Salvo");
                    salvoNode.Tag = vsdkMonitorWall.Salvo;
                    // The salvo tooltip is fixed text, not derived from node state like the other
                    // tooltips.
                    salvoNode.ToolTipText = "Start salvo to cycle cameo connections randomly.";
                    salvoNode.NodeFont = TreeViewSinkNodes.Font;
                    monitorWallNode.Nodes.Add(salvoNode);

                    // Add salvo as startable node
                    m_startableNodes.Add(vsdkMonitorWall.Salvo);

                    // Iterate over all rows.
                    for (int rowIndex = 0; rowIndex < vsdkMonitorWall.NumRows; ++rowIndex)
                    {
                        // Iterate over all columns.
                        for (int columnIndex = 0; columnIndex < vsdkMonitorWall.NumColumns; ++columnIndex)
                        {
                            // Add cameo node.
                            IVsdkCameo vsdkCameo = vsdkMonitorWall.GetCameo(rowIndex, columnIndex);
                            // Cameos are added row by row as direct children of the wall node
                            // after the salvo node. A 3x2 wall lists 6 cameos, with row 0, columns
                            // 0 to 2, first.
                            TreeNode cameoNode = new TreeNode(vsdkCameo.Name);
                            cameoNode.Tag = vsdkCameo;
                            cameoNode.ToolTipText = GetToolTipText((ISinkNode)vsdkCameo);
                            cameoNode.NodeFont = TreeViewSinkNodes.Font;
                            monitorWallNode.Nodes.Add(cameoNode);
                        }
                    }
                }
            }

            // Add device proxies container node if any device proxy sink nodes are available.
            if (m_endNodeManager.DeviceProxies.Count > 0 && ContainsSinkNodes(m_endNodeManager.DeviceProxies))
            {
                // Device proxies root node.
                TreeNode deviceProxiesNode = new TreeNode("Device Proxies");
                sinkRootNode.Nodes.Add(deviceProxiesNode);

                // Iterate over all device proxies.
                foreach (VsdkDeviceProxy vsdkDeviceProxy in m_endNodeManager.DeviceProxies)
                {
                    // Add device proxy node if sink nodes are available.
                    if (ContainsSinkNodes(vsdkDeviceProxy))
                    {
                        // Add node for a single device proxy.
                        TreeNode dpNode = new TreeNode(string.Format("{0} ({1})", vsdkDeviceProxy.Name, vsdkDeviceProxy.IPAddress));
                        deviceProxiesNode.Nodes.Add(dpNode);

                        if (vsdkDeviceProxy.VideoOutputs.Count > 0)
                        {
                            // Root video outputs node.
                            TreeNode videoOutputsNode = new TreeNode("Video Outputs");
                            dpNode.Nodes.Add(videoOutputsNode);

                            // Iterate over all video outputs.
                            foreach (VsdkVideoOutput vsdkVideoOutput in vsdkDeviceProxy.VideoOutputs)
                            {
                                // Add video output.
                                TreeNode videoOutputNode = new TreeNode(vsdkVideoOutput.Name);
                                videoOutputsNode.Nodes.Add(videoOutputNode);

                                // Iterate over all video output channels.
                                foreach (VsdkVideoOutputChannel vsdkVideoOutputChannel in vsdkVideoOutput.VideoOutputChannels)
                                {
                                    // Add video output channel.
                                    TreeNode videoOutputChannelNode = new TreeNode(vsdkVideoOutputChannel.Name);
                                    // Only the channels are tagged as sinks. The video output node
                                    // itself is a category node.
                                    videoOutputChannelNode.Tag = vsdkVideoOutputChannel;
                                    videoOutputChannelNode.ToolTipText = GetToolTipText((ISinkNode)vsdkVideoOutputChannel);
                                    videoOutputChannelNode.NodeFont = TreeViewSinkNodes.Font;
                                    videoOutputNode.Nodes.Add(videoOutputChannelNode);
                                }
                            }
                        }

                        // Add audio outputs container node if any device proxy sink nodes are available.
                        if (vsdkDeviceProxy.AudioOutputs.Count > 0)
                        {
                            // Root node for audio outputs.
                            TreeNode audioOutputsNode = new TreeNode("Audio Outputs");
                            dpNode.Nodes.Add(audioOutputsNode);

                            // Iterate over all audio outputs.
                            foreach (VsdkAudioOutput vsdkAudioOutput in vsdkDeviceProxy.AudioOutputs)
                            {
                                // Add audio output node.
                                TreeNode audioOutputNode = new TreeNode(vsdkAudioOutput.Name);
                                audioOutputNode.Tag = vsdkAudioOutput;
                                audioOutputNode.ToolTipText = GetToolTipText((ISinkNode)vsdkAudioOutput);
                                audioOutputNode.NodeFont = TreeViewSinkNodes.Font;
                                audioOutputsNode.Nodes.Add(audioOutputNode);
                            }
                        }
                    }
                }
            }

            // Expand all sink nodes.
            sinkRootNode.ExpandAll();
            // InitStartableNodes below subscribes to every node collected during this rebuild.
            TreeViewSinkNodes.ResumeLayout();

            // Init startable nodes.
            InitStartableNodes();
        }

        /// <summary>
        /// Update GUI on start.
        /// </summary>
        private void StartableNode_StartedEvent(IStartableNode sender)
        {
            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Update GUI on finish.
        /// </summary>
        private void StartableNode_FinishedEvent(IStartableNode sender)
        {
            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Create tool trip text from source node.
        /// </summary>
        private string GetToolTipText(ISourceNode sourceNode)
        {
            StringBuilder result = new StringBuilder();

            // Iterate over all connected sink nodes.
            foreach (ISinkNode sinkNode in sourceNode.ConnectedSinkNodes)
            {
                // One line per connected sink, each ending in a line break.
                result.AppendFormat("Connected to {0}\r\n", sinkNode.Name);
            }

            // No connection established.
            if (result.Length == 0)
            {
                // A fallback line appears only when no connection was listed.
                result.Append("Not yet connected to any sink node.\r\n");
            }

            return result.ToString();
        }

        /// <summary>
        /// Create tool trip text from sink node.
        /// </summary>
        private string GetToolTipText(ISinkNode sinkNode)
        {
            StringBuilder result = new StringBuilder();

            // Iterate over all connected source nodes.
            foreach (ISourceNode sourceNode in sinkNode.ConnectedSourceNodes)
            {
                result.AppendFormat("Connected to {0}\r\n", sourceNode.Name);
            }

            // No connection established.
            if (result.Length == 0)
            {
                result.Append("Not yet connected to any source node.\r\n");
            }

            return result.ToString();
        }

        /// <summary>
        /// Create tool trip text from startable node.
        /// </summary>
        private string GetToolTipText(IStartableNode startableNode)
        {
            StringBuilder result = new StringBuilder();

            if (startableNode.IsRunning)
            {
                // The progress value is printed as-is, in both the running and the idle case.
                result.AppendFormat("Running, progress {0}\r\n", startableNode.Progress);
            }
            else
            {
                result.AppendFormat("Idle, progress {0}\r\n", startableNode.Progress);
            }

            return result.ToString();
        }

        /// <summary>
        /// Event handler for log messages.
        /// </summary>
        void Common_LogEvent(string message)
        {
            // Log events can be raised from a thread other than the UI thread. Invoke marshals the
            // call to the UI thread and blocks the caller until the message has been added to the
            // list box.
            if (InvokeRequired)
            {
                this.Invoke(new LogEventDelegate(Common_LogEvent_int), message);
                return;
            }

            Common_LogEvent_int(message);
        }

        /// <summary>
        /// Adds a log message to the log list box.
        /// </summary>
        private void Common_LogEvent_int(string message)
        {
            // Add message to list box.
            SuspendLayout();
            ListBoxLog.Items.Add(message);

            // Remove items if capacity is exceeded.
            if (ListBoxLog.Items.Count > 256)
            {
                // The list box is capped at 256 entries. The 257th message drops the oldest, so
                // the list always shows the latest 256. The full history is only in the log file
                // opened by double-click.
                ListBoxLog.Items.RemoveAt(0);
            }
            // Selecting the newest entry keeps it scrolled into view.
            ListBoxLog.SelectedIndex = ListBoxLog.Items.Count - 1;
            ResumeLayout();
        }

        /// <summary>
        /// Show device connector dialog.
        /// </summary>
        private void ButtonDeviceConnector_Click(object sender, EventArgs e)
        {
            // Open device connector with a new state.
            StateDeviceConnector stateDeviceConnector = new StateDeviceConnector();
            // A fresh, empty connector state is created for each click, so every click opens its
            // own dialog.
            ConnectDevice(stateDeviceConnector);
        }

        /// <summary>
        /// Show device finder.
        /// </summary>
        private void ButtonDeviceFinder_Click(object sender, EventArgs e)
        {
            StateDeviceFinder stateDeviceFinder = new StateDeviceFinder();
            FindDevices(stateDeviceFinder);
        }

        /// <summary>
        /// Show monitor wall factory dialog.
        /// </summary>
        private void ButtonMonitorWallFactory_Click(object sender, EventArgs e)
        {
            // Open monitor wall dialog.
            OpenMonitorWallFactory(new StateMonitorWallFactory());
        }

        /// <summary>
        /// Create and show device proxies dialog for the specified ip address.
        /// </summary>
        private void ConnectDevice(StateDeviceConnector deviceConnectorState)
        {
            DialogDeviceProxies deviceProxiesDialog = new DialogDeviceProxies(deviceConnectorState, m_state, m_endNodeManager, m_vsdkPlaybackController);
            // The FormClosed handler removes the dialog from m_deviceProxiesDialogs. The while
            // loops in CloseChildDialogs only end because of this removal, so the handler must
            // stay registered for as long as the dialog is in the list.
            deviceProxiesDialog.FormClosed += new FormClosedEventHandler(DeviceProxiesDialog_FormClosed);

            // Add to opened device proxies dialogs to inform corresponding device proxy about closing too.
            m_deviceProxiesDialogs.Add(deviceProxiesDialog);

            // Show dialog.
            deviceProxiesDialog.Show();

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Create and show device finder dialog.
        /// </summary>
        private void FindDevices(StateDeviceFinder deviceFinderState)
        {
            DialogDeviceFinder deviceFinderDialog = new DialogDeviceFinder(deviceFinderState, m_state);
            // The finder shares the main dialog's MDI parent.
            deviceFinderDialog.MdiParent = MdiParent;

            if (MdiParent is DialogCompleteCSharpSample)
            {
                // The resize notification is only wired when the MDI parent is the sample's own
                // main window.
                deviceFinderDialog.InitialResizeFinishedEvent += new InitialResizeFinishedEventDelegate(((DialogCompleteCSharpSample)MdiParent).MdiChild_InitialResizeFinishedEvent);
            }

            // As with the device proxies dialogs, the FormClosed handler removes this dialog from
            // m_deviceFinderDialogs, which CloseChildDialogs relies on to finish its loop.
            deviceFinderDialog.FormClosed += new FormClosedEventHandler(DeviceFinderDialog_FormClosed);
            deviceFinderDialog.ConnectDevicesEvent += new DialogDeviceFinder.ConnectDevicesEventDelegate(DeviceFinderDialog_ConnectDevicesEvent);

            // Add to opened device finder dialogs.
            m_deviceFinderDialogs.Add(deviceFinderDialog);

            // Show dialog.
            deviceFinderDialog.Show();

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Create and show monitor wall factory dialog.
        /// </summary>
        private void OpenMonitorWallFactory(StateMonitorWallFactory monitorWallFactoryState)
        {
            DialogMonitorWalls monitorWallsDialog = new DialogMonitorWalls(monitorWallFactoryState, m_state, m_endNodeManager, m_vsdkPlaybackController);
            // The FormClosed handler removes the dialog from m_monitorWallsDialogs, which
            // CloseChildDialogs needs to finish its loop. EndNodeManager_EndNodesConnectEvent also
            // walks this list to find the walls to bring to front.
            monitorWallsDialog.FormClosed += new FormClosedEventHandler(MonitorWallsDialog_FormClosed);

            // Add to opened monitor walls dialogs.
            m_monitorWallsDialogs.Add(monitorWallsDialog);

            // Show dialog.
            monitorWallsDialog.Show();

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Connect all selected device addresses from device finder. Event from device finder dialog.
        /// </summary>
        void DeviceFinderDialog_ConnectDevicesEvent(string[] deviceAddresses)
        {
            // Connect all selected devices.
            foreach (string deviceAddress in deviceAddresses)
            {
                // Construct device connector state object.
                StateDeviceConnector stateDeviceConnector = new StateDeviceConnector();
                // Each address gets its own connector state and its own device proxies dialog.
                stateDeviceConnector.Address = deviceAddress;

                // Connect dialog.
                ConnectDevice(stateDeviceConnector);
            }
        }

        /// <summary>
        /// Remove old dialog and udpate GUI on form close event.
        /// </summary>
        void DeviceProxiesDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cast event sender to DialogDeviceProxies.
            DialogDeviceProxies deviceProxiesDialog = (DialogDeviceProxies)sender;

            // Remove event handler.
            deviceProxiesDialog.FormClosed -= new FormClosedEventHandler(DeviceProxiesDialog_FormClosed);

            // Remove opened device proxies dialog.
            m_deviceProxiesDialogs.Remove(deviceProxiesDialog);

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Remove old dialog and udpate GUI on form close event.
        /// </summary>
        void DeviceFinderDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cast event sender to DialogDeviceFinder.
            DialogDeviceFinder deviceFinderDialog = (DialogDeviceFinder)sender;

            // Remove event handler.
            deviceFinderDialog.FormClosed -= new FormClosedEventHandler(DeviceFinderDialog_FormClosed);
            // Both handlers are removed so the closed dialog no longer calls back into this form.
            deviceFinderDialog.ConnectDevicesEvent -= new DialogDeviceFinder.ConnectDevicesEventDelegate(DeviceFinderDialog_ConnectDevicesEvent);

            // Remove opened device finder dialog.
            m_deviceFinderDialogs.Remove(deviceFinderDialog);

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Remove old dialog and udpate GUI on form close event.
        /// </summary>
        void MonitorWallsDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cast event sender to DialogMonitorWalls.
            DialogMonitorWalls monitorWallsDialog = (DialogMonitorWalls)sender;

            // Remove event handler.
            monitorWallsDialog.FormClosed -= new FormClosedEventHandler(MonitorWallsDialog_FormClosed);

            // Remove opened monitor walls dialog.
            m_monitorWallsDialogs.Remove(monitorWallsDialog);

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Show log file on double click.
        /// </summary>
        private void ListBoxLog_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Open matching log file.
            Common.ShowLog();
        }

        /// <summary>
        /// Get and set state file name and directory. Default is current application directory and "State.xml".
        /// </summary>
        private string StateFileName
        {
            get
            {
                // The getter rejoins the directory and file name with a backslash. For example,
                // "D:\Data" and "State.xml" give "D:\Data\State.xml".
                return m_stateDirectoryName + "\\" + m_stateFileName;
            }

            // The split is done on the last backslash or slash (Mono's file dialogs give slashes).
            // "D:\Data\State.xml" gives the directory "D:\Data" and the file "State.xml". A path
            // without either is taken as a bare file name in the current directory. A trailing
            // backslash yields an empty file name.
            set
            {
                // Search last '\' or '/' character.
                int index = value.LastIndexOfAny(new char[] { '\\', '/' });

                // Check whether slash is missing.
                if (index < 0)
                {
                    // Set file name.
                    m_stateFileName = value;

                    // Current directory.
                    m_stateDirectoryName = Directory.GetCurrentDirectory();

                }
                else
                {
                    // Parse and set file name.
                    m_stateFileName = value.Substring(index + 1);

                    // Parse and set directory name.
                    m_stateDirectoryName = value.Substring(0, index);
                }

            }
        }

        /// <summary>
        /// Save application state to state file on save state button click event.
        /// </summary>
        private void ButtonSaveState_Click(object sender, EventArgs e)
        {
            // Open save file dialog.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = ".xml";
            saveFileDialog.Filter = "xml files (*.xml)|*.xml";
            saveFileDialog.InitialDirectory = m_stateDirectoryName;
            // The dialog is preset to the current state file name and its directory.
            saveFileDialog.FileName = m_stateFileName;

            // Check whether good to go.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Set file and directory name.
                StateFileName = saveFileDialog.FileName;

                // Ensure current playback controller state if required.
                if (m_playbackControllerStateUpdateRequired)
                {
                    // The controller state is refreshed only if the controller raised an event
                    // since the last save, and only the first saved controller state is updated
                    // from it.
                    if (m_state.PlaybackControllerStates.Length > 0)
                    {
                        m_vsdkPlaybackController.GetProperties(m_state.PlaybackControllerStates[0]);
                    }
                    // The flag is cleared even when there is no controller state to update. A
                    // later event is then needed to trigger the refresh again.
                    m_playbackControllerStateUpdateRequired = false;
                }


                // Save state.
                StreamWriter sw = new StreamWriter(StateFileName);
                // StreamWriter creates or overwrites the file, so a save replaces the whole
                // previous state file.
                sw.Write(m_state.Serialize());
                sw.Close();
            }
        }

        /// <summary>
        /// Restore application state from state file on restore state button click event.
        /// </summary>
        private void ButtonRestoreState_Click(object sender, EventArgs e)
        {
            // Open open file dialog.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".xml";
            openFileDialog.Filter = "xml files (*.xml)|*.xml";
            // Unlike saving, no file name is preset here; only the state directory is.
            openFileDialog.InitialDirectory = m_stateDirectoryName;

            // Check whether good to go.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Restore state from file.
                RestoreState(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Does the actual work for restoring device connector states, audio receivers, audio sources, monitor wall factories, and playback controller.
        /// </summary>
        private void RestoreState(string stateFileName)
        {
            // Close all child dialogs.
            CloseChildDialogs();

            // Set state file name and directory.
            StateFileName = stateFileName;

            // Read state file.
            StreamReader sr = new StreamReader(StateFileName);
            // The whole file is read into memory before it is deserialized.
            string serializedState = sr.ReadToEnd();
            sr.Close();

            // Restore state.
            m_state = State.Deserialize(serializedState);

            // Wait all end node connections set to setup playback controller.
            if (m_state.EndNodeConnectionStates.Length > 0)
            {
                // The handler is subscribed before SetState below so that an all-connected event
                // raised while the state is applied is not missed. With no saved end node
                // connections it is never subscribed, and the saved playback controller state is
                // then not reopened.
                m_endNodeManager.AllEndNodesConnectedEvent += new EndNodeManager.AllEndNodesConnectedEventDelegate(EndNodeManager_AllEndNodesConnectedEvent);
            }

            // Restore saved end node connections.
            m_endNodeManager.SetState(m_state);

            // Restore monitor wall factories.
            foreach (StateMonitorWallFactory stateMonitorWallFactory in m_state.MonitorWallFactoryStates)
            {
                OpenMonitorWallFactory(stateMonitorWallFactory);
            }

            // Restore device connections.
            foreach (StateDeviceConnector stateDeviceConnector in m_state.DeviceConnectorStates)
            {
                ConnectDevice(stateDeviceConnector);
            }

            // Restore device finders.
            foreach (StateDeviceFinder stateDeviceFinder in m_state.DeviceFinderStates)
            {
                FindDevices(stateDeviceFinder);
            }

            // Audio receivers is either off or in single instance mode.
            if (m_state.AudioReceiverStates.Length > 0)
            {
                // Only the first audio receiver state is used; any further entries are ignored.
                OpenAudioReceiver(m_state.AudioReceiverStates[0]);
            }

            // Audio sources are either off or in single instance mode, like the audio receiver.
            if (m_state.AudioSourceFactoryStates.Length > 0)
            {
                // Only the first audio source factory state is used; any further entries are ignored.
                OpenAudioSourceFactory(m_state.AudioSourceFactoryStates[0]);
            }
        }

        /// <summary>
        /// Event handler to activate playback controller once all steady end nodes connections have been established.
        /// </summary>
        void EndNodeManager_AllEndNodesConnectedEvent(object sender)
        {
            // Remove event handler.
            m_endNodeManager.AllEndNodesConnectedEvent -= new EndNodeManager.AllEndNodesConnectedEventDelegate(EndNodeManager_AllEndNodesConnectedEvent);

            // Reinitiate playback controller start from state.
            if (m_state.PlaybackControllerStates.Length > 0)
            {
                // The handler has already unsubscribed itself, so this runs once per restore. The
                // timeline is shown here, whereas opening the controller from the button passes
                // false.
                OpenPlaybackController(m_state.PlaybackControllerStates[0], true);
            }
        }

        /// <summary>
        /// Close all child dialogs using close child dialogs button (click event).
        /// </summary>
        private void ButtonCloseChildDialogs_Click(object sender, EventArgs e)
        {
            // Close child dialogs.
            CloseChildDialogs();
        }

        /// <summary>
        /// Closes all child dialogs.
        /// </summary>
        private void CloseChildDialogs()
        {
            // Close all monitor wall dialogs.
            while (m_monitorWallsDialogs.Count > 0)
            {
                // Each Close raises FormClosed, and the matching handler removes the dialog at
                // index 0. The loop relies on that removal to shrink the list and terminate.
                m_monitorWallsDialogs[0].Close();
            }

            // Close all device proxies dialogs.
            while (m_deviceProxiesDialogs.Count > 0)
            {
                m_deviceProxiesDialogs[0].Close();
            }

            // Close all device finder dialogs.
            while (m_deviceFinderDialogs.Count > 0)
            {
                m_deviceFinderDialogs[0].Close();
            }

            // Close optional playback controller dialog.
            if (null != m_playbackControllerDialog)
            {
                // The FormClosed handler sets this field back to null, so the dialog can be opened
                // again later.
                m_playbackControllerDialog.Close();
            }

            // Close optional audio receiver dialog.
            if (null != m_audioReceiverDialog)
            {
                m_audioReceiverDialog.Close();
            }

            // Close optional audio sources dialog.
            if (null != m_audioSourcesDialog)
            {
                m_audioSourcesDialog.Close();
            }

            // Stop node if running and close search result dialog.
            foreach (IStartableNode startableNode in m_searchResultDialogs.Keys.ToArray())
            {
                // Close running node and search result dialog.
                if (startableNode.IsRunning)
                {
                    // Stop search session.
                    m_endNodeManager.StopNode(startableNode);
                }
                else
                {
                    // Close search result dialog.
                    m_searchResultDialogs[startableNode].Close();
                }
            }
        }

        /// <summary>
        /// Assign color based on node states.
        /// </summary>
        private void UpdateTreeNodes(TreeNodeCollection treeNodes)
        {
            // Iterate over all nodes.
            foreach (TreeNode treeNode in treeNodes)
            {
                // Check whether we have an end node.
                if (null == treeNode.Tag)
                {
                    // Category node.
                    treeNode.ForeColor = Color.Gray;
                }
                else
                {
                    // End node. 
                    // Select/ deselect font.
                    if (treeNode.IsSelected)
                    {
                        // NodeFont is never null here, because InitEndNodes sets it on every
                        // tagged node. A new Font is created only when the bold state actually has
                        // to change, not on every update.
                        if (!treeNode.NodeFont.Bold)
                        {
                            treeNode.NodeFont = new Font(treeNode.NodeFont, FontStyle.Bold);
                            treeNode.Text = treeNode.Text; // Ugly hack to finally update node rendering.
                        }
                    }
                    else
                    {
                        if (treeNode.NodeFont.Bold)
                        {
                            treeNode.NodeFont = new Font(treeNode.NodeFont, FontStyle.Regular);
                            treeNode.Text = treeNode.Text; // Ugly hack to finally update node rendering.
                        }
                    }

                    // Determine sink node color.
                    ISinkNode sinkNode = treeNode.Tag as ISinkNode;
                    // Colour priority for a sink is red if it is connected to the currently
                    // selected source, otherwise blue if it has any connection, otherwise black.
                    // Blue is only applied while the node is still black, so red is never
                    // overwritten.
                    if (sinkNode != null)
                    {
                        // Set initial color to black indicating no connection established.
                        treeNode.ForeColor = Color.Black;

                        // Sink connected to any of the selected sources nodes => red.
                        if (m_connectedSinkNodes != null && m_connectedSinkNodes.Contains(sinkNode))
                        {
                            treeNode.ForeColor = Color.Red;
                        }

                        // Sink either directly connected or reachable e.g. as audio only.
                        if (treeNode.ForeColor == Color.Black && sinkNode.ConnectedSourceNodes.Length > 0)
                        {
                            treeNode.ForeColor = Color.Blue;  // Color: connected.
                        }
                    }

                    // Determine source node color.
                    ISourceNode sourceNode = treeNode.Tag as ISourceNode;
                    // The source colouring follows the same priority, with red meaning connected
                    // to the currently selected sink.
                    if (sourceNode != null)
                    {
                        // Set initial color to black indicating no connection established.
                        treeNode.ForeColor = Color.Black;

                        // Source connected to any of the selected sink nodes => red.
                        if (m_connectedSourceNodes != null && m_connectedSourceNodes.Contains(sourceNode))
                        {
                            treeNode.ForeColor = Color.Red;
                        }

                        // Source either directly connected or reachable e.g. as audio only.
                        if (treeNode.ForeColor == Color.Black && sourceNode.ConnectedSinkNodes.Length > 0)
                        {
                            treeNode.ForeColor = Color.Blue;  // Color: connected.
                        }
                    }

                    // Determine startable node color.
                    IStartableNode startableNode = treeNode.Tag as IStartableNode;
                    // Checked last, so for a node that is also a source, such as a data stream,
                    // running replaces the connection colour set above with blue; an idle source
                    // keeps its connection colour.
                    if (startableNode != null)
                    {
                        // Check whether startable node has been started.
                        if (startableNode.IsRunning)
                        {
                            // A running startable node is always shown blue.
                            treeNode.ForeColor = Color.Blue;
                        }
                        else if (sourceNode == null)
                        {
                            treeNode.ForeColor = Color.Black;
                        }
                    }
                }

                // Iterate over all child nodes.
                UpdateTreeNodes(treeNode.Nodes);
            }
        }

        /// <summary>
        /// Returns true if at least one connection is found.
        /// </summary>
        private bool ConnectionFound(TreeNodeCollection treeNodes)
        {
            // Iterate over all nodes.
            foreach (TreeNode treeNode in treeNodes)
            {
                // Check node type.
                if (null != treeNode.Tag)
                {
                    // Check node category.
                    ISinkNode sinkNode = treeNode.Tag as ISinkNode;
                    if (null != sinkNode)
                    {
                        // Check connection.
                        if (sinkNode.ConnectedSourceNodes.Length > 0)
                        {
                            // Only sink nodes are checked. The Disconnect All button works through
                            // sinks too, so the same set decides whether it is enabled.
                            return true;
                        }
                    }
                }

                // Iterate over all child nodes.
                if (ConnectionFound(treeNode.Nodes))
                {
                    return true;
                }
            }

            // No connections found.
            return false;
        }

        /// <summary>
        /// Returns true if at least one startable node is running.
        /// </summary>
        private bool RunningNodeFound(TreeNodeCollection treeNodes)
        {
            // Iterate over all nodes.
            foreach (TreeNode treeNode in treeNodes)
            {
                // Check node type.
                if (null != treeNode.Tag)
                {
                    // Check node category.
                    IStartableNode startableNode = treeNode.Tag as IStartableNode;
                    if (null != startableNode)
                    {
                        // Check running state.
                        if (startableNode.IsRunning)
                        {
                            // The search stops at the first running startable node found in either
                            // depth.
                            return true;
                        }
                    }
                }

                // Iterate over all child nodes.
                if (RunningNodeFound(treeNode.Nodes))
                {
                    return true;
                }
            }

            // No running end nodes found.
            return false;
        }

        /// <summary>
        /// Update enable/disable state of the GUI elements.
        /// </summary>
        private void UpdateGUI()
        {
            // Suspend layout.
            SuspendLayout();

            // Set enable state of close child dialogs button.
            if (0 == m_deviceProxiesDialogs.Count && 0 == m_deviceFinderDialogs.Count && 0 == m_monitorWallsDialogs.Count)
            {
                // Only device proxies, device finder and monitor walls dialogs count here. The
                // playback controller, audio and search result dialogs alone leave the button
                // disabled, although CloseChildDialogs closes them as well.
                ButtonCloseChildDialogs.Enabled = false;
            }
            else
            {
                ButtonCloseChildDialogs.Enabled = true;
            }


            // Set enable state of disconnect all nodes button.
            ButtonDisconnectAllNodes.Enabled = ConnectionFound(TreeViewSinkNodes.Nodes);


            // Set enable state of the disconnect nodes button.
            ButtonConnectNodes.Enabled = false;
            // Both buttons start disabled on every update. They are re-enabled below only if the
            // current selection allows them.
            ButtonDisconnectNodes.Enabled = false;

            // Clear list of connected source nodes. This list is used to colorize nodes.
            m_connectedSourceNodes = null;

            // Get currently selected sink node.
            ISinkNode sinkNode = null;
            TreeNode sinkNodeTreeNode = TreeViewSinkNodes.SelectedNode;
            if (null != sinkNodeTreeNode && null != sinkNodeTreeNode.Tag)
            {
                sinkNode = sinkNodeTreeNode.Tag as ISinkNode;
                if (null != sinkNode)
                {
                    // Determine connected source nodes to colorize nodes and enable disconnect nodes button.
                    if (sinkNode.ConnectedSourceNodes.Length > 0)
                    {
                        // Copied into a list so that UpdateTreeNodes can test membership with
                        // Contains.
                        m_connectedSourceNodes = new List<ISourceNode>(sinkNode.ConnectedSourceNodes);
                        // Disconnect requires a selected sink that has at least one connection.
                        ButtonDisconnectNodes.Enabled = true;
                    }
                }
            }


            // Clear list of connected sink nodes. This list is used to colorize nodes.
            m_connectedSinkNodes = null;

            // Get currently selected source node.
            TreeNode sourceNodeTreeNode = TreeViewSourceNodes.SelectedNode;
            if (null != sourceNodeTreeNode && null != sourceNodeTreeNode.Tag)
            {
                ISourceNode sourceNode = sourceNodeTreeNode.Tag as ISourceNode;
                if (null != sourceNode)
                {
                    // Determine connected sink nodes to colorize nodes.
                    if (sourceNode.ConnectedSinkNodes.Length > 0)
                    {
                        m_connectedSinkNodes = new List<ISinkNode>(sourceNode.ConnectedSinkNodes);
                    }

                    // If source node is compatible with selected sink => enable connect button.
                    if (null != sinkNode && sinkNode.IsCompatible(sourceNode))
                    {
                        // Connect requires a selected sink, a selected source, and the sink's
                        // confirmation that the two are compatible. The sinkNode variable is the
                        // one set from the sink tree above.
                        ButtonConnectNodes.Enabled = true;
                    }
                }
            }


            // Determine start stop button states.

            // Set enable state of the stop all nodes button.
            ButtonStopAllNodes.Enabled = (RunningNodeFound(TreeViewSourceNodes.Nodes) || RunningNodeFound(TreeViewSinkNodes.Nodes));

            // Set enable state of stop button.
            ButtonStopNode.Enabled = false;

            // Set enable state of start button.
            ButtonStartNode.Enabled = false;

            // Set buttons enable/disable state.
            if (null != m_selectedStartableNode)
            {
                // Check running state.
                if (m_selectedStartableNode.IsRunning)
                {
                    // Stop button enabled if running.
                    ButtonStopNode.Enabled = true;
                }
                else
                {
                    // Start button enabled if not running.
                    ButtonStartNode.Enabled = true;
                }
            }


            // Update tree view nodes. Do this last as it depends on previously changed information.
            UpdateTreeNodes(TreeViewSourceNodes.Nodes);
            // The sink tree is coloured after the source tree; both read the lists prepared above.
            UpdateTreeNodes(TreeViewSinkNodes.Nodes);


            // Resume Layout.
            ResumeLayout();
        }

        /// <summary>
        /// Update source tree view on changes.
        /// </summary>
        private void TreeViewSourceNodes_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Check whether a startable node is currently selected.
            TreeNode treeViewNode = TreeViewSourceNodes.SelectedNode;
            // Selecting a category node yields a null Tag, which clears m_selectedStartableNode.
            // The last selection in either tree wins.
            if (null != treeViewNode)
            {
                // Change selected startable node if startable node has been selected.
                m_selectedStartableNode = treeViewNode.Tag as IStartableNode;
            }

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Update sink tree view on changes.
        /// </summary>
        private void TreeViewSinkNodes_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Check whether a startable node is currently selected.
            TreeNode treeViewNode = TreeViewSinkNodes.SelectedNode;
            // As in the source tree, the most recent selection in either tree replaces the
            // selected startable node.
            if (null != treeViewNode)
            {
                // Change selected startable node if startable node has been selected.
                m_selectedStartableNode = treeViewNode.Tag as IStartableNode;
            }

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Connect end nodes button clicked.
        /// </summary>
        private void ButtonConnectNodes_Click(object sender, EventArgs e)
        {
            // Get source and sink node.
            ISourceNode sourceNode = (ISourceNode)TreeViewSourceNodes.SelectedNode.Tag;
            // Both casts rely on the button being enabled only when UpdateGUI found a compatible
            // selected source and sink pair.
            ISinkNode sinkNode = (ISinkNode)TreeViewSinkNodes.SelectedNode.Tag;

            // Connect selected end nodes.
            m_endNodeManager.ConnectNodes(sourceNode, sinkNode);

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Disconnect end nodes button clicked.
        /// </summary>
        private void ButtonDisconnectNodes_Click(object sender, EventArgs e)
        {
            // Get sink node.
            ISinkNode sinkNode = (ISinkNode)TreeViewSinkNodes.SelectedNode.Tag;

            // Disconnect selected end nodes.
            m_endNodeManager.DisconnectNodes(sinkNode);

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Disconnect all end nodes button clicked.
        /// </summary>
        private void ButtonDisconnectAllNodes_Click(object sender, EventArgs e)
        {
            // Disconnect all nodes recursively.
            DisconnectNodes(TreeViewSinkNodes.Nodes);

            // Update GUI.
            UpdateGUI();
        }

        /// <summary>
        /// Disconnect all sink nodes.
        /// </summary>
        private void DisconnectNodes(TreeNodeCollection treeNodes)
        {
            // Iterate over all nodes.
            foreach (TreeNode treeNode in treeNodes)
            {
                // Check node type.
                if (null != treeNode.Tag)
                {
                    // Check node category.
                    ISinkNode sinkNode = treeNode.Tag as ISinkNode;
                    // Every sink in the tree is disconnected, including cameos, output channels
                    // and audio receivers.
                    if (null != sinkNode)
                    {
                        // Disconnect sink.
                        m_endNodeManager.DisconnectNodes(sinkNode);
                    }
                }

                // Iterate over all child nodes.
                DisconnectNodes(treeNode.Nodes);
            }
        }

        /// <summary>
        /// Opens playback controller dialog and sets optional saved state. 
        /// </summary>
        private void OpenPlaybackController(StatePlaybackController playbackControllerState, bool showTimeline)
        {
            // Opening and playing 64cameras playback controller.
            m_playbackControllerDialog = new DialogPlaybackController(playbackControllerState, m_state, showTimeline, m_vsdkPlaybackController);
            // The playback controller dialog shares the main dialog's MDI parent.
            m_playbackControllerDialog.MdiParent = MdiParent;

            // Re-register to changes in MDI dialog.
            if (MdiParent is DialogCompleteCSharpSample)
            {
                m_playbackControllerDialog.InitialResizeFinishedEvent += new InitialResizeFinishedEventDelegate(((DialogCompleteCSharpSample)MdiParent).MdiChild_InitialResizeFinishedEvent);
            }

            // The FormClosed handler sets the field back to null, which re-enables opening from
            // the button.
            m_playbackControllerDialog.FormClosed += new FormClosedEventHandler(PlaybackControllerDialog_FormClosed);


            // Show dialog.
            m_playbackControllerDialog.Show();

            // Request bring to front.
            m_bringToFrontForms.Add(m_playbackControllerDialog);
        }

        /// <summary>
        /// Playback Controller button clicked.
        /// </summary>
        private void ButtonPlaybackController_Click(object sender, EventArgs e)
        {
            // Open playback controller dialog if not yet open.
            if (null == m_playbackControllerDialog)
            {
                // OpenPlaybackController already queues the new dialog to be brought to the front,
                // hence the early return.
                OpenPlaybackController(new StatePlaybackController(), false);
                return;
            }

            // Request bring to front.
            m_bringToFrontForms.Add(m_playbackControllerDialog);
        }

        /// <summary>
        /// PlaybackController dialog event.
        /// </summary>
        void PlaybackControllerDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Remove event handlers.
            m_playbackControllerDialog.FormClosed -= new FormClosedEventHandler(PlaybackControllerDialog_FormClosed);

            // Close dialog.
            m_playbackControllerDialog = null;
        }

        /// <summary>
        /// Audio receiver dialog event.
        /// </summary>
        void AudioReceiverDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Remove event handler.
            m_audioReceiverDialog.FormClosed -= new FormClosedEventHandler(AudioReceiverDialog_FormClosed);

            // Close dialog.
            m_audioReceiverDialog = null;
        }

        /// <summary>
        /// Audio sources dialog event.
        /// </summary>
        void AudioSourcesDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Remove event handler.
            m_audioSourcesDialog.FormClosed -= new FormClosedEventHandler(AudioSourcesDialog_FormClosed);

            // Close dialog.
            m_audioSourcesDialog = null;
        }

        /// <summary>
        /// Start node.
        /// </summary>
        private void ButtonStartNode_Click(object sender, EventArgs e)
        {
            // Search session dialog: Provide check for search settings before applying Start.
            VsdkSearchSession searchSession = (m_selectedStartableNode as VsdkSearchSession);
            // Only search sessions get a configuration dialog before starting. If the dialog is
            // cancelled, the session still starts with its unchanged settings.
            if (null != searchSession)
            {
                // Get search session properties.
                StateSearchSession searchConfiguration = new StateSearchSession();
                // The session's current settings are serialized and shown for editing.
                searchSession.GetProperties(searchConfiguration);

                // Show search configuration dialog.
                DialogXmlEdit dialogSearch = new DialogXmlEdit("Search Session Configuration", searchConfiguration.Serialize());

                // Set search session properties if click on ok.
                if (DialogResult.OK == dialogSearch.ShowDialog())
                {
                    // Set search session properties.
                    searchSession.SetState(dialogSearch.GetValue());
                }
            }

            // Start node.
            StartStartableNode(m_selectedStartableNode);
        }

        /// <summary>
        /// Stop node.
        /// </summary>
        private void ButtonStopNode_Click(object sender, EventArgs e)
        {
            // The button is enabled only when the selected node is startable and running, so
            // m_selectedStartableNode is non-null here.
            StopStartableNode(m_selectedStartableNode);
        }

        /// <summary>
        /// Stop all nodes.
        /// </summary>
        private void ButtonStopAllNodes_Click(object sender, EventArgs e)
        {
            // Iterate over all startable sources.
            foreach (IStartableNode startableNode in m_startableNodes)
            {
                // StopNode is requested for every listed startable node, whether it is running or
                // not.
                StopStartableNode(startableNode);
            }
        }

        /// <summary>
        /// Start startable node.
        /// </summary>
        private void StartStartableNode(IStartableNode startableNode)
        {
            // Start node.
            m_endNodeManager.StartNode(startableNode);
        }

        /// <summary>
        /// Stop startable node.
        /// </summary>
        private void StopStartableNode(IStartableNode startableNode)
        {
            // Stop node.
            m_endNodeManager.StopNode(startableNode);
        }

        /// <summary>
        /// Search result outdated: ignore future results and search result got closed.
        /// </summary>
        void SearchResultDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The dictionary key was the same session object passed to the dialog's constructor in
            // EndNodeManager_EndNodeStartEvent, so removing by SearchSession drops this dialog's
            // entry. The entry is removed before the session is stopped. The stop event raised
            // then finds no entry and does not close this dialog a second time.
            DialogSearchResult searchResultDialog = (DialogSearchResult)sender;

            // Remove event handler.
            searchResultDialog.FormClosed -= new FormClosedEventHandler(SearchResultDialog_FormClosed);

            // Remove currently shown dialog from list.
            m_searchResultDialogs.Remove(searchResultDialog.SearchSession);

            // Stop search session.
            m_endNodeManager.StopNode(searchResultDialog.SearchSession);
        }

        /// <summary>
        /// Created media file reader on button click.
        /// </summary>
        private void ButtonMediaFileReader_Click(object sender, EventArgs e)
        {
            // Show "under construction" hint.
            MessageBox.Show("Under construction. Stay tuned.");
        }

        /// <summary>
        /// Created media file wrirter on button click.
        /// </summary>
        private void ButtonMediaFileWriter_Click(object sender, EventArgs e)
        {
            // Show "under construction" hint.
            MessageBox.Show("Under construction. Stay tuned.");
        }

        /// <summary>
        /// Open audio receiver dialog with the given state.
        /// </summary>
        private void OpenAudioReceiver(StateAudioReceiver audioReceiverState)
        {
            // Show audio receiver dialog.
            m_audioReceiverDialog = new DialogAudioReceiver(audioReceiverState, m_state, m_endNodeManager, m_vsdkAudioReceiver);
            m_audioReceiverDialog.MdiParent = MdiParent;
            // The FormClosed handler sets m_audioReceiverDialog back to null, so the button opens
            // a new dialog next time.
            m_audioReceiverDialog.FormClosed += new FormClosedEventHandler(AudioReceiverDialog_FormClosed);

            // Show dialog.
            m_audioReceiverDialog.Show();

            // Request bring to front.
            m_bringToFrontForms.Add(m_audioReceiverDialog);
        }

        /// <summary>
        /// Open audio receiver dialog on button click.
        /// </summary>
        private void ButtonAudioReceiver_Click(object sender, EventArgs e)
        {
            // Open audio receiver dialog if not yet open.
            if (null == m_audioReceiverDialog)
            {
                // Opening queues the new dialog to be brought to the front, so only an already
                // open dialog needs the explicit request below.
                OpenAudioReceiver(new StateAudioReceiver());
            }
            else
            {
                // Bring audio receiver dialog to front.
                m_bringToFrontForms.Add(m_audioReceiverDialog);
            }
        }

        /// <summary>
        /// Open audio sources dialog with the given state.
        /// </summary>
        private void OpenAudioSourceFactory(StateAudioSourceFactory audioSourceFactoryState)
        {
            // Create audio sources dialog.
            m_audioSourcesDialog = new DialogAudioSources(audioSourceFactoryState, m_state, m_endNodeManager);
            // The FormClosed handler sets m_audioSourcesDialog back to null.
            m_audioSourcesDialog.FormClosed += new FormClosedEventHandler(AudioSourcesDialog_FormClosed);

            // Show dialog.
            m_audioSourcesDialog.Show();

            // Request bring to front.
            m_bringToFrontForms.Add(m_audioSourcesDialog);
        }

        /// <summary>
        /// Open audio source dialog on button click.
        /// </summary>
        private void ButtonAudioSource_Click(object sender, EventArgs e)
        {
            // Show "under construction" hint.
            MessageBox.Show("Under construction. Stay tuned.");
        }
    }
}
