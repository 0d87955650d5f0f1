/*
 * Serializable record of one audio input: its position, its name and the state of its data stream.
 */
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// One audio input of a device and its stream.
    /// </summary>
    [XmlRoot(ElementName = "AudioInput")]
    public class StateAudioInput
    {
        private int m_index = -1;

        private string m_name = "";

        /// <summary>
        /// Starts as a new StateDataStream, so a fresh input already has a Stream element to write;
        /// deserialization may replace it.
        /// </summary>
        private StateDataStream m_dataStreamState = new StateDataStream();

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        [XmlElement(ElementName = "Stream")]
        public StateDataStream DataStreamState
        {
            get { return m_dataStreamState; }
            set { m_dataStreamState = value; }
        }
    }
}
