using System;
using Xunit;

namespace CompleteCSharpSample.Tests
{
    public class StateTests
    {
        [Fact]
        public void StateRoundTripsThroughXml()
        {
            State state = new State();
            StateDeviceConnector connector = new StateDeviceConnector();
            connector.Address = "127.0.0.1";
            StateDeviceProxy deviceProxy = new StateDeviceProxy();
            deviceProxy.Add(new StateVideoInput());
            connector.Add(deviceProxy);
            state.Add(connector);
            StateEndNodeConnection connection = new StateEndNodeConnection();
            connection.SourceGuid = Guid.NewGuid();
            connection.SinkGuid = Guid.NewGuid();
            state.Add(connection);
            StateRunningEndNode runningNode = new StateRunningEndNode();
            runningNode.StartableGuid = Guid.NewGuid();
            state.Add(runningNode);

            string xml = state.Serialize();
            State restored = State.Deserialize(xml);

            Assert.Equal(xml, restored.Serialize());
            Assert.Equal("127.0.0.1", restored.DeviceConnectorStates[0].Address);
            Assert.Equal(deviceProxy.VideoInputStates[0].DataStreamState.SourceGuid,
                restored.DeviceConnectorStates[0].DeviceProxyStates[0].VideoInputStates[0].DataStreamState.SourceGuid);
            Assert.Equal(connection.SinkGuid, restored.EndNodeConnectionStates[0].SinkGuid);
            Assert.Equal(runningNode.StartableGuid, restored.RunningEndNodeStates[0].StartableGuid);
        }
    }
}
