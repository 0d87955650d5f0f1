/*
 * Drives the device connector dialog as a user would, by typing an address and clicking Connect.
 * The tests then watch the end node manager and the connector state. They check that a connected
 * proxy's streams carry the GUIDs of their states, and that dumping a live stream writes an index
 * whose times advance. They also check that property changes keep cameo mappings and that failed
 * or empty connects add nothing. A last test checks that the stream item processor turns
 * length-prefixed H.264 units into start-code units. Every call touching dialogs or devices is
 * made on the UI thread through UiThread.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Bosch.VideoSDK.Device;
using Bosch.VideoSDK.StreamItemsLib;
using Xunit;

namespace CompleteCSharpSample.Tests
{
    public class DeviceConnectorTests
    {
        /// <summary>
        /// Opens a device connector dialog for a new connector state as DialogMain does.
        /// </summary>
        private static DialogDeviceProxies Open(State state, EndNodeManager endNodeManager, StateDeviceConnector connector)
        {
            DateTime now = DateTime.UtcNow;
            VsdkPlaybackController playbackController = new VsdkPlaybackController(now.AddHours(-1), now.AddHours(1), 64, new Bosch.VideoSDK.MediaDatabase.PlaybackControllerClass(), false);
            // The state is set before the dialog is built, and the dialog registers the given
            // connector object itself in that state.
            endNodeManager.SetState(state);
            DialogDeviceProxies dialog = new DialogDeviceProxies(connector, state, endNodeManager, playbackController);
            dialog.Show();
            return dialog;
        }

        /// <summary>
        /// Types the address into the dialog and presses Connect.
        /// </summary>
        private static void Connect(DialogDeviceProxies dialog, string address)
        {
            // The text is set on the control found by name anywhere in the dialog; PerformClick
            // then runs the same handler a user's click would.
            dialog.Controls.Find("TextBoxAddress", true)[0].Text = address;
            ((Button)dialog.Controls.Find("ButtonConnect", true)[0]).PerformClick();
        }

        [Fact]
        public void ConnectedDeviceReachesEndNodesDumpsAndLeavesOnClose()
        {
            State state = new State();
            StateDeviceConnector connector = new StateDeviceConnector();
            EndNodeManager endNodeManager = new EndNodeManager(null);
            DialogDeviceProxies dialog = null;
            UiThread.Run(delegate ()
            {
                dialog = Open(state, endNodeManager, connector);
                Connect(dialog, "127.0.0.1");
            });
            Assert.True(UiThread.WaitFor(() => endNodeManager.DeviceProxies.Count == 1));

            // The proxy's streams carry the GUIDs of its state in the connector state.
            VsdkDataStream stream = endNodeManager.DeviceProxies[0].VideoInputs[0].DataStream;
            // Same, not Equal: the connector state is the caller's object, not a copy.
            Assert.Same(connector, state.DeviceConnectorStates[0]);
            Assert.Equal(connector.DeviceProxyStates[0].VideoInputStates[0].DataStreamState.SourceGuid, stream.SourceGuid);

            // Dump the live stream for a while; the index holds items with advancing device times.
            UiThread.Run(delegate () { endNodeManager.StartNode(stream); });
            // The wait gives the stream time to deliver several items into the dump.
            Thread.Sleep(600);
            UiThread.Run(delegate () { endNodeManager.StopNode(stream); });
            // The index file's name is built from the log folder and the stream's startable GUID
            // in "N" form, without dashes, followed by the _Video.ind suffix.
            string[] lines = File.ReadAllLines(String.Format("{0}\\DataStream_{1}_Video.ind", Common.GetLogFolder(), stream.StartableGuid.ToString("N")));
            Assert.True(lines.Length > 3);
            Assert.True(string.CompareOrdinal(lines[lines.Length - 1].Substring(0, 23), lines[1].Substring(0, 23)) > 0);

            // Properties that change the output's layout keep the cameo mappings given with it.
            StateDeviceProxy proxyState = connector.DeviceProxyStates[0];
            StateDisplayConfiguration display = proxyState.VideoOutputStates[0].DisplayConfigurationState;
            UiThread.Run(delegate ()
            {
                // The state is filled from the proxy first, so SetState changes only the layout
                // and the mapping edited below.
                endNodeManager.DeviceProxies[0].GetProperties(proxyState);
                display.LayoutID = 1;
                display.CameoMappingStates[0].SourceIndex = 2;
                endNodeManager.DeviceProxies[0].SetState(proxyState);
                // Reading back overwrites display with what the proxy reports, so the asserts
                // check the applied values rather than the edits.
                endNodeManager.DeviceProxies[0].GetProperties(proxyState);
            });
            Assert.Equal(1, display.LayoutID);
            Assert.Equal(2, display.CameoMappingStates[0].SourceIndex);

            UiThread.Run(delegate () { dialog.Close(); });
            Assert.Empty(endNodeManager.DeviceProxies);
            Assert.Empty(state.DeviceConnectorStates);
        }

        [Fact]
        public void FailedConnectIsLoggedAndAddsNothing()
        {
            State state = new State();
            StateDeviceConnector connector = new StateDeviceConnector();
            EndNodeManager endNodeManager = new EndNodeManager(null);
            List<string> log = new List<string>();
            Logger.LogEventDelegate logHandler = delegate (string line) { lock (log) { log.Add(line); } };
            Func<string, bool> logged = text => { lock (log) { return log.Exists(line => line.Contains(text)); } };
            Common.LogEvent += logHandler;
            DialogDeviceProxies dialog = null;
            UiThread.Run(delegate ()
            {
                dialog = Open(state, endNodeManager, connector);
                // The connect uses the address the new connector state starts with, which the
                // expected log line shows failing.
                Connect(dialog, connector.Address);
            });
            // The failure is logged once the connect attempt ends, so it is polled; the
            // empty-address message must already be logged when the click returns.
            Assert.True(UiThread.WaitFor(() => logged("Error: Failed to connect to 192.168.1.2")));
            UiThread.Run(delegate () { Connect(dialog, ""); });
            Assert.True(logged("Empty address"));

            Assert.Empty(endNodeManager.DeviceProxies);
            Assert.Empty(connector.DeviceProxyStates);
            UiThread.Run(delegate () { dialog.Close(); });
            Common.LogEvent -= logHandler;
        }

        [Fact]
        public void H264LengthPrefixesBecomeStartCodes()
        {
            // Base path for the dump; the processor writes the bytes to this name with a .dat
            // extension.
            string fileName = Path.Combine(Common.GetLogFolder(), "H264ConversionTest");
            UiThread.Run(delegate ()
            {
                // An audio stream has no video items, so only the items given here are dumped.
                DeviceProxy device;
                new DeviceConnectorClass().Connect("127.0.0.1", "", out device);
                // The processor is given the audio input's stream but told to dump video, so only
                // the items passed to ProcessFrame below reach the file.
                VsdkStreamItemProcessor processor = new VsdkStreamItemProcessor(fileName, device.AudioInputs[0].Stream, null, VsdkGuids.LogicalChannelType_Video, null, -1, true);
                Assert.True(processor.Start());
                // The first item's length prefixes cover its bytes exactly. In the second item,
                // the later prefix claims more bytes than remain, which is the case that ends the
                // conversion.
                processor.ProcessFrame(VsdkGuids.LogicalChannelType_Video, new Item(new byte[] { 0, 0, 0, 2, 0x67, 0x11, 0, 0, 0, 1, 0x65 }));
                processor.ProcessFrame(VsdkGuids.LogicalChannelType_Video, new Item(new byte[] { 0, 0, 0, 1, 0x67, 0, 0, 0, 9, 0x65, 0x22 }));
                processor.Stop();
                device.Disconnect();
            });

            // Good units get start codes and the access delimiter after them; a unit running past the
            // data ends the conversion and the delimiter is written where it stopped.
            byte[] expected = {
                0, 0, 0, 1, 0x67, 0x11, 0, 0, 0, 1, 0x65, 0, 0, 0, 1, 0x09, 0x30,
                0, 0, 0, 1, 0x67, 0, 0, 0, 1, 0x09, 0x30, 0, 0, 0, 0, 0, 0 };
            // The whole file is compared byte for byte, so bytes written after the converted units
            // must match too.
            Assert.Equal(expected, File.ReadAllBytes(fileName + ".dat"));
        }

        /// <summary>
        /// Test double: an H.264 stream item whose payload is one slice.
        /// </summary>
        private class Item : IStreamItem, Payload
        {
            /// <summary>
            /// Returned whole as the item's only slice, and read again through Reader.
            /// </summary>
            private byte[] m_data;

            public Item(byte[] data) { m_data = data; }
            public Guid CodingType { get { return VsdkGuids.CodingType_H264; } }
            /// <summary>
            /// Both times are taken on each read, so they change between calls.
            /// </summary>
            public DateTime DeviceTime { get { return DateTime.UtcNow; } }
            public DateTime ArrivalTime { get { return DateTime.UtcNow; } }
            public int Flags { get { return 0; } }
            public int HierarchyLevel { get { return 0; } }
            public Payload Payload { get { return this; } }
            public int Size { get { return m_data.Length; } }
            public int SliceCount { get { return 1; } }
            public byte[] GetSlice(int index) { return m_data; }
            public IReadableStream CreateReadableStream() { return new Reader(m_data); }
        }

        /// <summary>
        /// Reads come from a MemoryStream over the item's bytes; a read returns fewer than count at
        /// the end and 0 once the bytes are used up.
        /// </summary>
        private class Reader : IReadableStream
        {
            private MemoryStream m_stream;

            public Reader(byte[] data) { m_stream = new MemoryStream(data); }
            public int Read(byte[] buffer, int offset, int count) { return m_stream.Read(buffer, offset, count); }
        }
    }
}
