/*
 * Tracks the end nodes that are present (device proxies, monitor walls, audio receivers and audio
 * sources) and keeps a State object in step with the source-to-sink connections and running
 * startable nodes made through it. SetState loads a State and copies its connection and running
 * records into pending lists. Each later AddToEndNodes call searches the present nodes for the
 * GUIDs in those records and reconnects every pair it can resolve. Once no connection is pending,
 * the running records are replayed by starting the matching search sessions. RemoveFromEndNodes
 * breaks every connection that touches a node before dropping it, and all changes are reported
 * through the public events.
 */
using System;
using System.Collections.Generic;

namespace CompleteCSharpSample
{
    public class EndNodeManager
    {
        public delegate void EndNodesChangedEventDelegate(object sender);

        public delegate void EndNodesConnectEventDelegate(
            ISourceNode sourceNode,
            ISinkNode sinkNode);

        public delegate void EndNodeStartEventDelegate(IStartableNode startableNode);

        public delegate void EndNodeStopEventDelegate(IStartableNode startableNode);

        public delegate void AllEndNodesConnectedEventDelegate(object sender);
    
        /// <summary>
        /// Raised with the manager as sender after SetState and after every add or remove, so
        /// listeners can rebuild their view of the node lists.
        /// </summary>
        public event EndNodesChangedEventDelegate EndNodesChangedEvent;
        /// <summary>
        /// Raised for each pair joined by ConnectNodes and also for each pending connection
        /// restored in CheckPendingConnectionStates.
        /// </summary>
        public event EndNodesConnectEventDelegate EndNodesConnectEvent;
        /// <summary>
        /// Raised when StartNode starts a node that was not running, and for each pending running
        /// record replayed by CheckPendingRunningStates.
        /// </summary>
        public event EndNodeStartEventDelegate EndNodeStartEvent;
        /// <summary>
        /// Raised by StopNode only when a running record for the node existed in the state, even if
        /// the node itself had already stopped.
        /// </summary>
        public event EndNodeStopEventDelegate EndNodeStopEvent;
        /// <summary>
        /// Raised at the end of any CheckPendingConnectionStates pass that leaves no pending
        /// connections; once the pending list is empty this happens on every later add, not just
        /// once.
        /// </summary>
        public event AllEndNodesConnectedEventDelegate AllEndNodesConnectedEvent;

        /// <summary>
        /// EndNodeControl is only stored here; no method in this class reads it.
        /// </summary>
        public EndNodeManager(IEndNodeControl endNodeControl)
        {
            EndNodeControl = endNodeControl;
        }

        /// <summary>
        /// The node lists are emptied, so nodes must be added again for any pending connection to
        /// be resolved. The records are copied into fresh pending lists, so removing resolved
        /// entries from those lists never changes the collections held by m_state.
        /// </summary>
        public void SetState(State state)
        {
            DeviceProxies.Clear();
            MonitorWalls.Clear();
            AudioReceivers.Clear();
            AudioSources.Clear();

            m_state = state;

            m_pendingConnectionStates.Clear();
            foreach (StateEndNodeConnection connection in m_state.EndNodeConnectionStates)
            {
                m_pendingConnectionStates.Add(connection);
            }

            m_pendingRunningStates.Clear();
            foreach (StateRunningEndNode runningState in m_state.RunningEndNodeStates)
            {
                m_pendingRunningStates.Add(runningState);
            }

            if (EndNodesChangedEvent != null)
            {
                EndNodesChangedEvent(this);
            }
        }

        /// <summary>
        /// Every AddToEndNodes overload follows the same order: add to its list, retry the pending
        /// connections (the new node may supply a missing source or sink), then notify. Called
        /// before any SetState, the pending lists are empty, so the call only raises
        /// AllEndNodesConnectedEvent and EndNodesChangedEvent.
        /// </summary>
        public void AddToEndNodes(VsdkDeviceProxy vsdkDeviceProxy)
        {
            DeviceProxies.Add(vsdkDeviceProxy);

            CheckPendingConnectionStates();

            if (EndNodesChangedEvent != null)
            {
                EndNodesChangedEvent(this);
            }
        }

        /// <summary>
        /// A monitor wall can only satisfy the sink side of a pending connection, through the
        /// cameos in its grid.
        /// </summary>
        public void AddToEndNodes(VsdkMonitorWall vsdkMonitorWall)
        {
            MonitorWalls.Add(vsdkMonitorWall);

            CheckPendingConnectionStates();

            if (EndNodesChangedEvent != null)
            {
                EndNodesChangedEvent(this);
            }
        }

        /// <summary>
        /// An audio receiver is itself a sink, matched by its SinkGuid in the pending check.
        /// </summary>
        public void AddToEndNodes(VsdkAudioReceiver vsdkAudioReceiver)
        {
            AudioReceivers.Add(vsdkAudioReceiver);

            CheckPendingConnectionStates();

            if (EndNodesChangedEvent != null)
            {
                EndNodesChangedEvent(this);
            }
        }

        /// <summary>
        /// An audio source only supplies the source side, through its DataStream, and is tried
        /// after all device proxies.
        /// </summary>
        public void AddToEndNodes(VsdkAudioSource vsdkAudioSource)
        {
            AudioSources.Add(vsdkAudioSource);

            CheckPendingConnectionStates();

            if (EndNodesChangedEvent != null)
            {
                EndNodesChangedEvent(this);
            }
        }

        /// <summary>
        /// Before the proxy leaves the list, every connection it takes part in is broken and every
        /// search session on it is stopped. Each break and stop also deletes the matching record
        /// from m_state, so the state no longer lists them. Input streams, including those created
        /// from a video input, and media session streams are sources, so all their sinks are
        /// detached; output channels and audio outputs are sinks, so they are detached from all
        /// their sources.
        /// </summary>
        public void RemoveFromEndNodes(VsdkDeviceProxy vsdkDeviceProxy)
        {
            foreach (VsdkVideoInput vsdkVideoInput in vsdkDeviceProxy.VideoInputs)
            {
                DisconnectNodes(vsdkVideoInput.DataStream);

                for (int i = 0; i < vsdkVideoInput.CreatedDataStreams.Count; i++)
                {
                    DisconnectNodes(vsdkVideoInput.CreatedDataStreams[i]);
                }
            }

            foreach (VsdkAudioInput vsdkAudioInput in vsdkDeviceProxy.AudioInputs)
            {
                DisconnectNodes(vsdkAudioInput.DataStream);
            }

            foreach (VsdkVideoOutput vsdkVideoOutput in vsdkDeviceProxy.VideoOutputs)
            {
                foreach (VsdkVideoOutputChannel vsdkVideoOutputChannel in vsdkVideoOutput.VideoOutputChannels)
                {
                    DisconnectNodes(vsdkVideoOutputChannel);
                }
            }

            foreach (VsdkAudioOutput vsdkAudioOutput in vsdkDeviceProxy.AudioOutputs)
            {
                DisconnectNodes(vsdkAudioOutput);
            }

            // The media database is optional; without one, only inputs and outputs are torn down.
            if (vsdkDeviceProxy.MediaDatabase != null)
            {
                foreach (VsdkMediaSession mediaSession in vsdkDeviceProxy.MediaDatabase.MediaSessions)
                {
                    if (mediaSession.VideoDataStream != null)
                    {
                        DisconnectNodes(mediaSession.VideoDataStream);
                    }
                    if (mediaSession.AudioDataStream != null)
                    {
                        DisconnectNodes(mediaSession.AudioDataStream);
                    }
                }

                foreach (VsdkMediaSession exportMediaSession in vsdkDeviceProxy.MediaDatabase.ExportMediaSessions)
                {
                    if (exportMediaSession.VideoDataStream != null)
                    {
                        DisconnectNodes(exportMediaSession.VideoDataStream);
                    }
                    if (exportMediaSession.AudioDataStream != null)
                    {
                        DisconnectNodes(exportMediaSession.AudioDataStream);
                    }
                }

                // Search sessions are startable nodes, not stream endpoints, so they are stopped
                // instead of disconnected; StopNode also drops their running record.
                foreach (VsdkSearchSession searchSession in vsdkDeviceProxy.MediaDatabase.SearchSessions)
                {
                    StopNode(searchSession);
                }

                foreach (VsdkTrack track in vsdkDeviceProxy.MediaDatabase.Tracks)
                {
                    foreach (VsdkSearchSession searchSession in track.SearchSessions)
                    {
                        StopNode(searchSession);
                    }

                    // A track may have no media session, and a session may lack either stream, so
                    // each is checked before use.
                    if (track.MediaSession != null)
                    {
                        if (track.MediaSession.VideoDataStream != null)
                        {
                            DisconnectNodes(track.MediaSession.VideoDataStream);
                        }
                        if (track.MediaSession.AudioDataStream != null)
                        {
                            DisconnectNodes(track.MediaSession.AudioDataStream);
                        }
                    }
                }
            }

            DeviceProxies.Remove(vsdkDeviceProxy);

            if (EndNodesChangedEvent != null)
            {
                EndNodesChangedEvent(this);
            }
        }

        /// <summary>
        /// Walks every cameo of the rows by columns grid and detaches it from all its sources; a 2
        /// by 3 wall gives six DisconnectNodes calls.
        /// </summary>
        public void RemoveFromEndNodes(VsdkMonitorWall vsdkMonitorWall)
        {
            for (int row = 0; row < vsdkMonitorWall.NumRows; row++)
            {
                for (int column = 0; column < vsdkMonitorWall.NumColumns; column++)
                {
                    DisconnectNodes(vsdkMonitorWall.GetCameo(row, column));
                }
            }

            MonitorWalls.Remove(vsdkMonitorWall);

            if (EndNodesChangedEvent != null)
            {
                EndNodesChangedEvent(this);
            }
        }

        public void RemoveFromEndNodes(VsdkAudioReceiver vsdkAudioReceiver)
        {
            DisconnectNodes(vsdkAudioReceiver);

            AudioReceivers.Remove(vsdkAudioReceiver);

            if (EndNodesChangedEvent != null)
            {
                EndNodesChangedEvent(this);
            }
        }

        public void RemoveFromEndNodes(VsdkAudioSource vsdkAudioSource)
        {
            DisconnectNodes(vsdkAudioSource.DataStream);

            AudioSources.Remove(vsdkAudioSource);

            if (EndNodesChangedEvent != null)
            {
                EndNodesChangedEvent(this);
            }
        }

        /// <summary>
        /// Connects on the sink first, then records the pair in m_state and notifies. SetState must
        /// have run before this, because the record is written into m_state.
        /// </summary>
        public void ConnectNodes(ISourceNode sourceNode, ISinkNode sinkNode)
        {
            sinkNode.ConnectTo(sourceNode);

            AddEndNodeConnection(sourceNode.SourceGuid, sinkNode.SinkGuid);

            if (EndNodesConnectEvent != null)
            {
                EndNodesConnectEvent(sourceNode, sinkNode);
            }
        }

        /// <summary>
        /// Works on a snapshot array because DisconnectFrom can change the connections a node
        /// reports while the loop runs (VsdkAudioOutput.DisconnectFrom removes itself from its
        /// stream's ConnectedAudioOutputs). The record of each broken pair is removed from m_state.
        /// </summary>
        private void DisconnectNodes(ISourceNode sourceNode)
        {
            ISinkNode[] connectedSinkNodes = 
                new List<ISinkNode>(sourceNode.ConnectedSinkNodes).ToArray();

            foreach (ISinkNode sinkNode in connectedSinkNodes)
            {
                sinkNode.DisconnectFrom(sourceNode);

                RemoveEndNodeConnection(sourceNode.SourceGuid, sinkNode.SinkGuid);
            }
        }

        /// <summary>
        /// Sink-side counterpart of the overload above, again on a snapshot, since each
        /// DisconnectFrom call can change ConnectedSourceNodes.
        /// </summary>
        public void DisconnectNodes(ISinkNode sinkNode)
        {
            ISourceNode[] connectedSourceNodes =
                new List<ISourceNode>(sinkNode.ConnectedSourceNodes).ToArray();

            foreach (ISourceNode sourceNode in connectedSourceNodes)
            {
                sinkNode.DisconnectFrom(sourceNode);

                RemoveEndNodeConnection(sourceNode.SourceGuid, sinkNode.SinkGuid);
            }
        }

        /// <summary>
        /// Deletes any existing record of the same pair first, so connecting the same source and
        /// sink twice leaves one record, not two.
        /// </summary>
        private void AddEndNodeConnection(Guid sourceGuid, Guid sinkGuid)
        {
            RemoveEndNodeConnection(sourceGuid, sinkGuid);

            StateEndNodeConnection stateEndNodeConnection = new StateEndNodeConnection();
            stateEndNodeConnection.SourceGuid = sourceGuid;
            stateEndNodeConnection.SinkGuid = sinkGuid;

            m_state.Add(stateEndNodeConnection);
        }

        /// <summary>
        /// Only the first match is removed, and the loop stops as soon as m_state changes instead
        /// of enumerating further; a pair with no record is a no-op.
        /// </summary>
        private void RemoveEndNodeConnection(Guid sourceGuid, Guid sinkGuid)
        {
            foreach (StateEndNodeConnection stateEndNodeConnection in 
                m_state.EndNodeConnectionStates)
            {
                if (stateEndNodeConnection.SourceGuid == sourceGuid &&
                    stateEndNodeConnection.SinkGuid == sinkGuid)
                {
                    m_state.Remove(stateEndNodeConnection);
                    break;
                }
            }
        }

        /// <summary>
        /// A node that is already running is left untouched, with no record added and no event
        /// raised. For a stopped node the record is written after Start returns, so a Start that
        /// throws leaves no record.
        /// </summary>
        public void StartNode(IStartableNode startableNode)
        {
            if (!startableNode.IsRunning)
            {
                startableNode.Start();

                AddRunningEndNode(startableNode.StartableGuid);

                if (EndNodeStartEvent != null)
                {
                    EndNodeStartEvent(startableNode);
                }
            }
        }

        /// <summary>
        /// Stop is called only on a running node, but the record is removed either way, so a node
        /// that stopped by itself still has its record cleared. The event fires only when such a
        /// record existed.
        /// </summary>
        public void StopNode(IStartableNode startableNode)
        {
            if (startableNode.IsRunning)
            {
                startableNode.Stop();
            }

            if (RemoveRunningEndNode(startableNode.StartableGuid))
            {
                if (EndNodeStopEvent != null)
                {
                    EndNodeStopEvent(startableNode);
                }
            }
        }

        /// <summary>
        /// Deletes any earlier record for the GUID first, so repeated starts leave a single record.
        /// </summary>
        private void AddRunningEndNode(Guid startableGuid)
        {
            RemoveRunningEndNode(startableGuid);

            StateRunningEndNode runningState = new StateRunningEndNode();
            runningState.StartableGuid = startableGuid;
            m_state.Add(runningState);
        }

        /// <summary>
        /// Returns true if a record with this GUID was found and removed; only the first such
        /// record is removed.
        /// </summary>
        private bool RemoveRunningEndNode(Guid startableGuid)
        {
            foreach (StateRunningEndNode runningState in m_state.RunningEndNodeStates)
            {
                if (runningState.StartableGuid == startableGuid)
                {
                    m_state.Remove(runningState);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For each pending record, looks for a present source with its SourceGuid and a present
        /// sink with its SinkGuid; only when both are found are they connected and the record
        /// counted as resolved. The record is not written to m_state again, since it came from
        /// there. Example: with records A to B and C to D and only A and B present, A to B is
        /// connected and C to D stays pending for the next add.
        /// </summary>
        private void CheckPendingConnectionStates()
        {
            // Connect all end nodes that have pending connection states
            // and for which required end nodes are available.

            List<StateEndNodeConnection> removeList = new List<StateEndNodeConnection>();

            foreach (StateEndNodeConnection pendingConnectionState in 
                m_pendingConnectionStates)
            {
                // First find source node.

                ISourceNode sourceNode = null;

                // Source search order: for each proxy, video input streams and the streams created
                // from them, audio input streams, then the media database's track sessions, media
                // sessions and export media sessions. Audio sources are tried only if no proxy
                // supplied a match.
                foreach (VsdkDeviceProxy deviceProxy in DeviceProxies)
                {
                    foreach (VsdkVideoInput videoInput in deviceProxy.VideoInputs)
                    {
                        if (videoInput.DataStream.SourceGuid == pendingConnectionState.SourceGuid)
                        {
                            sourceNode = videoInput.DataStream;
                            break;
                        }

                        // Streams created from a video input are checked right after that input's
                        // own stream.
                        for (int i = 0; i < videoInput.CreatedDataStreams.Count; i++)
                        {
                            if (videoInput.CreatedDataStreams[i].SourceGuid == pendingConnectionState.SourceGuid)
                            {
                                sourceNode = videoInput.CreatedDataStreams[i];
                                break;
                            }
                        }

                        // Each break leaves only its own loop, so sourceNode is tested again at
                        // every level to get back out to the proxy loop.
                        if (sourceNode != null)
                        {
                            break;
                        }
                    }

                    if (sourceNode != null)
                    {
                        break;
                    }

                    foreach (VsdkAudioInput audioInput in deviceProxy.AudioInputs)
                    {
                        if (audioInput.DataStream.SourceGuid == pendingConnectionState.SourceGuid)
                        {
                            sourceNode = audioInput.DataStream;
                            break;
                        }
                    }

                    if (sourceNode != null)
                    {
                        break;
                    }

                    if (deviceProxy.MediaDatabase != null)
                    {
                        foreach (VsdkTrack track in deviceProxy.MediaDatabase.Tracks)
                        {
                            if (track.MediaSession != null)
                            {
                                if (track.MediaSession.VideoDataStream != null &&
                                    track.MediaSession.VideoDataStream.SourceGuid == pendingConnectionState.SourceGuid)
                                {
                                    sourceNode = track.MediaSession.VideoDataStream;
                                    break;
                                }

                                if (track.MediaSession.AudioDataStream != null &&
                                    track.MediaSession.AudioDataStream.SourceGuid == pendingConnectionState.SourceGuid)
                                {
                                    sourceNode = track.MediaSession.AudioDataStream;
                                    break;
                                }
                            }
                        }

                        if (sourceNode != null)
                        {
                            break;
                        }

                        foreach (VsdkMediaSession mediaSession in deviceProxy.MediaDatabase.MediaSessions)
                        {
                            if (mediaSession.VideoDataStream != null &&
                                mediaSession.VideoDataStream.SourceGuid == pendingConnectionState.SourceGuid)
                            {
                                sourceNode = mediaSession.VideoDataStream;
                                break;
                            }

                            if (mediaSession.AudioDataStream != null &&
                                mediaSession.AudioDataStream.SourceGuid == pendingConnectionState.SourceGuid)
                            {
                                sourceNode = mediaSession.AudioDataStream;
                                break;
                            }
                        }

                        foreach (VsdkMediaSession exportMediaSession in deviceProxy.MediaDatabase.ExportMediaSessions)
                        {
                            if (exportMediaSession.VideoDataStream != null &&
                                exportMediaSession.VideoDataStream.SourceGuid == pendingConnectionState.SourceGuid)
                            {
                                sourceNode = exportMediaSession.VideoDataStream;
                                break;
                            }

                            if (exportMediaSession.AudioDataStream != null &&
                                exportMediaSession.AudioDataStream.SourceGuid == pendingConnectionState.SourceGuid)
                            {
                                sourceNode = exportMediaSession.AudioDataStream;
                                break;
                            }
                        }

                        if (sourceNode != null)
                        {
                            break;
                        }
                    }
                }

                // Audio sources are the fallback when no proxy has the source GUID.
                if (sourceNode == null)
                {
                    foreach (VsdkAudioSource audioSource in AudioSources)
                    {
                        if (audioSource.DataStream.SourceGuid == pendingConnectionState.SourceGuid)
                        {
                            sourceNode = audioSource.DataStream;
                            break;
                        }
                    }
                }

                // If the source is not present yet, the sink is not searched and the record stays
                // pending.
                if (sourceNode != null)
                {
                    // Then find sink node.

                    ISinkNode sinkNode = null;

                    // Sink search order: monitor wall cameos, then audio receivers, then each
                    // proxy's video output channels and audio outputs.
                    foreach (VsdkMonitorWall monitorWall in MonitorWalls)
                    {
                        for (int row = 0; row < monitorWall.NumRows; row++)
                        {
                            for (int column = 0; column < monitorWall.NumColumns; column++)
                            {
                                if (monitorWall.GetCameo(row, column).SinkGuid ==
                                    pendingConnectionState.SinkGuid)
                                {
                                    sinkNode = monitorWall.GetCameo(row, column);
                                    break;
                                }
                            }

                            if (sinkNode != null)
                            {
                                break;
                            }
                        }

                        if (sinkNode != null)
                        {
                            break;
                        }
                    }

                    if (sinkNode == null)
                    {
                        foreach (VsdkAudioReceiver audioReceiver in AudioReceivers)
                        {
                            if (audioReceiver.SinkGuid ==
                                    pendingConnectionState.SinkGuid)
                            {
                                sinkNode = audioReceiver;
                                break;
                            }
                        }
                    }

                    if (sinkNode == null)
                    {
                        foreach (VsdkDeviceProxy deviceProxy in DeviceProxies)
                        {
                            foreach (VsdkVideoOutput videoOutput in deviceProxy.VideoOutputs)
                            {
                                foreach (VsdkVideoOutputChannel videoOutputChannel in videoOutput.VideoOutputChannels)
                                {
                                    if (videoOutputChannel.SinkGuid ==
                                            pendingConnectionState.SinkGuid)
                                    {
                                        sinkNode = videoOutputChannel;
                                        break;
                                    }
                                }

                                if (sinkNode != null)
                                {
                                    break;
                                }
                            }

                            if (sinkNode != null)
                            {
                                break;
                            }

                            foreach (VsdkAudioOutput audioOutput in deviceProxy.AudioOutputs)
                            {
                                if (audioOutput.SinkGuid ==
                                        pendingConnectionState.SinkGuid)
                                {
                                    sinkNode = audioOutput;
                                    break;
                                }
                            }

                            if (sinkNode != null)
                            {
                                break;
                            }
                        }
                    }

                    // Connects directly on the sink rather than through ConnectNodes, so the pair
                    // is not recorded in m_state a second time. A record whose sink is missing
                    // stays pending.
                    if (sinkNode != null)
                    {
                        sinkNode.ConnectTo(sourceNode);

                        if (EndNodesConnectEvent != null)
                        {
                            EndNodesConnectEvent(sourceNode, sinkNode);
                        }

                        removeList.Add(pendingConnectionState);
                    }
                }
            }

            // Resolved records are removed only after the loop, because removing from
            // m_pendingConnectionStates while enumerating it would invalidate the enumerator.
            foreach (StateEndNodeConnection removeConnection in removeList)
            {
                m_pendingConnectionStates.Remove(removeConnection);
            }

            // Running records are replayed only when no connection is pending, in line with the
            // rule that nodes start once their connections exist. Later adds repeat this, but by
            // then m_pendingRunningStates holds only records that found no match.
            if (m_pendingConnectionStates.Count == 0)
            {
                CheckPendingRunningStates();

                if (AllEndNodesConnectedEvent != null)
                {
                    AllEndNodesConnectedEvent(this);
                }
            }
        }

        /// <summary>
        /// Looks up each pending running record among the search sessions of every proxy's media
        /// database, both the database's own sessions and those of its tracks. A match is started
        /// with Start directly, not StartNode, so no second record is written to m_state and the
        /// IsRunning check is skipped. Records without a match stay pending and are tried again the
        /// next time no connection is pending.
        /// </summary>
        private void CheckPendingRunningStates()
        {
            // Start all end nodes that have pending running states
            // and for which required connections have been made.

            List<StateRunningEndNode> removeList = new List<StateRunningEndNode>();

            foreach (StateRunningEndNode pendingRunningState in m_pendingRunningStates)
            {
                // First find startable node.

                IStartableNode startableNode = null;

                foreach (VsdkDeviceProxy deviceProxy in DeviceProxies)
                {
                    if (deviceProxy.MediaDatabase != null)
                    {
                        foreach (VsdkSearchSession searchSession in deviceProxy.MediaDatabase.SearchSessions)
                        {
                            if (searchSession.StartableGuid ==
                                pendingRunningState.StartableGuid)
                            {
                                startableNode = searchSession;
                                break;
                            }
                        }

                        if (startableNode != null)
                        {
                            break;
                        }
                        
                        // Search sessions attached to individual tracks are searched after the
                        // database-wide ones.
                        foreach (VsdkTrack track in deviceProxy.MediaDatabase.Tracks)
                        {
                            foreach (VsdkSearchSession searchSession in track.SearchSessions)
                            {
                                if (searchSession.StartableGuid ==
                                    pendingRunningState.StartableGuid)
                                {
                                    startableNode = searchSession;
                                    break;
                                }
                            }
                        }

                        if (startableNode != null)
                        {
                            break;
                        }
                    }
                }

                if (startableNode != null)
                {
                    startableNode.Start();

                    if (EndNodeStartEvent != null)
                    {
                        EndNodeStartEvent(startableNode);
                    }

                    removeList.Add(pendingRunningState);
                }
            }

            // Removal is deferred until after the loop for the same enumerator reason as in
            // CheckPendingConnectionStates.
            foreach (StateRunningEndNode removeRunningState in removeList)
            {
                m_pendingRunningStates.Remove(removeRunningState);
            }
        }

        public IEndNodeControl EndNodeControl;
        /// <summary>
        /// Null until SetState runs. ConnectNodes, StartNode, StopNode and any disconnect that
        /// finds a connection all read or write it.
        /// </summary>
        private State m_state;
        /// <summary>
        /// Records from the loaded state still waiting for both their source and their sink to
        /// appear; entries are removed as they are resolved.
        /// </summary>
        private List<StateEndNodeConnection> m_pendingConnectionStates =
            new List<StateEndNodeConnection>();
        /// <summary>
        /// Running records from the loaded state whose search session has not been found and
        /// started yet.
        /// </summary>
        private List<StateRunningEndNode> m_pendingRunningStates =
            new List<StateRunningEndNode>();

        /// <summary>
        /// These public lists are kept in step by the add and remove methods; changing them
        /// directly skips the pending-connection check and the change event.
        /// </summary>
        public List<VsdkDeviceProxy> DeviceProxies = new List<VsdkDeviceProxy>();
        public List<VsdkAudioReceiver> AudioReceivers = new List<VsdkAudioReceiver>();
        public List<VsdkMonitorWall> MonitorWalls = new List<VsdkMonitorWall>();
        public List<VsdkAudioSource> AudioSources = new List<VsdkAudioSource>();
    }
}
